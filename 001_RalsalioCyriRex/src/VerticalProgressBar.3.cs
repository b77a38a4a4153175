using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Ralsalio.CyriRex
{
    /// <summary>
    /// Custom drawn progress bar
    /// </summary>
    internal partial class VerticalProgressBar : System.Windows.Forms.UserControl
    {
        #region Attributes

        #region Global

        private bool m_b_AntiAliasing = true;

        #endregion

        #region Caption

        private String m_x_Caption = "<VALUE>;<PERCENTAGE>";
        private System.Drawing.Color m_x_CaptionColor = System.Drawing.Color.Black;
        /// <summary>
        /// With the default Percent mode, Caption is ignored. The template is used only in Custom
        /// mode.
        /// </summary>
        private ProgressCaptionMode m_e_CaptionMode = ProgressCaptionMode.Percent;
        private Boolean m_b_Shadow = true;
        private System.Drawing.Color m_x_ShadowColor = System.Drawing.Color.White;
        private Int32 m_i_ShadowOffset = 1;

        #endregion

        #region Edge

        private ProgressBarEdge m_e_Edge = ProgressBarEdge.Rounded;
        private System.Drawing.Color m_x_EdgeColor = System.Drawing.Color.Gray;
        private System.Drawing.Color m_x_EdgeLightColor = System.Drawing.Color.LightGray;
        private UInt16 m_us_EdgeWidth = 1;

        #endregion

        #region Orientation

        private ProgressBarDirection m_e_Orientation = ProgressBarDirection.Vertical;
        private bool m_b_Invert = false;

        #endregion

        #region Progress

        private System.Drawing.Color m_x_BackgroundColor = System.Drawing.Color.White;
        private UInt16 m_us_DashSpace = 2;
        private UInt16 m_us_DashWidth = 5;
        private float m_f_BlendFactor = 0.2F;
        private bool m_b_BlendInvert = false;
        private System.Drawing.Color m_x_MainColor = System.Drawing.Color.Green;
        private UInt16 m_us_Offset = 1;
        private System.Drawing.Color m_x_SecondaryColor = System.Drawing.Color.White;
        private ProgressStyle m_e_Style = ProgressStyle.Solid;

        #endregion

        #region Property

        private uint m_ui_Maximum = 100;
        private uint m_ui_Minimum = 0;
        private uint m_ui_Step = 1;
        private uint m_ui_Value = 50;

        #endregion

        #endregion

        #region Constructor / Destructor

        public VerticalProgressBar()
            : base()
        {
            InitializeComponent();

            // set styles
            this.SetStyle(ControlStyles.UserPaint, true);
            // AllPaintingInWmPaint skips the separate background erase, and DoubleBuffer draws
            // off-screen. Together with the full fill in OnPaint, this keeps repaints from
            // flickering.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Perform a step
        /// </summary>
        public void PerformStep()
        {
            // Repeated steps stop at Maximum because the Value setter clamps the sum.
            this.Value += this.Step;
        }

        /// <summary>
        /// Increment
        /// </summary>
        /// <param name="i_ui_Value">Number to incrent with</param>
        public void Increment(UInt32 i_ui_Value)
        {
            this.Value += i_ui_Value;
        }

        #endregion

        #region Properties

        #region Global

        /// <summary>
        /// Anti-aliasing
        /// </summary>
        [Browsable(true)]
        [Category("Caption")]
        [Description("Enable or disable the progress bar anti-aliasing.")]
        public Boolean AntiAliasing
        {
            get { return m_b_AntiAliasing; }
            set { m_b_AntiAliasing = value; this.Invalidate(); }
        }

        #endregion

        #region Caption

        /// <summary>
        /// Caption
        /// </summary>
        [Browsable(true)]
        [Category("Caption")]
        [Description("Set the progress bar caption.")]
        public String Caption
        {
            get { return m_x_Caption; }
            set { m_x_Caption = value; this.Invalidate(); }
        }

        /// <summary>
        /// Caption color
        /// </summary>
        [Browsable(true)]
        [Category("Caption")]
        [Description("Set the progress bar caption color.")]
        public System.Drawing.Color CaptionColor
        {
            get { return m_x_CaptionColor; }
            set { m_x_CaptionColor = value; this.Invalidate(); }
        }

        /// <summary>
        /// Caption mode
        /// </summary>
        [Browsable(true)]
        [Category("Caption")]
        [Description("Set the progress bar caption mode.")]
        public ProgressCaptionMode CaptionMode
        {
            get { return m_e_CaptionMode; }
            set { m_e_CaptionMode = value; this.Invalidate(); }
        }

        /// <summary>
        /// Font
        /// </summary>
        [Browsable(true)]
        [Category("Caption")]
        [Description("Set the progress bar caption font.")]
        override public Font Font
        {
            get { return base.Font; }
            set { base.Font = value; this.Invalidate(); }
        }

        /// <summary>
        /// Text shadow
        /// </summary>
        [Browsable(true)]
        [Category("Caption")]
        [Description("Enable or disable the progress bar text shadow.")]
        public Boolean Shadow
        {
            get { return m_b_Shadow; }
            set { m_b_Shadow = value; this.Invalidate(); }
        }

        /// <summary>
        /// Text shadow color
        /// </summary>
        [Browsable(true)]
        [Category("Caption")]
        [Description("Set the progress bar shadow color.")]
        public System.Drawing.Color ShadowColor
        {
            get { return m_x_ShadowColor; }
            set { m_x_ShadowColor = value; this.Invalidate(); }
        }

        /// <summary>
        /// Text shadow offset
        /// </summary>
        [Browsable(true)]
        [Category("Caption")]
        [Description("Set the progress bar shadow offset.")]
        public Int32 ShadowOffset
        {
            get { return m_i_ShadowOffset; }
            set { m_i_ShadowOffset = value; this.Invalidate(); }
        }

        #endregion

        #region Edge

        /// <summary>
        /// Edge type
        /// </summary>
        [Browsable(true)]
        [Category("Edge")]
        [Description("Set the progress bar edge type.")]
        public ProgressBarEdge Edge
        {
            get { return m_e_Edge; }
            set { m_e_Edge = value; this.Invalidate(); }
        }

        /// <summary>
        /// Edge color
        /// </summary>
        [Browsable(true)]
        [Category("Edge")]
        [Description("Set the progress bar edge color.")]
        public System.Drawing.Color EdgeColor
        {
            get { return m_x_EdgeColor; }
            set { m_x_EdgeColor = value; this.Invalidate(); }
        }

        /// <summary>
        /// Edge light color
        /// </summary>
        [Browsable(true)]
        [Category("Edge")]
        [Description("Set the progress bar edge light color.")]
        public System.Drawing.Color EdgeLightColor
        {
            get { return m_x_EdgeLightColor; }
            set { m_x_EdgeLightColor = value; this.Invalidate(); }
        }

        /// <summary>
        /// Edge width
        /// </summary>
        [Browsable(true)]
        [Category("Edge")]
        [Description("Set the progress bar edge width.")]
        public UInt16 EdgeWidth
        {
            get { return m_us_EdgeWidth; }
            set { m_us_EdgeWidth = value; this.Invalidate(); }
        }

        #endregion

        #region Orientation

        /// <summary>
        /// Direction
        /// </summary>
        [Browsable(true)]
        [Category("Orientation")]
        [Description("Set the progress bar orientation.")]
        public ProgressBarDirection Orientation
        {
            get { return m_e_Orientation; }
            set { m_e_Orientation = value; this.Invalidate(); }
        }

        /// <summary>
        /// Invert direction
        /// </summary>
        [Browsable(true)]
        [Category("Orientation")]
        [Description("Invert the progress bar direction.")]
        public bool Invert
        {
            get { return m_b_Invert; }
            set { m_b_Invert = value; this.Invalidate(); }
        }

        #endregion

        #region Progress

        /// <summary>
        /// Background color
        /// </summary>
        [Browsable(true)]
        [Category("Progress")]
        [Description("Set the progress bar background color.")]
        public System.Drawing.Color BackgroundColor
        {
            get { return m_x_BackgroundColor; }
            set { m_x_BackgroundColor = value; this.Invalidate(); }
        }

        /// <summary>
        /// Dash space width
        /// </summary>
        [Browsable(true)]
        [Category("Progress")]
        [Description("Set the space between progress bar dash for Dashed style.")]
        public UInt16 DashSpace
        {
            get { return m_us_DashSpace; }
            set { m_us_DashSpace = value; this.Invalidate(); }
        }

        /// <summary>
        /// Dash width
        /// </summary>
        [Browsable(true)]
        [Category("Progress")]
        [Description("Set the progress bar dash width for Dashed style.")]
        public UInt16 DashWidth
        {
            get { return m_us_DashWidth; }
            set { m_us_DashWidth = value; this.Invalidate(); }
        }

        /// <summary>
        /// Blend factor
        /// </summary>
        [Browsable(true)]
        [Category("Progress")]
        [Description("Set the progress bar blend factor (between 0.0f and 1.0f).")]
        public float BlendFactor
        {
            get { return m_f_BlendFactor; }
            // BlendFactor is clamped to 0..1, which keeps the blend positions ascending:
            // BlendFactor / 2 never passes 1 - BlendFactor / 2. At 1.0 they meet at 0.5 and the
            // band of full main colour disappears.
            set { m_f_BlendFactor = Math.Min(Math.Max(0.0F, value), 1.0F); this.Invalidate(); }
        }

        /// <summary>
        /// Invert blend
        /// </summary>
        [Browsable(true)]
        [Category("Progress")]
        [Description("Invert the progress bar blend orientation.")]
        public bool BlendInvert
        {
            get { return m_b_BlendInvert; }
            set { m_b_BlendInvert = value; this.Invalidate(); }
        }

        /// <summary>
        /// Main color
        /// </summary>
        [Browsable(true)]
        [Category("Progress")]
        [Description("Set the progress bar main color.")]
        public System.Drawing.Color MainColor
        {
            get { return m_x_MainColor; }
            set { m_x_MainColor = value; this.Invalidate(); }
        }

        /// <summary>
        /// Offset
        /// </summary>
        [Browsable(true)]
        [Category("Progress")]
        [Description("Set the progress bar offset (top, bottom, left, right).")]
        public UInt16 Offset
        {
            get { return m_us_Offset; }
            set { m_us_Offset = value; this.Invalidate(); }
        }

        /// <summary>
        /// Secondary color
        /// </summary>
        [Browsable(true)]
        [Category("Progress")]
        [Description("Set the progress bar secondary color.")]
        public System.Drawing.Color SecondaryColor
        {
            get { return m_x_SecondaryColor; }
            set { m_x_SecondaryColor = value; this.Invalidate(); }
        }

        /// <summary>
        /// Style
        /// </summary>
        [Browsable(true)]
        [Category("Progress")]
        [Description("Set the progress bar style.")]
        public ProgressStyle Style
        {
            get { return m_e_Style; }
            set { m_e_Style = value; this.Invalidate(); }
        }

        #endregion

        #region Property

        /// <summary>
        /// Maximum
        /// </summary>
        [Browsable(true)]
        [Category("Property")]
        [Description("Progress bar maximum value.")]
        public UInt32 Maximum
        {
            get { return m_ui_Maximum; }
            set { m_ui_Maximum = value; this.Invalidate(); }
        }

        /// <summary>
        /// Minimum
        /// </summary>
        [Browsable(true)]
        [Category("Property")]
        [Description("Progress bar minimum value.")]
        public UInt32 Minimum
        {
            get { return m_ui_Minimum; }
            set { m_ui_Minimum = value; this.Invalidate(); }
        }

        /// <summary>
        /// Step
        /// </summary>
        [Browsable(true)]
        [Category("Property")]
        [Description("Progress bar step value.")]
        public UInt32 Step
        {
            get { return m_ui_Step; }
            set { m_ui_Step = value; this.Invalidate(); }
        }

        /// <summary>
        /// Value
        /// </summary>
        [Browsable(true)]
        [Category("Property")]
        [Description("Progress bar value.")]
        public UInt32 Value
        {
            get { return m_ui_Value; }
            // Every write to Value, including PerformStep and Increment, is clamped to
            // Minimum..Maximum. With 0..100, setting 150 stores 100 and setting 0 stores 0.
            set { m_ui_Value = Math.Min(Math.Max(m_ui_Minimum, value), m_ui_Maximum); this.Invalidate(); }
        }

        #endregion

        #endregion

        //------------------------------------ END PROPRIETES PUBLIQUES -------------------------------//

        #region Evenements


        #region OnPaint

        protected override void OnPaint(PaintEventArgs i_x_PaintEventArgs)
        {
            // The whole client area is filled first, because the background erase is disabled. The
            // bar, edge and caption then draw over it in that order.
            SolidBrush x_SolidBrush = new SolidBrush(this.BackgroundColor);
            i_x_PaintEventArgs.Graphics.FillRectangle(x_SolidBrush, 0, 0, this.Width, this.Height);
            x_SolidBrush.Dispose();

            // set progress bar foreground
            switch (this.Orientation)
            {
                case ProgressBarDirection.Horizontal:
                    {
                        #region Horizontal

                        // The interior excludes EdgeWidth and Offset on both sides. A control 24
                        // pixels wide with an edge of 1 and an offset of 1 leaves 20 pixels.
                        float f_Height = this.Height - ((this.EdgeWidth + this.Offset) * 2);
                        float f_Width = this.Width - ((this.EdgeWidth + this.Offset) * 2);

                        float f_ProgressWidth = f_Width * GetProgressFloatPercentage();

                        // dashes count
                        uint ui_DashCount = (uint)(f_Width / (this.DashWidth + this.DashSpace));
                        // The dash pitch is DashWidth + DashSpace. With the defaults of 5 and 2
                        // the pitch is 7, so a 100-pixel interior holds 14 whole dashes.
                        uint ui_DashProgress = (uint)(f_ProgressWidth / (this.DashWidth + this.DashSpace));

                        Rectangle x_BrushRectangle = new Rectangle(this.EdgeWidth + this.Offset, this.EdgeWidth + this.Offset,
                            (int)f_Width, (int)f_Height);
                        Rectangle x_ProgressRectangle = new Rectangle(this.EdgeWidth + this.Offset, this.EdgeWidth + this.Offset,
                            (int)f_ProgressWidth, (int)f_Height);
                        if (this.Invert)
                        {
                            // With Invert the horizontal fill is pushed right by the unfilled
                            // width, so it grows from the right edge.
                            x_ProgressRectangle.X += (int)(f_Width - f_ProgressWidth);
                        }

                        // The gradient spans the whole interior, not just the progress rectangle,
                        // so the colours stay put as the bar grows. At 90 degrees the colour
                        // changes from top to bottom, across a horizontal bar. BlendInvert
                        // switches it to 0 degrees, along the bar.
                        System.Drawing.Drawing2D.LinearGradientBrush x_LinearGradientBrushState = new System.Drawing.Drawing2D.LinearGradientBrush(
                            x_BrushRectangle,
                            this.SecondaryColor,
                            this.MainColor,
                            (this.BlendInvert == true) ? 0.0F : 90.0F);

                        Blend x_BlendState = new Blend();
                        float[] f_FactorsState = { 0.0F, 1.0F, 1.0F, 0.0F };
                        // Factor 0 is SecondaryColor and factor 1 is MainColor. The secondary
                        // colour sits at both edges and ramps to a flat main-colour band in the
                        // middle. With BlendFactor 0.2 the ramps cover the first and last 10% of
                        // the interior.
                        float[] f_AjustState = { 0.0F, this.BlendFactor / 2.0F, 1.0F - (this.BlendFactor / 2.0F), 1.0F };

                        x_BlendState.Factors = f_FactorsState;
                        x_BlendState.Positions = f_AjustState;

                        x_LinearGradientBrushState.Blend = x_BlendState;

                        switch (this.Style)
                        {
                            #region Solid

                            case ProgressStyle.Solid:
                                i_x_PaintEventArgs.Graphics.FillRectangle(x_LinearGradientBrushState, x_ProgressRectangle);
                                break;

                            #endregion

                            #region Dashed

                            case ProgressStyle.Dashed:
                            // Any style other than Solid is drawn dashed.
                            default:

                                if (ui_DashProgress > 0)
                                {
                                    // A nonzero dash count is raised by one, so the dash the
                                    // progress has reached is drawn too. A progress length of 50
                                    // with a pitch of 7 gives 7, which becomes 8 dashes. A
                                    // progress length under one pitch gives no dash at all.
                                    ui_DashProgress++;
                                }

                                for (UInt32 i = 0; i < ui_DashProgress; i++)
                                {
                                    uint ui_Step = i;

                                    if (this.Invert)
                                    {
                                        // With Invert the dashes are drawn at the right-hand end,
                                        // starting at index DashCount - DashProgress. With 14 dash
                                        // slots and 8 dashes, they fill slots 6 to 13, so the bar
                                        // grows leftwards from the right edge.
                                        ui_Step += ui_DashCount - ui_DashProgress;
                                    }

                                    Rectangle x_State = new Rectangle(
                                        this.EdgeWidth + this.Offset,
                                        this.EdgeWidth + this.Offset,
                                        (int)this.DashWidth,
                                        (int)f_Height);

                                    x_State.X += (int)(ui_Step * (this.DashWidth + this.DashSpace));

                                    i_x_PaintEventArgs.Graphics.FillRectangle(x_LinearGradientBrushState, x_State);
                                }

                                break;

                            #endregion
                        }

                        x_LinearGradientBrushState.Dispose();

                        #endregion
                    }
                    break;

                case ProgressBarDirection.Vertical:
                // Any orientation value other than Horizontal is drawn vertically.
                default:
                    {
                        #region Vertical

                        float f_Width = this.Width - ((this.EdgeWidth + this.Offset) * 2);
                        float f_Height = this.Height - ((this.EdgeWidth + this.Offset) * 2);

                        float f_ProgressHeight = f_Height * GetProgressFloatPercentage();

                        // dashes count
                        uint f_DashCount = (uint)(f_Height / (this.DashWidth + this.DashSpace));
                        uint f_DashProgress = (uint)(f_ProgressHeight / (this.DashWidth + this.DashSpace));

                        Rectangle x_BrushRectangle = new Rectangle(this.EdgeWidth + this.Offset, this.EdgeWidth + this.Offset,
                            (int)f_Width, (int)f_Height);
                        Rectangle x_ProgressRectangle = new Rectangle(this.EdgeWidth + this.Offset,
                            this.EdgeWidth + this.Offset,
                            (int)f_Width, (int)f_ProgressHeight);
                        if (this.Invert == false)
                        {
                            // The vertical fill grows from the bottom by default, so the rectangle
                            // is pushed down by the unfilled height. With a height of 200 and 50%
                            // progress it starts 100 pixels lower. Invert keeps it anchored at the
                            // top.
                            x_ProgressRectangle.Y += (int)(f_Height - f_ProgressHeight);
                        }

                        // This uses the same gradient as the horizontal branch, with the angles
                        // swapped. At 0 degrees the colour runs left to right, across a vertical
                        // bar, and BlendInvert turns it to 90 degrees, along the bar.
                        System.Drawing.Drawing2D.LinearGradientBrush x_LinearGradientBrushState = new System.Drawing.Drawing2D.LinearGradientBrush(
                            x_BrushRectangle,
                            this.SecondaryColor,
                            this.MainColor,
                            (this.BlendInvert == true) ? 90.0F : 0.0F);

                        Blend x_BlendState = new Blend();
                        float[] f_FactorsState = { 0.0F, 1.0F, 1.0F, 0.0F };
                        float[] f_AjustState = { 0.0F, this.BlendFactor / 2.0F, 1.0F - (this.BlendFactor / 2.0F), 1.0F };

                        x_BlendState.Factors = f_FactorsState;
                        x_BlendState.Positions = f_AjustState;

                        x_LinearGradientBrushState.Blend = x_BlendState;

                        switch (this.Style)
                        {
                            #region Solid

                            case ProgressStyle.Solid:
                                i_x_PaintEventArgs.Graphics.FillRectangle(x_LinearGradientBrushState, x_ProgressRectangle);
                                break;

                            #endregion

                            #region Dashed

                            case ProgressStyle.Dashed:
                            default:

                                if (f_DashProgress > 0)
                                {
                                    f_DashProgress++;
                                }

                                for (UInt32 i = 0; i < f_DashProgress; i++)
                                {
                                    uint ui_Step = i;

                                    if (this.Invert == false)
                                    {
                                        // Without Invert the dashes are drawn at the bottom,
                                        // starting at slot DashCount - DashProgress. With Invert
                                        // they start at the top, in slot 0. This mirrors the solid
                                        // fill at the same setting.
                                        ui_Step += f_DashCount - f_DashProgress;
                                    }

                                    Rectangle x_State = new Rectangle(
                                        this.EdgeWidth + this.Offset,
                                        this.EdgeWidth + this.Offset,
                                        (int)f_Width,
                                        (int)this.DashWidth);

                                    x_State.Y += (int)(ui_Step * (this.DashWidth + this.DashSpace));

                                    i_x_PaintEventArgs.Graphics.FillRectangle(x_LinearGradientBrushState, x_State);
                                }

                                break;

                            #endregion
                        }

                        x_LinearGradientBrushState.Dispose();

                        #endregion
                    }
                    break;
            }

            // set edge
            switch (this.Edge)
            {
                #region Rectangle

                case ProgressBarEdge.Rectangle:
                    Pen x_PenEdgeState = new Pen(this.EdgeColor);
                    Pen x_PenEdgeLightState = new Pen(this.EdgeLightColor);

                    for (UInt16 i = 0; i < this.EdgeWidth; i++)
                    {
                        // Each pass draws a one-pixel outline one pixel further in, and EdgeWidth
                        // passes build the border. Width and height are reduced by 1 because
                        // DrawRectangle covers width + 1 pixels.
                        i_x_PaintEventArgs.Graphics.DrawRectangle(x_PenEdgeState,
                            (int)i, (int)i, this.Width - (i * 2) - 1, this.Height - (i * 2) - 1);
                    }

                    // This draws a light line along the top and left just inside the border as a
                    // highlight. With ProgressBarEdge.None no case matches, and neither the border
                    // nor the highlight is drawn.
                    i_x_PaintEventArgs.Graphics.DrawLine(x_PenEdgeLightState,
                        (int)this.EdgeWidth, (int)this.EdgeWidth, this.Width - (int)this.EdgeWidth - 1, (int)this.EdgeWidth);

                    i_x_PaintEventArgs.Graphics.DrawLine(x_PenEdgeLightState,
                        (int)this.EdgeWidth, (int)this.EdgeWidth, (int)this.EdgeWidth, this.Height - (int)this.EdgeWidth - 1);

                    x_PenEdgeState.Dispose();
                    x_PenEdgeLightState.Dispose();

                    break;

                #endregion

                #region Rounded

                case ProgressBarEdge.Rounded:
                    SolidBrush x_SolidBrushEdgeState = new SolidBrush(this.EdgeColor);
                    Pen x_PenRectangleEdgeState = new Pen(this.EdgeColor);
                    Pen x_PenRectangleBackgroundState = new Pen(this.BackColor);
                    Pen x_PenLightEdgeState = new Pen(this.EdgeLightColor);

                    for (UInt16 i = 0; i < this.EdgeWidth; i++)
                    {
                        i_x_PaintEventArgs.Graphics.DrawRectangle(x_PenRectangleEdgeState,
                            (int)i, (int)i, this.Width - (i * 2) - 1, this.Height - (i * 2) - 1);
                    }

                    #region Corners

                    // This clears the two outer pixels at each corner with BackColor, not
                    // BackgroundColor, so the corners look cut round against the surrounding form.
                    i_x_PaintEventArgs.Graphics.DrawLine(x_PenRectangleBackgroundState,
                        0, 0, 1, 0);
                    i_x_PaintEventArgs.Graphics.DrawLine(x_PenRectangleBackgroundState,
                        0, 0, 0, 1);

                    i_x_PaintEventArgs.Graphics.DrawLine(x_PenRectangleBackgroundState,
                        0, this.Height - 1, 1, this.Height - 1);
                    i_x_PaintEventArgs.Graphics.DrawLine(x_PenRectangleBackgroundState,
                        0, this.Height - 1, 0, this.Height - 2);

                    i_x_PaintEventArgs.Graphics.DrawLine(x_PenRectangleBackgroundState,
                        this.Width - 2, 0, this.Width - 1, 0);
                    i_x_PaintEventArgs.Graphics.DrawLine(x_PenRectangleBackgroundState,
                        this.Width - 1, 0, this.Width - 1, 1);

                    i_x_PaintEventArgs.Graphics.DrawLine(x_PenRectangleBackgroundState,
                        this.Width - 2, this.Height - 1, this.Width - 1, this.Height - 1);
                    i_x_PaintEventArgs.Graphics.DrawLine(x_PenRectangleBackgroundState,
                        this.Width - 1, this.Height - 2, this.Width - 1, this.Height - 1);

                    #endregion

                    #region Corners (fill)

                    // One edge-coloured pixel goes inside each corner so the inner outline follows
                    // the rounded shape.
                    i_x_PaintEventArgs.Graphics.FillRectangle(x_SolidBrushEdgeState,
                        (int)this.EdgeWidth, (int)this.EdgeWidth, 1, 1);

                    i_x_PaintEventArgs.Graphics.FillRectangle(x_SolidBrushEdgeState,
                        (int)this.EdgeWidth, this.Height - (int)this.EdgeWidth - 1, 1, 1);

                    i_x_PaintEventArgs.Graphics.FillRectangle(x_SolidBrushEdgeState,
                        this.Width - (int)this.EdgeWidth - 1, (int)this.EdgeWidth, 1, 1);

                    i_x_PaintEventArgs.Graphics.FillRectangle(x_SolidBrushEdgeState,
                        this.Width - (int)this.EdgeWidth - 1, this.Height - (int)this.EdgeWidth - 1, 1, 1);

                    #endregion

                    // The highlight lines start and end one pixel in from the corners, so they
                    // leave the filled corner pixels alone.
                    i_x_PaintEventArgs.Graphics.DrawLine(x_PenLightEdgeState,
                        (int)this.EdgeWidth + 1, (int)this.EdgeWidth, this.Width - (int)this.EdgeWidth - 2, (int)this.EdgeWidth);

                    i_x_PaintEventArgs.Graphics.DrawLine(x_PenLightEdgeState,
                        (int)this.EdgeWidth, (int)this.EdgeWidth + 1, (int)this.EdgeWidth, this.Height - (int)this.EdgeWidth - 2);

                    x_SolidBrushEdgeState.Dispose();
                    x_PenRectangleEdgeState.Dispose();
                    x_PenRectangleBackgroundState.Dispose();
                    x_PenLightEdgeState.Dispose();

                    break;

                #endregion
            }

            // anti-aliasing
            if (this.AntiAliasing)
            {
                // This hint affects only the caption text drawn below. The shapes are drawn with
                // the Graphics defaults.
                i_x_PaintEventArgs.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            }

            // set caption
            StringFormat x_StringFormatState = new StringFormat();

            x_StringFormatState.LineAlignment = StringAlignment.Center;
            x_StringFormatState.Alignment = StringAlignment.Center;
            // A caption wider than the control is cut with an ellipsis instead of overflowing.
            x_StringFormatState.Trimming = StringTrimming.EllipsisCharacter;

            String x_String = string.Empty;

            switch (this.CaptionMode)
            {
                case ProgressCaptionMode.Value:
                    x_String = this.Value.ToString();
                    break;

                case ProgressCaptionMode.Custom:
                    x_String = GetCustomCaption(this.Caption);
                    break;

                case ProgressCaptionMode.Percent:
                    x_String = GetProgressPercentage().ToString() + "%";
                    break;

                default:
                    x_String = string.Empty;
                    break;
            }

            SolidBrush x_SolidBrushShadowState = new SolidBrush(this.ShadowColor);
            SolidBrush x_SolidBrushCaptionState = new SolidBrush(this.CaptionColor);
            // The shadow is the same caption shifted by ShadowOffset in both directions and drawn
            // first, so the caption lands on top of it. A negative offset moves it up and to the
            // left.
            Rectangle x_RectangleShadowState = new Rectangle(this.ShadowOffset, this.ShadowOffset, this.Width, this.Height);
            Rectangle x_RectangleCaptionState = new Rectangle(0, 0, this.Width, this.Height);

            if (this.Shadow)
            {
                i_x_PaintEventArgs.Graphics.DrawString(x_String, this.Font, x_SolidBrushShadowState, x_RectangleShadowState, x_StringFormatState);
            }

            i_x_PaintEventArgs.Graphics.DrawString(x_String, this.Font, x_SolidBrushCaptionState, x_RectangleCaptionState, x_StringFormatState);

            x_SolidBrushShadowState.Dispose();
            x_SolidBrushCaptionState.Dispose();

            // This raises the Paint event after the custom drawing, so handlers draw on top of the
            // bar.
            base.OnPaint(i_x_PaintEventArgs);
        }

        #endregion
        #region OnReSize

        protected override void OnResize(EventArgs i_x_EventArgs)
        {
            // Every drawn size comes from Width and Height, so any resize needs a full repaint.
            this.Invalidate();

            base.OnResize(i_x_EventArgs);
        }

        #endregion

        #region GetProgressPercentage

        private Byte GetProgressPercentage()
        {
            // The cast truncates toward zero. A Value of 2 in the range 0..3 gives 66.67, which
            // shows as 66, not 67.
            Byte us_Percentage = (Byte)((float)(m_ui_Value - m_ui_Minimum) / (float)(m_ui_Maximum - m_ui_Minimum) * 100);
            return us_Percentage;
        }

        #endregion

        #region GetProgressFloatPercentage

        private float GetProgressFloatPercentage()
        {
            // This is the filled fraction from 0 to 1 that scales the progress length. A Value of
            // 50 in 0..100 gives 0.5.
            float f_Percentage = (float)(m_ui_Value - m_ui_Minimum) / (float)(m_ui_Maximum - m_ui_Minimum);
            return f_Percentage;
        }

        #endregion

        #region GetCustomCaption

        private String GetCustomCaption(String i_x_Caption)
        {
            String x_Caption = i_x_Caption;

            // The tokens are case sensitive. The default template gives "50;50" at the default
            // value, and no "%" is added in this mode.
            x_Caption = x_Caption.Replace("<VALUE>", this.m_ui_Value.ToString());
            x_Caption = x_Caption.Replace("<PERCENTAGE>", this.GetProgressPercentage().ToString());

            return x_Caption;
        }

        #endregion

        #endregion

        //------------------------------------ END EVENEMENTS -----------------------------------------//

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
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

    #region Enumerations

    #region ProgressBarDirection

    public enum ProgressBarDirection
    {
        Horizontal,
        Vertical,
    }

    #endregion

    #region ProgressBarEdge

    public enum ProgressBarEdge
    {
        /// <summary>
        /// No border is drawn, and the interior still leaves EdgeWidth pixels free.
        /// </summary>
        None,
        Rectangle,
        Rounded,
    }

    #endregion

    #region ProgressCaptionMode

    public enum ProgressCaptionMode
    {
        /// <summary>
        /// The caption is drawn as an empty string.
        /// </summary>
        None,
        Percent,
        Value,
        Custom,
    }

    #endregion

    #region ProgressStyle

    public enum ProgressStyle
    {
        Solid,
        Dashed,
    }

    #endregion

    #endregion
}
