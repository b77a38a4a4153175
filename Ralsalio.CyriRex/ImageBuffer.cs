using System;
using System.Linq;


using System.Runtime.InteropServices;

namespace Ralsalio.CyriRex
{
    /// <summary>
    /// Image buffer get from the device.
    /// </summary>
    [ComDefaultInterface(typeof(IImageBuffer))]
    [ComVisible(true) , ClassInterface(ClassInterfaceType.None)]    
    [Guid("1953010F-DF94-49bf-A8E0-AD94DA7A73D2")]
    public class ImageBuffer : IImageBuffer
    {
        #region members
        private int m_width;
        private int m_height;
        private byte[] m_image;
        #endregion members
        
        /// <summary>
        /// The image width.
        /// </summary>
        public int Width {
            get { return m_width; }  
            set { m_width = value;}
        }

        /// <summary>
        /// The image height.
        /// </summary>
        public int Height {
            get { return m_height; }
            set { m_height = value; } 
        }

        /// <summary>
        /// The image buffer.
        /// </summary>
        public byte[] Image {
            get { return m_image; } 
            set { m_image = value; }
        }
    }
}
