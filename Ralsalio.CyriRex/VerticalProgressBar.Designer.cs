using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Resources;

namespace Ralsalio.CyriRex
{
    internal partial class VerticalProgressBar : System.Windows.Forms.UserControl
    {
        #region Attributes

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion
    }
}
