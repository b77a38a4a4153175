using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using Ralsalio.CyriRex.Resources;

namespace Ralsalio.CyriRex
{
    public class RalsalioErrorDialog : Form
    {
        private byte m_TemplateQuality;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button m_x_CancelBtn;
        private System.Windows.Forms.Button m_x_AcceptBtn;
        private System.Windows.Forms.Button m_x_RetryBtn;
        private System.Windows.Forms.Label label1;

        public byte TemplateQuality
        {
            get { return m_TemplateQuality; }
            set { m_TemplateQuality = value; }
        }

        public RalsalioErrorDialog()
        {
            InitializeComponent();
            
            m_x_AcceptBtn.Text = ResourceMessages.BUTTON_ACCEPT;
            m_x_CancelBtn.Text = ResourceMessages.BUTTON_CANCEL;
            m_x_RetryBtn.Text = ResourceMessages.BUTTON_RETRY;

            m_x_AcceptBtn.Visible = false;
            m_x_CancelBtn.Visible = true;
            m_x_RetryBtn.Visible = false;
        }

        public String Caption
        {
            get{return Text;}
            set{Text = value;}
        }

        public String Message
        {
            get { return label1.Text; }
            set { label1.Text = value; }
        }

        public bool ShowRetry
        {
            // Retry closes the dialog with DialogResult.Retry and is the form's AcceptButton.
            get { return m_x_RetryBtn.Visible; }
            set { m_x_RetryBtn.Visible = value; }
        }

        public bool ShowAccept
        {
            get { return m_x_AcceptBtn.Visible; }
            // Accept closes the dialog with DialogResult.Ignore, not OK.
            set { m_x_AcceptBtn.Visible = value; }
        }

        /// <summary>
        /// Runs on Shown because a child control's Visible reads false until its form is visible.
        /// Only then do the Visible checks below reflect ShowRetry and ShowAccept, and settings
        /// changed later are not laid out again.
        /// </summary>
        private void RalsalioErrorDialog_Shown(object sender, EventArgs e)
        {
            // Half the difference between window and client width is one side's border, plus a
            // 9-pixel gap. For example, 320 - 304 gives 8 + 9 = 17.
            int labelLeftMargin = (Width - ClientSize.Width) / 2 + 9;
            int labelRightMargin = (Width - ClientSize.Width) / 2 + 9;
            int labelTopMargin = (Height - ClientSize.Height) / 2 + 9;
            int labelBottomMargin = (Height - ClientSize.Height) / 2 + 9;

            // Cancel is always counted because it is always shown. The other buttons add their
            // width only when visible, since all buttons share one row.
            int formWidth = labelLeftMargin + 
                m_x_CancelBtn.Margin.Left + m_x_CancelBtn.Width + m_x_CancelBtn.Margin.Right +
                labelRightMargin;

            if (m_x_AcceptBtn.Visible == true)
            {
                formWidth += m_x_AcceptBtn.Margin.Left + m_x_AcceptBtn.Width + m_x_AcceptBtn.Margin.Right;
            }

            if (m_x_RetryBtn.Visible == true)
            {
                formWidth += m_x_RetryBtn.Margin.Left + m_x_RetryBtn.Width + m_x_RetryBtn.Margin.Right;
            }

            // label1 is AutoSize, so its Width follows the Message text.
            int labelFormWidth = labelLeftMargin + label1.Margin.Left + label1.Width + label1.Margin.Right + labelRightMargin;
            // The old size is kept so the no-owner case can keep the same center after resizing.
            int windowWidth = Width;
            int windowHeight = Height;
			
            Width = System.Math.Max(formWidth, labelFormWidth);
            // The height counts the label plus one button row, using Cancel's height for that row.
            Height = labelTopMargin + label1.Margin.Top + label1.Height + label1.Margin.Bottom +
                m_x_CancelBtn.Margin.Top + m_x_CancelBtn.Height + m_x_CancelBtn.Margin.Bottom +
                labelBottomMargin;

            // This stops the user from shrinking the window below the fitted size.
            MinimumSize = new Size(Width, Height);

            if (Owner != null)
            {
                Location = new Point(Owner.Location.X + (Owner.Width - Width) / 2, Owner.Location.Y + (Owner.Height - Height) / 2);
            }
            else
            {
                // Shifting by half the size change keeps the center set by CenterScreen.
                Location = new Point(Location.X + (windowWidth - Width) / 2, Location.Y + (windowHeight - Height) / 2);
            }

            // Despite the name, this is used below as the gap under the buttons.
            int buttonLeftMargin = 9;
            // This starts as the client width left over beside the visible buttons. Halving it
            // centers the row. For example, with Cancel alone, 304 - (3 + 89 + 3) = 209, halved to
            // 104, so Cancel's X is 107.
            int buttonRightMargin = ClientSize.Width - (m_x_CancelBtn.Margin.Left + m_x_CancelBtn.Width + m_x_CancelBtn.Margin.Right);

            if (m_x_AcceptBtn.Visible == true)
            {
                buttonRightMargin -= m_x_AcceptBtn.Margin.Left + m_x_AcceptBtn.Width + m_x_AcceptBtn.Margin.Right;

                if (m_x_RetryBtn.Visible == true)
                {
                    buttonRightMargin -= m_x_RetryBtn.Margin.Left + m_x_RetryBtn.Width + m_x_RetryBtn.Margin.Right;
                    buttonRightMargin /= 2;

                    // The order is Accept, Retry, Cancel from left to right. Each X is taken from
                    // the button placed before it, so these assignments must stay in this order.
                    m_x_AcceptBtn.Location = new Point(
                        buttonRightMargin +  m_x_AcceptBtn.Margin.Left,
                        ClientSize.Height - buttonLeftMargin - m_x_AcceptBtn.Margin.Bottom - 
                        m_x_AcceptBtn.Height);

                    m_x_RetryBtn.Location = new Point(
                        m_x_AcceptBtn.Location.X + m_x_AcceptBtn.Width + m_x_AcceptBtn.Margin.Right +
                        m_x_RetryBtn.Margin.Left,
                        ClientSize.Height - buttonLeftMargin - m_x_RetryBtn.Margin.Bottom - 
                        m_x_RetryBtn.Height);

                    m_x_CancelBtn.Location = new Point(
                        m_x_RetryBtn.Location.X + m_x_RetryBtn.Width + m_x_RetryBtn.Margin.Right +
                        m_x_CancelBtn.Margin.Left,
                        ClientSize.Height - buttonLeftMargin - m_x_CancelBtn.Margin.Bottom -  
                        m_x_CancelBtn.Height);
                }
                else
                {
                    buttonRightMargin /= 2;

                    m_x_AcceptBtn.Location = new Point(
                        buttonRightMargin + m_x_AcceptBtn.Margin.Left,
                        ClientSize.Height - buttonLeftMargin - m_x_AcceptBtn.Margin.Bottom -
                        m_x_AcceptBtn.Height);

                    m_x_CancelBtn.Location = new Point(
                        m_x_AcceptBtn.Location.X + m_x_AcceptBtn.Width + m_x_AcceptBtn.Margin.Right +
                        m_x_CancelBtn.Margin.Left,
                        ClientSize.Height - buttonLeftMargin - m_x_CancelBtn.Margin.Bottom - 
                        m_x_CancelBtn.Height);
                }
            }
            else
            {
                if (m_x_RetryBtn.Visible == true)
                {
                    buttonRightMargin -= m_x_RetryBtn.Margin.Left + m_x_RetryBtn.Width + m_x_RetryBtn.Margin.Right;
                    buttonRightMargin /= 2;

                    m_x_RetryBtn.Location = new Point(
                        buttonRightMargin + m_x_RetryBtn.Margin.Left,
                        ClientSize.Height - buttonLeftMargin - m_x_RetryBtn.Margin.Bottom -
                        m_x_RetryBtn.Height);

                    m_x_CancelBtn.Location = new Point(
                        m_x_RetryBtn.Location.X + m_x_RetryBtn.Width + m_x_RetryBtn.Margin.Right +
                        m_x_CancelBtn.Margin.Left,
                        ClientSize.Height - buttonLeftMargin - m_x_CancelBtn.Margin.Bottom -
                        m_x_CancelBtn.Height);

                }
                else
                {
                    buttonRightMargin /= 2;

                    m_x_CancelBtn.Location = new Point(
                        buttonRightMargin + m_x_CancelBtn.Margin.Left,
                        ClientSize.Height - buttonLeftMargin - m_x_CancelBtn.Margin.Bottom -
                        m_x_CancelBtn.Height);
                }
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_x_CancelBtn = new System.Windows.Forms.Button();
            this.m_x_AcceptBtn = new System.Windows.Forms.Button();
            this.m_x_RetryBtn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_x_CancelBtn
            // 
            this.m_x_CancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_x_CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_x_CancelBtn.Location = new System.Drawing.Point(203, 37);
            this.m_x_CancelBtn.Name = "m_x_CancelBtn";
            this.m_x_CancelBtn.Size = new System.Drawing.Size(89, 23);
            this.m_x_CancelBtn.TabIndex = 0;
            this.m_x_CancelBtn.Text = "Cancel";
            this.m_x_CancelBtn.UseVisualStyleBackColor = true;
            // 
            // m_x_AcceptBtn
            // 
            this.m_x_AcceptBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_x_AcceptBtn.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            this.m_x_AcceptBtn.Location = new System.Drawing.Point(12, 37);
            this.m_x_AcceptBtn.Name = "m_x_AcceptBtn";
            this.m_x_AcceptBtn.Size = new System.Drawing.Size(90, 23);
            this.m_x_AcceptBtn.TabIndex = 1;
            this.m_x_AcceptBtn.Text = "Accept";
            this.m_x_AcceptBtn.UseVisualStyleBackColor = true;
            // 
            // m_x_RetryBtn
            // 
            this.m_x_RetryBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_x_RetryBtn.DialogResult = System.Windows.Forms.DialogResult.Retry;
            this.m_x_RetryBtn.Location = new System.Drawing.Point(108, 37);
            this.m_x_RetryBtn.Name = "m_x_RetryBtn";
            this.m_x_RetryBtn.Size = new System.Drawing.Size(89, 23);
            this.m_x_RetryBtn.TabIndex = 2;
            this.m_x_RetryBtn.Text = "Retry";
            this.m_x_RetryBtn.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 3, 3, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(255, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Bad quality (0). Do you want to retry the acquisition ?";
            // 
            // RalsalioErrorDialog
            // 
            this.AcceptButton = this.m_x_RetryBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CancelButton = this.m_x_CancelBtn;
            this.ClientSize = new System.Drawing.Size(304, 72);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_x_RetryBtn);
            this.Controls.Add(this.m_x_AcceptBtn);
            this.Controls.Add(this.m_x_CancelBtn);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RalsalioErrorDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Bad Quality";
            this.Shown += new System.EventHandler(this.RalsalioErrorDialog_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
