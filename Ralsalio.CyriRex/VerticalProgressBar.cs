/*
 * A Windows Forms user control that draws its own progress bar in layers: a background, a solid or
 * dashed gradient fill, an edge, and a centred caption with an optional shadow. Each appearance
 * property setter stores its backing field and calls Invalidate, so the next paint shows the
 * change. Value is kept between Minimum and Maximum by its setter, and the bounds setters re-run
 * it. OnPaint draws the layers in a fixed order, and each later layer overdraws the earlier ones.
 * All geometry is recomputed from Width and Height on every paint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Ralsalio.CyriRex
{
    internal partial class VerticalProgressBar : System.Windows.Forms.UserControl
    {
        public VerticalProgressBar()
        {
            InitializeComponent();
            // UserPaint makes the control draw everything in OnPaint. AllPaintingInWmPaint skips
            // the separate background erase, and DoubleBuffer draws off-screen first; together
            // they stop the flicker that would come from repainting on every Value change.
            SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
            SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
        }

        public void PerformStep()
        {
            // This goes through the Value setter, so the result is clamped to Maximum and the
            // control repaints.
            this.Value += Step;
        }

        public void Increment(uint i_ui_Value)
        {
            // Like PerformStep, this is clamped by the Value setter, so Increment(30) at Value 90
            // with Maximum 100 leaves Value at 100.
            this.Value += i_ui_Value;
        }


        //--------------//
        //  Properties  //
        //--------------//

        [Description("Enable or disable the progress bar anti-aliasing."),
        Category("Caption"),
        Browsable(true)]
        public bool AntiAliasing
        {
            get { return this.m_b_AntiAliasing; }
            set { this.m_b_AntiAliasing = value; Invalidate(); }
        }

        [Description("Set the progress bar caption."),
        Category("Caption"),
        Browsable(true)]
        public string Caption
        {
            get { return this.m_x_Caption; }
            set { this.m_x_Caption = value; Invalidate(); }
        }

        [Description("Set the progress bar caption color."),
        Category("Caption"),
        Browsable(true)]
        public Color CaptionColor
        {
            get { return this.m_x_CaptionColor; }
            set { this.m_x_CaptionColor = value; Invalidate(); }
        }

        [Description("Set the progress bar caption mode."),
        Category("Caption"),
        Browsable(true)]
        public ProgressCaptionMode CaptionMode
        {
            get { return this.m_e_CaptionMode; }
            set { this.m_e_CaptionMode = value; Invalidate(); }
        }

        [Description("Set the progress bar caption font."),
        Category("Caption"),
        Browsable(true)]
        public override Font Font
        {
            get { return base.Font; }
            set { base.Font = value; Invalidate(); }
        }

        [Description("Enable or disable the progress bar text shadow."),
        Category("Caption"),
        Browsable(true)]
        public bool Shadow
        {
            get { return this.m_b_Shadow; }
            set { this.m_b_Shadow = value; Invalidate(); }
        }

        [Description("Set the progress bar shadow color."),
        Category("Caption"),
        Browsable(true)]
        public Color ShadowColor
        {
            get { return this.m_x_ShadowColor; }
            set { this.m_x_ShadowColor = value; Invalidate(); }
        }

        [Description("Set the progress bar shadow offset."),
        Category("Caption"),
        Browsable(true)]
        public int ShadowOffset
        {
            get { return this.m_i_ShadowOffset; }
            set { this.m_i_ShadowOffset = value; Invalidate(); }
        }

        [Description("Set the progress bar edge type."),
        Category("Edge"),
        Browsable(true)]
        public ProgressBarEdge Edge
        {
            get { return this.m_e_Edge; }
            set { this.m_e_Edge = value; Invalidate(); }
        }

        [Description("Set the progress bar edge color."),
        Category("Edge"),
        Browsable(true)]
        public Color EdgeColor
        {
            get { return this.m_x_EdgeColor; }
            set { this.m_x_EdgeColor = value; Invalidate(); }
        }

        [Description("Set the progress bar edge light color."),
        Category("Edge"),
        Browsable(true)]
        public Color EdgeLightColor
        {
            get { return this.m_x_EdgeLightColor; }
            set { this.m_x_EdgeLightColor = value; Invalidate(); }
        }

        [Description("Set the progress bar edge width."),
        Category("Edge"),
        Browsable(true)]
        public ushort EdgeWidth
        {
            get { return this.m_us_EdgeWidth; }
            set { this.m_us_EdgeWidth = value; Invalidate(); }
        }

        [Description("Invert the progress bar direction."),
        Category("Orientation"),
        Browsable(true)]
        public bool Invert
        {
            get { return this.m_b_Invert; }
            set { this.m_b_Invert = value; Invalidate(); }
        }

        [Description("Set the progress bar orientation."),
        Category("Orientation"),
        Browsable(true)]
        public ProgressBarDirection Orientation
        {
            get { return this.m_e_Orientation; }
            set { this.m_e_Orientation = value; Invalidate(); }
        }

        [Description("Set the progress bar background color."),
        Category("Progress"),
        Browsable(true)]
        public Color BackgroundColor
        {
            get { return this.m_x_BackgroundColor;  }
            set { this.m_x_BackgroundColor = value; Invalidate(); }
        }

        [Description("Set the space between progress bar dash for Dashed style."),
        Category("Progress"),
        Browsable(true)]
        public ushort DashSpace
        {
            get { return this.m_us_DashSpace;  }
            set { this.m_us_DashSpace = value; Invalidate(); }
        }

        [Description("Set the progress bar dash width for Dashed style."),
        Category("Progress"),
        Browsable(true)]
        public ushort DashWidth
        {
            get { return this.m_us_DashWidth;  }
            set { this.m_us_DashWidth = value; Invalidate(); }
        }

        [Description("Set the progress bar blend factor (between 0.0f and 1.0f)."),
        Category("Progress"),
        Browsable(true)]
        public float BlendFactor
        {
            get { return this.m_f_BlendFactor; }
            // Out-of-range input is clamped rather than rejected: 1.5 is stored as 1.0 and -0.2 as
            // 0.0. DrawProgressBar uses this value to place the gradient blend positions.
            set { this.m_f_BlendFactor = Math.Min(Math.Max(0.0f, value), 1.0f);  Invalidate(); }
        }

        [Description("Invert the progress bar blend orientation."),
        Category("Progress"),
        Browsable(true)]
        public bool BlendInvert
        {
            get { return this.m_b_BlendInvert; }
            set { this.m_b_BlendInvert = value; Invalidate(); }
        }

        [Description("Set the progress bar main color."),
        Category("Progress"),
        Browsable(true)]
        public Color MainColor
        {
            get { return this.m_x_MainColor; }
            set { this.m_x_MainColor = value; Invalidate(); }
        }

        [Description("Set the progress bar offset (top, bottom, left, right)."),
        Category("Progress"),
        Browsable(true)]
        public ushort Offset
        {
            get { return this.m_us_Offset; }
            set { this.m_us_Offset = value; Invalidate(); }
        }

        [Description("Set the progress bar secondary color."),
        Category("Progress"),
        Browsable(true)]
        public Color SecondaryColor
        {
            get { return this.m_x_SecondaryColor; }
            set { this.m_x_SecondaryColor = value; Invalidate(); }
        }

        [Description("Set the progress bar style."),
        Category("Progress"),
        Browsable(true)]
        public ProgressStyle Style
        {
            get { return this.m_e_Style; }
            set { this.m_e_Style = value; Invalidate(); }
        }

        [Description("Progress bar maximum value."),
        Category("Property"),
        Browsable(true)]
        public uint Maximum
        {
            get { return this.m_ui_Maximum; }
            // Assigning Value to itself re-clamps it against the new bound and also repaints. For
            // example, with Value 50, setting Maximum to 40 leaves Value at 40.
            set { this.m_ui_Maximum = value; this.Value = this.m_ui_Value; }
        }

        [Description("Progress bar minimum value."),
        Category("Property"),
        Browsable(true)]
        public uint Minimum
        {
            get { return this.m_ui_Minimum; }
            // Value is re-clamped in the same way, so raising Minimum to 60 while Value is 50
            // moves Value to 60, provided Maximum is at least 60.
            set { this.m_ui_Minimum = value; this.Value = this.m_ui_Value; }
        }

        [Description("Progress bar step value."),
        Category("Property"),
        Browsable(true)]
        public uint Step
        {
            get { return this.m_ui_Step; }
            set { this.m_ui_Step = value; Invalidate(); }
        }

        [Description("Progress bar value."),
        Category("Property"),
        Browsable(true)]
        public uint Value
        {
            get { return this.m_ui_Value;  }
            // First raises the value to Minimum, then caps it at Maximum, so if Minimum exceeds
            // Maximum the result is Maximum. Setting Minimum or Maximum clamps the stored value
            // again through this setter.
            set { this.m_ui_Value = Math.Min(Math.Max(this.m_ui_Minimum, value), this.m_ui_Maximum); this.Invalidate(); }
        }


        //-----------//
        //  Drawing  //
        //-----------//

        private void DrawBackground(PaintEventArgs e)
        {
            // This fills the whole control with BackgroundColor, not BackColor, and runs first so
            // the bar, edge and caption paint over it.
            SolidBrush backgroundBrush = new SolidBrush(BackgroundColor);

            e.Graphics.FillRectangle(backgroundBrush, 0, 0, Width, Height);

            backgroundBrush.Dispose();
        }

        private void DrawDashedProgressBar(PaintEventArgs e, bool horizontal, float total, float progress, int width, int height, Brush brush)
        {
            // This counts how many dash-plus-space slots fit along the track, with integer
            // truncation. With the defaults on a 256-pixel-high control, the track is 252 pixels
            // and a slot is 5 + 2 = 7, so there are 36 slots; half progress (126 pixels) gives 18.
            uint totalDashes    = (uint)(total    / (DashWidth + DashSpace));
            uint progressDashes = (uint)(progress / (DashWidth + DashSpace));

            // A partly reached dash is shown as a whole one, so 18 becomes 19, up to the dashes the
            // track holds. Zero progress stays at zero dashes.
            if (progressDashes > 0 && progressDashes < totalDashes) progressDashes++;

            for (uint i = 0; i < progressDashes; i++)
            {
                uint index = i;

                // When Invert equals horizontal, the dashes are pushed to the far end of the
                // track, so a vertical bar fills from the bottom and a horizontal bar fills from
                // the right. With 19 of 36 dashes, they occupy slots 17 to 35.
                if (Invert == horizontal) index += totalDashes - progressDashes;

                // Each dash starts at the inner corner inside the edge and offset. It is DashWidth
                // long along the track and spans the full inner size across it.
                Rectangle dash = new Rectangle(EdgeWidth + Offset,
                    EdgeWidth + Offset,
                    horizontal ? DashWidth : width,
                    horizontal ? height : DashWidth);

                // This is the slot's distance from the track start. Slot 17 with 7-pixel slots
                // lands 119 pixels in.
                int offset = (int)(index * (DashWidth + DashSpace));

                if (horizontal) dash.X += offset;
                else dash.Y += offset;

                e.Graphics.FillRectangle(brush, dash);
            }
        }

        private void DrawProgressBar(PaintEventArgs e,bool horizontal)
        {
            // The inner area excludes EdgeWidth + Offset on both sides. A 24 x 256 control with
            // the defaults gives 20 x 252.
            float fHeight = Height - (EdgeWidth + Offset) * 2;
            float fWidth = Width - (EdgeWidth + Offset) * 2;

            float total = horizontal ? fWidth : fHeight;
            // GetProgressFloatPercentage gives a fraction from 0 to 1, so at Value 50 of 0..100
            // the filled length is 126 of 252 pixels.
            float current = total * GetProgressFloatPercentage();

            // The gradient spans the whole inner area rather than only the filled part. As a
            // result, the colours at a given pixel stay put as progress grows.
            Rectangle brushRect = new Rectangle(EdgeWidth + Offset, EdgeWidth + Offset, (int)fWidth, (int)fHeight);
            Rectangle progressRect = new Rectangle(EdgeWidth + Offset,
                            EdgeWidth + Offset,
                            horizontal ? (int)current : (int)fWidth,
                            horizontal ? (int)fHeight : (int)current);

            // This uses the same direction rule as the dashed style. For a vertical bar that is
            // not inverted, the fill is moved down by the unfilled length (126 pixels at half), so
            // it grows upward from the bottom.
            if (Invert == horizontal)
            {
                if (horizontal) progressRect.X += (int)(fWidth - current);
                else progressRect.Y += (int)(fHeight - current);
            }

            // The angle is 0 degrees (left to right) when BlendInvert equals horizontal, otherwise
            // 90 degrees (top to bottom). By default, the gradient therefore runs across the bar,
            // at right angles to the direction of progress.
            LinearGradientBrush brush = new LinearGradientBrush(brushRect,
                SecondaryColor,
                MainColor,
                BlendInvert == horizontal ? 0.0f : 90.0f);

            // Factor 0 gives SecondaryColor and factor 1 gives MainColor. With BlendFactor 0.2 the
            // positions are 0, 0.1, 0.9 and 1: both sides fade from SecondaryColor to MainColor
            // over their outer 10%, with solid MainColor between. At 0 the fade vanishes; at 1
            // MainColor peaks only at the centre.
            Blend blend = new Blend();
            float[] factors = { 0f, 1f, 1f, 0f };
            float[] positions = {0f,
                                 BlendFactor / 2f,
                                 1f - BlendFactor / 2.0f,
                                 1f };

            blend.Factors = factors;
            blend.Positions = positions;

            brush.Blend = blend;

            // Solid fills one rectangle. Dashed, and any other style value, draws separate dashes
            // with the same brush, so the gradient stays continuous across them.
            switch (this.Style)
            {
                case ProgressStyle.Solid:
                    {
                        e.Graphics.FillRectangle(brush, progressRect);

                        break;
                    }
                case ProgressStyle.Dashed:
                default:
                    {
                        DrawDashedProgressBar(e, horizontal, total, current, (int)fWidth, (int)fHeight, brush);

                        break;
                    }
            }

            brush.Dispose();
        }

        private void DrawEdge(PaintEventArgs e)
        {
            // Edge values other than Rectangle and Rounded draw no edge.
            switch (Edge)
            {
                case ProgressBarEdge.Rectangle:
                    {
                        Pen edgePen = new Pen(EdgeColor);
                        Pen edgeLightPen = new Pen(EdgeLightColor);

                        // The edge is drawn as EdgeWidth nested one-pixel rectangles working
                        // inward. The size is reduced by 1 because DrawRectangle covers width + 1
                        // pixels.
                        for (ushort i = 0; i < EdgeWidth; i++)
                            e.Graphics.DrawRectangle(edgePen, i, i, Width - i * 2 - 1, Height - i * 2 - 1);

                        // The light colour marks only the top and left inner sides, just inside
                        // the edge.
                        e.Graphics.DrawLine(edgeLightPen, EdgeWidth, EdgeWidth, Width - EdgeWidth - 1, EdgeWidth);
                        e.Graphics.DrawLine(edgeLightPen, EdgeWidth, EdgeWidth, EdgeWidth, Height - EdgeWidth - 1);

                        edgePen.Dispose();
                        edgeLightPen.Dispose();

                        break;
                    }
                case ProgressBarEdge.Rounded:
                    {
                        SolidBrush edgeBrush = new SolidBrush(EdgeColor);
                        Pen edgePen = new Pen(EdgeColor);

                        Pen noEdgePen = new Pen(BackColor);

                        Pen edgeLightPen = new Pen(EdgeLightColor);

                        for (ushort i = 0; i < EdgeWidth; i++)
                            e.Graphics.DrawRectangle(edgePen, i, i, Width - i * 2 - 1, Height - i * 2 - 1);

                        // Two pixels at each outer corner are overpainted with the control's
                        // BackColor, so the corners look cut off against the parent.
                        e.Graphics.DrawLine(noEdgePen, 0, 0, 1, 0);
                        e.Graphics.DrawLine(noEdgePen, 0, 0, 0, 1);
                        e.Graphics.DrawLine(noEdgePen, 0, Height - 1, 1, Height - 1);
                        e.Graphics.DrawLine(noEdgePen, 0, Height - 1, 0, Height - 2);
                        e.Graphics.DrawLine(noEdgePen, Width - 2, 0, Width - 1, 0);
                        e.Graphics.DrawLine(noEdgePen, Width - 1, 0, Width - 1, 1);
                        e.Graphics.DrawLine(noEdgePen, Width - 2, Height - 1, Width - 1, Height - 1);
                        e.Graphics.DrawLine(noEdgePen, Width - 1, Height - 2, Width - 1, Height - 1);

                        // A single edge-coloured pixel at each inner corner rounds the inside of
                        // the frame.
                        e.Graphics.FillRectangle(edgeBrush, EdgeWidth, EdgeWidth, 1, 1);
                        e.Graphics.FillRectangle(edgeBrush, EdgeWidth, Height - EdgeWidth - 1, 1, 1);
                        e.Graphics.FillRectangle(edgeBrush, Width - EdgeWidth - 1, EdgeWidth, 1, 1);
                        e.Graphics.FillRectangle(edgeBrush, Width - EdgeWidth - 1, Height - EdgeWidth - 1, 1, 1);

                        // The light lines start and end one pixel short of the corners, so they do
                        // not cover the rounded corner pixels.
                        e.Graphics.DrawLine(edgeLightPen, EdgeWidth + 1, EdgeWidth, Width - EdgeWidth - 2, EdgeWidth);
                        e.Graphics.DrawLine(edgeLightPen, EdgeWidth, EdgeWidth + 1, EdgeWidth, Height - EdgeWidth - 2);

                        edgeBrush.Dispose();

                        edgePen.Dispose();
                        noEdgePen.Dispose();

                        edgeLightPen.Dispose();

                        break;
                    }
            }

            
        }

        private void DrawCaption(PaintEventArgs e)
        {
            // The hint is set only when AntiAliasing is true. Otherwise the Graphics keeps
            // whatever hint it already has.
            if (AntiAliasing)
                e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            // The caption is centred both ways over the whole control and ends in an ellipsis if
            // it does not fit.
            StringFormat format = new StringFormat()
            {
                LineAlignment = StringAlignment.Center,
                Alignment = StringAlignment.Center,
                Trimming = StringTrimming.EllipsisCharacter
            };

            string caption;
            // Value mode shows the raw number, Percent shows the truncated percentage with a sign
            // (for example "50%"), and Custom fills placeholders. Any other mode draws an empty
            // string.
            switch (CaptionMode)
            {
                case ProgressCaptionMode.Value:
                    caption = Value.ToString();
                    break;
                case ProgressCaptionMode.Custom:
                    caption = GetCustomCaption(Caption);
                    break;
                case ProgressCaptionMode.Percent:
                    caption = GetProgressPercentage().ToString() + "%";
                    break;
                default:
                    caption = string.Empty;
                    break;
            }

            SolidBrush shadowBrush = new SolidBrush(ShadowColor);
            SolidBrush captionBrush = new SolidBrush(CaptionColor);

            // The shadow copy is shifted right and down by ShadowOffset, and it is drawn before
            // the caption so the caption sits on top.
            Rectangle shadowRect = new Rectangle(ShadowOffset, ShadowOffset, this.Width, this.Height);
            Rectangle captionRect = new Rectangle(0, 0, this.Width, this.Height);

            if (Shadow)
                e.Graphics.DrawString(caption, Font, shadowBrush, shadowRect, format);

            e.Graphics.DrawString(caption, Font, captionBrush, captionRect, format);

            shadowBrush.Dispose();
            captionBrush.Dispose();
            format.Dispose();
        }


        //--------------//
        //  Overrides   //
        //--------------//

        protected override void OnPaint(PaintEventArgs e)
        {
            // The order sets the layering: background, then the bar, then the edge over the bar's
            // border, then the caption last so it is always readable on top. base.OnPaint then
            // raises Paint for any handlers, after this drawing.
            DrawBackground(e);

            switch (Orientation)
            {
                // Only Horizontal gives a horizontal bar; Vertical and any other value draw
                // vertically.
                case ProgressBarDirection.Horizontal:
                    DrawProgressBar(e, true);
                break;
                case ProgressBarDirection.Vertical:
                default:
                    DrawProgressBar(e, false);
                break;
            }

            DrawEdge(e);

            DrawCaption(e);

            base.OnPaint(e);
        }

        protected override void OnResize(EventArgs e)
        {
            // Every shape is computed from Width and Height, so the whole control must repaint at
            // its new size.
            Invalidate();

            base.OnResize(e);
        }


        //---------------//
        //  Subroutines  //
        //---------------//

        private byte GetProgressPercentage()
        {
            // The fraction is scaled to 0..100 and truncated, so Value 1 of 0..3 shows 33.
            return (byte)((float)(m_ui_Value - m_ui_Minimum) / (float)(m_ui_Maximum - m_ui_Minimum) * 100.0f);
        }

        private float GetProgressFloatPercentage()
        {
            // This returns the filled fraction used for the bar length. Because Value is clamped,
            // it stays within 0 to 1 whenever Minimum is below Maximum.
            return (float)(m_ui_Value - m_ui_Minimum) / (float)(m_ui_Maximum - m_ui_Minimum);
        }

        private string GetCustomCaption(string i_x_Caption)
        {
            // Only the exact tokens "<VALUE>" and "<PERCENTAGE>" are replaced, and all other text
            // is kept. With the default template and Value 50 of 0..100, the result is "50;50".
            return i_x_Caption.Replace("<VALUE>", m_ui_Value.ToString())
                              .Replace("<PERCENTAGE>", GetProgressPercentage().ToString());
        }


        //----------------//
        //  Disposing     //
        //----------------//

        protected override void Dispose(bool disposing)
        {
            // The components container is released only on an explicit Dispose, not from a
            // finalizer. Then the base control cleans up its handle.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        //----------------//
        //  Attributes    //
        //----------------//

        private void InitializeComponent()
        {
            SuspendLayout();
            
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Name = "VerticalProgressBar";
            Size = new System.Drawing.Size(24, 256);
            
            ResumeLayout(false);
        }

        private bool m_b_AntiAliasing  = true;
        /// <summary>
        /// This is the template used by Custom caption mode; see GetCustomCaption.
        /// </summary>
        private string m_x_Caption      = "<VALUE>;<PERCENTAGE>";
        private Color m_x_CaptionColor  = Color.FromKnownColor(KnownColor.Black);
        /// <summary>
        /// Percent is the default mode, so the default template above is shown only after switching
        /// to Custom.
        /// </summary>
        private ProgressCaptionMode m_e_CaptionMode = ProgressCaptionMode.Percent;
        private bool m_b_Shadow = true;
        private Color m_x_ShadowColor = Color.FromKnownColor(KnownColor.White);
        private int m_i_ShadowOffset = 1;
        private ProgressBarEdge m_e_Edge = ProgressBarEdge.Rounded;
        private Color m_x_EdgeColor = Color.FromKnownColor(KnownColor.Gray);
        private Color m_x_EdgeLightColor = Color.FromKnownColor(KnownColor.LightGray);
        private ushort m_us_EdgeWidth  = 1;
        /// <summary>
        /// Bars are vertical by default, matching the 24 x 256 default size.
        /// </summary>
        private ProgressBarDirection m_e_Orientation = ProgressBarDirection.Vertical;
        private Color m_x_BackgroundColor = Color.FromKnownColor(KnownColor.White);
        private ushort m_us_DashSpace = 2;
        private ushort m_us_DashWidth = 5;
        private float m_f_BlendFactor = 0.2f;
        private Color m_x_MainColor = Color.FromKnownColor(KnownColor.Green);
        private ushort m_us_Offset = 1;
        private Color m_x_SecondaryColor = Color.FromKnownColor(KnownColor.White);
        private uint m_ui_Maximum      = 100;
        private uint m_ui_Minimum      = 0;
        private uint m_ui_Step         = 1;
        /// <summary>
        /// The bar starts half filled within the default 0..100 range.
        /// </summary>
        private uint m_ui_Value        = 50;
        private bool m_b_Invert = false;
        private bool m_b_BlendInvert = false;
        /// <summary>
        /// This field has no initializer, so the style starts at the enum's zero value.
        /// </summary>
        private ProgressStyle m_e_Style;
    }
}
