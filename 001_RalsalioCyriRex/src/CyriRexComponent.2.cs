using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Ralsalio.CyriRex.Resources;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;




namespace Ralsalio.CyriRex
{
    /// <summary>
    /// This is the CyriRexComponent class of the CyriRex .Net component.
    /// This class handles all the processes of enrollment and verification from the setting of the settings parameters 
    /// to the launch of an acquisition.
    /// Note that there is another quality threshold that is related to the IED : 
    ///     if during enrollment the quality of the enrolled template is lower than this threshold, the acquisition 
    ///     is considered lower quality and the acquisition is ended.
    ///     The customer can use the AcceptBadQualityEnrollment field.
   /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ICyriRexComponent))]
    [Guid("EC2B83B3-B2B2-4a38-B1D6-34D6EDD68BA4")]
    public class CyriRexComponent : ICyriRexComponent
    {
        /// <summary>
        /// This is the event raised when the enrollment or verification is terminated
        /// </summary>
        private event EnrollTerminatedEventHandler EnrollTerminatedEvent;
        /// <summary>
        /// This is the event received when the enrollment or verification raise and error
        /// </summary>
        private event ErrorDialogEventHandler ErrorDialogEvent;

        /// <summary>
        /// Handle of the Images used during acquisition 
        /// </summary>
        private IntPtr[] m_Handle = new IntPtr[3];
        
        /// <summary>
        /// This is the device used by the component.
        /// </summary>
        private IEnrollmentDevice m_EnrollmentDevice;
        /// <summary>
        /// This is the result structure used for the enrollment
        /// </summary>
        private EnrollmentResult m_EnrollResult;
        /// <summary>
        /// This is the result structure used for the verification
        /// </summary>
        private VerifyResult m_VerifyResult;
        /// <summary>
        /// This is the reference template used during a verification
        /// </summary>
        private byte[] m_referenceTemplate;
        /// <summary>
        /// The Quality threshold for the enrolled template: if the template quality is lower, an exception is returned
        /// </summary>
        private int m_LiveQualityThreshold = 60;

        /// <summary>
        /// Used in low Security Mode. Indicate that the acquisition is or not terminated.
        /// If the value is true and the quality of the generated template is lower than the quality threshold,
        /// a warning message The warning message box allow the user to accept or not the acquisition.
        /// </summary>
        private bool m_AcceptBadQualityEnrollment;
        /// <summary>
        /// Indicate that a retry must be performed on quality error, on no hit and timeout
        /// </summary>
        private bool m_RetryAcquisition = true;
        /// <summary>
        /// This is the dictionary containing the images to be printed on the CyriRex Component
        /// </summary>
        Dictionary<FingerEventStatus, Image> m_ImageMsgTable = new Dictionary<FingerEventStatus, Image>();
        /// <summary>
        /// Indicate if the div of the quality bar has to be showed or not
        /// </summary>
        private bool m_ShowLiveQualityBar = true;
        /// <summary>
        /// Indicate if the div of quality threshold should be showed on the quality bar
        /// </summary>
        private bool m_ShowLiveQualityThreshold = true;
        /// <summary>
        /// Indicate that when live mode is running, the ied is sending ImageEvent or not
        /// </summary>
        private bool m_LiveImage = true;
        /// <summary>
        /// Timeout time for execute a new quality coder
        /// In order to avoid too many quality coders, the component is executing a timer.
        /// if timer is finished, it execute a quality coder.
        /// Default value is 500 ms
        /// The User can set this value thanks to TimeoutQualityCoder.
        /// </summary>
        private int m_TimeoutQualityCoder = 500;

        private bool m_ExceptionIsThrown;
        private ErrorCodes m_ErrorCode;
        private string m_ErrorMessage;
        /// <summary>
        /// Indicate that the acquisition is running or not
        /// </summary>
        private bool m_AcquisitionIsRunning = true;
        /// <summary>
        /// This variable allows to set the culture to be able to set the text
        /// on buttons and images in several languages
        /// </summary>
        private string m_culture = "en-US";

        private DeviceType m_DeviceType;

        /// <summary>
        /// This is the constructor of the CyriRexComponent class
        /// </summary>
        public CyriRexComponent()
        {
        }

        public CyriRexComponent(IEnrollmentDevice Device)
        {
            BindEnrollmentDevice(Device);
        }

        public CyriRexComponent(DeviceType Device)
        {
            BindEnrollmentDevice(Device);
        }

        /// <summary>
        /// Method to set the Enrollment Device to be used (i.e BrinoTia).
        /// Must be used by IHM Dot Net
        /// </summary>
        /// <param name="Device">Interface IEnrollmentDevice of IED</param>
        public void BindEnrollmentDevice(IEnrollmentDevice Device)
        {
            //First check if the Device is not null
            if (Device == null)
                throw new NULLParameterException();
            
            //Check if a device has already been set.
            if (m_EnrollmentDevice != null)
                throw new BindDeviceException();

            m_EnrollmentDevice = Device;
        }


        /// <summary>
        /// The device is replaced even when one is already bound, unlike the interface overload,
        /// which refuses a second bind.
        /// </summary>
        public void BindEnrollmentDevice(DeviceType Device)
        {
            DeviceLoader dl = new DeviceLoader();
            m_DeviceType = Device;
            m_EnrollmentDevice = dl.CreateDevice(Device);
            // The type is stored before creation, so it stays set even when creation fails and
            // throws.
            if (m_EnrollmentDevice == null)
                throw new InvalidDeviceIdentifierException("Can't create IEnrollment Device from the specified assembly.");          
        }



        public DeviceType[] CheckAvailableComponents()
        {
            DeviceLoader dl = new DeviceLoader();
            return dl.SearchIEDComponents();
        }

        /// <summary>
        /// Returns the enrollment device after checking that it is actually set.
        /// </summary>  
        private IEnrollmentDevice EnrollmentDevice
        {
            get
            {
                if (m_EnrollmentDevice == null)
                {
                    throw new NoDeviceException();
                }
                return m_EnrollmentDevice;
            }
        }


        /// <summary>
        /// The Quality threshold for the enrolled template: if the template quality is lower, an exception is returned
        /// </summary>
        public int LiveQualityThreshold
        {
            get
            {
                return m_LiveQualityThreshold;
            }
            set
            {
                // The range is 0 to 100 inclusive. The form later receives it cast to Byte, which
                // this range keeps from wrapping.
                if ((value < 0) || (value > 100))
                    throw new InvalidParameterException("Invalid Live Quality Threshold ");
                m_LiveQualityThreshold = value;
                // The threshold is pushed to the bound device as well, so setting it before any
                // device is bound fails here after the field has already changed.
                m_EnrollmentDevice.SetLiveQualityThreshold(value);
            }
        }


        /// <summary>
        /// The Quality threshold for the enrolled template: if the template quality is lower, an exception is returned
        /// </summary>
        [Obsolete("CyriRexComponent.QualityThreshold has been deprecated. Please investigate the use of CyriRexComponent.LiveQualityThreshold instead.")]
        [ComVisible(false)]
        public int QualityThreshold
        {
            get
            {
                return LiveQualityThreshold;
            }
            set
            {
                LiveQualityThreshold = value;
            }
        }


        /// <summary>
        /// Indicate if a retry of the acquisition should occur on error: quality error, no hit and timeout
        /// </summary>
        public bool RetryAcquisition
        {
            get
            {
                return m_RetryAcquisition;
            }
            set
            {
                m_RetryAcquisition = value;
            }
        }
        /// <summary>
        /// This will set the culture of the mofc application to one of the frenchs cultures: "fr" or "fr-FR" 
        /// or to one of the english cultures: en or en-US
        /// It is possible to add new languages, please contact your representative for more details.
        /// </summary>
        /// <param name="culture">String the sets the culture to be used: fr or en.</param>
        public void SetCulture(string culture)
        {
            m_culture = culture;
        }

        /// <summary>
        /// Indicate if the div of the quality bar has to be showed or not
        /// </summary>
        public bool ShowLiveQualityBar
        {
            get
            {
                return m_ShowLiveQualityBar;
            }
            set
            {
                m_ShowLiveQualityBar = value;
            }
        }


        /// <summary>
        /// Indicate if the div of the quality bar has to be showed or not
        /// </summary>
        [Obsolete("CyriRexComponent.ShowQualityBar has been deprecated. Please investigate the use of CyriRexComponent.ShowLiveQualityBar instead.")]
        [ComVisible(false)]
        public bool ShowQualityBar
        {
            get
            {
                return ShowLiveQualityBar;
            }
            set
            {
                ShowLiveQualityBar = value;
            }
        }

        /// <summary>
        /// Indicate if the div of quality threshold should be showed on the quality bar
        /// </summary>
        public bool ShowLiveQualityThreshold
        {
            get
            {
                return m_ShowLiveQualityThreshold;
            }
            set
            {
                m_ShowLiveQualityThreshold = value;

            }
        }


        /// <summary>
        /// Indicate if the div of quality threshold should be showed on the quality bar
        /// </summary>
        [Obsolete("CyriRexComponent.ShowQualityThreshold has been deprecated. Please investigate the use of CyriRexComponent.ShowLiveQualityThreshold instead.")]
        [ComVisible(false)]
        public bool ShowQualityThreshold
        {
            get
            {
                return ShowLiveQualityThreshold;
            }
            set
            {
                ShowLiveQualityThreshold = value;

            }
        }

        /// <summary>
        /// Sets if bad acquisition is accepted. This option is enable when in the acceptable security levels : 
        /// SecurityLevel Standard and SecurityLevelCompatibility low for older devices. 
        /// In this mode, on low quality, the component displays a warning message box allowing the user to accept 
        /// or reject the acquisition.
        /// </summary>
        public bool AcceptBadQualityEnrollment
        {
            get
            {
                return m_AcceptBadQualityEnrollment;
            }
            set
            {
                m_AcceptBadQualityEnrollment = value;
            }
        }
        /// <summary>
        /// Sets the timer that will execute a quality coder. 
        /// </summary>
       public int TimeoutQualityCoder
        {
            get
            {
                return m_TimeoutQualityCoder;
            }
            set
            {
                // Any value from 0 to 59999 other than 500 is rejected, so the accepted values are
                // negatives, exactly 500, or 60000 and above. For example 1000 throws, while -1,
                // 500 and 60000 are stored.
                if (value >= 0 && (value < 60000) && (value != 500))
                    throw new InvalidParameterException("TimeoutQualityCoder should be < 0 or 500 Or  > 60000");
                m_TimeoutQualityCoder = value;
            }

        }

       /// <summary>
       /// Indicate if the acquisition is running or not
       /// </summary>
       public bool AcquisitionIsRunning
       {
           get
           {
               return m_AcquisitionIsRunning;
           }
       }
        /// <summary>
        /// Indicate that when live mode is running, the ied is sending ImageEvent or not
        /// </summary>
        public bool LiveImage
        {
            set
            {
                m_LiveImage = value;
            }
        }
        /// <summary>
        /// Set an image for given status
        /// </summary>
        /// <param name="fingerStatus"></param>
        /// <param name="imagePath"></param>
        public void SetImagePath(FingerEventStatus fingerStatus, string imagePath)
        {
            if (!File.Exists(imagePath))
                throw new FileNotFoundException();
            try
            {
                // Removing first lets a status be given a new image, since Add throws on a
                // duplicate key.
                if (m_ImageMsgTable.ContainsKey(fingerStatus))
                {
                    m_ImageMsgTable.Remove(fingerStatus);
                }
                // Image.FromFile keeps the file open for as long as the image lives. Any load
                // error becomes InvalidParameterException.
                m_ImageMsgTable.Add(fingerStatus, Image.FromFile(imagePath));
            }
            catch
            {
                throw new InvalidParameterException();
            }
        }
        /// <summary>
        /// The mofc algorithm used.
        /// </summary>
        public CoderAlgorithm CoderAlgorithm
        {
            get
            {
                return EnrollmentDevice.GetCoderAlgorithm();
            }
            set
            {
                EnrollmentDevice.SetCoderAlgorithm(value);
            }
        }

        public bool Consolidation
        {
            get
            {
                return EnrollmentDevice.GetConsolidation();
            }
            set
            {
                EnrollmentDevice.SetConsolidation(value);
            }
        }


        /// <summary>
        /// Set the acquisition mode strategy of the biometric algorithms 
        /// </summary>
        public AcquisitionModeStrategy AcquisitionModeStrategy
        {
            get
            {
                if (EnrollmentDevice is IAcquisitionModeStrategy)
                {
                    return ((IAcquisitionModeStrategy)EnrollmentDevice).GetAcquisitionModeStrategy();
                }
                else
                    throw new MethodNotImplementedException("Acquisition mode strategy feature not available on this enrolment device");
            }
            set
            {
                if (EnrollmentDevice is IAcquisitionModeStrategy)
                {
                    ((IAcquisitionModeStrategy)EnrollmentDevice).SetAcquisitionModeStrategy(value);
                }
                else
                    throw new MethodNotImplementedException("Acquisition mode strategy feature not available on this enrolment device");
            }
        }

        /// <summary>
        /// The enrollment device name
        /// </summary>
        public string DeviceName
        {
            get
            {
                return EnrollmentDevice.GetActiveDevice();
            }
            set
            {           
                EnrollmentDevice.SetActiveDevice(value);
            }
        }


        /// <summary>
        /// Boolean indicating wether the juvenile mode is used or not.
        /// </summary>
        public bool JuvenileMode
        {
            get
            {
                return EnrollmentDevice.GetJuvenileMode();
            }
            set
            {
                EnrollmentDevice.SetJuvenileMode(value);
            }
        }

        /// <summary>
        /// The format of the template which should be generated.
        /// </summary>
        public TemplateFormat TemplateFormat
        {
            get
            {
                return EnrollmentDevice.GetTemplateFormat();
            }
            set
            {
                EnrollmentDevice.SetTemplateFormat(value);
            }
        }

        /// <summary>
        /// The timeout in second.
        /// </summary>
        public int Timeout
        {
            get
            {
                return EnrollmentDevice.GetTimeout();
            }
            set
            {
                // The cast to ushort wraps values outside 0 to 65535. For example, -1 becomes
                // 65535 and 70000 becomes 4464.
                EnrollmentDevice.SetTimeout((ushort)value);
            }
        }

        /// <summary>
        /// The security level for the algorithm.
        /// </summary>
        public ExtendedSecurityLevel ExtSecurityLevel
        {
            get
            {
                ExtendedSecurityLevel secLevel = ExtendedSecurityLevel.STANDARD;
                // The newest interface is tested first because a device may implement several. The
                // order decides which getter answers.
                if (EnrollmentDevice is IEnrollmentDevice3)
                {
                    secLevel = ((IEnrollmentDevice3)EnrollmentDevice).GetExtendedSecurityLevel();
                }
                else if (EnrollmentDevice is IEnrollmentDevice2)
                {
                    int secLvl = (int)((IEnrollmentDevice2)EnrollmentDevice).GetSecurityLevel();
                    // Older devices report a narrower enum, so the raw number is checked before
                    // the cast. Otherwise an unknown value would become an undefined
                    // ExtendedSecurityLevel.
                    if (!Enum.IsDefined(typeof(ExtendedSecurityLevel), secLvl))
                        throw new ArgumentException("SecurityLevel value could not be cast to a ExtendedSecurityLevel valid value");
                    secLevel = (ExtendedSecurityLevel)secLvl;
                }
                else
                {
                    int secLvl = (int)EnrollmentDevice.GetEnrollmentSecurityLevel();
                    if (!Enum.IsDefined(typeof(ExtendedSecurityLevel), secLvl))
                        throw new ArgumentException("EnrollmentSecurityLevel value could not be cast to a ExtendedSecurityLevel valid value");
                    secLevel = (ExtendedSecurityLevel)secLvl;
                }
                return secLevel;
            }
            set
            {
                if (EnrollmentDevice is IEnrollmentDevice3)
                {
                    ((IEnrollmentDevice3)EnrollmentDevice).SetExtendedSecurityLevel(value);
                    return;
                }
                if (EnrollmentDevice is IEnrollmentDevice2)
                {
                    int secLvl = (int)value;
                    // An extended level is forwarded to an IEnrollmentDevice2 only when the same
                    // number is also defined in SecurityLevel. Levels that exist only in the
                    // extended enum throw here.
                    if (!Enum.IsDefined(typeof(SecurityLevel), secLvl))
                        throw new ArgumentException("Current SecurityLevel value could not be cast to a SecurityLevel valid value");
                    ((IEnrollmentDevice2)EnrollmentDevice).SetSecurityLevel((SecurityLevel)secLvl);
                }
                else
                {
                    int secLvl = (int)value;
                    {
                        if (!Enum.IsDefined(typeof(EnrollmentSecurityLevel), secLvl))
                            throw new ArgumentException("Current SecurityLevel value could not be cast to a EnrollmentSecurityLevel valid value");
                        EnrollmentDevice.SetEnrollmentSecurityLevel((EnrollmentSecurityLevel)secLvl);
                        // Level 0 maps to compatibility 0 and every other level to 1. This keeps
                        // the older compatibility flag in step with the enrollment security level
                        // on devices that only know the first interface.
                        EnrollmentDevice.SetSecurityLevelCompatibility(((int)value == 0)? 0 : 1);
                    }
                }
            }
        }

        /// <summary>
        /// The security level for the algorithm.
        /// </summary>
        [Obsolete("CyriRexComponent.SecurityLevel has been deprecated. Please investigate the use of CyriRexComponent.ExtendedSecurityLevel instead.")]
        public SecurityLevel SecurityLevel
        {
            get
            {
                SecurityLevel secLevel = SecurityLevel.STANDARD;
                if (EnrollmentDevice is IEnrollmentDevice2)
                {
                    secLevel = ((IEnrollmentDevice2)EnrollmentDevice).GetSecurityLevel();
                }
                else
                {
                    int secLvl = (int)EnrollmentDevice.GetEnrollmentSecurityLevel();
                    if (!Enum.IsDefined(typeof(SecurityLevel), secLvl))
                        throw new ArgumentException("EnrollmentSecurityLevel value could not be cast to a SecurityLevel valid value");
                    secLevel = (SecurityLevel)secLvl;
                }
                return secLevel;
            }
            set
            {
                // There is no else here, so for an IEnrollmentDevice2 the following block also
                // runs and sets the enrollment level and compatibility flag too.
                if (EnrollmentDevice is IEnrollmentDevice2)
                {
                    ((IEnrollmentDevice2)EnrollmentDevice).SetSecurityLevel(value);
                }
                {
                    int secLvl = (int)value;
                    {
                        if (!Enum.IsDefined(typeof(EnrollmentSecurityLevel), secLvl))
                            throw new ArgumentException("SecurityLevel value could not be cast to a EnrollmentSecurityLevel valid value");
                        EnrollmentDevice.SetEnrollmentSecurityLevel((EnrollmentSecurityLevel)secLvl);
                        EnrollmentDevice.SetSecurityLevelCompatibility(((int)value == 0) ? 0 : 1);
                    }
                }
            }
        }


        /// <summary>
        /// The enrolment security level for the algorithm.
        /// </summary>
        [Obsolete("CyriRexComponent.EnrollSecurityLevel has been deprecated. Please investigate the use of CyriRexComponent.SecurityLevel instead.")]
        [ComVisible(false)]
        public EnrollmentSecurityLevel EnrollSecurityLevel
        {
            get
            {
                // This goes through the obsolete SecurityLevel property, so the same device
                // branching and number checks apply in both directions.
                int secLvl = (int)SecurityLevel;
                if (!Enum.IsDefined(typeof(EnrollmentSecurityLevel), secLvl))
                    throw new ArgumentException("SecurityLevel value could not be cast to a EnrollmentSecurityLevel valid value");
                return (EnrollmentSecurityLevel)secLvl;
            }
            set
            {
                int secLvl = (int)value;
                if (!Enum.IsDefined(typeof(SecurityLevel), secLvl))
                    throw new ArgumentException("EnrollmentSecurityLevel value could not be cast to a SecurityLevel valid value");
                SecurityLevel = (SecurityLevel)secLvl;
            }
        }

        /// <summary>
        /// The security level for the algorithm.
        /// </summary>
        [Obsolete("CyriRexComponent.SecurityLevelCompatibility has been deprecated. Please investigate the use of CyriRexComponent.SecurityLevel instead.")]
        [ComVisible(false)]
        public int SecurityLevelCompatibility
        {
            get
            {
                // The getter reports 0 only for STANDARD and 1 for every other level.
                if (SecurityLevel == SecurityLevel.STANDARD)
                    return 0;
                else
                    return 1;
            }
            set
            {
                // Any nonzero value maps to HIGH and zero to STANDARD, so for example 2 and 1 both
                // give HIGH.
                if (value != 0)
                    SecurityLevel = SecurityLevel.HIGH;
                else
                    SecurityLevel = SecurityLevel.STANDARD;
            }
        }



        /// <summary>
        /// This method launches an enrollment and returns an EnrollmentResult class.
        /// This EnrollmentResult contains the template, the filename of image of the thumb, 
        /// the quality value of the template and sensor informations.
        /// </summary>
        /// <returns>EnrollmentResult class.</returns>
        public EnrollmentResult RunEnroll()
        {
            // The caller's thread gets the chosen culture so that resource texts on the form
            // follow it. The worker thread sets its own culture again in StartEnroll.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(m_culture);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(m_culture);
            CyriRexComponentForm form;
            // Each pass builds a fresh form and rewires every handler. The loop repeats while the
            // form reports that the user chose retry.
            do
            {
                form = new CyriRexComponentForm();
                form.DeviceType = m_DeviceType;
                //Intialize display handle
                m_Handle = form.Handles;
                //initialize Form member
                InitializeAcquisitionForm(ref form);
                //handle the consolidation value
                form.Consolidation = Consolidation;
                // FVP readers require consolidation. The check runs after the form is built but
                // before it is shown, so the exception leaves the dialog unopened.
                if (DeviceName.Contains("FVP") && !Consolidation)
                    throw new ConsolidationException("Consolidation must be activated.");
                //set the all CyriRexComponent handler associated to the IED
                InitializeIED(ref form);

                // Enroll starts only once the form is shown, so device events arrive at a form
                // whose window already exists.
                FormShownEventHandler formShown = new FormShownEventHandler(Enroll);
                AcquisitionCanceledEventHandler AcquisitionCanceled = new AcquisitionCanceledEventHandler(OnAcquisitionCanceledEvent);
                EnrollValidatedEventHandler EnrollValidated = new EnrollValidatedEventHandler(OnEnrollValidatedEvent);
                EnrollTerminatedEventHandler enrollTerminated = new EnrollTerminatedEventHandler(form.OnEnrollTerminated);
                ErrorDialogEventHandler errorDialog = new ErrorDialogEventHandler(form.OnErrorDialog);
                TBLiveQualityThresholdEventHandler tbLiveQualityThresholdEventHandler = new TBLiveQualityThresholdEventHandler(OnLiveQualityThresholdEvent);

                //To have an other event when Enrollment is terminated except synchronous result
                this.EnrollTerminatedEvent += enrollTerminated;
                //To handle Retry Acquisition action
                this.ErrorDialogEvent += errorDialog;
                //When form is fully loaded, call enroll method
                form.FormShownEvent += formShown;
                //If a cancel acquisition, inform CyriRexComponent and return to the message loop
                form.AcquisitionCanceledEvent += AcquisitionCanceled;
                //When the enrollment is validated, inform form in order to close it
                form.EnrollValidatedEvent += EnrollValidated;
                form.LiveQualityThresholdEvent += tbLiveQualityThresholdEventHandler;
                // ShowDialog blocks this thread and pumps messages while the worker thread started
                // from Enroll talks to the device.
                form.ShowDialog();

                // The accepted-low-quality status overrides whatever status the worker stored in
                // the result.
                if (form.AcceptBadQualityClicked)
                    m_EnrollResult.Status = ErrorCodes.WARNING_BAD_QUALITY_ACCEPTED;


                // The handlers are removed before any exception below, so a retry pass or a later
                // call never reaches a disposed form.
                this.EnrollTerminatedEvent -= enrollTerminated;
                form.FormShownEvent -= formShown;
                form.AcquisitionCanceledEvent -= AcquisitionCanceled;
                form.EnrollValidatedEvent -= EnrollValidated; 
                this.ErrorDialogEvent -= errorDialog;
                form.LiveQualityThresholdEvent -= tbLiveQualityThresholdEventHandler;
                // The worker thread cannot throw into this thread. It records the error in fields,
                // and the exception is raised here after the dialog closes.
                if (m_ExceptionIsThrown)
                {
                    switch (m_ErrorCode)
                    {
                        // With no error recorded, control falls through to the retry test instead
                        // of returning.
                        case ErrorCodes.IED_NO_ERROR:
                            break;
                        case ErrorCodes.IED_ERR_TIMEOUT:
                            throw new TimeoutException();
                        case ErrorCodes.IED_ERR_BAD_QUALITY:
                            throw new BadQualityException();
                        case ErrorCodes.IED_ERR_LICENSE:
                            throw new LicenseException();
                        case ErrorCodes.IED_ERR_FINGERS_NO_MATCH:
                            throw new FingersNoMatchException();
                        case ErrorCodes.IED_ERR_INTERNAL:
                            throw new InternalException();
                        case ErrorCodes.IED_ERR_ENROLLMENT:
                            throw new EnrollmentException();
                        case ErrorCodes.IED_ERR_CANCEL_ACQUISITION:
                            throw new CancelAcquisitionException();
                        case ErrorCodes.IED_ERR_FALSE_FINGER_DETECTED:
                            throw new FalseFingerDetectedException();
                        case ErrorCodes.IED_ERR_MOIST_FINGER:
                            throw new MoistFingerException();
                        case ErrorCodes.IED_ERR_MOVED_FINGER:
                            throw new MovedFingerException();
                        case ErrorCodes.IED_ERR_SATURATED_FINGER:
                            throw new SaturatedFingerException();
                        case ErrorCodes.IED_ERR_INVALID_FINGER:
                            throw new InvalidFingerException();
                        default:
                            // Codes without a dedicated exception keep their numeric value and
                            // message in a general IEDException.
                            throw new IEDException(m_ErrorMessage,m_ErrorCode);
                    }
                }

            }
            while (form.EnableRetry);
            return m_EnrollResult;
        }

        /// <summary>
        /// This method launches a verification with the reference template and returns a VerifyResult 
        /// containing the captured template's quality, the matching score and sensor informations.
        /// </summary>
        /// <param name="Reference_Template">Template which will be verified</param>
        /// <returns>VerifyResult class.</returns>
        public VerifyResult RunCaptureVerify(Object Reference_Template)
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo(m_culture);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(m_culture);
            if (Reference_Template == null)
                throw new NULLParameterException("The referenced template is null.");
            // The cast throws InvalidCastException for any object that is not a byte array,
            // including COM arrays of another element type.
            m_referenceTemplate = (byte[])Reference_Template;

            CyriRexComponentForm form=new CyriRexComponentForm();
            form.DeviceType = m_DeviceType;
            InitializeAcquisitionForm(ref form);
            // Consolidation is always off for verification, whatever the device setting is.
            form.Consolidation = false;
            InitializeIED(ref form);

            FormShownEventHandler formShown = new FormShownEventHandler(CaptureVerify);
            AcquisitionCanceledEventHandler AcquisitionCanceled = new AcquisitionCanceledEventHandler(OnAcquisitionCanceledEvent);
            EnrollValidatedEventHandler EnrollValidated = new EnrollValidatedEventHandler(OnEnrollValidatedEvent);
            EnrollTerminatedEventHandler enrollTerminated = new EnrollTerminatedEventHandler(form.OnEnrollTerminated);
            TBLiveQualityThresholdEventHandler tbLiveQualityThresholdEventHandler = new TBLiveQualityThresholdEventHandler(OnLiveQualityThresholdEvent);
            this.EnrollTerminatedEvent += enrollTerminated;
            form.FormShownEvent += formShown;
            form.AcquisitionCanceledEvent += AcquisitionCanceled;
            form.EnrollValidatedEvent += EnrollValidated;
            form.LiveQualityThresholdEvent += tbLiveQualityThresholdEventHandler;
            form.ShowDialog();
            // There is no error dialog event here, so a failed verification is never retried and
            // always ends in the recorded error.
            this.EnrollTerminatedEvent -= enrollTerminated;
            form.FormShownEvent -= formShown;
            form.AcquisitionCanceledEvent -= AcquisitionCanceled;
            form.EnrollValidatedEvent -= EnrollValidated;
            form.LiveQualityThresholdEvent -= tbLiveQualityThresholdEventHandler;
            if (m_ExceptionIsThrown)
            {
                switch (m_ErrorCode)
                {
                    case ErrorCodes.IED_NO_ERROR:
                        break;
                    case ErrorCodes.IED_ERR_TIMEOUT:
                        throw new TimeoutException();
                    case ErrorCodes.IED_ERR_LICENSE:
                        throw new LicenseException();
                    case ErrorCodes.IED_ERR_INVALID_TEMPLATE:
                        throw new InvalidTemplateException();
                    // A no-hit result and a general verify failure raise the same exception type.
                    case ErrorCodes.IED_ERR_NO_HIT:
                        throw new VerificationException();
                    case ErrorCodes.IED_ERR_INTERNAL:
                        throw new InternalException();
                    case ErrorCodes.IED_ERR_VERIFY:
                        throw new VerificationException();
                    case ErrorCodes.IED_ERR_CANCEL_ACQUISITION:
                        throw new CancelAcquisitionException();
                    case ErrorCodes.IED_ERR_FALSE_FINGER_DETECTED:
                        throw new FalseFingerDetectedException();
                    case ErrorCodes.IED_ERR_MOIST_FINGER:
                        throw new MoistFingerException();
                    case ErrorCodes.IED_ERR_MOVED_FINGER:
                        throw new MovedFingerException();
                    case ErrorCodes.IED_ERR_SATURATED_FINGER:
                        throw new SaturatedFingerException();
                    case ErrorCodes.IED_ERR_INVALID_FINGER:
                        throw new InvalidFingerException();
                    default:
                        throw new IEDException(m_ErrorMessage, m_ErrorCode);
                }
            }
            return m_VerifyResult;
        }

        /// <summary>
        /// A method to retrieve the list of devices currently plugged in according to the active IED.
        /// </summary>
        /// <returns>array of string with the list of device names. Empty if no device</returns>
        public string[] GetConnectedDevices()
        {
            return EnrollmentDevice.GetConnectedDevices();
        }
        
        /// <summary>
        /// This method create a thread in order to avoid pumping messages and launch an enrollment.
        /// </summary>
        private void Enroll()
        {
            // The device call blocks, so it runs off the UI thread, and the form can keep handling
            // its live events.
            Thread StartThread = new Thread(new ThreadStart(StartEnroll));
            StartThread.Name = "StartEnroll";
            StartThread.Start();
        }

        private void StartEnroll()
        {

            Thread.CurrentThread.CurrentCulture = new CultureInfo(m_culture);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(m_culture);
            RalsalioErrorDialog ralsalioErrorDialog = new RalsalioErrorDialog();
            bool isQualityOk = false;
            try
            {
                // The shared error fields are reset on every attempt, so an error from an earlier
                // pass cannot leak into the result check after a retry.
                m_ExceptionIsThrown = false;
                m_ErrorCode = ErrorCodes.IED_NO_ERROR;
                m_ErrorMessage = "";
                m_EnrollResult = new EnrollmentResult();
                // The empty result created on the line above remains in place if Enroll throws, so
                // the catch block below can still set a status on it.
                m_EnrollResult = EnrollmentDevice.Enroll();
                // A template quality equal to the threshold passes. For example, 60 against 60 is
                // accepted and 59 is not.
                if (m_EnrollResult.TemplateQuality < m_LiveQualityThreshold)
                {
                    isQualityOk = false;
                    m_EnrollResult.Status = ErrorCodes.IED_ERR_BAD_QUALITY;
                    AcquisitionModeStrategy acqStrategy = AcquisitionModeStrategy.EXPERT;
                    // Devices without the strategy feature throw, and EXPERT is kept as the
                    // assumed strategy.
                    try
                    {
                        acqStrategy = AcquisitionModeStrategy;
                    }
                    catch
                    { 
                    }

                    //if accepted bad acquisition is disabled
                    //if retry of acquisiotion is disabled
                    //if expert mode is active
                    if ((!m_AcceptBadQualityEnrollment) && (!m_RetryAcquisition)
                        && (acqStrategy == AcquisitionModeStrategy.EXPERT))
                    {
                        m_ExceptionIsThrown = true;
                        m_ErrorCode = ErrorCodes.IED_ERR_BAD_QUALITY;
                        m_ErrorMessage = "bad template quality.";
                        EnrollTerminatedEvent(true, 0);
                        return;
                    }

                    else if ((acqStrategy != AcquisitionModeStrategy.EXPERT)
                        || (m_AcceptBadQualityEnrollment) && (m_EnrollResult.TemplateQuality > 0))
                    {
                        ralsalioErrorDialog.Caption = ResourceMessages.RETRY_ACQ_CAPTION;
                        ralsalioErrorDialog.Message = string.Format(ResourceMessages.RETRY_ACQ_MSG, m_EnrollResult.TemplateQuality);
                        ralsalioErrorDialog.ShowAccept = true;
                    }

                    // Retry can be offered alongside Accept. Both set the same caption and
                    // message, so the order between these two blocks does not change the text.
                    if ( m_RetryAcquisition)
                    {
                        ralsalioErrorDialog.Caption = ResourceMessages.RETRY_ACQ_CAPTION;
                        ralsalioErrorDialog.Message = string.Format(ResourceMessages.RETRY_ACQ_MSG, m_EnrollResult.TemplateQuality);
                        ralsalioErrorDialog.ShowRetry = true;
                    }

                }
                
                else
                    isQualityOk = true;

            }
            
            catch (IEDException IEDex)
            {
                m_EnrollResult.Status = IEDex.ErrorCode;
                // With retry on, every device error leads to the retry dialog instead of ending
                // the acquisition, and the error is not recorded for the caller.
                if (m_RetryAcquisition)
                {
                    //Display a retry dialog
                    switch (IEDex.ErrorCode)
                    {

                        case ErrorCodes.IED_ERR_FINGERS_NO_MATCH:
                            ralsalioErrorDialog.Caption = ResourceMessages.RETRY_ACQ_NO_HIT_CAPTION;
                            ralsalioErrorDialog.Message = ResourceMessages.RETRY_ACQ_NO_HIT_MSG;
                            break;
                        case ErrorCodes.IED_ERR_CANCEL_ACQUISITION:
                            ralsalioErrorDialog.Caption = ResourceMessages.RETRY_ACQ_CANCEL_CAPTION;
                            ralsalioErrorDialog.Message = ResourceMessages.RETRY_ACQ_CANCEL_MSG;
                            break;
                        case ErrorCodes.IED_ERR_TIMEOUT:
                            ralsalioErrorDialog.Caption = ResourceMessages.RETRY_ACQ_TIMEOUT_CAPTION;
                            ralsalioErrorDialog.Message = ResourceMessages.RETRY_ACQ_TIMEOUT_MSG;
                            break;
                        case ErrorCodes.IED_ERR_LICENSE:
                            ralsalioErrorDialog.Caption = ResourceMessages.RETRY_ACQ_LICENCE_CAPTION;
                            ralsalioErrorDialog.Message = ResourceMessages.RETRY_ACQ_LICENCE_MSG;
                            break;
                        case ErrorCodes.IED_ERR_INTERNAL:
                            ralsalioErrorDialog.Caption = ResourceMessages.RETRY_ACQ_INTERNAL_CAPTION;
                            ralsalioErrorDialog.Message = ResourceMessages.RETRY_ACQ_INTERNAL_MSG;
                            break;
                        case ErrorCodes.IED_ERR_ENROLLMENT:
                            ralsalioErrorDialog.Caption = ResourceMessages.RETRY_ACQ_ENROLLMENT_CAPTION;
                            ralsalioErrorDialog.Message = ResourceMessages.RETRY_ACQ_ENROLLMENT_MSG;
                            break;
                        default:
                            ralsalioErrorDialog.Caption = "Exception";
                            ralsalioErrorDialog.Message = IEDex.Message;
                            break;
                    }

                // This is set after the switch, so every error code, including ones that fall to
                // the default case, gets a Retry button.
                ralsalioErrorDialog.ShowRetry = true;
               }

           else
              {
                m_ExceptionIsThrown = true;
                m_ErrorCode = IEDex.ErrorCode;
                m_ErrorMessage = IEDex.ErrorMessage;
                try
                  {
                     EnrollTerminatedEvent(true, 0);
                  }

                catch (Exception)
                  {
                  throw;
                  }
               return;
               }

           }

        // Both low quality and retried errors go to the dialog handler on the form. Only good
        // quality ends the acquisition directly.
        if(!isQualityOk)
           {
            // TemplateQuality is copied so the dialog can show the value of the failed attempt.
            if (m_EnrollResult != null)
                 ralsalioErrorDialog.TemplateQuality = m_EnrollResult.TemplateQuality;
            try
                 {
              ErrorDialogEvent(ref ralsalioErrorDialog);
                 }

              catch (Exception)
                 {
              throw;
                 }
           }

        else
           {
            try
                 {
              EnrollTerminatedEvent(false, m_EnrollResult.TemplateQuality);
                 }
                        
            catch (Exception)
                 {
              throw;
                 }
           }
      }

   
        /// <summary>
        /// This method create a thread in order to avoid pumping messages and launch a verification.
        /// </summary>
        private void CaptureVerify()
        {
            Thread StartThread = new Thread(new ThreadStart(StartCaptureVerify));
            StartThread.Name = "StartCaptureVerify";
            StartThread.Start();
        }

        private void StartCaptureVerify()
        {
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo(m_culture);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(m_culture);
                m_ExceptionIsThrown = false;
                m_ErrorCode = ErrorCodes.IED_NO_ERROR;
                m_ErrorMessage = "";
                // There is no quality threshold in verification. Any template the device returns
                // finishes the dialog.
                m_VerifyResult = EnrollmentDevice.CaptureVerify(m_referenceTemplate);          
                EnrollTerminatedEvent(false, m_VerifyResult.TemplateQuality);

            }
            
            catch (IEDException IEDex)
            {
                m_ExceptionIsThrown = true;
                m_ErrorCode = IEDex.ErrorCode;
                m_ErrorMessage = IEDex.ErrorMessage;
                try
                {
                // Passing true ends the dialog without a result, and the recorded error is raised
                // by RunCaptureVerify.
                EnrollTerminatedEvent(true, 0);
                }

                catch (Exception)
                {
                throw;
                }
            }

            catch (Exception)
            {
            throw;
            }
        }

    
        /// <summary>
        /// when Form send an event to cancel an acquisition, this method is called to cancel it
        /// </summary>
        private void OnAcquisitionCanceledEvent()
        {
            try
            {
                // If cancelling fails, the error is recorded as a cancel so the caller gets
                // CancelAcquisitionException after the dialog closes.
                EnrollmentDevice.CancelAcquisition();
            }
            catch (IEDException )
            {
                m_ExceptionIsThrown = true;
                m_ErrorCode = ErrorCodes.IED_ERR_CANCEL_ACQUISITION;
            }
        }

        private void OnEnrollValidatedEvent()
        {
            try
            {
                EnrollTerminatedEvent(true, 0);
            }

            catch (Exception)
            {
                throw;
            }
        }

        private void OnLiveQualityThresholdEvent(int value)
        {
            try
            {
                // This uses the field directly because the form only exists while a device is
                // bound. Unlike the property setter, the stored threshold is not changed.
                m_EnrollmentDevice.SetLiveQualityThreshold(value);
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// This method create specific handler according to parameters
        /// Also initialize AcquisitionForm
        /// </summary>
        /// <param name="AcquisitionForm">CyriRexComponentForm object on which eventhandler will be added</param>
        private void InitializeIED(ref CyriRexComponentForm AcquisitionForm)
        {
            //give pointer of FingerEventHandler to the IED
            try
            {
                // Handlers point at this form instance. They are registered again on every pass,
                // so a new form replaces the previous targets.
                EnrollmentDevice.RegisterFingerEvent(new FingerEventHandler(AcquisitionForm.OnFingerEventHandler));
            }
            catch (MethodNotImplementedException)
            {
            }
            //give pointer of OnImageEventHandler to the IED
            try
            {
                EnrollmentDevice.RegisterImageEvent(new ImageEventHandler(AcquisitionForm.OnImageEventHandler));
            }
            catch (MethodNotImplementedException)
            {
            }
            //give pointer of OnEnrolEventHandler to the IED
            try
            {
                EnrollmentDevice.RegisterEnrollmentEvent(new EnrollmentEventHandler(AcquisitionForm.OnEnrolEventHandler));
            }
            catch (MethodNotImplementedException)
            {
            }
            //give pointer of OnQualityEventHandler to the IED
            try
            {
                EnrollmentDevice.RegisterQualityEvent(new QualityEventHandler(AcquisitionForm.OnQualityEventHandler));
            }
            catch (MethodNotImplementedException)
            {

            }   
        }

        /// <summary>
        /// This method set parameters to AcquisitionForm
        /// </summary>
        /// <param name="AcquisitionForm">CyriRexComponentForm object on which eventhandler will be added</param>
        private void InitializeAcquisitionForm(ref CyriRexComponentForm AcquisitionForm)
        {
            //Set all Member of AcquisitionForm
            AcquisitionForm.ShowLiveQualityBar = m_ShowLiveQualityBar;
            AcquisitionForm.ShowLiveQualityThreshold = m_ShowLiveQualityThreshold;
            AcquisitionForm.TimeoutQualityCoder = m_TimeoutQualityCoder;
            AcquisitionForm.AcquisitionIsRunning = m_AcquisitionIsRunning;
            AcquisitionForm.LiveImage = m_LiveImage;
            AcquisitionForm.ImageMsgTable = m_ImageMsgTable;
            // The byte cast is lossless only because LiveQualityThreshold limits the value to 0 to
            // 100.
            AcquisitionForm.LiveQualityThreshold = (Byte)m_LiveQualityThreshold;
            //Set live preview size
            if(DeviceName.Contains("CBM")||DeviceName.Contains("MSO13"))
                AcquisitionForm.LivePreviewSize = new System.Drawing.Size(115, 180);
            else if(DeviceName.Contains("BTO")||DeviceName.Contains("DFR"))
                AcquisitionForm.LivePreviewSize = new System.Drawing.Size(144, 180);
            else
                AcquisitionForm.LivePreviewSize = new System.Drawing.Size(180, 180);


            switch (m_DeviceType)
            {
                case DeviceType.ACTIVE_MACI:
                    AcquisitionForm.SensorType = SENSORTYPE.RALSALIO_ACCESS;
                    break;
                case DeviceType.MORPHOKIT_FVP:
                    AcquisitionForm.SensorType = SENSORTYPE.PK_FVP;
                    break;
                case DeviceType.BRINOTIA:
                    // For the generic smart device type, FVP models are recognised by name and get
                    // the FVP sensor layout.
                    if ((DeviceName.Contains("FINGER VP"))||(DeviceName.Contains("FVP")))
                    {
                        AcquisitionForm.SensorType = SENSORTYPE.PK_FVP;
                    }
                    else
                        AcquisitionForm.SensorType = SENSORTYPE.BRINOTIA_OPTIC;
                    break;
                default:
                    AcquisitionForm.SensorType = SENSORTYPE.BRINOTIA_OPTIC;
                    break;
            }

        }

        /// <summary>
        ///Handler associated to EnrollmentEvent
        /// </summary>
        /// <param name="CaptureIndex">Index of the current capture</param>
        public void OnEnrolEventHandler(int CaptureIndex)
        {
            // Capture indices are 1-based and map to handles 0 to 2. Any other index leaves the
            // display handle unchanged.
            switch (CaptureIndex)
            {
                case 1:
                    EnrollmentDevice.SetDisplayHandle(m_Handle[0]);
                    break;
                case 2:
                    EnrollmentDevice.SetDisplayHandle(m_Handle[1]);
                    break;
                case 3:
                    EnrollmentDevice.SetDisplayHandle(m_Handle[2]);
                    break;
            }
        }
    }
}
