namespace Ralsalio.CyriRex
{
    partial class RalsalioErrorDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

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

        private System.Windows.Forms.Button m_x_CancelBtn;
        private System.Windows.Forms.Button m_x_AcceptBtn;
        private System.Windows.Forms.Button m_x_RetryBtn;
        private System.Windows.Forms.Label label1;
    }
}
