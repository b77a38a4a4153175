/*
 * Drives a fixed-size Windows Forms dialog that shows up to three fingerprint captures, each in
 * its own picture box with a coloured frame, plus a status label, a live quality bar and a
 * threshold slider. Callbacks for finger status, capture index, images, quality and error dialogs
 * may arrive on other threads, so each UI update re-enters itself on the form's thread through
 * Invoke. m_CaptureIndex picks the picture box every update goes to, and m_LastFinger_OK decides
 * the frame colour when the user is asked to lift the finger. OnEnrollTerminated clears
 * m_AcquisitionIsRunning and closes the form through a one-shot timer, either at once or after
 * TimeoutQualityCoder. The configuration properties are read by the Load handler to lay out the
 * previews, so they take effect only if set before the form is shown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Timers;
using Ralsalio.CyriRex.Resources;

namespace Ralsalio.CyriRex
{
    /// <summary>
    /// Dialog with one picture box per capture (1 to 3); it raises events back to its owner and is
    /// fed by the On...Handler methods.
    /// </summary>
    internal class CyriRexComponentForm : System.Windows.Forms.Form
    {
        #region private members

        #region User_Interface_Members
        // UI
        const int SC_CLOSE = 0xF060;
        /// <summary>
        /// Passed with SC_CLOSE to EnableMenuItem in the constructor to grey out the close command
        /// of the window menu.
        /// </summary>
        const int MF_GRAYED = 0x1;
        /// <summary>
        /// Frame colours of picture boxes 1 to 3, drawn by their Paint handlers; once a brush is
        /// Green, ChangePBBorderColor no longer replaces it.
        /// </summary>
        Brush m_Brush1 = Brushes.Black;
        Brush m_Brush2 = Brushes.Black;
        Brush m_Brush3 = Brushes.Black;

        /// <summary>
        /// One-based index of the capture being shown; any value outside 1..3 makes SetPictureBox
        /// and ChangePBBorderColor do nothing.
        /// </summary>
        int m_CaptureIndex = 1;

        /// <summary>
        /// Set only when the error dialog returns Ignore.
        /// </summary>
        bool m_AcceptBadQualityClicked;
        /// <summary>
        /// Last status from OnFingerEventHandler; for a PK_FVP sensor OnImageEventHandler draws
        /// images only while this is FINGER_OK.
        /// </summary>
        FingerEventStatus m_FingerPosition = FingerEventStatus.UNKNOWN;
        /// <summary>
        /// Status-to-image map used when LiveImage is false; a status with no entry leaves the
        /// current picture as it is.
        /// </summary>
        Dictionary<FingerEventStatus, Image> m_ImageMsgTable;
        #endregion

        #region Config
        /// <summary>
        /// The quality bar's maximum is recomputed as 1.5 times this value on every quality update,
        /// e.g. 60 gives 90, so the threshold sits at two thirds of the bar.
        /// </summary>
        byte m_LiveQualityThreshold = 60;
        bool m_ShowLiveQualityBar = true;
        bool m_ShowLiveQualityThreshold = true;
        bool m_LiveImage = true;
        bool m_consolidation = true;
        /// <summary>
        /// Milliseconds between a successful end and the automatic close; a negative value keeps
        /// the form open.
        /// </summary>
        long m_TimeoutQualityCoder = 500;
        bool m_EnableRetry;
        /// <summary>
        /// True until OnEnrollTerminated; while true the button cancels and closing the form raises
        /// AcquisitionCanceledEvent, afterwards the button validates.
        /// </summary>
        bool m_AcquisitionIsRunning = true;
        /// <summary>
        /// Cleared for each new capture by OnEnrolEventHandler and set by FINGER_OK; a later
        /// REMOVE_FINGER shows green when set, otherwise orange with a dirty-sensor hint.
        /// </summary>
        bool m_LastFinger_OK;
        /// <summary>
        /// Designer positions taken in the constructor, before Load moves the boxes, so the
        /// centring shift is always applied to the original place.
        /// </summary>
        Point m_pictureBoxFingerBaseLocate1;
        Point m_pictureBoxFingerBaseLocate2;
        Point m_pictureBoxFingerBaseLocate3;

        /// <summary>
        /// Equals the designer size of each picture box; LivePreviewSize is clamped to it.
        /// </summary>
        Size m_LivePreviewMaxSize = new Size(180,180);
        Size m_LivePreviewSize = new Size(180, 180);

        #endregion

        SENSORTYPE sensorType;

        DeviceType m_DeviceType;
        #endregion

        #region properties

        #region User_Interface_members

        public bool AcceptBadQualityClicked { get { return m_AcceptBadQualityClicked; } }

        /// <summary>
        /// Window handles of the three picture boxes in capture order; reading Handle creates a
        /// control's window if it does not exist yet.
        /// </summary>
        public IntPtr[] Handles
        {
            get
            {
                return new[] { pictureBoxFinger1.Handle, pictureBoxFinger2.Handle, pictureBoxFinger3.Handle };
            }
        }

        public Dictionary<FingerEventStatus, Image> ImageMsgTable { get { return m_ImageMsgTable; } set { m_ImageMsgTable = value; } }
        #endregion

        #region Events
        public event FormShownEventHandler FormShownEvent;
        public event AcquisitionCanceledEventHandler AcquisitionCanceledEvent;
        public event EnrollValidatedEventHandler EnrollValidatedEvent;
        public event TBLiveQualityThresholdEventHandler LiveQualityThresholdEvent;
        #endregion

        #region Config
        public bool EnableRetry { get { return m_EnableRetry; } set { m_EnableRetry = value; } }
        public byte LiveQualityThreshold { get { return m_LiveQualityThreshold; } set { m_LiveQualityThreshold = value; } }
        public bool ShowLiveQualityBar { get { return m_ShowLiveQualityBar; } set { m_ShowLiveQualityBar = value; } }
        public bool ShowLiveQualityThreshold { get { return m_ShowLiveQualityThreshold; } set { m_ShowLiveQualityThreshold = value; } }
        public bool LiveImage { get { return m_LiveImage; } set { m_LiveImage = value; } }
        public bool Consolidation { get { return m_consolidation; } set { m_consolidation = value; } }
        public long TimeoutQualityCoder
        {
            get
            {
                return m_TimeoutQualityCoder;
            }
            set
            {
                // Accepts any negative value (no timeout) or 500..60000 ms; e.g. -1 and 500 are
                // stored, while 0, 499 and 60001 throw.
                if (value < 0 || (value >= 500 && value <= 60000))
                {
                    m_TimeoutQualityCoder = value;
                }
                else
                {
                    throw new InvalidParameterException();
                }
            }
        }
        public bool AcquisitionIsRunning { get { return m_AcquisitionIsRunning; } set { m_AcquisitionIsRunning = value; } }
        #endregion

        internal SENSORTYPE SensorType { get { return sensorType; } set { sensorType = value; } }

        internal Size LivePreviewSize
        {
            get
            {
                return m_LivePreviewSize;
            }
            set
            {
                // Each side is clamped to 0..max, so (250, -5) becomes (180, 0).
                m_LivePreviewSize.Width = Math.Min(Math.Max(0, value.Width), m_LivePreviewMaxSize.Width);
                m_LivePreviewSize.Height = Math.Min(Math.Max(0, value.Height), m_LivePreviewMaxSize.Height);
            }
        }
        public DeviceType DeviceType
        {
            get { return m_DeviceType; }
            set { m_DeviceType = value; }
        }

        #endregion

        System.Timers.Timer aTimer;

        /// <summary>
        /// GetSystemMenu needs this.Handle, which forces the window handle to exist, so the call
        /// must follow InitializeComponent.
        /// </summary>
        internal CyriRexComponentForm()
        {
            m_ImageMsgTable = new Dictionary<FingerEventStatus, Image>();

            InitializeComponent();

            //supprime la fonction du bouton close
            // Get a handle to a copy of this form's system (window) menu
            IntPtr hSysMenu = GetSystemMenu(this.Handle, false);

            // Disable the close button
            EnableMenuItem(hSysMenu, SC_CLOSE, MF_GRAYED);

            m_pictureBoxFingerBaseLocate1 = pictureBoxFinger1.Location;
            m_pictureBoxFingerBaseLocate2 = pictureBoxFinger2.Location;
            m_pictureBoxFingerBaseLocate3 = pictureBoxFinger3.Location;
        }

        /// <summary>
        /// Sets the frame brush of the current capture's box and repaints it; a green frame is kept
        /// until the brush is changed some other way, so a good capture stays green while later
        /// messages arrive.
        /// </summary>
        private void ChangePBBorderColor(Brush color)
        {
            switch (m_CaptureIndex)
            {
                case 1:
                    {
                        // if the last capture was correct, keep the green frame until a new figer that have to be captured touch the sensor
                        if (m_Brush1 != Brushes.Green)
                        {
                            m_Brush1 = color;
                        }
                        pictureBoxFinger1.Refresh();
                        break;
                    }
                case 2:
                    {
                        // if the last capture was correct, keep the green frame until a new figer that have to be captured touch the sensor
                        if (m_Brush2 != Brushes.Green)
                        {
                            m_Brush2 = color;
                        }
                        pictureBoxFinger2.Refresh();
                        break;
                    }
                case 3:
                    {
                        // if the last capture was correct, keep the green frame until a new figer that have to be captured touch the sensor
                        if (m_Brush3 != Brushes.Green)
                        {
                            m_Brush3 = color;
                        }
                        pictureBoxFinger3.Refresh();
                        break;
                    }
                default:
                    break;
            }
        }

        #region eventHandler
        /// <summary>
        /// Turns an integer status into FingerEventStatus; numbers not defined by the enum become
        /// UNKNOWN and fall to the default case, which shows the no-finger text. Each case sets the
        /// label (and through SetText the frame colour); when LiveImage is false it also shows the
        /// status image from ImageMsgTable.
        /// </summary>
        public void OnFingerEventHandler(int FingerPosition)
        {
            if (Enum.IsDefined(typeof(FingerEventStatus), FingerPosition))
            {
                m_FingerPosition = (FingerEventStatus)FingerPosition;
            }
            else
            {
                m_FingerPosition = FingerEventStatus.UNKNOWN;
            }


            switch (m_FingerPosition)
            {
                case FingerEventStatus.NO_FINGER_DETECTED:
                    SetText(ResourceMessages.NO_FINGER);                    
                        if (!m_LiveImage)
                        {
                            ShowFingerStatusImage(FingerEventStatus.NO_FINGER_DETECTED);                           
                        }
                        else
                        {
                           // On a PK_FVP sensor in live mode, with no finger present and the
                           // current capture not yet accepted, the box shows the capture resource
                           // image.
                           if (m_CaptureIndex <= 3 && !m_LastFinger_OK && sensorType == SENSORTYPE.PK_FVP)
                           {
                               SetPictureBox(ResourceMessages.capture);
                           }
                        }
                    break;
                case FingerEventStatus.MOVE_FINGER_UP:
                    SetText(ResourceMessages.MOVE_FINGER_UP);

                    if (!m_LiveImage)
                    {                        
                        ShowFingerStatusImage(FingerEventStatus.MOVE_FINGER_UP);                       
                    }
                    break;
                case FingerEventStatus.MOVE_FINGER_DOWN:
                    SetText(ResourceMessages.MOVE_FINGER_DOWN);
                    if (!m_LiveImage)
                    {                        
                        ShowFingerStatusImage(FingerEventStatus.MOVE_FINGER_DOWN);                        
                    }
                    break;
                case FingerEventStatus.MOVE_FINGER_LEFT:
                    SetText(ResourceMessages.MOVE_FINGER_LEFT);
                    if (!m_LiveImage)
                    {                        
                        ShowFingerStatusImage(FingerEventStatus.MOVE_FINGER_LEFT);                        
                    }
                    break;

                case FingerEventStatus.MOVE_FINGER_RIGHT:
                    SetText(ResourceMessages.MOVE_FINGER_RIGHT);
                    if (!m_LiveImage)
                    {
                          
                        ShowFingerStatusImage(FingerEventStatus.MOVE_FINGER_RIGHT);                         
                    }
                    break;

                case FingerEventStatus.PRESS_FINGER_HARDER:
                    SetText(ResourceMessages.PRESS_FINGER_HARDER);
                    if (!m_LiveImage)
                    {                       
                        ShowFingerStatusImage(FingerEventStatus.PRESS_FINGER_HARDER);                        
                    }
                    break;

                case FingerEventStatus.LATENT:
                    SetText(ResourceMessages.LATENT);
                    if (!m_LiveImage)
                    {                    
                        ShowFingerStatusImage(FingerEventStatus.LATENT);                     
                    }
                    break;

                case FingerEventStatus.REMOVE_FINGER:
                    SetText(ResourceMessages.REMOVE_FINGER);
                    if (!m_LiveImage)
                    {
                       ShowFingerStatusImage(FingerEventStatus.REMOVE_FINGER);
                    }
                    break;
                case FingerEventStatus.FINGER_OK:
                    SetText(ResourceMessages.FINGER_OK);
                    if (!m_LiveImage)
                    {
                        ShowFingerStatusImage(FingerEventStatus.FINGER_OK);
                    }
                    // Set after SetText, so the green frame here comes from the FINGER_OK text
                    // itself; the flag matters for the next REMOVE_FINGER.
                    m_LastFinger_OK = true;
                    break;
                case FingerEventStatus.FINGER_DETECTED:
                    SetText(ResourceMessages.FINGER_DETECTED);
                    if (!m_LiveImage)
                    {
                        ShowFingerStatusImage(FingerEventStatus.FINGER_DETECTED);
                    }
                    else
                    {
                        if (sensorType == SENSORTYPE.PK_FVP)
                        {
                            // Only PK_FVP sensors in live mode replace the picture when a finger
                            // is detected.
                            SetPictureBox(ResourceMessages.maillage);
                        }
                    }
                    break;
                case FingerEventStatus.FINGER_MISPLACED:
                    SetText(ResourceMessages.FINGER_MISPLACED);
                    if (!m_LiveImage)
                    {
                        ShowFingerStatusImage(FingerEventStatus.FINGER_MISPLACED);
                    }
                    break;
                case FingerEventStatus.LIVE_OK:
                    SetText(ResourceMessages.LIVE_OK);
                    if (!m_LiveImage)
                    {
                        ShowFingerStatusImage(FingerEventStatus.LIVE_OK);
                    }
                    break;
                // Reached by UNKNOWN and any defined value without its own case; handled like
                // NO_FINGER_DETECTED, red frame included.
                default:
                    SetText(ResourceMessages.NO_FINGER);
                    if (!m_LiveImage)
                    {                       
                        ShowFingerStatusImage(FingerEventStatus.NO_FINGER_DETECTED);                       
                    }
                    break;
            }


        }

        /// <summary>
        /// Sets the label and picks a frame colour by comparing the text with the resource strings:
        /// NO_FINGER is red, FINGER_OK is green, REMOVE_FINGER is green or orange depending on
        /// m_LastFinger_OK, and every other text is orange.
        /// </summary>
        private void SetText(String text)
        {
            try{
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (this.FingerZone.InvokeRequired)
            {
                SetTextCallback d = new SetTextCallback(SetText);
                // Invoke blocks the calling thread until this same method has run on the form's
                // thread.
                this.Invoke(d, new object[] { text });
            }
            else
            {
                this.FingerZone.Text = text;                
                if (text == ResourceMessages.NO_FINGER)
                {                   
                    ChangePBBorderColor(Brushes.Red);
                                  
                }
                else
                    if (text == ResourceMessages.REMOVE_FINGER)
                    {
                       if (m_LastFinger_OK)
                        { 
                           ChangePBBorderColor(Brushes.Green);
                           
                        }
                       else
                       {
                           // The dirty-sensor hint is appended after the label was set, so it
                           // follows the remove-finger text.
                           FingerZone.Text += " (" + ResourceMessages.SENSOR_MAY_BE_DIRTY + " .. )";
                           ChangePBBorderColor(Brushes.Orange);
                         
                       }
                    }
                    else
                        if (text == ResourceMessages.FINGER_OK)
                        {
                            ChangePBBorderColor(Brushes.Green);
                          
                        }
                        else
                        {
                            ChangePBBorderColor(Brushes.Orange);
                        }                
            }
          }
          catch(Exception)
          {
              throw;
          }
        }

        /// <summary>
        /// Shows the mapped image for a status; a missing key is skipped without error.
        /// </summary>
        private void ShowFingerStatusImage(FingerEventStatus fingerStatus)
        {
            if (m_ImageMsgTable.ContainsKey(fingerStatus))
            {
                SetPictureBox(m_ImageMsgTable[fingerStatus]);
            }
        }

        /// <summary>
        /// Called when a new capture starts: later images and frame colours go to box CaptureIndex,
        /// and the last-OK flag is cleared for that capture.
        /// </summary>
        public void OnEnrolEventHandler(int CaptureIndex)
        {
            m_CaptureIndex = CaptureIndex;
            m_LastFinger_OK = false;
        }


        /// <summary>
        /// Non-PK_FVP sensors draw every frame while LiveImage is true; PK_FVP sensors draw only
        /// while the last status is FINGER_OK, whatever LiveImage is. The buffer is read as 8-bit
        /// grey pixels.
        /// </summary>
        public void OnImageEventHandler(byte[] imageBuffer, int Width, int Height, int Resolution)
        {            
            if ((m_LiveImage && sensorType != SENSORTYPE.PK_FVP ) || (m_FingerPosition == FingerEventStatus.FINGER_OK && sensorType == SENSORTYPE.PK_FVP))
            { 
                Image pictureImage = CreateGreyscaleBitmap(imageBuffer, Width, Height, Resolution);                
                SetPictureBox(pictureImage);                
            }
        }

        /// <summary>
        /// If any of the three boxes needs marshalling the whole call is re-invoked on the form's
        /// thread; the image then goes to the box chosen by m_CaptureIndex.
        /// </summary>
        private void SetPictureBox(Image i_image)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if ((this.pictureBoxFinger1.InvokeRequired) || (this.pictureBoxFinger2.InvokeRequired) || (this.pictureBoxFinger3.InvokeRequired))
            {
                SetPictureBoxCallback d = new SetPictureBoxCallback(SetPictureBox);
                this.Invoke(d, new object[] { i_image });
            }
            else
            {
                switch (m_CaptureIndex)
                {
                    case 1:
                        this.pictureBoxFinger1.Image = i_image;
                        break;
                    case 2:
                        this.pictureBoxFinger2.Image = i_image;
                        break;
                    case 3:
                        this.pictureBoxFinger3.Image = i_image;
                        break;
                    default:
                        break;
                }  
            }
        }

        public void OnQualityEventHandler(byte quality)
        {
            SetQualityProgressBarValue(quality);
        }
        #endregion
        #region User_Interface_methods

        private void SetQualityProgressBarValue(byte quality)
        {

            // Integer division: a threshold of 45 gives 45 + 22 = 67.
            vpb.Maximum= (uint)(m_LiveQualityThreshold +  m_LiveQualityThreshold/2);
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (vpb.InvokeRequired)
            {
                SetQualityProgressBarCallback d = new SetQualityProgressBarCallback(SetQualityProgressBarValue);
                this.Invoke(d, new object[] { quality });
                return;
            }    
             
            // The bar value is set before its colour, which is chosen by comparing with the
            // threshold, not with the bar maximum.
            vpb.Value = quality;
            
            // Blue below the threshold, Lime at or above it, e.g. with threshold 60 a quality of
            // 59 is blue and 60 is lime.
            if (quality < m_LiveQualityThreshold)
            {
                vpb.MainColor = Color.Blue;
                                
            }
            else
            {
                vpb.MainColor = Color.Lime;
                                
            }
        }

        /// <summary>
        /// The same button cancels while acquisition runs and validates once OnEnrollTerminated has
        /// run; CloseAfterTimeout relabels it at that point.
        /// </summary>
        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            if (!m_AcquisitionIsRunning)
            {
                if (EnrollValidatedEvent != null)
                {
                    try { EnrollValidatedEvent(); }
                    catch (Exception) { throw; }
                }
            }
            else
            {
                try { AcquisitionCanceledEvent(); }
                catch (Exception) { throw; }
            }
        }

        /// <summary>
        /// Applies configuration set before showing: slider value, preview size and position,
        /// single-capture layout and visibility.
        /// </summary>
        private void CyriRexComponentForm_Load(object sender, EventArgs e)
        {

            //mod for RalsalioKit LiveScore=0 means infinite 

            if (this.DeviceType == DeviceType.MORPHOKIT)
            {
                // For MORPHOKIT a threshold of 0 is shown as 1 on the slider.
                TB_LiveQualityTreshold.Value = (m_LiveQualityThreshold <= 0) ? 1 : m_LiveQualityThreshold;
            }
            else
            {
                TB_LiveQualityTreshold.Value = m_LiveQualityThreshold;
            }

            // The label uses the stored threshold; a slider change in the lines above also runs
            // the ValueChanged handler, which rewrites it.
            LB_LiveQualityTreshold.Text = string.Format(ResourceMessages.LIVE_QUALITY_THRESHOLD, m_LiveQualityThreshold);

            // Centres each smaller preview in its 180x180 slot, e.g. a 120x150 preview shifts by
            // (30, 15).
            Point pictureBoxShift = new Point((m_LivePreviewMaxSize.Width - m_LivePreviewSize.Width) / 2, (m_LivePreviewMaxSize.Height - m_LivePreviewSize.Height) / 2);
            pictureBoxFinger1.Location = new Point(m_pictureBoxFingerBaseLocate1.X + pictureBoxShift.X, m_pictureBoxFingerBaseLocate1.Y + pictureBoxShift.Y);
            pictureBoxFinger1.Size = m_LivePreviewSize;
            pictureBoxFinger2.Location = new Point(m_pictureBoxFingerBaseLocate2.X + pictureBoxShift.X, m_pictureBoxFingerBaseLocate2.Y + pictureBoxShift.Y);
            pictureBoxFinger2.Size = m_LivePreviewSize;
            pictureBoxFinger3.Location = new Point(m_pictureBoxFingerBaseLocate3.X + pictureBoxShift.X, m_pictureBoxFingerBaseLocate3.Y + pictureBoxShift.Y);
            pictureBoxFinger3.Size = m_LivePreviewSize;


            //manage consolidation
            if (!m_consolidation)
            {

                // Without consolidation only box 1 is used: boxes 2 and 3 are hidden, the quality
                // bar moves into box 2's place, and the label, slider and button are packed below
                // the first image.
                pictureBoxFinger2.Visible = false;
                pictureBoxFinger3.Visible = false;


                vpb.Location = new Point(192, 19);


                // modif pour faire apparaitre sous l'image
                FingerZone.Location = new Point(6, 202);
                FingerZone.Size = new Size(219, 21);

                if (m_ShowLiveQualityThreshold)
                {
                    LB_LiveQualityTreshold.Location = new Point(3, 231);
                    TB_LiveQualityTreshold.Location = new Point(6, 247);
                    TB_LiveQualityTreshold.Size = new Size(219, 45);
                    btn_Cancel.Location = new Point(54, 298);

                    groupBox1.Size = new Size(231, 329);

                    // fin modif pour faire apparaitre sous l'image
                    this.ClientSize = new Size(255, 353);
                }
                else
                {
                    btn_Cancel.Location = new Point(54, 226);
                    groupBox1.Size = new Size(231, 257);
                    // fin modif pour faire apparaitre sous l'image
                    this.ClientSize = new Size(255, 281);
                }

            }
            // These apply in both layouts.
            vpb.Visible = m_ShowLiveQualityBar;
            TB_LiveQualityTreshold.Visible = m_ShowLiveQualityThreshold;
            LB_LiveQualityTreshold.Visible = m_ShowLiveQualityThreshold;
            //Ralsalio Access Case
            if (sensorType == SENSORTYPE.RALSALIO_ACCESS)
            {
                // With a RALSALIO_ACCESS sensor the button stays disabled, so acquisition can
                // neither be stopped nor validated from it.
                btn_Cancel.Enabled = false;
            }
        }
        #endregion
        #region Form_Events

        /// <summary>
        /// Raises FormShownEvent once the form is first displayed, if anyone subscribed.
        /// </summary>
        private void CyriRexComponentForm_Shown(object sender, EventArgs e)
        {
            if (FormShownEvent != null)
            {
                try { FormShownEvent(); }
                catch (Exception) { throw; }
            }
        }

        /// <summary>
        /// A close while acquisition still runs counts as a cancel; once OnEnrollTerminated has
        /// cleared the flag, the timer-driven close raises nothing here.
        /// </summary>
        private void CyriRexComponentForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_AcquisitionIsRunning)
            {
                try { AcquisitionCanceledEvent(); }
                catch (Exception) { throw; }
            }
        }

        /// <summary>
        /// Keeps the label, the stored threshold and LiveQualityThresholdEvent in step with the
        /// slider; the slider range 0..100 fits the byte cast.
        /// </summary>
        private void TB_LiveQualityTreshold_ValueChanged(object sender, EventArgs e)
        {

            LB_LiveQualityTreshold.Text = string.Format(ResourceMessages.LIVE_QUALITY_THRESHOLD, this.TB_LiveQualityTreshold.Value);

            m_LiveQualityThreshold = (byte)this.TB_LiveQualityTreshold.Value;

            //mod for RalsalioKit LiveScore=0 means infinite 
            if (this.DeviceType == DeviceType.MORPHOKIT && m_LiveQualityThreshold == 0)
            {
                // For MORPHOKIT a threshold of 0 is stored and reported as 1.
                m_LiveQualityThreshold = 1;
            }
            if (LiveQualityThresholdEvent != null)
            {
                LiveQualityThresholdEvent(m_LiveQualityThreshold);
            }
        }
        #endregion

        #region private methods

        #region User_Interface_methods

        /// <summary>
        /// The 3-pixel pen is centred on the rectangle edge, so the rectangle is inset by 1 (3/2)
        /// and shrunk by 3; for a 180 px box it spans 1..178, inside the control.
        /// </summary>
        private void pictureBoxFinger3_Paint(object sender, PaintEventArgs e)
        {
            if (m_Brush3 == null) return;
            int rectBorderWidth = 3;
            Pen rectBorderPen = new Pen(m_Brush3, rectBorderWidth);
            e.Graphics.DrawRectangle(rectBorderPen, new Rectangle(rectBorderWidth / 2, rectBorderWidth / 2, pictureBoxFinger3.Width - rectBorderWidth, pictureBoxFinger3.Height - rectBorderWidth));
            rectBorderPen.Dispose();
        }

        private void pictureBoxFinger1_Paint(object sender, PaintEventArgs e)
        {
            if (m_Brush1 == null) return;
            int rectBorderWidth = 3;
            Pen rectBorderPen = new Pen(m_Brush1, rectBorderWidth);
            e.Graphics.DrawRectangle(rectBorderPen, new Rectangle(rectBorderWidth / 2, rectBorderWidth / 2, pictureBoxFinger1.Width - rectBorderWidth, pictureBoxFinger1.Height - rectBorderWidth));
            rectBorderPen.Dispose();
        }

        private void pictureBoxFinger2_Paint(object sender, PaintEventArgs e)
        {
            if (m_Brush2 == null) return;
            int rectBorderWidth = 3;
            Pen rectBorderPen = new Pen(m_Brush2, rectBorderWidth);
            e.Graphics.DrawRectangle(rectBorderPen, new Rectangle(rectBorderWidth / 2, rectBorderWidth / 2, pictureBoxFinger2.Width - rectBorderWidth, pictureBoxFinger2.Height - rectBorderWidth));
            rectBorderPen.Dispose();
        }
        #endregion
        #region API
        /// <summary>
        /// Signatures used to re-invoke the UI methods on the form's thread.
        /// </summary>
        private delegate void SetPictureBoxCallback(Image i_image);
        private delegate void SetQualityProgressBarCallback(byte quality);
        private delegate void SetTextCallback(string text);

        /// <summary>
        /// Shows the error dialog modally, owned by this form, on the form's thread. Ignore marks
        /// bad quality accepted and ends normally with the dialog's TemplateQuality; Cancel ends
        /// immediately; Retry sets EnableRetry and ends immediately; Abort and other results leave
        /// acquisition running.
        /// </summary>
        public void OnErrorDialog(ref RalsalioErrorDialog i_ErrorDialog)
        {
            if (this.InvokeRequired)
            {
                ErrDlgShowdelegate d = new ErrDlgShowdelegate(OnErrorDialog);
                this.Invoke(d, new object[] { i_ErrorDialog });
                return;
            }
            DialogResult result = i_ErrorDialog.ShowDialog(this);

            switch (result)
            {
                case DialogResult.Ignore:
                    m_AcceptBadQualityClicked = true;
                    OnEnrollTerminated(false, i_ErrorDialog.TemplateQuality);
                    break;
                case DialogResult.Cancel:
                    OnEnrollTerminated(true, 0);
                    break;
                case DialogResult.Abort:
                    break;
                case DialogResult.Retry:
                    {
                        m_EnableRetry = true;
                        OnEnrollTerminated(true, 0);
                    } break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Matches OnErrorDialog so Invoke can call it again with the dialog.
        /// </summary>
        private delegate void ErrDlgShowdelegate(ref RalsalioErrorDialog i_ErrorDialog);

        /// <summary>
        /// Ends acquisition: after this the button validates and closing no longer raises a cancel.
        /// With immediateStop the form closes on a 1 ms one-shot timer; otherwise the final quality
        /// is shown and the timed close is armed.
        /// </summary>
        public void OnEnrollTerminated(bool immediateStop, int quality)
        {
            //Disable all UI actions
            m_AcquisitionIsRunning = false;

            if (immediateStop)
            {
                // A 1 ms timer, firing once, makes the close happen later, from the timer's
                // thread through OnTimedEvent, instead of inside the current call, which may still
                // be running from the error dialog handling.
                aTimer = new System.Timers.Timer();
                aTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEvent);
                aTimer.Interval = 1;
                aTimer.AutoReset = false;
                aTimer.Enabled = true;
            }
            else
            {
                byte byteQuality;
                // Values 0..255 convert directly; anything else, e.g. -1 or 300, is shown as 60.
                bool success = byte.TryParse(quality.ToString(), out byteQuality);  // This does not throw
                // exceptions. If conversion
                // fails then number will be set
                // to zero.
                if (!success) byteQuality = 60;

                SetQualityProgressBarValue(byteQuality);

                // Also relabels the button to the validate text.
                CloseAfterTimeout();
            }
        }

        /// <summary>
        /// The button becomes a validate button; with a negative timeout the form stays open until
        /// the user clicks it or closes the window.
        /// </summary>
        private void CloseAfterTimeout()
        {
            SetButtonText(ResourceMessages.BUTTON_VALIDATE);
            if (m_TimeoutQualityCoder < 0)
            {
                // No timeout, keep form open.
                return;
            }
            // Create a timer that closes the form once the timeout has elapsed.
            aTimer = new System.Timers.Timer();
            // Hook up the Elapsed event for the timer.
            aTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEvent);
            // A single firing (AutoReset false), e.g. 500 ms after the result is shown.
            aTimer.Interval = m_TimeoutQualityCoder;
            aTimer.AutoReset = false;
            aTimer.Enabled = true;
        }

        /// <summary>
        /// Timer callbacks run off the form's thread, so the close is re-invoked on it; Close then
        /// goes through the FormClosing handler.
        /// </summary>
        private void OnTimedEvent(Object source, System.Timers.ElapsedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                CloseAfterTimeoutOverdelegate d = new CloseAfterTimeoutOverdelegate(OnTimedEvent);
                this.Invoke(d, new object[] { source, e });
                return;
            }
            this.Close();
        }

        private delegate void CloseAfterTimeoutOverdelegate(Object source, System.Timers.ElapsedEventArgs e);

        private delegate void SetButtonTextdelegate(string text);

        /// <summary>
        /// Marshals the button text change onto the form's thread when needed.
        /// </summary>
        private void SetButtonText(string text)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (this.btn_Cancel.InvokeRequired)
            {
                SetButtonTextdelegate d = new SetButtonTextdelegate(SetButtonText);
                this.Invoke(d, new object[] { text });
            }
            else
            {
                this.btn_Cancel.Text = text;
            }
        }

        /// <summary>
        /// display a 8 bits per pixel grayscale Bitmap
        /// </summary>
        private Bitmap CreateGreyscaleBitmap(byte[] buffer, int width, int height, int resolution)
        {

            // The buffer must hold at least width * height bytes, one byte per pixel, row after
            // row; each row of width bytes is copied to its own scan line, which may be longer.
            Bitmap greyscalebmp = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);

            // Lock a rectangular portion of the bitmap for writing.
            System.Drawing.Imaging.BitmapData data = greyscalebmp.LockBits(
                new System.Drawing.Rectangle(0, 0, width, height),
                System.Drawing.Imaging.ImageLockMode.ReadWrite,
                System.Drawing.Imaging.PixelFormat.Format8bppIndexed
                );

            // Copy pixels to the bitmap using Marshal class.
            for (int row = 0; row < height; row++)
                System.Runtime.InteropServices.Marshal.Copy(buffer, row * width, data.Scan0 + row * data.Stride, width);
            // Scan lines can be longer than width, so rows are copied one by one at row * Stride;
            // e.g. width 250 with a stride of 252 leaves 2 pad bytes per row.
            greyscalebmp.UnlockBits(data);

            // Get the color palette size
            System.Drawing.Imaging.ColorPalette pal = greyscalebmp.Palette;

            // Set the greyscale entries.
            for (int loop = 0; loop < 256; loop++)
            {
                // Index i maps to grey (i, i, i), so each byte value shows as that grey level; the
                // palette copy is assigned back below, since Palette hands out a copy.
                pal.Entries[loop] = System.Drawing.Color.FromArgb(loop, loop, loop);
            }

            // Change the palette.
            greyscalebmp.Palette = pal;

            // The new bitmap is handed to the caller, which puts it into a picture box.
            return greyscalebmp;
        }

        #endregion
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Container for designer components, disposed with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label FingerZone;
        private System.Windows.Forms.PictureBox pictureBoxFinger1;
        private System.Windows.Forms.PictureBox pictureBoxFinger2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.PictureBox pictureBoxFinger3;
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Label LB_LiveQualityTreshold;
        private System.Windows.Forms.TrackBar TB_LiveQualityTreshold;
        private VerticalProgressBar vpb;

        /// <summary>
        /// Disposes the components container when disposing, then the base form.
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
        /// Designer layout: three 180x180 stretching boxes side by side, a 0..100 slider starting
        /// at 60, the vertical bar with maximum 100, and the form's Load, Shown and FormClosing
        /// handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.FingerZone = new System.Windows.Forms.Label();
            this.pictureBoxFinger1 = new System.Windows.Forms.PictureBox();
            this.pictureBoxFinger2 = new System.Windows.Forms.PictureBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pictureBoxFinger3 = new System.Windows.Forms.PictureBox();
            this.LB_LiveQualityTreshold = new System.Windows.Forms.Label();
            this.TB_LiveQualityTreshold = new System.Windows.Forms.TrackBar();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.vpb = new VerticalProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFinger1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFinger2)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFinger3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TB_LiveQualityTreshold)).BeginInit();
            this.SuspendLayout();
            // 
            // FingerZone
            // 
            this.FingerZone.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.FingerZone.Location = new System.Drawing.Point(99, 202);
            this.FingerZone.Name = "FingerZone";
            this.FingerZone.Size = new System.Drawing.Size(366, 21);
            this.FingerZone.TabIndex = 1;
            this.FingerZone.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBoxFinger1
            // 
            this.pictureBoxFinger1.Location = new System.Drawing.Point(6, 19);
            this.pictureBoxFinger1.Name = "pictureBoxFinger1";
            this.pictureBoxFinger1.Size = new System.Drawing.Size(180, 180);
            this.pictureBoxFinger1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxFinger1.TabIndex = 1;
            this.pictureBoxFinger1.TabStop = false;
            this.pictureBoxFinger1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxFinger1_Paint);
            // 
            // pictureBoxFinger2
            // 
            this.pictureBoxFinger2.Location = new System.Drawing.Point(192, 19);
            this.pictureBoxFinger2.Name = "pictureBoxFinger2";
            this.pictureBoxFinger2.Size = new System.Drawing.Size(180, 180);
            this.pictureBoxFinger2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxFinger2.TabIndex = 3;
            this.pictureBoxFinger2.TabStop = false;
            this.pictureBoxFinger2.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxFinger2_Paint);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.vpb);
            this.groupBox1.Controls.Add(this.pictureBoxFinger3);
            this.groupBox1.Controls.Add(this.LB_LiveQualityTreshold);
            this.groupBox1.Controls.Add(this.TB_LiveQualityTreshold);
            this.groupBox1.Controls.Add(this.btn_Cancel);
            this.groupBox1.Controls.Add(this.FingerZone);
            this.groupBox1.Controls.Add(this.pictureBoxFinger1);
            this.groupBox1.Controls.Add(this.pictureBoxFinger2);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(603, 273);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Acquisition Panel";
            // 
            // pictureBoxFinger3
            // 
            this.pictureBoxFinger3.Location = new System.Drawing.Point(378, 19);
            this.pictureBoxFinger3.Name = "pictureBoxFinger3";
            this.pictureBoxFinger3.Size = new System.Drawing.Size(180, 180);
            this.pictureBoxFinger3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxFinger3.TabIndex = 4;
            this.pictureBoxFinger3.TabStop = false;
            this.pictureBoxFinger3.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxFinger3_Paint);
            // 
            // LB_LiveQualityTreshold
            // 
            this.LB_LiveQualityTreshold.AutoSize = true;
            this.LB_LiveQualityTreshold.Location = new System.Drawing.Point(471, 206);
            this.LB_LiveQualityTreshold.Name = "LB_LiveQualityTreshold";
            this.LB_LiveQualityTreshold.Size = new System.Drawing.Size(112, 13);
            this.LB_LiveQualityTreshold.TabIndex = 2;
            this.LB_LiveQualityTreshold.Text = "Live Quality Treshold: ";
            // 
            // TB_LiveQualityTreshold
            // 
            this.TB_LiveQualityTreshold.Location = new System.Drawing.Point(474, 222);
            this.TB_LiveQualityTreshold.Maximum = 100;
            this.TB_LiveQualityTreshold.Minimum = 0;
            this.TB_LiveQualityTreshold.Name = "TB_LiveQualityTreshold";
            this.TB_LiveQualityTreshold.Size = new System.Drawing.Size(123, 45);
            this.TB_LiveQualityTreshold.TabIndex = 3;
            this.TB_LiveQualityTreshold.TickFrequency = 5;
            this.TB_LiveQualityTreshold.Value = 60;
            this.TB_LiveQualityTreshold.ValueChanged += new System.EventHandler(this.TB_LiveQualityTreshold_ValueChanged);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Location = new System.Drawing.Point(221, 242);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(122, 25);
            this.btn_Cancel.TabIndex = 4;
            this.btn_Cancel.Text = ResourceMessages.BUTTON_STOP;
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // vpb
            // 
            this.vpb.AntiAliasing = true;
            this.vpb.BackgroundColor = System.Drawing.Color.Transparent;
            this.vpb.BlendFactor = 0F;
            this.vpb.BlendInvert = false;
            this.vpb.Caption = "<VALUE>;<PERCENTAGE>";
            this.vpb.CaptionColor = System.Drawing.Color.Black;
            this.vpb.CaptionMode = ProgressCaptionMode.Percent;
            this.vpb.DashSpace = 2;
            this.vpb.DashWidth = 5;
            this.vpb.Edge = ProgressBarEdge.Rounded;
            this.vpb.EdgeColor = System.Drawing.Color.Gray;
            this.vpb.EdgeLightColor = System.Drawing.Color.LightGray;
            this.vpb.EdgeWidth = 1;
            this.vpb.Invert = false;
            this.vpb.Location = new System.Drawing.Point(564, 19);
            this.vpb.MainColor = System.Drawing.Color.Blue;
            this.vpb.Maximum = ((uint)(100u));
            this.vpb.Minimum = ((uint)(0u));
            this.vpb.Name = "vpb";
            this.vpb.Offset = 1;
            this.vpb.Orientation = ProgressBarDirection.Vertical;
            this.vpb.SecondaryColor = System.Drawing.Color.Transparent;
            this.vpb.Shadow = true;
            this.vpb.ShadowColor = System.Drawing.Color.White;
            this.vpb.ShadowOffset = 1;
            this.vpb.Size = new System.Drawing.Size(33, 180);
            this.vpb.Step = ((uint)(1u));
            this.vpb.Style = ProgressStyle.Solid;
            this.vpb.TabIndex = 0;
            this.vpb.Value = ((uint)(0u));
            // 
            // CyriRexComponentForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(627, 297);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CyriRexComponentForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Generic Acquisition Component";
            this.Load += new System.EventHandler(this.CyriRexComponentForm_Load);
            this.Shown += new System.EventHandler(this.CyriRexComponentForm_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CyriRexComponentForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFinger1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFinger2)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFinger3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TB_LiveQualityTreshold)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region externEachFunctionDelcaration
        /// <summary>
        /// With bRevert false, returns the handle of the window menu so it can be changed.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        /// <summary>
        /// Sets the enabled/greyed state of a menu item by command id; used on SC_CLOSE in the
        /// constructor.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int EnableMenuItem(IntPtr hMenu, int wIDEnableItem,
                                         int wEnable);
        #endregion
    }
}
