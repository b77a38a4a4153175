using System;
using System.Linq;


using System.Runtime.InteropServices;

namespace Ralsalio.CyriRex
{
    /// <summary>
    /// Enrollment capture's result of the fingerprint.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IEnrollmentResult))]
    [Guid("96856D49-3BC9-4ee2-AF26-96123E265648")]
    public class EnrollmentResult:IEnrollmentResult
    {
        #region members
        /// <summary>
        /// The setters keep no checks or copies, so the arrays set here are shared with the caller
        /// and any value in range of its type is accepted.
        /// </summary>
        private ErrorCodes m_Status;
        private byte[] m_Template;
        private TemplateFormat m_TemplateFormat;
        private ImageBuffer[] m_ImageList;
        private byte m_TemplateQuality;
        private bool m_IsAdvancedSecurityLevelsCompatible;
        private int m_MatchingScore;
        private int m_BestImageIndex;
        private byte[] m_AdditionalFPTemplate;
        private TemplateFormat m_AdditionalFPTemplateFormat;
        #endregion members

        /// <summary>
        /// Status of the finger capture operation.
        /// </summary>
        public ErrorCodes Status {
            get {return m_Status;}
            set {m_Status = value;} 
        }

        /// <summary>
        /// submitted template
        /// </summary>
        public byte[] Template {
            get { return m_Template; }
            set { m_Template = value; }
        }

        /// <summary>
        /// format of the enrolled template 
        /// </summary>
        public TemplateFormat TemplateFormat {
            get { return m_TemplateFormat; }
            set { m_TemplateFormat = value; }
        }

        /// <summary>
        /// acquisition image list
        /// </summary>
        public ImageBuffer[] ImageList {
            get { return m_ImageList; }
            set { m_ImageList = value; }
        }

        /// <summary>
        /// the template quality ranging 0 to 30. Zero is the best quality.
        /// </summary>
        public byte TemplateQuality {
            get { return m_TemplateQuality; }
            set { m_TemplateQuality = value; }
        }

        /// <summary>
        /// indicates whether or not the template is compatible with advanced security levels.
        /// </summary>
        public bool IsAdvancedSecurityLevelsCompatible {
            get { return m_IsAdvancedSecurityLevelsCompatible; }    
            set { m_IsAdvancedSecurityLevelsCompatible = value; }
        }

        /// <summary>
        /// This wrapper is hidden from COM and stores nothing of its own. Reading gives 1 or 0, and
        /// writing any nonzero byte sets true, so writing 5 reads back as 1.
        /// </summary>
        [ComVisible(false)]
        [Obsolete("EnrollmentResult.SecurityLevelCompatibility has been deprecated. Please investigate the use of EnrollmentResult.IsAdvancedSecurityLevelsCompatible instead.")]
        public byte SecurityLevelCompatibility
        {
            get { return (IsAdvancedSecurityLevelsCompatible)? (byte)1 : (byte)0; }
            set { IsAdvancedSecurityLevelsCompatible = (value == 0)? false : true; }
        }

        /// <summary>
        /// The matching score of the submitted template. 
        /// <remarks>Refer eninterface documentation to know configuration where this value is available.</remarks>
        /// </summary>
        public int MatchingScore {
            get { return m_MatchingScore; }
            set { m_MatchingScore = value; }
        }

        /// <summary>
        /// The index of the image used to create the submitted finger template.
        /// <remarks>to be available, the submitted template must be extracted from rawimages.</remarks>
        /// </summary>
        public int BestImageIndex {
            get { return m_BestImageIndex; }
            set { m_BestImageIndex = value; }
        }

        /// <summary>
        /// The additional fillter fingerprint template (if any chose filter).
        /// </summary>
        public byte[] AdditionalFPTemplate {
            get { return m_AdditionalFPTemplate; }
            set { m_AdditionalFPTemplate = value; }
        }

        /// <summary>
        /// AdditionalFPTemplate's format
        /// </summary>
        public TemplateFormat AdditionalFPTemplateFormat {
            get { return m_AdditionalFPTemplateFormat; }
            set { m_AdditionalFPTemplateFormat = value; }
        }
    }
}
