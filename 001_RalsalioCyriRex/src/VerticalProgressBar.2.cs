using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Ralsalio.CyriRex
{
    /// <summary>
    /// Implement a progress bar
    /// </summary>
    internal class VerticalProgressBar : System.Windows.Forms.UserControl
    {
        // Private attributes
        #region Private attributes
        private bool m_b_AntiAliasing = true;
        /// <summary>
        /// Only used when CaptionMode is Custom; &lt;VALUE&gt; and &lt;PERCENTAGE&gt; are replaced
        /// at paint time.
        /// </summary>
        private string m_x_Caption = "<VALUE>;<PERCENTAGE>";
        private Color m_x_CaptionColor = Color.FromKnownColor(KnownColor.Black);
        private ProgressCaptionMode m_e_CaptionMode = ProgressCaptionMode.Percent;
        private bool m_b_Shadow = true;
        private Color m_x_ShadowColor = Color.FromKnownColor(KnownColor.White);
        private int m_i_ShadowOffset = 1;
        private ProgressBarEdge m_e_Edge = ProgressBarEdge.Rounded;
        private Color m_x_EdgeColor = Color.FromKnownColor(KnownColor.Gray);
        private Color m_x_EdgeLightColor = Color.FromKnownColor(KnownColor.LightGray);
        /// <summary>
        /// Each unit is one pixel of frame, drawn inward from the control border.
        /// </summary>
        private ushort m_us_EdgeWidth = 1;
        private ProgressBarDirection m_e_Orientation = ProgressBarDirection.Vertical;
        private bool m_b_Invert = false;
        private bool m_b_BlendInvert = false;
        private Color m_x_BackgroundColor = Color.FromKnownColor(KnownColor.White);
        private ushort m_us_DashSpace = 2;
        private ushort m_us_DashWidth = 5;
        private float m_f_BlendFactor = 0.2F;
        private Color m_x_MainColor = Color.FromKnownColor(KnownColor.Green);
        /// <summary>
        /// Gap in pixels between the frame and the bar on every side.
        /// </summary>
        private ushort m_us_Offset = 1;
        private ProgressStyle m_e_Style;
        private Color m_x_SecondaryColor = Color.FromKnownColor(KnownColor.White);
        /// <summary>
        /// Default range 0..100 with Value starting at 50.
        /// </summary>
        private uint m_ui_Maximum = 100;
        private uint m_ui_Minimum = 0;
        private uint m_ui_Step = 1;
        private uint m_ui_Value = 50;
        #endregion

        // Methods
        #region Methods
        /// <summary>
        /// Constructor
        /// </summary>
        public VerticalProgressBar()
        {
            InitializeComponent();

            // The whole client area is painted in OnPaint, so the background erase is skipped and
            // drawing is double-buffered to avoid flicker.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
        }
        /// <summary>
        /// Increment value by step (.Value += .Step)
        /// </summary>
        public void PerformStep()
        {
            // Goes through the Value setter, so the result is clamped to Minimum..Maximum and
            // repainted.
            Value += Step;
        }
        /// <summary>
        /// Increment default value (.Value += value)
        /// </summary>
        /// <param name="i_ui_Value">Value to increment</param>
        public void Increment(uint i_ui_Value)
        {
            // Same path as PerformStep: the sum is clamped by the Value setter.
            Value += i_ui_Value;
        }
        #endregion

        // Properties
        #region Properties
        /// <summary>
        /// Progress bar anti aliasing flag
        /// </summary>
        [Description("Enable or disable the progress bar anti-aliasing.")]
        [Category("Caption")]
        [Browsable(true)]
        public bool AntiAliasing
        {
            // Only changes caption text rendering, not the bar or edges.
            get { return m_b_AntiAliasing; }
            set
            {
                // Like every property setter here, this stores the value and invalidates so the
                // next paint shows it.
                m_b_AntiAliasing = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Progress bar caption
        /// </summary>
        [Category("Caption")]
        [Browsable(true)]
        [Description("Set the progress bar caption.")]
        public String Caption
        {
            get { return m_x_Caption; }
            set
            {
                m_x_Caption = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Progress bar caption color
        /// </summary>
        [Description("Set the progress bar caption color.")]
        [Browsable(true)]
        [Category("Caption")]
        public Color CaptionColor
        {
            get { return m_x_CaptionColor; }
            set
            {
                m_x_CaptionColor = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Progress bar caption mode
        /// </summary>
        [Browsable(true)]
        [Description("Set the progress bar caption mode.")]
        [Category("Caption")]
        public ProgressCaptionMode CaptionMode
        {
            get { return m_e_CaptionMode; }
            set
            {
                m_e_CaptionMode = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Progress bar caption font
        /// </summary>
        [Browsable(true)]
        [Category("Caption")]
        [Description("Set the progress bar caption font.")]
        public override Font Font
        {
            get { return base.Font; }
            set
            {
                base.Font = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Progress bar caption shadow flag
        /// </summary>
        [Browsable(true)]
        [Description("Enable or disable the progress bar text shadow.")]
        [Category("Caption")]
        public bool Shadow
        {
            get { return m_b_Shadow; }
            set
            {
                m_b_Shadow = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Progress bar caption shadow color
        /// </summary>
        [Browsable(true)]
        [Description("Set the progress bar shadow color.")]
        [Category("Caption")]
        public Color ShadowColor
        {
            get { return m_x_ShadowColor; }
            set
            {
                m_x_ShadowColor = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Progress bar caption shadow offset
        /// </summary>
        [Browsable(true)]
        [Description("Set the progress bar shadow offset.")]
        [Category("Caption")]
        public int ShadowOffset
        {
            get { return m_i_ShadowOffset; }
            set
            {
                // The offset is signed; a negative value moves the shadow up and left.
                m_i_ShadowOffset = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Edge type
        /// </summary>
        [Description("Set the progress bar edge type.")]
        [Category("Edge")]
        [Browsable(true)]
        public ProgressBarEdge Edge
        {
            get { return m_e_Edge; }
            set
            {
                m_e_Edge = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Edge color
        /// </summary>
        [Browsable(true)]
        [Category("Edge")]
        [Description("Set the progress bar edge color.")]
        public Color EdgeColor
        {
            get { return m_x_EdgeColor; }
            set
            {
                m_x_EdgeColor = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Edge light color
        /// </summary>
        [Category("Edge")]
        [Description("Set the progress bar edge light color.")]
        [Browsable(true)]
        public Color EdgeLightColor
        {
            get { return m_x_EdgeLightColor; }
            set
            {
                m_x_EdgeLightColor = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Edge width
        /// </summary>
        [Browsable(true)]
        [Category("Edge")]
        [Description("Set the progress bar edge width.")]
        public ushort EdgeWidth
        {
            get { return m_us_EdgeWidth; }
            set
            {
                m_us_EdgeWidth = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Progress bar invert flag
        /// </summary>
        [Category("Orientation")]
        [Browsable(true)]
        [Description("Invert the progress bar direction.")]
        public bool Invert
        {
            get { return m_b_Invert; }
            set
            {
                m_b_Invert = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Progress bar direction
        /// </summary>
        [Browsable(true)]
        [Category("Orientation")]
        [Description("Set the progress bar orientation.")]
        public ProgressBarDirection Orientation
        {
            get { return m_e_Orientation; }
            set
            {
                m_e_Orientation = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Progress bar back color
        /// </summary>
        [Browsable(true)]
        [Description("Set the progress bar background color.")]
        [Category("Progress")]
        public Color BackgroundColor
        {
            get { return m_x_BackgroundColor; }
            set
            {
                m_x_BackgroundColor = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Progress bar dash 'space' between 2 dashes
        /// </summary>
        [Browsable(true)]
        [Description("Set the space between progress bar dash for Dashed style.")]
        [Category("Progress")]
        public ushort DashSpace
        {
            get { return m_us_DashSpace; }
            set
            {
                m_us_DashSpace = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Progress bar dash width for dashed style
        /// </summary>
        [Category("Progress")]
        [Description("Set the progress bar dash width for Dashed style.")]
        [Browsable(true)]
        public ushort DashWidth
        {
            get { return m_us_DashWidth; }
            set
            {
                m_us_DashWidth = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Progress bar blend factor
        /// </summary>
        [Browsable(true)]
        [Category("Progress")]
        [Description("Set the progress bar blend factor (between 0.0f and 1.0f).")]
        public float BlendFactor
        {
            get { return m_f_BlendFactor; }
            set
            {
                // Out-of-range input is clamped to 0.0..1.0 rather than rejected.
                m_f_BlendFactor = Math.Min(Math.Max(0.0f, value), 1.0f);
                Invalidate();
            }
        }
        /// <summary>
        /// Progress bar blend invert flag
        /// </summary>
        [Browsable(true)]
        [Category("Progress")]
        [Description("Invert the progress bar blend orientation.")]
        public bool BlendInvert
        {
            get { return m_b_BlendInvert; }
            set
            {
                m_b_BlendInvert = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Progress bar main color
        /// </summary>
        [Description("Set the progress bar main color.")]
        [Category("Progress")]
        [Browsable(true)]
        public Color MainColor
        {
            get { return m_x_MainColor; }
            set
            {
                m_x_MainColor = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Progress bar offset (border size)
        /// </summary>
        [Browsable(true)]
        [Category("Progress")]
        [Description("Set the progress bar offset (top, bottom, left, right).")]
        public ushort Offset
        {
            get { return m_us_Offset; }
            set
            {
                m_us_Offset = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Progress bar secondary color
        /// </summary>
        [Browsable(true)]
        [Category("Progress")]
        [Description("Set the progress bar secondary color.")]
        public Color SecondaryColor
        {
            get { return m_x_SecondaryColor; }
            set
            {
                m_x_SecondaryColor = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Progress bar style
        /// </summary>
        [Category("Progress")]
        [Description("Set the progress bar style.")]
        [Browsable(true)]
        public ProgressStyle Style
        {
            get { return m_e_Style; }
            set
            {
                m_e_Style = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Progress bar maximum
        /// </summary>
        [Category("Property")]
        [Browsable(true)]
        [Description("Progress bar maximum value.")]
        public uint Maximum
        {
            get { return m_ui_Maximum; }
            set
            {
                m_ui_Maximum = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Progress bar minimum
        /// </summary>
        [Browsable(true)]
        [Description("Progress bar minimum value.")]
        [Category("Property")]
        public uint Minimum
        {
            get { return m_ui_Minimum; }
            set
            {
                m_ui_Minimum = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Progress bar step
        /// </summary>
        [Category("Property")]
        [Browsable(true)]
        [Description("Progress bar step value.")]
        public uint Step
        {
            get { return m_ui_Step; }
            set
            {
                m_ui_Step = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Progress bar value
        /// </summary>
        [Browsable(true)]
        [Description("Progress bar value.")]
        [Category("Property")]
        public uint Value
        {
            get { return m_ui_Value; }
            set
            {
                // Math.Max is applied before Math.Min, so when Minimum is above Maximum the result
                // is Maximum. With Minimum 0 and Maximum 100, 150 becomes 100. Because unsigned
                // values cannot be negative, the value never falls below 0.
                m_ui_Value = Math.Min(Math.Max(m_ui_Minimum, value), m_ui_Maximum);
                Invalidate();
            }
        }
        #endregion

        // Event handlers
        #region Event handlers
        protected override void OnPaint(PaintEventArgs i_x_PaintEventArgs)
        {
            // Draw background
            SolidBrush l_x_Brush;

            // Fills the whole client area first; the bar, edges and caption are drawn over it in
            // that order.
            l_x_Brush = new SolidBrush(BackgroundColor);
            i_x_PaintEventArgs.Graphics.FillRectangle(l_x_Brush, 0, 0, Width, Height);
            l_x_Brush.Dispose();

            // Draw progress bar
            switch (Orientation)
            {
                case ProgressBarDirection.Horizontal:
                    {
                        // Inner length is the control size minus edge and offset on both sides.
                        // With Width 256, EdgeWidth 1 and Offset 1 it is 252; at 50% the fill is
                        // 126, and the default 7-pixel pitch gives 36 slots of which 18 are
                        // filled.
                        float l_f_Height = this.Height - (EdgeWidth + Offset) * 2;
                        float l_i_Width = this.Width - (EdgeWidth + Offset) * 2;
                        float l_i_Increment = l_i_Width * GetProgressFloatPercentage();
                        // The slot pitch is one dash plus one gap; the division truncates to whole
                        // slots.
                        uint l_ui_SlotCount = (uint)((float)l_i_Width / (float)(DashWidth + DashSpace));
                        uint l_ui_SlotSkip = (uint)((float)l_i_Increment / (float)(DashWidth + DashSpace));
                        Rectangle l_x_ProgressArea = new Rectangle(EdgeWidth + Offset,
                                                EdgeWidth + Offset,
                                                (int)l_i_Width,
                                                (int)l_f_Height);
                        Rectangle l_x_ProgressDash = new Rectangle(EdgeWidth + Offset,
                                                                    EdgeWidth + Offset,
                                                                    (int)l_i_Increment,
                                                                    (int)l_f_Height);
                        if (Invert)
                        {
                            // When inverted, the fill moves right by the unfilled length so it
                            // grows from the right edge.
                            l_x_ProgressDash.X += (int)(l_i_Width - l_i_Increment);
                        }

                        LinearGradientBrush l_x_ShadeBrush;

                        // The brush spans the whole progress area rather than the filled part, so
                        // the shading stays put as Value changes. An angle of 90 runs the ramp top
                        // to bottom across the bar's thickness, and 0 runs it along the length.
                        l_x_ShadeBrush = new LinearGradientBrush(l_x_ProgressArea,
                                                                    SecondaryColor,
                                                                    MainColor,
                                                                    BlendInvert ? 0.0f : 90.0f);

                        Blend l_x_Blend = new Blend();
                        // Factor 0 gives SecondaryColor and factor 1 gives MainColor, so the bar
                        // is MainColor in its middle band and ramps to SecondaryColor at both
                        // ends.
                        float[] l_x_Factors = { 0.0f, 1.0f, 1.0f, 0.0f };
                        // Positions must rise from 0 to 1; the clamp in BlendFactor keeps
                        // BlendFactor/2 at or below 1 - BlendFactor/2. With the default 0.2 the
                        // positions are 0, 0.1, 0.9 and 1, so each ramp takes a tenth of the bar.
                        float[] l_x_Positions = { 0.0f, BlendFactor / 2.0f, 1.0f - (BlendFactor / 2.0f), 1.0f };
                        l_x_Blend.Factors = l_x_Factors;
                        l_x_Blend.Positions = l_x_Positions;
                        l_x_ShadeBrush.Blend = l_x_Blend;

                        // Any Style other than Solid falls to the dashed drawing.
                        switch (Style)
                        {
                            case ProgressStyle.Solid:
                                i_x_PaintEventArgs.Graphics.FillRectangle(l_x_ShadeBrush, l_x_ProgressDash);
                                break;
                            default:
                            case ProgressStyle.Dashed:
                                // A slot that is only partly reached is drawn as a whole dash, so
                                // one is added. At zero filled slots nothing is added and no dash
                                // is drawn.
                                if (l_ui_SlotSkip > 0)
                                {
                                    l_ui_SlotSkip++;
                                }
                                for (uint l_i_Index = 0; l_i_Index < l_ui_SlotSkip; l_i_Index++)
                                {
                                    uint l_ui_I = l_i_Index;

                                    if (Invert)
                                    {
                                        // When inverted, dash indices start after the unfilled
                                        // slots, so the dashes sit at the far (right) end.
                                        l_ui_I += (l_ui_SlotCount - l_ui_SlotSkip);
                                    }
                                    Rectangle l_x_Element = new Rectangle(EdgeWidth + Offset,
                                                            EdgeWidth + Offset,
                                                            DashWidth,
                                                            (int)l_f_Height);
                                    // Each dash starts one pitch (DashWidth + DashSpace) after the
                                    // previous one.
                                    l_x_Element.X += (int)(l_ui_I * (DashWidth + DashSpace));
                                    i_x_PaintEventArgs.Graphics.FillRectangle(l_x_ShadeBrush, l_x_Element);
                                }
                                break;
                        }
                        l_x_ShadeBrush.Dispose();
                    }
                    break;
                // Any Orientation other than Horizontal is drawn vertically.
                default:
                case ProgressBarDirection.Vertical:
                    {
                        float l_i_Width = this.Width - (EdgeWidth + Offset) * 2;
                        float l_f_Height = this.Height - (EdgeWidth + Offset) * 2;
                        float l_f_Increment = l_f_Height * GetProgressFloatPercentage();
                        uint l_ui_SlotCount = (uint)((float)l_f_Height / (float)(DashWidth + DashSpace));
                        uint l_ui_SlotSkip = (uint)((float)l_f_Increment / (float)(DashWidth + DashSpace));
                        Rectangle l_x_ProgressArea = new Rectangle(EdgeWidth + Offset,
                                                EdgeWidth + Offset,
                                                (int)l_i_Width,
                                                (int)l_f_Height);
                        Rectangle l_x_ProgressDash = new Rectangle(EdgeWidth + Offset,
                                                                    EdgeWidth + Offset,
                                                                    (int)l_i_Width,
                                                                    (int)l_f_Increment);
                        // When not inverted, the vertical fill grows upward from the bottom. With
                        // an inner height of 252 at 50%, Y moves from 2 to 2 + 126 = 128.
                        if (!Invert)
                        {
                            l_x_ProgressDash.Y += (int)(l_f_Height - l_f_Increment);
                        }

                        LinearGradientBrush l_x_ShadeBrush;

                        // For the vertical bar the angles are swapped: 0 shades across the width,
                        // and BlendInvert's 90 shades along the height.
                        l_x_ShadeBrush = new LinearGradientBrush(l_x_ProgressArea,
                                                                    SecondaryColor,
                                                                    MainColor,
                                                                    BlendInvert ? 90.0f : 0.0f);
                        Blend l_x_Blend = new Blend();
                        float[] l_x_Factors = { 0.0f, 1.0f, 1.0f, 0.0f };
                        float[] l_x_Positions = { 0.0f, BlendFactor / 2.0f, 1.0f - (BlendFactor / 2.0f), 1.0f };
                        l_x_Blend.Factors = l_x_Factors;
                        l_x_Blend.Positions = l_x_Positions;
                        l_x_ShadeBrush.Blend = l_x_Blend;

                        switch (Style)
                        {
                            case ProgressStyle.Solid:
                                i_x_PaintEventArgs.Graphics.FillRectangle(l_x_ShadeBrush, l_x_ProgressDash);
                                break;
                            default:
                            case ProgressStyle.Dashed:
                                if (l_ui_SlotSkip > 0)
                                {
                                    l_ui_SlotSkip++;
                                }
                                for (uint l_i_Index = 0; l_i_Index < l_ui_SlotSkip; l_i_Index++)
                                {
                                    uint l_ui_I = l_i_Index;

                                    // Dashes also count up from the bottom unless inverted,
                                    // matching the solid fill.
                                    if (!Invert)
                                    {
                                        l_ui_I += (l_ui_SlotCount - l_ui_SlotSkip);
                                    }
                                    Rectangle l_x_Element = new Rectangle(EdgeWidth + Offset,
                                                            EdgeWidth + Offset,
                                                            (int)l_i_Width,
                                                            DashWidth);
                                    l_x_Element.Y += (int)(l_ui_I * (DashWidth + DashSpace));
                                    i_x_PaintEventArgs.Graphics.FillRectangle(l_x_ShadeBrush, l_x_Element);
                                }
                                break;
                        }
                        l_x_ShadeBrush.Dispose();
                    }
                    break;
            }

            // Draw edges
            switch (Edge)
            {
                case ProgressBarEdge.Rectangle:
                    {
                        Pen l_x_Pen = new Pen(EdgeColor);
                        Pen l_x_LightPen = new Pen(EdgeLightColor);

                        // Draws EdgeWidth nested one-pixel rectangles, each inset one more pixel.
                        // The -1 is needed because DrawRectangle with a one-pixel pen covers width
                        // + 1 pixels.
                        for (ushort l_ui_Index = 0; l_ui_Index < EdgeWidth; l_ui_Index++)
                        {
                            i_x_PaintEventArgs.Graphics.DrawRectangle(l_x_Pen,
                                       l_ui_Index,
                                       l_ui_Index,
                                       this.Width - (l_ui_Index * 2) - 1,
                                       this.Height - (l_ui_Index * 2) - 1);
                        }

                        // Make some 'non - flat' rendering
                        i_x_PaintEventArgs.Graphics.DrawLine(l_x_LightPen,
                                              EdgeWidth,
                                              EdgeWidth,
                                              this.Width - EdgeWidth - 1,
                                              EdgeWidth);
                        // The light lines on the inner top and left give a raised look.
                        i_x_PaintEventArgs.Graphics.DrawLine(l_x_LightPen,
                                              EdgeWidth,
                                              EdgeWidth,
                                              EdgeWidth,
                                              this.Height - EdgeWidth - 1);
                        l_x_Pen.Dispose();
                        l_x_LightPen.Dispose();
                    }
                    break;
                case ProgressBarEdge.Rounded:
                    {
                        l_x_Brush = new SolidBrush(EdgeColor);
                        Pen l_x_Pen = new Pen(EdgeColor);
                        // Corner pixels use the control's BackColor, which can differ from
                        // BackgroundColor.
                        Pen l_x_BackPen = new Pen(this.BackColor);
                        Pen l_x_LightPen = new Pen(EdgeLightColor);

                        for (ushort l_ui_Index = 0; l_ui_Index < EdgeWidth; l_ui_Index++)
                        {
                            i_x_PaintEventArgs.Graphics.DrawRectangle(l_x_Pen,
                                       l_ui_Index,
                                       l_ui_Index,
                                       this.Width - (l_ui_Index * 2) - 1,
                                       this.Height - (l_ui_Index * 2) - 1);
                        }

                        // Each corner has its outermost pixels repainted with the control's
                        // BackColor, not BackgroundColor, to cut the corner and round it.
                        i_x_PaintEventArgs.Graphics.DrawLine(l_x_BackPen, 0, 0, 1, 0);
                        i_x_PaintEventArgs.Graphics.DrawLine(l_x_BackPen, 0, 0, 0, 1);

                        i_x_PaintEventArgs.Graphics.DrawLine(l_x_BackPen, 0, Height - 1, 1, Height - 1);
                        i_x_PaintEventArgs.Graphics.DrawLine(l_x_BackPen, 0, Height - 1, 0, Height - 2);

                        i_x_PaintEventArgs.Graphics.DrawLine(l_x_BackPen, Width - 2, 0, Width - 1, 0);
                        i_x_PaintEventArgs.Graphics.DrawLine(l_x_BackPen, Width - 1, 0, Width - 1, 1);

                        i_x_PaintEventArgs.Graphics.DrawLine(l_x_BackPen, Width - 2, Height - 1, Width - 1, Height - 1);
                        i_x_PaintEventArgs.Graphics.DrawLine(l_x_BackPen, Width - 1, Height - 2, Width - 1, Height - 1);

                        // Make some 'non - flat' rendering
                        i_x_PaintEventArgs.Graphics.FillRectangle(l_x_Brush, EdgeWidth, EdgeWidth, 1, 1);
                        // Fills the inner corner pixels with EdgeColor so the rounded frame keeps
                        // its thickness there.
                        i_x_PaintEventArgs.Graphics.FillRectangle(l_x_Brush, EdgeWidth, Height - EdgeWidth - 1, 1, 1);
                        i_x_PaintEventArgs.Graphics.FillRectangle(l_x_Brush, Width - EdgeWidth - 1, EdgeWidth, 1, 1);
                        i_x_PaintEventArgs.Graphics.FillRectangle(l_x_Brush, Width - EdgeWidth - 1, Height - EdgeWidth - 1, 1, 1);

                        // Make some 'non - flat' rendering
                        i_x_PaintEventArgs.Graphics.DrawLine(l_x_LightPen,
                                              EdgeWidth + 1,
                                              EdgeWidth,
                                              this.Width - EdgeWidth - 2,
                                              EdgeWidth);
                        // The rounded variant's light lines start and stop one pixel short so the
                        // corner pixels drawn above stay intact.
                        i_x_PaintEventArgs.Graphics.DrawLine(l_x_LightPen,
                                              EdgeWidth,
                                              EdgeWidth + 1,
                                              EdgeWidth,
                                              this.Height - EdgeWidth - 2);
                        l_x_Brush.Dispose();
                        l_x_Pen.Dispose();
                        l_x_BackPen.Dispose();
                        l_x_LightPen.Dispose();
                    }
                    break;
            }

            // Render text
            if (AntiAliasing)
            {
                // Only affects caption text. When the flag is off, the Graphics keeps its default
                // hint.
                i_x_PaintEventArgs.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            }

            StringFormat l_x_Culture;

            l_x_Culture = new StringFormat();
            l_x_Culture.LineAlignment = StringAlignment.Center;
            l_x_Culture.Alignment = StringAlignment.Center;
            // A caption wider than the control is cut with an ellipsis.
            l_x_Culture.Trimming = StringTrimming.EllipsisCharacter;

            string l_x_Text = String.Empty;

            // Any CaptionMode outside Value, Custom and Percent draws no text.
            switch (CaptionMode)
            {
                case ProgressCaptionMode.Value:
                    l_x_Text = Value.ToString();
                    break;
                case ProgressCaptionMode.Custom:
                    l_x_Text = GetCustomCaption(Caption);
                    break;
                case ProgressCaptionMode.Percent:
                    l_x_Text = GetProgressPercentage().ToString() + "%";
                    break;
                default:
                    l_x_Text = String.Empty;
                    break;
            }

            SolidBrush l_x_ShadowBrush = new SolidBrush(ShadowColor);
            SolidBrush l_x_TextBrush = new SolidBrush(CaptionColor);
            // The shadow is drawn first, shifted by ShadowOffset on both axes, so the caption
            // lands on top of it.
            Rectangle l_x_ShadowArea = new Rectangle(ShadowOffset, ShadowOffset, Width, Height);
            Rectangle l_x_TextArea = new Rectangle(0, 0, Width, Height);

            if (Shadow)
            {
                i_x_PaintEventArgs.Graphics.DrawString(l_x_Text,
                                        Font,
                                        l_x_ShadowBrush,
                                        l_x_ShadowArea,
                                        l_x_Culture);
            }

            i_x_PaintEventArgs.Graphics.DrawString(l_x_Text,
                                    Font,
                                    l_x_TextBrush,
                                    l_x_TextArea,
                                    l_x_Culture);

            l_x_ShadowBrush.Dispose();
            l_x_TextBrush.Dispose();

            // Called last so Paint event handlers draw over the finished gauge.
            base.OnPaint(i_x_PaintEventArgs);
        }
        protected override void OnResize(EventArgs i_x_EventArgs)
        {
            // All geometry is derived from Width and Height, so any resize needs a full repaint.
            Invalidate();
            base.OnResize(i_x_EventArgs);
        }
        #endregion

        // Internal methods
        #region Internal methods
        /// <summary>
        /// Get progress percentage
        /// </summary>
        /// <returns>Progress percentage in byte (0 - 100)</returns>
        Byte GetProgressPercentage()
        {
            // Percentage of the span from Minimum to Maximum, truncated toward zero by the byte
            // cast. With Minimum 20, Maximum 120 and Value 70 it gives 50/100*100 = 50; with
            // Minimum 0, Maximum 3 and Value 2 it gives 66, not 67. Value is kept inside the range
            // by its setter, so the result stays within 0..100.
            return (Byte)(((float)(m_ui_Value - m_ui_Minimum) / (float)(m_ui_Maximum - m_ui_Minimum)) * 100.0f);
        }
        /// <summary>
        /// Get progress floating percentage (to be used in graphing calculation)
        /// </summary>
        /// <returns>Float percentage (0.0f - 1.0f)</returns>
        float GetProgressFloatPercentage()
        {
            // Same ratio as GetProgressFloatPercentage but unscaled, 0.0 to 1.0, and it multiplies
            // the inner bar length. With Minimum 20, Maximum 120 and Value 70 it is 0.5.
            return ((float)(m_ui_Value - m_ui_Minimum) / (float)(m_ui_Maximum - m_ui_Minimum));
        }
        /// <summary>
        /// Get custom caption from input string
        /// </summary>
        /// <param name="i_x_Caption">Caption to parse</param>
        /// <returns>Custom caption</returns>
        String GetCustomCaption(String i_x_Caption)
        {
            string l_x_Caption = i_x_Caption;

            // Tokens are matched case-sensitively, and every occurrence is replaced. With the
            // default caption, Value 50 and range 0..100 the text is "50;50".
            l_x_Caption = l_x_Caption.Replace("<VALUE>", m_ui_Value.ToString());
            // The percentage here is the same truncated byte value used by Percent mode, without a
            // "%" sign.
            l_x_Caption = l_x_Caption.Replace("<PERCENTAGE>", GetProgressPercentage().ToString());

            return l_x_Caption;
        }
        #endregion

        #region Region declaration
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The initial size of 24 by 256 suits the default vertical orientation.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // VerticalProgressBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "VerticalProgressBar";
            this.Size = new System.Drawing.Size(24, 256);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
