/*
 * Wraps one bound fingerprint enrollment device and drives three operations on it: enrollment,
 * capture-and-verify against a reference template, and one-to-many template matching. The device
 * is bound once, either directly or by building it from a DeviceType through DeviceLoader, and
 * most properties simply forward to it. RunEnroll and RunCaptureVerify each build a modal
 * CyriRexComponentForm, copy the component's settings into it and register its handlers with the
 * device. When the form raises FormShownEvent, a worker thread calls the device and reports back
 * through two private multicast delegates that point at the form's handlers. The worker records
 * the outcome in shared fields (error flag, code, message and result), and the calling thread
 * reads them after ShowDialog returns to pick the exception it throws.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Ralsalio.CyriRex.Resources;
using System.Drawing;
using System.Drawing.Imaging;

namespace Ralsalio.CyriRex
{
    /// <summary>
    /// The CyriRexComponent class implements ICyriRexComponent methods.
    /// </summary>
    [Guid("EC2B83B3-B2B2-4a38-B1D6-34D6EDD68BA4")]
    [ComDefaultInterface(typeof(ICyriRexComponent))]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class CyriRexComponent : ICyriRexComponent
    {
        #region Attributes

        #region Enrollment Attributes
        /// <summary>
        /// Backing delegate for EnrollTerminatedEvent. Each run adds its form's OnEnrollTerminated
        /// to it, and the worker threads and OnEnrollValidatedEvent invoke the field directly with
        /// an error flag and a template quality.
        /// </summary>
        private EnrollTerminatedEventHandler m_enrollTerminatedEvent;
        private event EnrollTerminatedEventHandler EnrollTerminatedEvent
        {
            // Lock-free add: combine with a snapshot, then publish only if the field still holds
            // that snapshot. Otherwise the loop retries on the newer value, so a concurrent add or
            // remove is not lost.
            add
            {
                EnrollTerminatedEventHandler handler = m_enrollTerminatedEvent;
                EnrollTerminatedEventHandler tmp;
                do
                {
                    tmp = handler;
                    EnrollTerminatedEventHandler newHandler = (EnrollTerminatedEventHandler)System.Delegate.Combine(tmp, value);
                    // CompareExchange returns the value the field held before the call. If another
                    // thread changed the field after it was read, that value differs from tmp, the
                    // loop repeats, and the combine is redone on the newer delegate.
                    handler = System.Threading.Interlocked.CompareExchange<EnrollTerminatedEventHandler>(ref m_enrollTerminatedEvent, newHandler, tmp);
                } while (handler != tmp);
            }
            // Mirrors add. Delegate.Remove drops the last matching entry from the invocation list
            // and yields null once the list is empty.
            remove
            {
                EnrollTerminatedEventHandler handler = m_enrollTerminatedEvent;
                EnrollTerminatedEventHandler tmp;
                do
                {
                    tmp = handler;
                    EnrollTerminatedEventHandler newHandler = (EnrollTerminatedEventHandler)System.Delegate.Remove(tmp, value);
                    handler = System.Threading.Interlocked.CompareExchange<EnrollTerminatedEventHandler>(ref m_enrollTerminatedEvent, newHandler, tmp);
                } while (handler != tmp);
            }
        }
        /// <summary>
        /// Backing delegate for ErrorDialogEvent. Only RunEnroll subscribes the form's
        /// OnErrorDialog to it, and StartEnroll invokes it with the prepared error dialog whenever
        /// an enrollment attempt is not accepted.
        /// </summary>
        private ErrorDialogEventHandler m_errorDialogEvent;
        private event ErrorDialogEventHandler ErrorDialogEvent
        {
            // Same compare-and-swap loop as EnrollTerminatedEvent's add accessor.
            add
            {
                ErrorDialogEventHandler handler = m_errorDialogEvent;
                ErrorDialogEventHandler tmp;
                do
                {
                    tmp = handler;
                    ErrorDialogEventHandler newHandler = (ErrorDialogEventHandler)System.Delegate.Combine(tmp, value);
                    handler = System.Threading.Interlocked.CompareExchange<ErrorDialogEventHandler>(ref m_errorDialogEvent, newHandler, tmp);
                } while (handler != tmp);
            }
            // Same compare-and-swap loop as EnrollTerminatedEvent's remove accessor.
            remove
            {
                ErrorDialogEventHandler handler = m_errorDialogEvent;
                ErrorDialogEventHandler tmp;
                do
                {
                    tmp = handler;
                    ErrorDialogEventHandler newHandler = (ErrorDialogEventHandler)System.Delegate.Remove(tmp, value);
                    handler = System.Threading.Interlocked.CompareExchange<ErrorDialogEventHandler>(ref m_errorDialogEvent, newHandler, tmp);
                } while (handler != tmp);
            }
        }
        /// <summary>
        /// Null means no device is bound; the EnrollmentDevice property turns that into
        /// NoDeviceException. The IEnrollmentDevice overload of BindEnrollmentDevice refuses to
        /// replace a bound device; the DeviceType overload assigns without that check.
        /// </summary>
        private IEnrollmentDevice m_EnrollmentDevice = null;
        /// <summary>
        /// Replaced on each StartEnroll run and returned by RunEnroll after the form closes.
        /// RunEnroll may overwrite its Status with WARNING_BAD_QUALITY_ACCEPTED.
        /// </summary>
        private EnrollmentResult m_EnrollResult = null;
        #endregion

        #region IdentifyVerify Attributes
        /// <summary>
        /// Written by StartCaptureVerify on the worker thread and by RunVerifyMatch; returned by
        /// both verify entry points.
        /// </summary>
        private VerifyResult m_VerifyResult = null;
        /// <summary>
        /// Set by RunCaptureVerify and RunVerifyMatch before the device is called, so the worker
        /// thread can read it.
        /// </summary>
        private Byte[] m_referenceTemplate = null;
        #endregion

        #region Common Attributes
        /// <summary>
        /// When true, StartEnroll may offer an accept button for a below-threshold template instead
        /// of failing outright.
        /// </summary>
        private bool m_AcceptBadQualityEnrollment = false;
        /// <summary>
        /// The flag, code and message below are reset at the start of each worker run and of
        /// RunVerifyMatch. They are set on failure, and the Run methods consult them after the
        /// dialog closes; the code is mapped to an exception only while this flag is true.
        /// </summary>
        private bool m_ExceptionIsThrown = false;
        private ErrorCodes m_ErrorCode = ErrorCodes.IED_NO_ERROR;
        private string m_ErrorMessage = null;
        /// <summary>
        /// Set only by the DeviceType overload of BindEnrollmentDevice. It is copied to each form
        /// and chooses the sensor type in InitializeAcquisitionForm.
        /// </summary>
        private DeviceType m_DeviceType = DeviceType.NO_DEVICE;
        /// <summary>
        /// Scratch list filled by each RunVerifyMatch call and cleared in its finally block, so
        /// templates never carry over from one call to the next.
        /// </summary>
        private IList<byte[]> m_matchingTemplateList = new List<byte[]>();
        /// <summary>
        /// Display handles indexed 0, 1 and 2 for the three capture indices handled by
        /// OnEnrolEventHandler. RunEnroll replaces the array with the current form's Handles on
        /// each pass.
        /// </summary>
        private IntPtr[] m_Handle = new IntPtr[3] { IntPtr.Zero, IntPtr.Zero, IntPtr.Zero };
        /// <summary>
        /// Default 60 on the 0 to 100 scale. StartEnroll compares each enrolled template's quality
        /// with this stored value, and the form receives it cast to byte, which the range always
        /// fits.
        /// </summary>
        private int m_LiveQualityThreshold = 60;
        /// <summary>
        /// When true, enrollment failures show a retry option instead of ending the run with an
        /// exception, and RunEnroll reopens the form while the form reports EnableRetry.
        /// </summary>
        private bool m_RetryAcquisition = true;
        /// <summary>
        /// Images owned by the component, keyed by finger status. The same dictionary instance is
        /// handed to every form, and SetImagePath disposes any entry it replaces.
        /// </summary>
        private Dictionary<FingerEventStatus, Image> m_ImageMsgTable = new Dictionary<FingerEventStatus, Image>();

        private bool m_ShowLiveQualityBar = true;
        private bool m_ShowLiveQualityThreshold = true;
        private bool m_LiveImage = true;
        /// <summary>
        /// Milliseconds, copied to each form; 500 is the smallest non-negative value the setter
        /// accepts.
        /// </summary>
        private int m_TimeoutQualityCoder = 500;
        /// <summary>
        /// Starts true and nothing in this class assigns it again; it is only reported by
        /// AcquisitionIsRunning and copied to each form.
        /// </summary>
        private bool m_AcquisitionIsRunning = true;
        /// <summary>
        /// Applied as both CurrentCulture and CurrentUICulture on the calling thread and on each
        /// worker thread. The CultureInfo constructor throws for an unknown name at that point, not
        /// when the culture is stored.
        /// </summary>
        private string m_culture = "en-US";
        #endregion

        #endregion

        #region Constructors
        /// <summary>
        /// constructor.
        /// </summary>
        public CyriRexComponent()
        {

        }
        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="Device">IEnrollment Device Class to use.</param>
        public CyriRexComponent(IEnrollmentDevice Device)
        {
            // Throws NULLParameterException for a null device.
            BindEnrollmentDevice(Device);
        }
        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="Device">DeviceType to use</param>
        public CyriRexComponent(DeviceType Device)
        {
            // Builds the device through DeviceLoader and throws InvalidDeviceIdentifierException
            // when none can be created.
            BindEnrollmentDevice(Device);
        }
        #endregion

        #region Interface Implementation
        #region Methods
        /// <summary>
        /// Bind Enrollment Device Interface to CyriRexComponent.
        /// </summary>
        /// <param name="Device">Enrollment device to bind</param>
        public void BindEnrollmentDevice(IEnrollmentDevice Device)
        {
            // A null device is rejected before any state changes.
            if (Device == null)
            {
                throw new NULLParameterException();
            }
            // Binding is one-shot through this overload: a second call throws BindDeviceException
            // and keeps the first device.
            if (m_EnrollmentDevice != null)
            {
                throw new BindDeviceException();
            }
            m_EnrollmentDevice = Device;
        }
        /// <summary>
        /// Bind DeviceType to CyriRexComponent by instanciate this device.
        /// </summary>
        /// <param name="Device">Device to bind.</param>
        public void BindEnrollmentDevice(DeviceType Device)
        {
            // A new loader is made per call; no loader state is kept on the component.
            DeviceLoader deviceloader = new DeviceLoader();
            // The type is stored before creation is attempted, so it keeps the requested value
            // even when the exception below is thrown.
            m_DeviceType = Device;
            // Any previously bound device is replaced here without the BindDeviceException check
            // of the other overload.
            m_EnrollmentDevice = deviceloader.CreateDevice(Device);
            

            //if can't load Device, throw exception
            if (this.m_EnrollmentDevice == null)
            {
                throw new InvalidDeviceIdentifierException("Can't create IEnrollment Device from the specified assembly.");
            }
        }
        /// <summary>
        /// Check whether the component can find devices
        /// </summary>
        /// <returns>Found device array</returns>
        public DeviceType[] CheckAvailableComponents()
        {
            // Returns whatever the loader's search finds, without binding anything.
            DeviceLoader deviceloader = new DeviceLoader();
            return deviceloader.SearchIEDComponents();
        }
        #endregion

        #region Properties
        private IEnrollmentDevice EnrollmentDevice
        {
            get
            {
                // Most device-forwarding members read the device through this getter, so an
                // unbound component fails with NoDeviceException rather than a null reference.
                if (m_EnrollmentDevice == null)
                {
                    throw new NoDeviceException();
                }
                return m_EnrollmentDevice;
            }
        }
        /// <summary>
        /// Set the quality threshold of the live image.
        /// </summary>
        public int LiveQualityThreshold
        {
            set
            {
                // Accepts 0 to 100 inclusive. The value is stored once the bound device has
                // taken it.
                if (value >= 0 && value <= 100)
                {
                    // Because this reads EnrollmentDevice, setting the threshold before a device
                    // is bound throws NoDeviceException, and the stored value stays as it was.
                    EnrollmentDevice.SetLiveQualityThreshold(value);
                    m_LiveQualityThreshold = value;
                }
                else
                    throw new InvalidParameterException("Invalid Live Quality Threshold ");
            }

            // Returns the stored value without asking the device.
            get { return m_LiveQualityThreshold; }
        }
        /// <summary>
        /// Obsolete, please investigate the equivalent property LiveQualityThreshold.
        /// </summary>
        [System.Obsolete("CyriRexComponent.QualityThreshold has been deprecated. Please investigate the use of CyriRexComponent.LiveQualityThreshold instead.")]
        [ComVisible(false)]
        public int QualityThreshold{ set { LiveQualityThreshold = value; } get { return LiveQualityThreshold; } }
        /// <summary>
        /// Allow the GUI to be launched another time if enrolment fails.
        /// </summary>
        public bool RetryAcquisition { set { m_RetryAcquisition = value; } get { return m_RetryAcquisition; } }

        /// <summary>
        /// Changes the GUI language by setting the new culture.
        /// <param name="culture">the new language to use</param>
        /// </summary>
        public void SetCulture(string culture)
        {
            // No validation here. A bad name only fails when a Run method or worker thread builds
            // a CultureInfo from it.
            this.m_culture = culture;
        }

        /// <summary>
        /// Show or hide the live quality bar.
        /// </summary>
        public bool ShowLiveQualityBar { set { m_ShowLiveQualityBar = value; } get { return m_ShowLiveQualityBar; } }
        /// <summary>
        /// Obsolete, please investigate the equivalent property ShowLiveQualityBar.
        /// </summary>
        [ComVisible(false)]
        [System.Obsolete("CyriRexComponent.ShowQualityBar has been deprecated. Please investigate the use of CyriRexComponent.ShowLiveQualityBar instead.")]
        public bool ShowQualityBar { set { ShowLiveQualityBar = value; } get { return ShowLiveQualityBar; } }
        /// <summary>
        /// Show or hide the live quality value.
        /// </summary>
        public bool ShowLiveQualityThreshold { set { m_ShowLiveQualityThreshold = value; } get { return m_ShowLiveQualityThreshold; } }
        /// <summary>
        /// Obsolete, please investigate the equivalent property ShowLiveQualityThreshold.
        /// </summary>
        [ComVisible(false)]
        [System.Obsolete("CyriRexComponent.ShowQualityThreshold has been deprecated. Please investigate the use of CyriRexComponent.ShowLiveQualityThreshold instead.")]
        public bool ShowQualityThreshold { set { ShowLiveQualityThreshold = value; } get { return ShowLiveQualityThreshold; } }
        /// <summary>
        /// Accept or reject a bad quality.
        /// </summary>
        public bool AcceptBadQualityEnrollment { set { m_AcceptBadQualityEnrollment = value; } get { return m_AcceptBadQualityEnrollment; } }
        /// <summary>
        /// Get or set the timeout of the QualityCoder function in ms (negative, or 500 to 60000).
        /// </summary>		
        public int TimeoutQualityCoder
        {
            set
            {
                // Accepted values are any negative number, or 500 to 60000 inclusive.
                // Example: -1, 500, 1000 and 60000 pass; 0, 499 and 60001 throw.
                if ((value < 0) || (value >= 500 && value <= 60000))
                {
                    // Example: -1 is stored as is, and the form receives it through
                    // InitializeAcquisitionForm.
                    m_TimeoutQualityCoder = value;
                }
                else
                {
                    throw new InvalidParameterException("TimeoutQualityCoder should be < 0 or from 500 to 60000");
                }
            }
            get { return m_TimeoutQualityCoder; }
        }
        /// <summary>
        /// Indicate if the live image is currently transmitting.
        /// </summary>
        public bool AcquisitionIsRunning { get { return m_AcquisitionIsRunning; } }
        /// <summary>
        /// Show or hide the live stream video.
        /// </summary>
        public bool LiveImage { set { m_LiveImage = value; } }

        /// <summary>
        /// Set the path of the image displayed during certain status.
        /// </summary>
        /// <param name="imagePath">the path of the image</param>
        /// <param name="fingerStatus">the status associated with this image</param>
        public void SetImagePath(FingerEventStatus fingerStatus, string imagePath)
        {
            // A missing file throws before the table is touched, so the existing image for that
            // status stays.
            if (!System.IO.File.Exists(imagePath))
                throw new FileNotFoundException();

            // Any failure inside, such as a file that is not a readable image, becomes
            // InvalidParameterException and the original exception is dropped. If loading fails
            // after the old entry was removed, that status is left with no image.
            try
            {
                // The old entry for a status is disposed and removed first, because Dictionary.Add
                // throws on a duplicate key.
                if( m_ImageMsgTable.ContainsKey(fingerStatus))
                {
                    m_ImageMsgTable[fingerStatus].Dispose();
                    m_ImageMsgTable.Remove(fingerStatus); 
                }
                // Image.FromFile keeps the file open until the image is disposed, which here
                // happens only when the status is given a new path.
                m_ImageMsgTable.Add(fingerStatus, Image.FromFile(imagePath));
            }
            catch
            {
                throw new InvalidParameterException();
            }

        }

        #endregion

        #region IED methods


        /// <summary>
        /// Set and get Coder Algorithm.
        /// </summary>
        public CoderAlgorithm CoderAlgorithm
        {
            // Not cached: each get asks the device again, and an unbound component throws
            // NoDeviceException.
            set { EnrollmentDevice.SetCoderAlgorithm(value); }
            get { return EnrollmentDevice.GetCoderAlgorithm(); }
        }
        /// <summary>
        /// Set/Get the consolidation on the template,which a concensus between the left and right fingers.
        /// </summary>		
        public bool Consolidation
        {
            // Forwarded both ways. RunEnroll reads it to configure the form and to enforce
            // consolidation on FVP devices.
            set { EnrollmentDevice.SetConsolidation(value); }
            get { return EnrollmentDevice.GetConsolidation(); }
        }

        /// <summary>
        /// Set/Get the acquisition mode strategy.
        /// </summary>		
        public AcquisitionModeStrategy AcquisitionModeStrategy
        {
            set
            {
                // Acquisition mode is an optional device capability. Devices that lack
                // IAcquisitionModeStrategy throw MethodNotImplementedException, which StartEnroll
                // swallows and treats as EXPERT mode.
                if (EnrollmentDevice is IAcquisitionModeStrategy)
                {
                    ((IAcquisitionModeStrategy)EnrollmentDevice).SetAcquisitionModeStrategy(value);
                }
                else
                {
                    throw new MethodNotImplementedException("Acquisition mode strategy feature not available on this enrolment device");
                }
            }
            get
            {
                // The getter applies the same capability test as the setter.
                if (EnrollmentDevice is IAcquisitionModeStrategy)
                {
                    return ((IAcquisitionModeStrategy)EnrollmentDevice).GetAcquisitionModeStrategy();
                }
                else
                {
                    throw new MethodNotImplementedException("Acquisition mode strategy feature not available on this enrolment device");
                }
            }
        }

        /// <summary>
        /// Set and get the device by name.
        /// </summary>
        public string DeviceName
        {
            // RunEnroll and InitializeAcquisitionForm test substrings of this name, so its value
            // decides consolidation enforcement, preview size and sensor type.
            set { EnrollmentDevice.SetActiveDevice(value); }
            get { return EnrollmentDevice.GetActiveDevice(); }
        }

        /// <summary>
        /// Set and get the status Juvenile Mode.
        /// </summary>
        public bool JuvenileMode
        {
            // Forwarded unchanged in both directions.
            set { EnrollmentDevice.SetJuvenileMode(value); }
            get { return EnrollmentDevice.GetJuvenileMode(); }
        }
        /// <summary>
        /// Set and get the template format.
        /// </summary>
        public TemplateFormat TemplateFormat
        {
            // Forwarded unchanged in both directions.
            set { EnrollmentDevice.SetTemplateFormat(value); }
            get { return EnrollmentDevice.GetTemplateFormat(); }
        }
        /// <summary>
        /// Set and get MatchingTemplateList format.
        /// </summary>
        public TemplateFormat GetMatchingTemplateListFormat()
        {
            // Only devices implementing IEnrollmentDevice4 support this; any other bound device
            // throws InvalidDeviceIdentifierException.
            if(EnrollmentDevice is IEnrollmentDevice4)
            {
                return ((IEnrollmentDevice4)(EnrollmentDevice)).GetMatchingTemplateListFormat();
            }
            else
            {
                throw new InvalidDeviceIdentifierException();
            }
        }
        /// <summary>
        /// Set and get MatchingTemplateList format.
        /// </summary>
        public void SetMatchingTemplateListFormat(TemplateFormat template_format)
        {
            // Same capability test as GetMatchingTemplateListFormat.
            if (EnrollmentDevice is IEnrollmentDevice4)
            {
                ((IEnrollmentDevice4)(EnrollmentDevice)).SetMatchingTemplateListFormat(template_format);
            }
            else
            {
                throw new InvalidDeviceIdentifierException();
            }
        }
        /// <summary>
        /// Set and get the Timeout in seconds.
        /// </summary>
        public int Timeout
        {
            // The cast to ushort wraps out-of-range values in the default unchecked context. For
            // example, 70000 reaches the device as 4464 and -1 as 65535.
            set { EnrollmentDevice.SetTimeout((ushort)value); }
            get { return EnrollmentDevice.GetTimeout(); }
        }
        /// <summary>
        /// Set and get the Extended Security level.
        /// </summary>
        public ExtendedSecurityLevel ExtSecurityLevel
        {
            set
            {
                // Three tiers by capability. IEnrollmentDevice3 takes the extended value directly.
                // IEnrollmentDevice2 takes it as SecurityLevel. Any other device takes it as
                // EnrollmentSecurityLevel plus a compatibility flag.
                if (EnrollmentDevice is IEnrollmentDevice3)
                {
                    //Request setting as extended
                    ((IEnrollmentDevice3)EnrollmentDevice).SetExtendedSecurityLevel(value);
                }
                else
                {
                    // The conversion reuses the enum's integer value, so it works only where the
                    // older enum defines the same number. Enum.IsDefined rejects any other number
                    // with ArgumentException before the device is touched.
                    int compatibleSecurityLevel = (int)value;
                    if (EnrollmentDevice is IEnrollmentDevice2)
                    {
                        if( !Enum.IsDefined(typeof(SecurityLevel),compatibleSecurityLevel))
                            throw new System.ArgumentException("Current SecurityLevel value could not be cast to a SecurityLevel valid value");
                        ((IEnrollmentDevice2)EnrollmentDevice).SetSecurityLevel((SecurityLevel)compatibleSecurityLevel);
                    }
                    else
                    {
                        if( !Enum.IsDefined(typeof(EnrollmentSecurityLevel),compatibleSecurityLevel))
                            throw new System.ArgumentException("Current SecurityLevel value could not be cast to a EnrollmentSecurityLevel valid value");
                        EnrollmentDevice.SetEnrollmentSecurityLevel((EnrollmentSecurityLevel)compatibleSecurityLevel);
                        //set compatibility depending on given value
                        EnrollmentDevice.SetSecurityLevelCompatibility((value == ExtendedSecurityLevel.STANDARD) ? 0 : 1);
                    }
                }
            }
            get
            {
                // Every branch below overwrites this default or throws.
                ExtendedSecurityLevel level = ExtendedSecurityLevel.STANDARD;
                if (EnrollmentDevice is IEnrollmentDevice3)
                {
                    //Request for extended security level
                    level = ((IEnrollmentDevice3)EnrollmentDevice).GetExtendedSecurityLevel();
                }
                else if (EnrollmentDevice is IEnrollmentDevice2)
                {
                    // The device's level is converted by number, and it must be a defined
                    // ExtendedSecurityLevel or ArgumentException is thrown.
                    int compatibleSecurityLevel = (int)(((IEnrollmentDevice2)EnrollmentDevice).GetSecurityLevel());
                    if( !Enum.IsDefined(typeof(ExtendedSecurityLevel),compatibleSecurityLevel))
                        throw new System.ArgumentException("SecurityLevel value could not be cast to a ExtendedSecurityLevel valid value");
                    //Request security level and cast it as extended security level
                    level = (ExtendedSecurityLevel)compatibleSecurityLevel;
                }
                else
                {
                    // Same numeric conversion for devices that only report an enrollment security
                    // level.
                    int compatibleSecurityLevel = (int)EnrollmentDevice.GetEnrollmentSecurityLevel();
                    if( !Enum.IsDefined(typeof(ExtendedSecurityLevel),compatibleSecurityLevel))
                        throw new System.ArgumentException("EnrollmentSecurityLevel value could not be cast to a ExtendedSecurityLevel valid value");
                    //Request enrollment security level and cast it as extended security level
                    level = (ExtendedSecurityLevel)compatibleSecurityLevel;
                }
                return level;
            }
        }
        /// <summary>
        /// Obsolete, please investigate the equivalent property ExtSecurityLevel.
        /// Set and get the Security level.
        /// </summary>
        [Obsolete("CyriRexComponent.SecurityLevel has been deprecated. Please investigate the use of CyriRexComponent.ExtendedSecurityLevel instead.")]
        public SecurityLevel SecurityLevel
        {
            set
            {
                // There is no else: after an IEnrollmentDevice2 call, every device also goes on to
                // receive the enrollment level and the compatibility flag below.
                if (EnrollmentDevice is IEnrollmentDevice2)
                {
                    IEnrollmentDevice2 ied2 = (IEnrollmentDevice2)EnrollmentDevice;
                    ied2.SetSecurityLevel(value);
                }
                int compatibleSecurityLevel = (int)value;
                // A SecurityLevel number that EnrollmentSecurityLevel lacks throws here, even
                // after an IEnrollmentDevice2 device has already taken the value above.
                if(!Enum.IsDefined(typeof(EnrollmentSecurityLevel),compatibleSecurityLevel))
                    throw new System.ArgumentException("SecurityLevel value could not be cast to a EnrollmentSecurityLevel valid value");                
                EnrollmentDevice.SetEnrollmentSecurityLevel((EnrollmentSecurityLevel)compatibleSecurityLevel);
                // Compatibility is 0 only for STANDARD, and 1 for anything else.
                EnrollmentDevice.SetSecurityLevelCompatibility((value == Ralsalio.CyriRex.SecurityLevel.STANDARD) ? 0 : 1);                
            }
            get
            {
                // Overwritten on both paths below.
                SecurityLevel level = Ralsalio.CyriRex.SecurityLevel.STANDARD;
                if (EnrollmentDevice is IEnrollmentDevice2)
                {
                    IEnrollmentDevice2 ied2 = (IEnrollmentDevice2)EnrollmentDevice;
                    level = ied2.GetSecurityLevel();
                }
                else
                {
                    // Devices without IEnrollmentDevice2 report an enrollment level, which must
                    // exist in SecurityLevel or ArgumentException is thrown.
                    int compatibleSecurityLevel = (int)EnrollmentDevice.GetEnrollmentSecurityLevel();
                    if(!Enum.IsDefined(typeof(SecurityLevel),compatibleSecurityLevel))
                        throw new System.ArgumentException("EnrollmentSecurityLevel value could not be cast to a SecurityLevel valid value");
                    level = (SecurityLevel)compatibleSecurityLevel;
                }
                return level;
            }
        }
        /// <summary>
        /// Obsolete, please investigate the equivalent property SecurityLevel.
        /// Set and get the Enroll Security level.
        /// </summary>
        [ComVisible(false)]
        [Obsolete("CyriRexComponent.EnrollSecurityLevel has been deprecated. Please investigate the use of CyriRexComponent.SecurityLevel instead.")]
        public EnrollmentSecurityLevel EnrollSecurityLevel
        {
            set
            {
                // Both directions go through the SecurityLevel property, with a defined-value
                // check on each side of the numeric conversion.
                int compatibleSecurityLevel = (int)value;
                if(!Enum.IsDefined(typeof(SecurityLevel),compatibleSecurityLevel))
                    throw new System.ArgumentException("EnrollmentSecurityLevel value could not be cast to a SecurityLevel valid value");                
                this.SecurityLevel = (SecurityLevel)compatibleSecurityLevel;
            }
            get
            {
                // Reading goes through the SecurityLevel getter and so follows the same device
                // tiers.
                int compatibleSecurityLevel = (int)this.SecurityLevel;
                if(!Enum.IsDefined(typeof(EnrollmentSecurityLevel),compatibleSecurityLevel))
                    throw new System.ArgumentException("SecurityLevel value could not be cast to a EnrollmentSecurityLevel valid value");                
                return (EnrollmentSecurityLevel)compatibleSecurityLevel;
            }
        }
        /// <summary>
        /// Obsolete, please investigate the equivalent property SecurityLevel.
        /// Set and get the compatibility security level.
        /// </summary>
        [ComVisible(false)]
        [Obsolete("CyriRexComponent.SecurityLevelCompatibility has been deprecated. Please investigate the use of CyriRexComponent.SecurityLevel instead.")]
        public int SecurityLevelCompatibility
        {
            // Any non-zero value maps to HIGH. Reading back gives 0 only when SecurityLevel is
            // STANDARD.
            set { this.SecurityLevel = (value == 0) ? Ralsalio.CyriRex.SecurityLevel.STANDARD : Ralsalio.CyriRex.SecurityLevel.HIGH; }
            get 
            { 
                // Reading goes through the SecurityLevel getter, so it also depends on the device
                // tier.
                return (SecurityLevel == Ralsalio.CyriRex.SecurityLevel.STANDARD) ? 0 : 1;
            }
        }
        #endregion

        #region Enrollment methods
        /// <summary>
        /// Run the capture of the Enrollment.
        /// </summary>
        /// <returns>The enrollment result</returns>		
        public EnrollmentResult RunEnroll()
        {
            // Set on the calling thread, which also runs the form's message loop, and not restored
            // when the method returns.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(this.m_culture);
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(this.m_culture);
            CyriRexComponentForm CyriRexComponentGUI;
            // Each pass builds a fresh form; the loop repeats after the form closes for as long as
            // the form reports EnableRetry. Any exception thrown below ends the loop.
            do
            {
                //Create GUI
                CyriRexComponentGUI = new CyriRexComponentForm();
                CyriRexComponentGUI.DeviceType = m_DeviceType;
                // Captures this form's display handles for OnEnrolEventHandler, which hands one of
                // them to the device per capture index.
                m_Handle = CyriRexComponentGUI.Handles;
                InitializeAcquisitionForm(ref CyriRexComponentGUI);
                CyriRexComponentGUI.Consolidation = Consolidation;
                //Activated consolidation for 1V1 only
                if (DeviceName.Contains("FVP") && !Consolidation)
                {
                    throw new ConsolidationException("Consolidation must be activated.");
                }

                // Registers the form's handlers, plus the component's own enrollment handler, with
                // the device.
                InitializeIED(ref CyriRexComponentGUI);

                //Event definition
                FormShownEventHandler StartEnrollEventHandler = new FormShownEventHandler(this.Enroll);
                AcquisitionCanceledEventHandler AcquisitionCanceledHandler = new AcquisitionCanceledEventHandler(this.OnAcquisitionCanceledEvent);
                EnrollValidatedEventHandler EnrollValidatedHandler = new EnrollValidatedEventHandler(this.OnEnrollValidatedEvent);
                EnrollTerminatedEventHandler EnrollTerminatedHandler = new EnrollTerminatedEventHandler(CyriRexComponentGUI.OnEnrollTerminated);
                ErrorDialogEventHandler ErrorDialogHandler = new ErrorDialogEventHandler(CyriRexComponentGUI.OnErrorDialog);
                TBLiveQualityThresholdEventHandler LiveQualityThresholdHandler = new TBLiveQualityThresholdEventHandler(OnLiveQualityThresholdEvent);
                // Points the component's private events at this pass's form, so the worker's
                // callbacks reach the form that is currently open.
                EnrollTerminatedEvent += EnrollTerminatedHandler;
                ErrorDialogEvent += ErrorDialogHandler;

                // Enrollment starts only when the form raises FormShownEvent, which runs Enroll
                // and starts the worker thread.
                CyriRexComponentGUI.FormShownEvent += StartEnrollEventHandler;
                CyriRexComponentGUI.AcquisitionCanceledEvent += AcquisitionCanceledHandler;
                CyriRexComponentGUI.EnrollValidatedEvent += EnrollValidatedHandler;
                CyriRexComponentGUI.LiveQualityThresholdEvent += LiveQualityThresholdHandler;

                // Blocks until the form closes. Meanwhile the worker thread reports through the
                // component's events to this form's handlers.
                CyriRexComponentGUI.ShowDialog();
                // Accepting a bad-quality template in the form turns its status into a warning
                // instead of an error.
                if (CyriRexComponentGUI.AcceptBadQualityClicked)
                {
                    m_EnrollResult.Status = ErrorCodes.WARNING_BAD_QUALITY_ACCEPTED;
                }
                // Everything subscribed above is removed before the form is disposed, so neither
                // the component's events nor the form's events keep references across passes.
                EnrollTerminatedEvent -= EnrollTerminatedHandler;
                CyriRexComponentGUI.FormShownEvent -= StartEnrollEventHandler;
                CyriRexComponentGUI.AcquisitionCanceledEvent -= AcquisitionCanceledHandler;
                CyriRexComponentGUI.EnrollValidatedEvent -= EnrollValidatedHandler;
                ErrorDialogEvent -= ErrorDialogHandler;
                CyriRexComponentGUI.LiveQualityThresholdEvent -= LiveQualityThresholdHandler;
                // The device handlers are removed with newly built but equal delegates, since
                // delegate equality compares target and method.
                ReleaseIED(ref CyriRexComponentGUI);
                CyriRexComponentGUI.Dispose();
                // Only set when a worker gave up without offering retry, or when cancelling the
                // device failed. The recorded code picks the exception; IED_NO_ERROR throws
                // nothing and lets the retry check run.
                if (m_ExceptionIsThrown)
                {
                    switch (m_ErrorCode)
                    {
                        case ErrorCodes.IED_ERR_ENROLLMENT:
                            throw new EnrollmentException();
                        case ErrorCodes.IED_NO_ERROR:
                            break;
                        case ErrorCodes.IED_ERR_LICENSE:
                            throw new LicenseException();
                        case ErrorCodes.IED_ERR_TIMEOUT:
                            throw new TimeoutException();
                        case ErrorCodes.IED_ERR_BAD_QUALITY:
                            throw new BadQualityException();
                        case ErrorCodes.IED_ERR_FINGERS_NO_MATCH:
                            throw new FingersNoMatchException();
                        case ErrorCodes.IED_ERR_CANCEL_ACQUISITION:
                            throw new CancelAcquisitionException();
                        case ErrorCodes.IED_ERR_INTERNAL:
                            throw new InternalException();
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
                        // Codes without a dedicated exception are raised as IEDException carrying
                        // the recorded message and code.
                        default:
                            throw new IEDException(m_ErrorMessage, m_ErrorCode);
                    }
                }
            }
            while (CyriRexComponentGUI.EnableRetry);

            // Returns the result of the last pass; a retried run keeps only its final attempt.
            return m_EnrollResult;
        }
        #endregion

        #region Verify methods
        /// <summary>
        /// Launch a capture and verify the result with the reference template
        /// </summary>
        /// <param name="Reference_Template">A reference template of the finger print.</param>
        /// <returns>The verification result</returns>
        public VerifyResult RunCaptureVerify(Object Reference_Template)
        {
            // Culture is set on the calling thread before the form is built, as in RunEnroll.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(this.m_culture);
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(this.m_culture);
            // Null is rejected before the cast. A non-null object that is not a byte array makes
            // the cast throw InvalidCastException.
            if (Reference_Template == null)
            {
                throw new NULLParameterException("The referenced template is null.");
            }
            // Stored so the worker thread started by CaptureVerify can pass it to the device.
            m_referenceTemplate = (Byte[])Reference_Template;
            //Create GUI
            CyriRexComponentForm CyriRexComponentGUI = new CyriRexComponentForm();
            // Single pass: unlike RunEnroll there is no retry loop and no ErrorDialogEvent
            // subscription, because StartCaptureVerify never raises the error dialog.
            CyriRexComponentGUI.DeviceType = m_DeviceType;
            InitializeAcquisitionForm(ref CyriRexComponentGUI);
            // Verification always runs the form without consolidation, whatever the device setting
            // is.
            CyriRexComponentGUI.Consolidation = false;
            // Device handlers are registered after the form is configured, as in RunEnroll.
            InitializeIED(ref CyriRexComponentGUI);

            //Event definition
            FormShownEventHandler StartCaptureVerifyEventHandler = new FormShownEventHandler(this.CaptureVerify);
            AcquisitionCanceledEventHandler AcquisitionCanceledHandler = new AcquisitionCanceledEventHandler(this.OnAcquisitionCanceledEvent);
            EnrollValidatedEventHandler EnrollValidatedHandler = new EnrollValidatedEventHandler(this.OnEnrollValidatedEvent);
            EnrollTerminatedEventHandler EnrollTerminatedHandler = new EnrollTerminatedEventHandler(CyriRexComponentGUI.OnEnrollTerminated);
            TBLiveQualityThresholdEventHandler LiveQualityThresholdHandler = new TBLiveQualityThresholdEventHandler(OnLiveQualityThresholdEvent);
            // Only the terminated event is wired from the component to this form.
            EnrollTerminatedEvent+=EnrollTerminatedHandler;

            CyriRexComponentGUI.FormShownEvent += StartCaptureVerifyEventHandler;
            CyriRexComponentGUI.AcquisitionCanceledEvent += AcquisitionCanceledHandler;
            CyriRexComponentGUI.EnrollValidatedEvent += EnrollValidatedHandler;
            CyriRexComponentGUI.LiveQualityThresholdEvent += LiveQualityThresholdHandler;

            //Show GUI
            CyriRexComponentGUI.ShowDialog();
            //Events unsubscribe
            EnrollTerminatedEvent -= EnrollTerminatedHandler;
            // Unsubscribed before disposal, mirroring RunEnroll.
            CyriRexComponentGUI.FormShownEvent -= StartCaptureVerifyEventHandler;
            CyriRexComponentGUI.AcquisitionCanceledEvent -= AcquisitionCanceledHandler;
            CyriRexComponentGUI.EnrollValidatedEvent -= EnrollValidatedHandler;
            CyriRexComponentGUI.LiveQualityThresholdEvent -= LiveQualityThresholdHandler;
            // Removes the device handlers registered by InitializeIED.
            ReleaseIED(ref CyriRexComponentGUI);
            CyriRexComponentGUI.Dispose();
            // Maps the code the worker recorded. Both IED_ERR_VERIFY and IED_ERR_NO_HIT surface as
            // VerificationException.
            if (m_ExceptionIsThrown)
            {
                switch (m_ErrorCode)
                {
                    case ErrorCodes.IED_ERR_VERIFY:
                        throw new VerificationException();
                    case ErrorCodes.IED_NO_ERROR:
                        break;
                    case ErrorCodes.IED_ERR_INVALID_TEMPLATE:
                        throw new InvalidTemplateException();
                    case ErrorCodes.IED_ERR_NO_HIT:
                        throw new VerificationException();
                    case ErrorCodes.IED_ERR_CANCEL_ACQUISITION:
                        throw new CancelAcquisitionException();
                    case ErrorCodes.IED_ERR_TIMEOUT:
                        throw new TimeoutException();
                    case ErrorCodes.IED_ERR_LICENSE:
                        throw new LicenseException();
                    case ErrorCodes.IED_ERR_INTERNAL:
                        throw new InternalException();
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
                    // Other codes are raised as IEDException with the recorded message and code.
                    default:
                        throw new IEDException(m_ErrorMessage, m_ErrorCode);
                }
            }
            // Reached when no error was recorded, or when the recorded code was IED_NO_ERROR.
            return m_VerifyResult;
        }
        /// <summary>
        /// 1 to many verification. 
        /// </summary>
        /// <param name="Reference_Template">The referenced template.</param>
        /// <param name="Matching_Templates_List">A list of templates to verify.</param>
        /// <returns>The verification result</returns>
        public VerifyResult RunVerifyMatch(Object Reference_Template, IList<Object> Matching_Templates_List)
        {
            // Runs synchronously, with no form. An IEDException is not thrown: its code is written
            // into the Status of the fresh result created before the device call. Any other
            // exception propagates.
            try
            {
                // Culture and shared error state are reset before any cast or device call.
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(this.m_culture);
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(this.m_culture);
                m_ExceptionIsThrown = false;
                m_ErrorCode = ErrorCodes.IED_NO_ERROR;
                m_ErrorMessage = "";
                // The cast throws InvalidCastException for a non-byte-array object; a null
                // reference passes through, since this path has no null check.
                m_referenceTemplate = (Byte[])Reference_Template;
                // foreach casts each element to byte[], so a non-byte-array element throws
                // InvalidCastException and a null list throws NullReferenceException. Both
                // propagate, and finally still clears whatever was copied.
                foreach (byte[] t in Matching_Templates_List)
                {
                    m_matchingTemplateList.Add(t);
                }
                
                m_VerifyResult = new VerifyResult();
                // Only IEnrollmentDevice4 devices can match against a list.
                if (EnrollmentDevice is IEnrollmentDevice4)
                {
                    m_VerifyResult = ((IEnrollmentDevice4)EnrollmentDevice).VerifyMatch(m_referenceTemplate, m_matchingTemplateList);
                }
                else
                {
                    throw new InvalidDeviceIdentifierException();
                }
            }
            catch (IEDException e)
            {
                // The error is recorded and the method still returns normally, so callers must
                // read Status on the returned result.
                m_ExceptionIsThrown = true;
                m_ErrorCode = e.ErrorCode;
                m_ErrorMessage = e.ErrorMessage;
                m_VerifyResult.Status = e.ErrorCode;
            }
            catch (Exception)
            {
                // Rethrown with its original stack; the finally block still runs.
                throw;
            }
            finally
            {
                // Runs on every outcome, keeping the scratch list empty between calls.
                m_matchingTemplateList.Clear();
            }


            return m_VerifyResult;
        }
        #endregion
        /// <summary>
        /// Get the connected devices
        /// </summary>
        /// <returns>Array of connected device names</returns>
        public string[] GetConnectedDevices()
        {
            // Forwards to the device, so an unbound component throws NoDeviceException.
            return this.EnrollmentDevice.GetConnectedDevices();
        }
        #endregion
        #region Private methods

        #region Enrollment private methods
        private void Enroll()
        {
            // The device call blocks, so it runs on its own thread and leaves the form's message
            // loop on the calling thread free. A Thread is foreground by default.
            Thread thread = new Thread(new ThreadStart(StartEnroll));
            thread.Name = "StartEnroll";
            thread.Start();
        }
        private void StartEnroll()
        {
            try
            {
                // Set on the worker as well, so resource messages formatted here use the
                // component's culture.
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(this.m_culture);
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(this.m_culture);
                // One dialog object is prepared up front. Whichever failure path runs fills in its
                // caption and message, and it is handed to the form by reference at the end.
                RalsalioErrorDialog RalsalioErrorDialogGUI = new RalsalioErrorDialog();
                bool isEnrollmentOk = false;
                try
                {
                    // The shared error state is cleared for this attempt before the device is
                    // called.
                    m_ExceptionIsThrown = false;
                    m_ErrorCode = ErrorCodes.IED_NO_ERROR;
                    m_ErrorMessage = "";
                    // A fresh result exists before Enroll runs, so that if Enroll throws an
                    // IEDException the catch below still has an object to set Status on.
                    m_EnrollResult = new EnrollmentResult() ;
                    m_EnrollResult = EnrollmentDevice.Enroll();
                    // Strict comparison with the stored threshold. Example: with a threshold of
                    // 60, a quality of 59 is bad and a quality of 60 is accepted.
                    if (m_EnrollResult.TemplateQuality < m_LiveQualityThreshold)
                    {
                        isEnrollmentOk = false;
                        m_EnrollResult.Status = ErrorCodes.IED_ERR_BAD_QUALITY;
                        AcquisitionModeStrategy acqMode = AcquisitionModeStrategy.EXPERT;
                        // Any exception while reading the mode, including a missing capability,
                        // leaves the EXPERT default in place.
                        try
                        {
                            acqMode = AcquisitionModeStrategy;
                        }
                        catch
                        { }
                        
                        // The run ends with an error only when bad quality is refused, retry is
                        // off and the mode is EXPERT. RunEnroll then throws BadQualityException.
                        if (!m_AcceptBadQualityEnrollment && !m_RetryAcquisition && ( acqMode == AcquisitionModeStrategy.EXPERT ) )
                        {
                            //If not accept send dialog return false
                            m_ExceptionIsThrown = true;
                            m_ErrorCode = ErrorCodes.IED_ERR_BAD_QUALITY;
                            m_ErrorMessage = "bad template quality.";
                            // Error flag true with quality 0 tells the form the attempt failed.
                            m_enrollTerminatedEvent.Invoke(true, 0);
                            return;
                        }
                        else if( (acqMode != AcquisitionModeStrategy.EXPERT) || m_AcceptBadQualityEnrollment && m_EnrollResult.TemplateQuality > 0)
                        {
                            RalsalioErrorDialogGUI.Caption = ResourceMessages.RETRY_ACQ_CAPTION;
                            RalsalioErrorDialogGUI.Message = string.Format(ResourceMessages.RETRY_ACQ_MSG, m_EnrollResult.TemplateQuality);
                            RalsalioErrorDialogGUI.ShowAccept = true;
                        }

                        // Independent of the accept branch, so both accept and retry can be
                        // offered on the same dialog; caption and message are written again with
                        // the same text.
                        if(m_RetryAcquisition)
                        {
                            RalsalioErrorDialogGUI.Caption = ResourceMessages.RETRY_ACQ_CAPTION;
                            RalsalioErrorDialogGUI.Message = string.Format(ResourceMessages.RETRY_ACQ_MSG, m_EnrollResult.TemplateQuality);
                            RalsalioErrorDialogGUI.ShowRetry = true;
                        };
                    }
                    else
                    {
                        isEnrollmentOk = true;
                    }
                }
                catch (IEDException e)
                {
                    // Status goes on the fresh result created before the call, because Enroll
                    // threw before it could replace it.
                    m_EnrollResult.Status = e.ErrorCode;
                    if (m_RetryAcquisition)
                    {
                        // Known codes get localized texts; any other code shows the caption
                        // "Exception" with the exception's own message.
                        switch( e.ErrorCode )
                        {
                        case ErrorCodes.IED_ERR_FINGERS_NO_MATCH:
                            RalsalioErrorDialogGUI.Caption = ResourceMessages.RETRY_ACQ_FINGERS_NO_MATCH_CAPTION;
                            RalsalioErrorDialogGUI.Message = ResourceMessages.RETRY_ACQ_FINGERS_NO_MATCH_MSG;
                            break;
                        case ErrorCodes.IED_ERR_CANCEL_ACQUISITION:
                            RalsalioErrorDialogGUI.Caption = ResourceMessages.RETRY_ACQ_CANCEL_CAPTION;
                            RalsalioErrorDialogGUI.Message = ResourceMessages.RETRY_ACQ_CANCEL_MSG;
                            break;
                        case ErrorCodes.IED_ERR_TIMEOUT:
                            RalsalioErrorDialogGUI.Caption = ResourceMessages.RETRY_ACQ_TIMEOUT_CAPTION;
                            RalsalioErrorDialogGUI.Message = ResourceMessages.RETRY_ACQ_TIMEOUT_MSG;
                            break;
                        case ErrorCodes.IED_ERR_LICENSE:
                            RalsalioErrorDialogGUI.Caption = ResourceMessages.RETRY_ACQ_LICENCE_CAPTION;
                            RalsalioErrorDialogGUI.Message = ResourceMessages.RETRY_ACQ_LICENCE_MSG;
                            break;
                        case ErrorCodes.IED_ERR_INTERNAL:
                            RalsalioErrorDialogGUI.Caption = ResourceMessages.RETRY_ACQ_INTERNAL_CAPTION;
                            RalsalioErrorDialogGUI.Message = ResourceMessages.RETRY_ACQ_INTERNAL_MSG;
                            break;
                        case ErrorCodes.IED_ERR_ENROLLMENT:
                            RalsalioErrorDialogGUI.Caption = ResourceMessages.RETRY_ACQ_ENROLLMENT_CAPTION;
                            RalsalioErrorDialogGUI.Message = ResourceMessages.RETRY_ACQ_ENROLLMENT_MSG;
                            break;
                        default:
                            RalsalioErrorDialogGUI.Caption = "Exception";
                            RalsalioErrorDialogGUI.Message = e.Message;
                            break;
                        }
                        RalsalioErrorDialogGUI.ShowRetry = true;;
                    }
                    else
                    {
                        // Without retry the failure is recorded and the run ends through the
                        // terminated event, after which RunEnroll maps the code to an exception.
                        m_ExceptionIsThrown = true;
                        m_ErrorCode = e.ErrorCode;
                        m_ErrorMessage = e.ErrorMessage;
                        try
                        {
                            m_enrollTerminatedEvent.Invoke(true, 0); 
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                        return;
                    }
                }
                // Reached for a below-threshold template that is not terminal and for an
                // IEDException while retry is on; both hand the prepared dialog to the form.
                if (!isEnrollmentOk)
                {
                    // The dialog also shows the quality of the failed template.
                    if (m_EnrollResult != null)
                        RalsalioErrorDialogGUI.TemplateQuality = m_EnrollResult.TemplateQuality;
                    try
                    {
                        // Passed by reference, which is the form of the delegate's signature.
                        m_errorDialogEvent.Invoke(ref RalsalioErrorDialogGUI);
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
                else
                {
                    //call back GUI
                    m_enrollTerminatedEvent.Invoke(false, m_EnrollResult.TemplateQuality);
                }
            }
            catch (Exception)
            {
                // Rethrown unchanged with its original stack.
                throw;
            }
        }

        #endregion

        #region Verify private methods
        private void CaptureVerify()
        {
            // Same pattern as Enroll: the blocking device call runs off the form's thread.
            Thread thread = new Thread(new ThreadStart(StartCaptureVerify));
            thread.Name = "StartCaptureVerify";
            thread.Start();
        }
        /// <summary>
        /// There is no quality threshold check and no retry here. Success reports the verified
        /// template's quality to the form; an IEDException records the code for RunCaptureVerify to
        /// map.
        /// </summary>
        private void StartCaptureVerify()
        {
            try
            {
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(this.m_culture);
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(this.m_culture);
                // Shared error state is reset before the device call.
                m_ExceptionIsThrown = false;
                m_ErrorCode = ErrorCodes.IED_NO_ERROR;
                m_ErrorMessage = "";

                // Uses the template stored by RunCaptureVerify before the form was shown.
                m_VerifyResult = EnrollmentDevice.CaptureVerify(m_referenceTemplate);
                //call back GUI
                m_enrollTerminatedEvent.Invoke(false, m_VerifyResult.TemplateQuality);
            }
            catch (IEDException e)
            {
                // Recorded for the calling thread, which reads these fields after ShowDialog
                // returns.
                m_ExceptionIsThrown = true;
                m_ErrorCode = e.ErrorCode;
                m_ErrorMessage = e.ErrorMessage;
                try
                {
                    m_enrollTerminatedEvent.Invoke(true, 0); 
                }
                catch (Exception)
                {
                    throw;
                }
            }
            catch (Exception)
            {
                // Non-IED exceptions are rethrown unchanged from the worker thread.
                throw;
            }
        }


        #endregion


        #region Events
        /// <summary>
        /// Raised by the form to stop a running acquisition.
        /// </summary>
        private void OnAcquisitionCanceledEvent()
        {
            try
            {
                // Asks the device to stop the blocking call made on the worker thread.
                EnrollmentDevice.CancelAcquisition();
            }
            catch( IEDException )
            {
                // Only a failure of the cancellation itself is recorded here. The Run methods then
                // throw CancelAcquisitionException after the dialog closes.
                m_ExceptionIsThrown = true;
                m_ErrorCode = ErrorCodes.IED_ERR_CANCEL_ACQUISITION;
            }
        }
        /// <summary>
        /// Raised by the form. It changes no shared error state, so the Run methods still act on
        /// whatever the worker last recorded.
        /// </summary>
        private void OnEnrollValidatedEvent()
        {
            try
            {
                //Set true as first arg to say it's an error because it's cancel enrollment by the user
                m_enrollTerminatedEvent.Invoke(true, 0);
            }
            catch( Exception )
            {
                throw;
            }
        }
        private void OnLiveQualityThresholdEvent(int value)
        {
            try
            {
                // Reads the field directly rather than through the guarded property, and leaves
                // m_LiveQualityThreshold unchanged, so StartEnroll's quality check keeps using the
                // stored value.
                m_EnrollmentDevice.SetLiveQualityThreshold(value);
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region Init code
        /// <summary>
        /// Each registration sits in its own try, so a device missing one event kind still receives
        /// the others. Exceptions other than MethodNotImplementedException propagate out of the Run
        /// method.
        /// </summary>
        private void InitializeIED(ref CyriRexComponentForm AcquisitionForm)
        {
            //Events handlers for IED
            try
            {
                EnrollmentDevice.RegisterFingerEvent(new FingerEventHandler(AcquisitionForm.OnFingerEventHandler));
            }
            catch (MethodNotImplementedException)
            {
                //not available on device, no problem
            }
            try
            {
                EnrollmentDevice.RegisterImageEvent(new ImageEventHandler(AcquisitionForm.OnImageEventHandler));
            }
            catch (MethodNotImplementedException)
            {
                //not available on device, no problem
            }
            try
            {
                // Two handlers are registered on the enrollment event: the form's, and the
                // component's own below, which switches the display handle.
                EnrollmentDevice.RegisterEnrollmentEvent(new EnrollmentEventHandler(AcquisitionForm.OnEnrolEventHandler));
            }
            catch (MethodNotImplementedException)
            {
                //not available on device, no problem
            }
            try
            {
                // Lets OnEnrolEventHandler point the device at the display area for each capture
                // index.
                EnrollmentDevice.RegisterEnrollmentEvent(new EnrollmentEventHandler(this.OnEnrolEventHandler));
            }
            catch (MethodNotImplementedException)
            {
                //not available on device, no problem
            }
            try
            {
                // The form's quality handler receives the device's quality events.
                EnrollmentDevice.RegisterQualityEvent(new QualityEventHandler(AcquisitionForm.OnQualityEventHandler));
            }
            catch (MethodNotImplementedException)
            {
                //not available on device, no problem
            }
        }
        private void ReleaseIED(ref CyriRexComponentForm AcquisitionForm)
        {
            // The closed window's handlers leave the device, so a later acquisition does not call
            // them; each is removed separately, as InitializeIED registers them.
            try
            {
                // Each removal builds a delegate equal to the one registered in InitializeIED.
                EnrollmentDevice.UnregisterFingerEvent(new FingerEventHandler(AcquisitionForm.OnFingerEventHandler));
            }
            catch (MethodNotImplementedException)
            {
                //not available on device, no problem
            }
            try
            {
                EnrollmentDevice.UnregisterImageEvent(new ImageEventHandler(AcquisitionForm.OnImageEventHandler));
            }
            catch (MethodNotImplementedException)
            {
                //not available on device, no problem
            }
            try
            {
                EnrollmentDevice.UnregisterEnrollmentEvent(new EnrollmentEventHandler(AcquisitionForm.OnEnrolEventHandler));
            }
            catch (MethodNotImplementedException)
            {
                //not available on device, no problem
            }
            try
            {
                // Matches the component's own registration in InitializeIED.
                EnrollmentDevice.UnregisterEnrollmentEvent(new EnrollmentEventHandler(this.OnEnrolEventHandler));
            }
            catch (MethodNotImplementedException)
            {
                //not available on device, no problem
            }
            try
            {
                EnrollmentDevice.UnregisterQualityEvent(new QualityEventHandler(AcquisitionForm.OnQualityEventHandler));
            }
            catch (MethodNotImplementedException)
            {
                //not available on device, no problem
            }
        }
        /// <summary>
        /// Copies the component's settings into a new form before it is shown. Reading DeviceName
        /// queries the device, so an unbound component throws NoDeviceException here.
        /// </summary>
        private void InitializeAcquisitionForm(ref CyriRexComponentForm AcquisitionForm)
        {
            AcquisitionForm.ShowLiveQualityBar = m_ShowLiveQualityBar;
            AcquisitionForm.ShowLiveQualityThreshold = m_ShowLiveQualityThreshold;
            AcquisitionForm.TimeoutQualityCoder = m_TimeoutQualityCoder;
            AcquisitionForm.AcquisitionIsRunning = m_AcquisitionIsRunning;
            AcquisitionForm.LiveImage = m_LiveImage;
            // The dictionary is shared by reference, not copied, so the form sees the component's
            // images.
            AcquisitionForm.ImageMsgTable = m_ImageMsgTable;
            // The byte cast cannot overflow, because the threshold setter only accepts 0 to 100.
            AcquisitionForm.LiveQualityThreshold = (byte)m_LiveQualityThreshold;
            // The first match wins. Example: a name containing both "CBM" and "BTO" gets the 115
            // by 180 preview.
            if( this.DeviceName.Contains("CBM") || this.DeviceName.Contains("MSO13"))
            {
                AcquisitionForm.LivePreviewSize = new Size(115, 180);
            }
            //Enlarge live preview for MSO FBI BTO 
            else if(this.DeviceName.Contains("BTO") || this.DeviceName.Contains("DFR"))
            {
                AcquisitionForm.LivePreviewSize = new Size(144,180);
            }
            else
                AcquisitionForm.LivePreviewSize = new Size(180, 180);
            // Binding through the IEnrollmentDevice overload leaves m_DeviceType at NO_DEVICE, which
            // takes the default sensor below.
            switch (m_DeviceType)
            {
                // Sensor type follows the bound device type. BRINOTIA is further split by name,
                // and unlisted types use BRINOTIA_OPTIC.
                case DeviceType.DUMMYDEVICE:
                    AcquisitionForm.SensorType = SENSORTYPE.BRINOTIA_OPTIC;
                    break;
                case DeviceType.BRINOTIA:
                    // Either spelling in the device name selects the PK_FVP sensor.
                    if (DeviceName.Contains("FINGER VP") || DeviceName.Contains("FVP"))
                    {
                        AcquisitionForm.SensorType = SENSORTYPE.PK_FVP;
                    }
                    else
                    {
                        AcquisitionForm.SensorType = SENSORTYPE.BRINOTIA_OPTIC;
                    }
                    break;
                case DeviceType.ACTIVE_MACI:
                    AcquisitionForm.SensorType = SENSORTYPE.RALSALIO_ACCESS;
                    break;

                case DeviceType.MORPHOKIT_FVP:
                    AcquisitionForm.SensorType = SENSORTYPE.PK_FVP;
                    break;
                default:
                    AcquisitionForm.SensorType = SENSORTYPE.BRINOTIA_OPTIC;
                    break;
            }

        }

        #endregion

        #region Images

        /// <summary>
        /// Handler for the capture event message
        /// this event is sent bu the IED to update the displayed image
        /// </summary>
        /// <param name="CaptureIndex">Finger role</param>
        public void OnEnrolEventHandler(int CaptureIndex)
        {
            // Maps capture index 1, 2 or 3 to slot 0, 1 or 2 of m_Handle; any other index leaves
            // the device's display handle unchanged. Example: index 2 hands the device
            // m_Handle[1].
            switch (CaptureIndex)
            {
                case 1://Composite
                    // The handles are those stored by the latest RunEnroll pass, or IntPtr.Zero
                    // before any pass.
                    this.EnrollmentDevice.SetDisplayHandle(m_Handle[0]);
                    return;
                case 2://Left
                    this.EnrollmentDevice.SetDisplayHandle(m_Handle[1]);
                    return;
                case 3://Right
                    this.EnrollmentDevice.SetDisplayHandle(m_Handle[2]);
                    return;
                default:
                    return;
            }
        }


        #endregion

        #endregion
    }
}
