/*
 * Shows an error message above a bottom row of up to three buttons: accept, retry and cancel. The
 * constructor sets the button captions from the resource messages and shows only cancel at first.
 * Callers set the message and the button visibility through the properties. Once the form appears,
 * the Shown handler sizes the window to fit the label and the visible buttons, centers it, and
 * lays those buttons out left to right, centered at the bottom. Because layout runs only in that
 * handler, the text and visibility must be set before the form is shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Ralsalio.CyriRex.Resources;

namespace Ralsalio.CyriRex
{
    public partial class RalsalioErrorDialog : Form
    {
        public RalsalioErrorDialog()
        {
            this.InitializeComponent();
            this.m_x_AcceptBtn.Text = ResourceMessages.BUTTON_ACCEPT;
            this.m_x_CancelBtn.Text = ResourceMessages.BUTTON_CANCEL;
            this.m_x_RetryBtn.Text = ResourceMessages.BUTTON_RETRY;

            // By default only cancel is visible; callers turn on the other two buttons through
            // ShowAccept and ShowRetry.
            this.m_x_AcceptBtn.Visible = false;
            this.m_x_CancelBtn.Visible = true;
            this.m_x_RetryBtn.Visible = false;
        }

        public String Caption
        {
            get
            {
                return Text;
            }

            set
            {
                Text = value;
            }
        }

        /// <summary>
        /// The label is AutoSize, so the text set here fixes its width and height, and the Shown
        /// handler sizes the whole form from them.
        /// </summary>
        public String Message
        {
            get
            {
                return this.label1.Text;
            }

            set
            {
                this.label1.Text = value;
            }
        }

        public Byte TemplateQuality
        {
            get;
            set;
        }

        /// <summary>
        /// Changing this after the form is shown leaves the button row as it was, because the
        /// buttons are only placed in the Shown handler.
        /// </summary>
        public Boolean ShowRetry
        {
            get
            {
                return this.m_x_RetryBtn.Visible;
            }

            set
            {
                this.m_x_RetryBtn.Visible = value;
            }
        }

        public Boolean ShowAccept
        {
            get
            {
                return this.m_x_AcceptBtn.Visible;
            }

            set
            {
                this.m_x_AcceptBtn.Visible = value;
            }
        }

        /// <summary>
        /// Runs once when the form first appears, so it measures the label and buttons only after
        /// the caller has set them.
        /// </summary>
        private void RalsalioErrorDialog_Shown(object sender, EventArgs e)
        {
            // Half the gap between outer and client size approximates one frame edge, and 9 pixels
            // of padding is added. For example, an outer width 16 more than the client width gives
            // 8 + 9 = 17.
            int borderWidth = ((this.Width - this.ClientSize.Width) / 2) + 9;
            int borderHeight = ((this.Height - this.ClientSize.Height) / 2) + 9;

            // The cancel button is always counted. With a 17 border and margins of 3, the 89-wide
            // cancel gives 17 + 3 + 89 + 3 + 17 = 129.
            int minWidth = borderWidth + this.m_x_CancelBtn.Margin.Left
                             + this.m_x_CancelBtn.Width + this.m_x_CancelBtn.Margin.Right + borderWidth;

            if (this.m_x_AcceptBtn.Visible)
            {
                minWidth += this.m_x_AcceptBtn.Margin.Left
                          + this.m_x_AcceptBtn.Width + this.m_x_AcceptBtn.Margin.Right;
            }

            if (this.m_x_RetryBtn.Visible)
            {
                minWidth += this.m_x_RetryBtn.Margin.Left
                          + this.m_x_RetryBtn.Width + this.m_x_RetryBtn.Margin.Right;
            }

            // The same formula for the label: a 255-wide label gives 17 + 3 + 255 + 3 + 17 = 295,
            // which beats 129, so the text decides the width.
            int minWidth2 = borderWidth + this.label1.Margin.Left
                          + this.label1.Width + this.label1.Margin.Right + borderWidth;

            int oldWidth = this.Width;
            int oldHeight = this.Height;

            this.Width = Math.Max(minWidth, minWidth2);
            // Height stacks one label row and one button row, using cancel as the row height since
            // it is always visible.
            this.Height = borderHeight + this.label1.Margin.Top
                        + this.label1.Height + this.label1.Margin.Bottom + this.m_x_CancelBtn.Margin.Top
                        + this.m_x_CancelBtn.Height + this.m_x_CancelBtn.Margin.Bottom + borderHeight;

            // Stops the user from resizing the form smaller than its content.
            this.MinimumSize = new Size(this.Width, this.Height);

            // With an owner, the dialog is centered over the owner window.
            if (this.Owner != null)
            {
                this.Location = new Point(
                    this.Owner.Location.X + (this.Owner.Width - this.Width) / 2,
                    this.Owner.Location.Y + (this.Owner.Height - this.Height) / 2);
            }
            else
            {
                // Without an owner, the form is moved by half of the size change, so its center
                // stays where CenterScreen put it.
                this.Location = new Point(
                    this.Location.X + (oldWidth - this.Width) / 2,
                    this.Location.Y + (oldHeight - this.Height) / 2);
            }

            // This is the gap kept between each button's bottom margin and the bottom of the
            // client area.
            int bottomMargin = 9;

            // This starts as the client width left over after the cancel button, and each visible
            // button's width is subtracted from it. Halving it gives the left gap that centers the
            // row.
            int sideChanges = this.ClientSize.Width - (
                        this.m_x_CancelBtn.Margin.Left + this.m_x_CancelBtn.Width + this.m_x_CancelBtn.Margin.Right);

            if (this.m_x_AcceptBtn.Visible)
            {
                sideChanges -= this.m_x_AcceptBtn.Margin.Left
                             + this.m_x_AcceptBtn.Width + this.m_x_AcceptBtn.Margin.Right;

                if (this.m_x_RetryBtn.Visible)
                {
                    sideChanges -= this.m_x_RetryBtn.Margin.Left
                                 + this.m_x_RetryBtn.Width + this.m_x_RetryBtn.Margin.Right;

                    // Integer division: an odd leftover puts the extra pixel on the right.
                    sideChanges /= 2;

                    this.m_x_AcceptBtn.Location = new Point(
                        sideChanges + this.m_x_AcceptBtn.Margin.Left,
                        this.ClientSize.Height - bottomMargin - this.m_x_AcceptBtn.Margin.Bottom - this.m_x_AcceptBtn.Height);
                    // Each next button starts at the previous button's X plus its width, its right
                    // margin and its own left margin, keeping the order accept, retry, cancel.
                    this.m_x_RetryBtn.Location = new Point(
                        this.m_x_AcceptBtn.Location.X + this.m_x_AcceptBtn.Width + this.m_x_AcceptBtn.Margin.Right
                        + this.m_x_RetryBtn.Margin.Left,
                        this.ClientSize.Height - bottomMargin - this.m_x_RetryBtn.Margin.Bottom - this.m_x_RetryBtn.Height);
                    this.m_x_CancelBtn.Location = new Point(
                        this.m_x_RetryBtn.Location.X + this.m_x_RetryBtn.Width + this.m_x_RetryBtn.Margin.Right
                        + this.m_x_CancelBtn.Margin.Left,
                        this.ClientSize.Height - bottomMargin - this.m_x_CancelBtn.Margin.Bottom - this.m_x_CancelBtn.Height);
                }
                else
                {
                    sideChanges /= 2;

                    this.m_x_AcceptBtn.Location = new Point(
                        sideChanges + this.m_x_AcceptBtn.Margin.Left,
                        this.ClientSize.Height - bottomMargin - this.m_x_AcceptBtn.Margin.Bottom - this.m_x_AcceptBtn.Height);
                    this.m_x_CancelBtn.Location = new Point(
                        this.m_x_AcceptBtn.Location.X + this.m_x_AcceptBtn.Width + this.m_x_AcceptBtn.Margin.Right
                        + this.m_x_CancelBtn.Margin.Left,
                        this.ClientSize.Height - bottomMargin - this.m_x_CancelBtn.Margin.Bottom - this.m_x_CancelBtn.Height);
                }
            }
            else
            {
                if (this.m_x_RetryBtn.Visible)
                {
                    sideChanges -= this.m_x_RetryBtn.Margin.Left
                                 + this.m_x_RetryBtn.Width + this.m_x_RetryBtn.Margin.Right;

                    // For example, with a client width of 279 and two 95-wide buttons, 279 - 95 -
                    // 95 = 89 and 89 / 2 = 44, so retry sits at X = 47.
                    sideChanges /= 2;

                    this.m_x_RetryBtn.Location = new Point(
                        sideChanges + this.m_x_RetryBtn.Margin.Left,
                        this.ClientSize.Height - bottomMargin - this.m_x_RetryBtn.Margin.Bottom - this.m_x_RetryBtn.Height);
                    this.m_x_CancelBtn.Location = new Point(
                        this.m_x_RetryBtn.Location.X + this.m_x_RetryBtn.Width + this.m_x_RetryBtn.Margin.Right
                        + this.m_x_CancelBtn.Margin.Left,
                        this.ClientSize.Height - bottomMargin - this.m_x_CancelBtn.Margin.Bottom - this.m_x_CancelBtn.Height);
                }
                else
                {
                    // For example, with only cancel in a client width of 279, (279 - 95) / 2 = 92,
                    // so cancel sits at X = 95.
                    sideChanges /= 2;

                    this.m_x_CancelBtn.Location = new Point(
                        sideChanges + this.m_x_CancelBtn.Margin.Left,
                        this.ClientSize.Height - bottomMargin - this.m_x_CancelBtn.Margin.Bottom - this.m_x_CancelBtn.Height);
                }
            }
        }
    }
}
