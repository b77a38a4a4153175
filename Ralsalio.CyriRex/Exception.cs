/*
 * Defines the exceptions the enrollment component throws. The base IEDException carries an
 * ErrorCodes value and a copy of its message, and each subclass pairs a fixed default text with a
 * fixed code. Callers can catch a subclass to handle one failure, or catch IEDException and branch
 * on ErrorCode. Four subclasses derive from InvalidParameterException rather than the base, so a
 * handler for bad parameters also receives null-parameter, no-device, already-loaded and
 * missing-driver errors. DeviceLoader throws DeviceTypeNotFound and passes LicenseException and
 * CoderException through from driver constructors.
 */
using System;



namespace Ralsalio.CyriRex
{
    /// <summary>
    /// Ralsalio raised exception.
    /// </summary>
    [Serializable]
    public class IEDException : Exception
    {
        /// <summary>
        /// Excluded from runtime serialization, as errorMessage is below. Only the state held by
        /// the base Exception, such as Message and InnerException, is written when this exception
        /// is serialized.
        /// </summary>
        [NonSerializedAttribute]
        private ErrorCodes errorCode;
        /// <summary>
        /// Set from the same text that is passed to the base constructor, so it matches Message for
        /// exceptions built through the two constructors below. The parameterless constructor
        /// leaves it null, while Message falls back to the runtime's generic text.
        /// </summary>
        [NonSerializedAttribute]
        private string errorMessage;

        /// <summary>
        /// Mph status (see IEnrollmentResult.Status).
        /// </summary>
        public ErrorCodes ErrorCode
        {
            // Can be changed after construction, so a handler may replace the code without
            // changing the exception type or its text. After the parameterless constructor it
            // holds the default value of ErrorCodes.
            get { return errorCode; }
            set { errorCode = value; }
        }

        /// <summary>
        /// Mph exception message
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public IEDException() { }
        /// <summary>
        /// Every subclass constructor ends here with its own code, so ErrorCode still tells the
        /// exact failure when the exception is caught as a base type.
        /// </summary>
        public IEDException(string message, ErrorCodes errorCode)
            : base(message)
        {
            this.ErrorCode = errorCode;
            this.ErrorMessage = message;
        }

        /// <summary>
        /// This is the only constructor that keeps an inner exception. No subclass offers one, so
        /// wrapping a lower-level error means constructing IEDException itself.
        /// </summary>
        public IEDException(string message, ErrorCodes errorCode, Exception innerException)
            : base(message, innerException)
        {
            this.ErrorCode = errorCode;
            this.ErrorMessage = message;
        }
    }

    /// <summary>
    /// Invalid device identifier exception
    /// </summary>
    [Serializable]
    public class InvalidDeviceIdentifierException : IEDException
    {
        /// <summary>
        /// The parameterless constructor supplies default text. The message overload keeps
        /// IED_ERR_INVALID_DEVICE_IDENTIFIER and replaces only the text, which is the pattern every
        /// subclass below follows.
        /// </summary>
        public InvalidDeviceIdentifierException()
            : base("Invalid device identifier.", ErrorCodes.IED_ERR_INVALID_DEVICE_IDENTIFIER) { }
        public InvalidDeviceIdentifierException(string message)
            : base(message, ErrorCodes.IED_ERR_INVALID_DEVICE_IDENTIFIER) { }
    }

    /// <summary>
    /// Invalid method's parameter exception
    /// </summary>
    [Serializable]
    public class InvalidParameterException : IEDException
    {
        public InvalidParameterException()
            : base("One or more input parameters are out of range.", ErrorCodes.IED_ERR_INVALID_PARAMETER) { }
        public InvalidParameterException(string message)
            : base(message, ErrorCodes.IED_ERR_INVALID_PARAMETER) { }
		/// <summary>
		/// Lets NULLParameterException, NoDeviceException, BindDeviceException and
		/// DeviceTypeNotFound use this class as their base while reporting their own code instead
		/// of IED_ERR_INVALID_PARAMETER. Through this constructor an InvalidParameterException can
		/// also carry any code the caller passes.
		/// </summary>
		public InvalidParameterException(string message, ErrorCodes errorCode)
			: base(message, errorCode) { }
    }

    /// <summary>
    /// Communication error exception
    /// </summary>
    [Serializable]
    public class CommunicationException : IEDException
    {
        public CommunicationException()
            : base("Error during communication to device.", ErrorCodes.IED_ERR_COMMUNICATION) { }
        public CommunicationException(string message)
            : base(message, ErrorCodes.IED_ERR_COMMUNICATION) { }
    }

    /// <summary>
    /// A NULL parameter has been found in a method call.
    /// </summary>
    [Serializable]
    public class NULLParameterException : InvalidParameterException
    {
        /// <summary>
        /// Caught by any handler for InvalidParameterException, but its ErrorCode reports
        /// IED_ERR_NULL_PARAMETER.
        /// </summary>
        public NULLParameterException()
            : base("One or more input parameters are null.", ErrorCodes.IED_ERR_NULL_PARAMETER) { }
        public NULLParameterException(string message)
            : base(message, ErrorCodes.IED_ERR_NULL_PARAMETER) { }
    }

    /// <summary>
    /// Device timeout exception
    /// </summary>
    [Serializable]
    public class TimeoutException : IEDException
    {
        /// <summary>
        /// Inside Ralsalio.CyriRex this name resolves to this class rather than
        /// System.TimeoutException, because types of the enclosing namespace take precedence over
        /// those brought in by a using directive. Code that imports both namespaces must qualify
        /// the name.
        /// </summary>
        public TimeoutException()
            : base("The finger detection timeout has expired.", ErrorCodes.IED_ERR_TIMEOUT) { }
        public TimeoutException(string message)
            : base(message, ErrorCodes.IED_ERR_TIMEOUT) { }
    }

    /// <summary>
    /// Enrollment exception
    /// </summary>
    [Serializable]
    public class EnrollmentException : IEDException
    {
        public EnrollmentException()
            : base("Enrollment failed.", ErrorCodes.IED_ERR_ENROLLMENT) { }
        public EnrollmentException(string message)
            : base(message, ErrorCodes.IED_ERR_ENROLLMENT) { }
    }

    /// <summary> 
    /// Verification exception
    /// </summary>
    [Serializable]
    public class VerificationException : IEDException
    {
        public VerificationException()
            : base("Verification failed.", ErrorCodes.IED_ERR_VERIFY) { }
        public VerificationException(string message)
            : base(message, ErrorCodes.IED_ERR_VERIFY) { }
    }

    /// <summary>
    /// License is missing
    /// </summary>
    [Serializable]
    public class LicenseException : IEDException
    {
        /// <summary>
        /// DeviceLoader.CreateDevice unwraps this type when a driver constructor throws it and
        /// rethrows it unchanged, so it reaches callers instead of DeviceTypeNotFound. It is
        /// unrelated to System.ComponentModel.LicenseException.
        /// </summary>
        public LicenseException()
            : base("License is missing.", ErrorCodes.IED_ERR_LICENSE) { }
        public LicenseException(string message)
            : base(message, ErrorCodes.IED_ERR_LICENSE) { }
    }

    /// <summary>
    /// Consolidation exception
    /// </summary>
    [Serializable]
    public class ConsolidationException : IEDException
    {
        public ConsolidationException()
            : base("Consolidation failed.", ErrorCodes.IED_ERR_CONSOLIDATION) { }
        public ConsolidationException(string message)
            : base(message, ErrorCodes.IED_ERR_CONSOLIDATION) { }
    }

    /// <summary>
    /// Finger print template is invalid
    /// </summary>
    [Serializable]
    public class InvalidTemplateException : IEDException
    {
        public InvalidTemplateException()
            : base("The template is not valid.", ErrorCodes.IED_ERR_INVALID_TEMPLATE) { }
        public InvalidTemplateException(string message)
            : base(message, ErrorCodes.IED_ERR_INVALID_TEMPLATE) { }
    }

    /// <summary>
    /// Coder exception
    /// </summary>
    [Serializable]
    public class CoderException : IEDException
    {
        /// <summary>
        /// Like LicenseException, this exception is passed through by DeviceLoader.CreateDevice
        /// when a driver constructor throws it, rather than being reported as DeviceTypeNotFound.
        /// </summary>
        public CoderException()
            : base("Coder Exception.", ErrorCodes.IED_ERR_CODER) { }
        public CoderException(string message)
            : base(message, ErrorCodes.IED_ERR_CODER) { }
    }

    /// <summary>
    /// Acquisition canceled exception
    /// </summary>
    [Serializable]
    public class CancelAcquisitionException : IEDException
    {
        public CancelAcquisitionException()
            : base("Acquisition was canceled.", ErrorCodes.IED_ERR_CANCEL_ACQUISITION) { }
        public CancelAcquisitionException(string message)
            : base(message, ErrorCodes.IED_ERR_CANCEL_ACQUISITION) { }
    }

    /// <summary>
    /// Internal device error
    /// </summary>
    [Serializable]
    public class InternalException : IEDException
    {
        public InternalException()
            : base("Internal device exception.", ErrorCodes.IED_ERR_INTERNAL) { }
        public InternalException(string message)
            : base(message, ErrorCodes.IED_ERR_INTERNAL) { }
    }

    /// <summary>
    ///  Unknown exception
    /// </summary>
    [Serializable]
    public class UnknownException : IEDException
    {
        public UnknownException()
            : base("Unknown exception.", ErrorCodes.IED_ERR_UNKOWN) { }
        public UnknownException(string message)
            : base(message, ErrorCodes.IED_ERR_UNKOWN) { }
    }

    /// <summary>
    /// The template does not belong to the same finger.
    /// </summary>
    [Serializable]
    public class FingersNoMatchException : IEDException
    {
        public FingersNoMatchException()
            : base("Fingers don't match.", ErrorCodes.IED_ERR_FINGERS_NO_MATCH) { }
        public FingersNoMatchException(string message)
            : base(message, ErrorCodes.IED_ERR_FINGERS_NO_MATCH) { }
    }

    /// <summary>
    /// Template quality is not sufficiant to guaranty efficient authentication.
    /// </summary>
    [Serializable]
    public class BadQualityException : IEDException
    {
        public BadQualityException()
            : base("bad template quality.", ErrorCodes.IED_ERR_BAD_QUALITY) { }
        public BadQualityException(string message)
            : base(message, ErrorCodes.IED_ERR_BAD_QUALITY) { }
    }

    /// <summary>
    /// File not found exception
    /// </summary>
    [Serializable]
    public class FileNotFoundException : IEDException
    {
        /// <summary>
        /// A different type from System.IO.FileNotFoundException, so a catch written for that one
        /// will not receive this exception. It reports IED_ERR_FILE_NOT_FOUND.
        /// </summary>
        public FileNotFoundException()
            : base("File Not Found Exception.", ErrorCodes.IED_ERR_FILE_NOT_FOUND) { }
        public FileNotFoundException(string message)
            : base(message, ErrorCodes.IED_ERR_FILE_NOT_FOUND) { }
    }

    /// <summary>
    /// Method not implemented exception
    /// </summary>
    [Serializable]
    public class MethodNotImplementedException : IEDException
    {
        public MethodNotImplementedException()
            : base("Method not implemented.", ErrorCodes.IED_ERR_METHOD_NOT_IMPLEMENTED) { }
        public MethodNotImplementedException(string message)
            : base(message, ErrorCodes.IED_ERR_METHOD_NOT_IMPLEMENTED) { }
    }

    /// <summary>
    /// No enrollment device has been configured.
    /// </summary>
    [Serializable]
    public class NoDeviceException : InvalidParameterException
    {
        /// <summary>
        /// Shares the InvalidParameterException catch path with the two classes after it, but
        /// reports its own code.
        /// </summary>
        public NoDeviceException()
            : base("No device was loaded in the acquisition component.", ErrorCodes.IED_ERR_NO_DEVICE) { }
        public NoDeviceException(string message)
            : base(message, ErrorCodes.IED_ERR_NO_DEVICE) { }
    }

    /// <summary>
    /// An enrollment device has already been attached. Consider another instance.
    /// </summary>
    [Serializable]
    public class BindDeviceException : InvalidParameterException
    {
        /// <summary>
        /// Also an InvalidParameterException. Its IED_ERR_DEVICE_ALREADY_LOADED code is what
        /// separates it from a plain parameter error when it is caught through that base.
        /// </summary>
        public BindDeviceException()
            : base("An enrollment device has already been loaded in the acquisition component.", ErrorCodes.IED_ERR_DEVICE_ALREADY_LOADED) { }
        public BindDeviceException(string message)
            : base(message, ErrorCodes.IED_ERR_DEVICE_ALREADY_LOADED) { }
    }

    /// <summary>
    /// An enrollment device cannot be loaded because of a missing device dll.
    /// </summary>
    [Serializable]
    public class DeviceTypeNotFound : InvalidParameterException
    {
        /// <summary>
        /// DeviceLoader.CreateDevice throws this for an assembly that cannot be loaded, an assembly
        /// with no IEnrollmentDevice implementation, an enum value with no case, and any
        /// constructor failure other than a license or coder error. The default text names only the
        /// first of these causes.
        /// </summary>
        public DeviceTypeNotFound()
            : base("Device dll or one of it's dependancies is missing or not registred.", ErrorCodes.IED_ERR_LOAD_DEVICE_TYPE) { }
        public DeviceTypeNotFound(string message)
            : base(message, ErrorCodes.IED_ERR_LOAD_DEVICE_TYPE) { }
    }

    /// <summary>
    /// It was impossible to make a multimodal template compatible with advanced security levels.
    /// </summary>
	[Serializable]
    public class SecurityLevelCompatibilityMismatch : IEDException
    {
        /// <summary>
        /// Derives directly from IEDException, so it is not caught by InvalidParameterException
        /// handlers. It reports IED_ERR_SECURITY_LEVEL_COMPATIBILITY_MISMATCH.
        /// </summary>
        public SecurityLevelCompatibilityMismatch()
            : base("unsuccessful in making a multimodal template compatible with advanced security levels.", ErrorCodes.IED_ERR_SECURITY_LEVEL_COMPATIBILITY_MISMATCH) { }
        public SecurityLevelCompatibilityMismatch(string message)
            : base(message, ErrorCodes.IED_ERR_SECURITY_LEVEL_COMPATIBILITY_MISMATCH) { }
    }

    /// <summary>
    /// False finger has been detected
    /// </summary>
	[Serializable]
    public class FalseFingerDetectedException : IEDException
    {
        /// <summary>
        /// The finger-condition exceptions from here down (false, moist, moved, saturated and
        /// invalid finger) each derive directly from IEDException. They share no intermediate type,
        /// so to handle them together, catch IEDException and check ErrorCode.
        /// </summary>
        public FalseFingerDetectedException()
            : base("A false finger had been detected.", ErrorCodes.IED_ERR_FALSE_FINGER_DETECTED) { }
        public FalseFingerDetectedException(string message)
            : base(message, ErrorCodes.IED_ERR_FALSE_FINGER_DETECTED) { }
    }

    /// <summary>
    /// Finger moisture has been detected
    /// </summary>
	[Serializable]
    public class MoistFingerException : IEDException
    {
        public MoistFingerException()
            : base("The finger can be too moist or the scanner is wet.", ErrorCodes.IED_ERR_MOIST_FINGER) { }
        public MoistFingerException(string message)
            : base(message, ErrorCodes.IED_ERR_MOIST_FINGER) { }
    }

    /// <summary>
    /// Finger move has been detected during acquisition.
    /// </summary>
	[Serializable]
    public class MovedFingerException : IEDException
    {
        public MovedFingerException()
            : base("The finger moved during acquisition or removed earlier.", ErrorCodes.IED_ERR_MOVED_FINGER) { }
        public MovedFingerException(string message)
            : base(message, ErrorCodes.IED_ERR_MOVED_FINGER) { }
    }

    /// <summary>
    /// Dedicated to the too shiny finger or ilumination detection
    /// </summary >
	[Serializable]
    public class SaturatedFingerException : IEDException
    {
        public SaturatedFingerException()
            : base("The finger can be too shiny or too much external light.", ErrorCodes.IED_ERR_SATURATED_FINGER) { }
        public SaturatedFingerException(string message)
            : base(message, ErrorCodes.IED_ERR_SATURATED_FINGER) { }
    }

    [Serializable]
    public class InvalidFingerException : IEDException
    {
        /// <summary>
        /// Follows the same two-constructor pattern as the classes above, with
        /// IED_ERR_INVALID_FINGER as its fixed code.
        /// </summary>
        public InvalidFingerException()
            : base("The finger is invalid.", ErrorCodes.IED_ERR_INVALID_FINGER) { }
        public InvalidFingerException(string message)
            : base(message, ErrorCodes.IED_ERR_INVALID_FINGER) { }
    }
}
