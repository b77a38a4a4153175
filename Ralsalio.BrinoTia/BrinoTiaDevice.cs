/*
 * Wraps a pointer to a native reader device and exposes it through the enrollment-device
 * interfaces. Most settings live only in managed fields, read and written by Get/Set pairs.
 * Cancelling, listing readers and setting the display handle pass the stored pointer to Module1.
 * Four events each keep a delegate field changed under a lock, and public Fire methods reach
 * subscribers through protected raise methods. The obsolete security-level methods convert through
 * enum checks down to the extended level, and Dispose releases the native device once.
 */
namespace Ralsalio.BrinoTia {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using Ralsalio.CyriRex;

    public partial class BrinoTiaDevice : IEnrollmentDevice, IEnrollmentDevice3, IEnrollmentDevice4, IDisposable {
        // Fields
        private unsafe MSmart.RalsalioDevice* m_px_ralsalioDevice;
        /// <summary>
        /// GetActiveDevice returns this field as stored, without asking the native side, so it need
        /// not match any name in the GetConnectedDevices result.
        /// </summary>
        private string m_ActiveDevice;
        private string m_ActiveDeviceName;
        private string m_ActiveDeviceType;
        /// <summary>
        /// GetTimeout returns this value directly; none of the native calls shown here receives it.
        /// </summary>
        private ushort m_Timeout;
        private bool m_JuvenileMode;
        /// <summary>
        /// Like the juvenile flag, this is only stored and read back; SetConsolidation never passes
        /// it to the native device.
        /// </summary>
        private bool m_Consolidation;
        private CoderAlgorithm m_CoderAlgorithm; 
        /// <summary>
        /// Holds the last handle given to SetDisplayHandle so that GetDisplayHandle can return it
        /// without a native query.
        /// </summary>
        private IntPtr m_DisplayHandle;
        /// <summary>
        /// Starts at the enum's zero value until SetTemplateFormat runs, and that setter rejects
        /// that same value when it is CFV (0).
        /// </summary>
        private TemplateFormat m_TemplateFormat; 
        private TemplateFormat m_MatchingTemplateListFormat; 
        /// <summary>
        /// This is the one store behind every security-level getter and setter, the obsolete ones
        /// included.
        /// </summary>
        private ExtendedSecurityLevel m_SecurityLevel; 
        /// <summary>
        /// Each of these four delegate fields is null until a handler is added, and the raise
        /// methods check for null before invoking.
        /// </summary>
        private FingerEventHandler m_FingerEventHandler;
        private EnrollmentEventHandler m_EnrolmentEventHandler;
        private QualityEventHandler m_QualityEventHandler;
        private ImageEventHandler m_ImageEventHandler;

        // Methods
        private unsafe void ReleaseDevice() {
            // Native teardown runs only for a non-null pointer, and the pointer is first handed to
            // Module1.Close and only then deleted and cleared, so a second call does nothing.
            if (this.m_px_ralsalioDevice != null) {
                Module1.Close(this.m_px_ralsalioDevice);
                Module1.delete(this.m_px_ralsalioDevice, 0xb0L);
                this.m_px_ralsalioDevice = null;
            }
            GC.KeepAlive(this);
        }

        public virtual unsafe void CancelAcquisition() {
            // Only a negative result counts as failure and becomes CancelAcquisitionException;
            // zero or any positive result returns normally.
            if (Module1.Cancel(this.m_px_ralsalioDevice) < 0) {
                throw new CancelAcquisitionException();
            }
            // Keeps the instance reachable until after the native call that uses its pointer.
            GC.KeepAlive(this);
        }

        
        public virtual ushort GetTimeout() {
            return this.m_Timeout;
        }

        public virtual void SetConsolidation([MarshalAs(UnmanagedType.U1)] bool i_Consolidation) {
            this.m_Consolidation = i_Consolidation;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool GetConsolidation() {
            return this.m_Consolidation;
        }

        public virtual unsafe string[] GetConnectedDevices() {
            // The array from the native listing is returned as is, and GC.KeepAlive comes between
            // the call and the return so the instance outlives the call.
            string[] devices = Module1.ListReaders(this.m_px_ralsalioDevice);
            GC.KeepAlive(this);
            return devices;
        }

        public virtual string GetActiveDevice() {
            return this.m_ActiveDevice;
        }

        public virtual void SetCoderAlgorithm(CoderAlgorithm i_CoderAlgorithm) {
            // Only EmbeddedCoder is accepted and anything else throws, so m_CoderAlgorithm can only
            // ever be set to EmbeddedCoder through this method.
            if (i_CoderAlgorithm != CoderAlgorithm.EmbeddedCoder) {
                throw new InvalidParameterException();
            }
            this.m_CoderAlgorithm = CoderAlgorithm.EmbeddedCoder;
        }

        public virtual CoderAlgorithm GetCoderAlgorithm() {
            return this.m_CoderAlgorithm;
        }

        public virtual unsafe void SetDisplayHandle(IntPtr i_Handle) {
            // The field is assigned before the native call, so GetDisplayHandle reports the new
            // handle even if Module1.SetDisplay throws.
            this.m_DisplayHandle = i_Handle;
            Module1.SetDisplay(this.m_px_ralsalioDevice, (void*)i_Handle);
            GC.KeepAlive(this);
        }

        public virtual IntPtr GetDisplayHandle() {
            return this.m_DisplayHandle;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool GetJuvenileMode() {
            return this.m_JuvenileMode;
        }

        public virtual void SetJuvenileMode([MarshalAs(UnmanagedType.U1)] bool i_JuvenileMode) {
            this.m_JuvenileMode = i_JuvenileMode;
        }

        public virtual void SetTemplateFormat(TemplateFormat i_TemplateFormat) {
            // Only CFV (0) is rejected. Any other number, including one the enum does not define,
            // is stored as given.
            if (i_TemplateFormat == TemplateFormat.CFV) {
                throw new InvalidParameterException("Invalid Template Format");
            }
            this.m_TemplateFormat = i_TemplateFormat;
        }

        public virtual TemplateFormat GetTemplateFormat() {
            return this.m_TemplateFormat;
        }

        public virtual void SetMatchingTemplateListFormat(TemplateFormat i_TemplateFormat) {
            // This uses the same rule as SetTemplateFormat: CFV throws and any other value is kept
            // without a range check.
            if (i_TemplateFormat == TemplateFormat.CFV) {
                throw new InvalidParameterException("Invalid Template Format");
            }
            this.m_MatchingTemplateListFormat = i_TemplateFormat;
        }

        public virtual TemplateFormat GetMatchingTemplateListFormat() {
            return this.m_MatchingTemplateListFormat;
        }

        
        /// <summary>
        /// Register and Unregister go through the event accessors, so they share the accessors'
        /// lock. Adding null leaves the list unchanged, and removing a handler that was never added
        /// does nothing.
        /// </summary>
        public virtual void RegisterFingerEvent(FingerEventHandler FingerEvent) {
            this.FingerEvent += FingerEvent;
        }

        public virtual void UnregisterFingerEvent(FingerEventHandler FingerEvent) {
            this.FingerEvent -= FingerEvent;
        }

        public virtual void RegisterEnrollmentEvent(EnrollmentEventHandler EnrollmentEvent) {
            this.EnrolmentEvent += EnrollmentEvent;
        }

        public virtual void UnregisterEnrollmentEvent(EnrollmentEventHandler EnrollmentEvent) {
            this.EnrolmentEvent -= EnrollmentEvent;
        }

        public virtual void RegisterQualityEvent(QualityEventHandler QualityEvent) {
            this.QualityEvent += QualityEvent;
        }

        public virtual void UnregisterQualityEvent(QualityEventHandler QualityEvent) {
            this.QualityEvent -= QualityEvent;
        }

        public virtual void RegisterImageEvent(ImageEventHandler ImageEvent) {
            this.ImageEvent += ImageEvent;
        }

        public virtual void UnregisterImageEvent(ImageEventHandler ImageEvent) {
            this.ImageEvent -= ImageEvent;
        }

        public virtual event FingerEventHandler FingerEvent {
            // Synchronized makes add and remove lock on this instance, so two threads subscribing
            // at once cannot lose one of the combined delegates.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                this.m_FingerEventHandler = (FingerEventHandler)Delegate.Combine(this.m_FingerEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                this.m_FingerEventHandler = (FingerEventHandler)Delegate.Remove(this.m_FingerEventHandler, value);
            }
        }

        [SpecialName]
        protected virtual void raise_FingerEvent(int status) {
            // Copying the field to a local means a remove running between the null check and the
            // call cannot cause a NullReferenceException. An exception thrown by a subscriber
            // reaches the caller of the Fire method.
            FingerEventHandler handler = this.m_FingerEventHandler;
            if (handler != null) {
                handler(status);
            }
        }

        public virtual event EnrollmentEventHandler EnrolmentEvent {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                this.m_EnrolmentEventHandler = (EnrollmentEventHandler)Delegate.Combine(this.m_EnrolmentEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                this.m_EnrolmentEventHandler = (EnrollmentEventHandler)Delegate.Remove(this.m_EnrolmentEventHandler, value);
            }
        }

        [SpecialName]
        protected virtual void raise_EnrolmentEvent(int captureIndex) {
            EnrollmentEventHandler handler = this.m_EnrolmentEventHandler;
            if (handler != null) {
                handler(captureIndex);
            }
        }

        public virtual event QualityEventHandler QualityEvent {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                this.m_QualityEventHandler = (QualityEventHandler)Delegate.Combine(this.m_QualityEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                this.m_QualityEventHandler = (QualityEventHandler)Delegate.Remove(this.m_QualityEventHandler, value);
            }
        }

        [SpecialName]
        protected virtual void raise_QualityEvent(byte quality) {
            QualityEventHandler handler = this.m_QualityEventHandler;
            if (handler != null) {
                handler(quality);
            }
        }

        public virtual event ImageEventHandler ImageEvent {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                this.m_ImageEventHandler = (ImageEventHandler)Delegate.Combine(this.m_ImageEventHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                this.m_ImageEventHandler = (ImageEventHandler)Delegate.Remove(this.m_ImageEventHandler, value);
            }
        }

        [SpecialName]
        protected virtual void raise_ImageEvent(byte[] buffer, int width, int height, int resolution) {
            ImageEventHandler handler = this.m_ImageEventHandler;
            if (handler != null) {
                handler(buffer, width, height, resolution);
            }
        }


        /// <summary>
        /// These public methods only forward to the protected virtual raise methods, so a subclass
        /// that overrides a raise method also changes what the matching Fire method does.
        /// </summary>
        public virtual void FireFingerEvent(int status) {
            this.raise_FingerEvent(status);
        }

        public virtual void FireEnrolmentEvent(int captureIndex) {
            this.raise_EnrolmentEvent(captureIndex);
        }

        public virtual void FireQualityEvent(byte quality) {
            this.raise_QualityEvent(quality);
        }

        public virtual void FireImageEvent(byte[] buffer, int width, int height, int resolution) {
            this.raise_ImageEvent(buffer, width, height, resolution);
        }

        public virtual ExtendedSecurityLevel GetExtendedSecurityLevel() {
            return this.m_SecurityLevel;
        }

        public virtual void SetExtendedSecurityLevel(ExtendedSecurityLevel i_e_SecurityLevel) {
            this.m_SecurityLevel = i_e_SecurityLevel;
        }

        [Obsolete("BrinoTiaDevice.GetSecurityLevel has been deprecated. Please investigate the use of BrinoTiaDevice.GetExtendedSecurityLevel instead.")]
        public virtual SecurityLevel GetSecurityLevel() {
            // The extended level is cast to its number and accepted only if SecurityLevel defines
            // that number. For example, a stored extended value of 5 returns SecurityLevel 5 only
            // if that enum has a member numbered 5, and otherwise throws ArgumentException.
            int level = (int)this.GetExtendedSecurityLevel();
            if (!Enum.IsDefined(typeof(SecurityLevel), level)) {
                throw new ArgumentException("ExtendedSecurityLevel value could not be cast to a SecurityLevel valid value");
            }
            return (SecurityLevel)level;
        }

        [Obsolete("BrinoTiaDevice.SetSecurityLevel has been deprecated. Please investigate the use of BrinoTiaDevice.SetExtendedSecurityLevel instead.")]
        public virtual void SetSecurityLevel(SecurityLevel i_e_SecurityLevel) {
            // The check runs before any store, so a number that ExtendedSecurityLevel does not
            // define throws and leaves m_SecurityLevel unchanged.
            if (!Enum.IsDefined(typeof(ExtendedSecurityLevel), (int)i_e_SecurityLevel)) {
                throw new ArgumentException("SecurityLevel value could not be cast to a ExtendedSecurityLevel valid value");
            }
            this.SetExtendedSecurityLevel((ExtendedSecurityLevel)i_e_SecurityLevel);
        }

        [Obsolete("BrinoTiaDevice.GetEnrollmentSecurityLevel has been deprecated. Please investigate the use of BrinoTiaDevice.GetSecurityLevel instead.")]
        public virtual EnrollmentSecurityLevel GetEnrollmentSecurityLevel() {
            // This goes through GetSecurityLevel, so it can throw for two reasons: the stored
            // extended value may not fit SecurityLevel, or the result may not fit
            // EnrollmentSecurityLevel.
            int level = (int)this.GetSecurityLevel();
            if (!Enum.IsDefined(typeof(EnrollmentSecurityLevel), level)) {
                throw new ArgumentException("SecurityLevel value could not be cast to a EnrollmentSecurityLevel valid value");
            }
            return (EnrollmentSecurityLevel)level;
        }

        [Obsolete("BrinoTiaDevice.SetEnrollmentSecurityLevel has been deprecated. Please investigate the use of BrinoTiaDevice.SetSecurityLevel instead.")]
        public virtual void SetEnrollmentSecurityLevel(EnrollmentSecurityLevel i_EnrollmentSecurityLevel) {
            // The value is checked once against SecurityLevel here and again against
            // ExtendedSecurityLevel inside SetSecurityLevel, so it must be defined in both enums
            // before anything is stored.
            if (!Enum.IsDefined(typeof(SecurityLevel), (int)i_EnrollmentSecurityLevel)) {
                throw new ArgumentException("EnrollmentSecurityLevel value could not be cast to a SecurityLevel valid value");
            }
            this.SetSecurityLevel((SecurityLevel)i_EnrollmentSecurityLevel);
        }

        [Obsolete("BrinoTiaDevice.SetSecurityLevelCompatibility has been deprecated. Please investigate the use of BrinoTiaDevice.SetSecurityLevel instead.")]
        public virtual void SetSecurityLevelCompatibility(int i_SecurityLevelCompatibility) {
            // Any nonzero input stores HIGH and zero stores STANDARD, so a set of 5 followed by
            // GetSecurityLevelCompatibility returns 1, not 5. HIGH passes through SetSecurityLevel,
            // which throws ArgumentException if ExtendedSecurityLevel does not define it.
            if (i_SecurityLevelCompatibility != 0) {
                this.SetSecurityLevel(SecurityLevel.HIGH);
            }
            else {
                this.SetSecurityLevel(SecurityLevel.STANDARD);
            }
        }

        [Obsolete("BrinoTiaDevice.GetSecurityLevelCompatibility has been deprecated. Please investigate the use of BrinoTiaDevice.GetSecurityLevel instead.")]
        public virtual int GetSecurityLevelCompatibility() {
            // Every level other than STANDARD reads as 1. This call can also throw
            // ArgumentException through GetSecurityLevel when the stored extended value has no
            // SecurityLevel counterpart.
            return (this.GetSecurityLevel() != SecurityLevel.STANDARD) ? 1 : 0;
        }

        [Obsolete("BrinoTiaDevice.GetQualityThreshold has been deprecated. Please investigate the use of BrinoTiaDevice.GetLiveQualityThreshold instead.")]
        public virtual int GetQualityThreshold() {
            // Returns exactly what GetLiveQualityThreshold returns, with no conversion or
            // clamping.
            return this.GetLiveQualityThreshold();
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            // When disposing is false nothing happens, so the native device is released only
            // through the Dispose() path.
            if (disposing) {
                this.ReleaseDevice();
            }
        }

        
        public void Dispose() {
            // A repeated Dispose reaches ReleaseDevice again, and ReleaseDevice skips the native
            // calls because the pointer is already null.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
