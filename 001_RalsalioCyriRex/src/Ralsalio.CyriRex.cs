using System;
using System.Runtime.InteropServices;
namespace Ralsalio.CyriRex
{
	[Obsolete("EnrollmentSecurityLevel has been deprecated. Please investigate the use of SecurityLevel instead.")]
	public enum EnrollmentSecurityLevel
	{
		[Obsolete("EnrollmentSecurityLevel.STANDARD has been deprecated. Please investigate the use of SecurityLevel.STANDARD instead.")]
		STANDARD,
		[Obsolete("EnrollmentSecurityLevel.MEDIUM has been deprecated. Please investigate the use of SecurityLevel.MEDIUM instead.")]
		MEDIUM = 512,
		[Obsolete("EnrollmentSecurityLevel.HIGH has been deprecated. Please investigate the use of SecurityLevel.HIGH instead.")]
		HIGH = 256
	}
	[ComVisible(true)]
	[Guid("981BDAA8-445F-447a-9B45-CDB3AA82359D")]
	public enum ErrorCodes
	{
		IED_NO_ERROR,
		IED_ERR_INVALID_DEVICE_IDENTIFIER,
		IED_ERR_LICENSE,
		IED_ERR_INVALID_PARAMETER,
		IED_ERR_NULL_PARAMETER,
		IED_ERR_COMMUNICATION,
		IED_ERR_TIMEOUT,
		IED_ERR_ENROLLMENT,
		IED_ERR_VERIFY,
		IED_ERR_CONSOLIDATION,
		IED_ERR_INVALID_TEMPLATE,
		IED_ERR_CODER,
		IED_ERR_CANCEL_ACQUISITION,
		IED_ERR_INTERNAL,
		IED_ERR_UNKOWN,
		IED_ERR_NO_HIT,
		IED_ERR_FINGERS_NO_MATCH,
		IED_ERR_BAD_QUALITY,
		IED_ERR_FILE_NOT_FOUND,
		IED_ERR_METHOD_NOT_IMPLEMENTED,
		WARNING_BAD_QUALITY_ACCEPTED,
		IED_ERR_LOAD_DEVICE_TYPE,
		IED_ERR_SECURITY_LEVEL_COMPATIBILITY_MISMATCH,
		IED_ERR_NO_DEVICE,
		IED_ERR_DEVICE_ALREADY_LOADED,
		/// <summary>
		/// Pins the value at 25, equal to its position, so the four members after it take 26 to 29.
		/// All other members here take their value by position (IED_NO_ERROR is 0,
		/// IED_ERR_DEVICE_ALREADY_LOADED is 24). The enum is COM-visible, so inserting or
		/// reordering members changes the numbers clients already hold. Add new codes only at the
		/// end.
		/// </summary>
		IED_ERR_FALSE_FINGER_DETECTED = 25,
		IED_ERR_MOIST_FINGER,
		IED_ERR_MOVED_FINGER,
		IED_ERR_SATURATED_FINGER,
		IED_ERR_INVALID_FINGER
	}
	internal delegate void ErrorDialogEventHandler(ref RalsalioErrorDialog i_ErrorDialog);
	[ComVisible(true)]
	[Guid("01B26CC3-6289-4715-ADAC-00C433E32B8C")]
	public enum ExtendedSecurityLevel
	{
		/// <summary>
		/// STANDARD 0, MEDIUM 512 and HIGH 256 are the same numbers used by SecurityLevel and
		/// EnrollmentSecurityLevel, so a cast between the three keeps the name. Numeric order does
		/// not follow declaration order, since MEDIUM is greater than HIGH. Comparing values with
		/// &lt; or &gt; therefore does not rank them as the names read.
		/// </summary>
		STANDARD,
		MEDIUM = 512,
		HIGH = 256,
		CRITICAL = 1024
	}
	public delegate void FingerEventHandler(int FingerPosition);
	[ComVisible(true)]
	[Guid("2EBA6927-66D1-4ed6-BBC1-5A6F8F5D88B4")]
	public enum FingerEventStatus
	{
		/// <summary>
		/// UNKNOWN is -1, so the default value of this enum is NO_FINGER_DETECTED (0), not UNKNOWN.
		/// The rest are numbered by position up to LIVE_OK at 11.
		/// </summary>
		UNKNOWN = -1,
		NO_FINGER_DETECTED,
		MOVE_FINGER_UP,
		MOVE_FINGER_DOWN,
		MOVE_FINGER_LEFT,
		MOVE_FINGER_RIGHT,
		PRESS_FINGER_HARDER,
		LATENT,
		REMOVE_FINGER,
		FINGER_OK,
		FINGER_DETECTED,
		FINGER_MISPLACED,
		LIVE_OK
	}
	internal delegate void FormShownEventHandler();
	[ComVisible(true)]
	[Guid("C6A0754D-147F-4817-BCC9-A37835524274")]
	public interface IAcquisitionModeStrategy
	{
		AcquisitionModeStrategy GetAcquisitionModeStrategy();

		void SetAcquisitionModeStrategy(AcquisitionModeStrategy i_e_strategy);
	}
	[ComVisible(true)]
	[Guid("2E989127-7C9A-4fdb-893C-C1978C89A3E4")]
	public interface IEnrollmentDevice
	{
		VerifyResult CaptureVerify(byte[] i_x_ReferenceTemplate);
		EnrollmentResult Enroll();
		string[] GetConnectedDevices();
		void CancelAcquisition();
		/// <summary>
		/// The timeout is a ushort, so 65535 is its upper bound, while the component's Timeout
		/// property is an int.
		/// </summary>
		void SetTimeout(ushort i_Timeout);
		ushort GetTimeout();
		void SetActiveDevice(string i_ActiveDeviceIdentifier);
		string GetActiveDevice();
		void SetCoderAlgorithm(CoderAlgorithm i_CoderAlgorithm);
		CoderAlgorithm GetCoderAlgorithm();
		bool GetConsolidation();
		void SetConsolidation(bool i_Consolidation);
		void SetDisplayHandle(IntPtr i_Handle);
		IntPtr GetDisplayHandle();
		bool GetJuvenileMode();
		void SetJuvenileMode(bool i_JuvenileMode);
		void SetTemplateFormat(TemplateFormat i_TemplateFormat);
		TemplateFormat GetTemplateFormat();
		void RegisterFingerEvent(FingerEventHandler FingerEvent);
		void UnregisterFingerEvent(FingerEventHandler FingerEvent);
		void RegisterEnrollmentEvent(EnrollmentEventHandler EnrollmentEvent);
		void UnregisterEnrollmentEvent(EnrollmentEventHandler EnrollmentEvent);
		void RegisterQualityEvent(QualityEventHandler QualityEvent);
		void UnregisterQualityEvent(QualityEventHandler QualityEvent);
		void RegisterImageEvent(ImageEventHandler ImageEvent);
		void UnregisterImageEvent(ImageEventHandler ImageEvent);

		/// <summary>
		/// Hidden from COM clients but still callable from .NET.
		/// </summary>
		[ComVisible(false)]
		[Obsolete("IEnrollmentDevice.SetEnrollmentSecurityLevel has been deprecated. Please investigate the use of IEnrollmentDevice2.SetSecurityLevel instead.")]
		void SetEnrollmentSecurityLevel(EnrollmentSecurityLevel i_EnrollmentSecurityLevel);
		[ComVisible(false)]
		[Obsolete("IEnrollmentDevice.GetEnrollmentSecurityLevel has been deprecated. Please investigate the use of IEnrollmentDevice2.GetSecurityLevel instead.")]
		EnrollmentSecurityLevel GetEnrollmentSecurityLevel();
		[ComVisible(false)]
		[Obsolete("IEnrollmentDevice.SetSecurityLevelCompatibility has been deprecated. Please investigate the use of IEnrollmentDevice2.SetSecurityLevel instead.")]
		void SetSecurityLevelCompatibility(int i_SecurityLevelCompatibility);
		[ComVisible(false)]
		[Obsolete("IEnrollmentDevice.GetSecurityLevelCompatibility has been deprecated. Please investigate the use of IEnrollmentDevice2.GetSecurityLevel instead.")]
		int GetSecurityLevelCompatibility();
		[ComVisible(false)]
		[Obsolete("IEnrollmentDevice.GetQualityThreshold has been deprecated. Please investigate the use of IEnrollmentDevice2.GetLiveQualityThreshold instead.")]
		int GetQualityThreshold();
		/// <summary>
		/// The matching getter is declared in IEnrollmentDevice2.
		/// </summary>
		void SetLiveQualityThreshold(int i_LiveQualityThreshold);
	}
	/// <summary>
	/// Each numbered interface extends the previous one and has its own Guid. A published COM
	/// interface must keep its members and their order, so new members go into a new interface like
	/// this one.
	/// </summary>
	[ComVisible(true)]
	[Guid("223769F8-87C3-4495-A6D0-A075EFB286D7")]
	public interface IEnrollmentDevice2 : IEnrollmentDevice
	{
		[Obsolete("IEnrollmentDevice2.SetSecurityLevel has been deprecated. Please investigate the use of IEnrollmentDevice3.SetExtendedSecurityLevel instead.")]
		void SetSecurityLevel(SecurityLevel i_SecurityLevel);

		[Obsolete("IEnrollmentDevice2.GetSecurityLevel has been deprecated. Please investigate the use of IEnrollmentDevice3.GetExtendedSecurityLevel instead.")]
		SecurityLevel GetSecurityLevel();
		int GetLiveQualityThreshold();
	}
	[ComVisible(true)]
	[Guid("2267E27E-656C-4575-AADF-07052AB13E75")]
	public interface IEnrollmentDevice3 : IEnrollmentDevice2, IEnrollmentDevice
	{
		void SetExtendedSecurityLevel(ExtendedSecurityLevel i_SecurityLevel);

		ExtendedSecurityLevel GetExtendedSecurityLevel();
	}
	[ComVisible(true)]
	[Guid("D96B3922-3070-4A52-B7DA-D33C97FDD8D2")]
	public interface IEnrollmentDevice4 : IEnrollmentDevice3, IEnrollmentDevice2, IEnrollmentDevice
	{
		void SetMatchingTemplateListFormat(TemplateFormat i_TemplateFormat);
		TemplateFormat GetMatchingTemplateListFormat();
		VerifyResult VerifyMatch(byte[] i_x_ReferenceTemplate, System.Collections.Generic.IList<byte[]> i_x_MatchingTemplates);
	}
	[ComVisible(true)]
	[Guid("0FD96D1A-8EB8-4ac2-B3CB-199B871D4440")]
	public interface IEnrollmentResult
	{
		ErrorCodes Status { get; set; }
		byte[] Template { get; set; }
		TemplateFormat TemplateFormat { get; set; }
		bool IsAdvancedSecurityLevelsCompatible { get; set; }
		[ComVisible(false)]
		[Obsolete("IEnrollmentResult.SecurityLevelCompatibility has been deprecated. Please investigate the use of IEnrollmentResult.IsAdvancedSecurityLevelsCompatible instead.")]
		byte SecurityLevelCompatibility { get; set; }
		int MatchingScore { get; set; }
		int BestImageIndex { get; set; }
		ImageBuffer[] ImageList { get; set; }
		byte TemplateQuality { get; set; }
		byte[] AdditionalFPTemplate { get; set; }
		TemplateFormat AdditionalFPTemplateFormat { get; set; }

	}
	[ComVisible(true)]
	[Guid("AE1D04DB-AEFF-4000-BAB6-07F9A1EF146A")]
	public interface IImageBuffer
	{
		int Width { get; set; }
		int Height { get; set; }
		byte[] Image { get; set; }

	}
	[ComVisible(true)]
	[Guid("32D03101-78D5-465a-8195-802AE9894AAA")]
	public interface ICyriRexComponent
	{
		int LiveQualityThreshold { get; set; }

		[ComVisible(false)]
		[Obsolete("ICyriRexComponent.QualityThreshold has been deprecated. Please investigate the use of ICyriRexComponent.LiveQualityThreshold instead.")]
		int QualityThreshold { get; set; }
		bool RetryAcquisition { get; set; }
		bool AcceptBadQualityEnrollment { get; set; }
		int TimeoutQualityCoder { get; set; }
		void SetCulture(string culture);
		bool ShowLiveQualityBar { get; set; }
		[ComVisible(false)]
		[Obsolete("ICyriRexComponent.ShowQualityBar has been deprecated. Please investigate the use of ICyriRexComponent.ShowLiveQualityBar instead.")]
		bool ShowQualityBar { get; set; }
		bool ShowLiveQualityThreshold { get; set; }
		[ComVisible(false)]
		[Obsolete("ICyriRexComponent.ShowQualityThreshold has been deprecated. Please investigate the use of ICyriRexComponent.ShowLiveQualityThreshold instead.")]
		bool ShowQualityThreshold { get; set; }
		bool AcquisitionIsRunning { get; }
		bool LiveImage { set; }
		void SetImagePath(FingerEventStatus fingerStatus, string imagePath);
		CoderAlgorithm CoderAlgorithm { get; set; }
		bool Consolidation { get; set; }
		AcquisitionModeStrategy AcquisitionModeStrategy { get; set; }
		string DeviceName { get; set; }
		bool JuvenileMode { get; set; }
		TemplateFormat TemplateFormat { get; set; }
		int Timeout { get; set; }

		[Obsolete("ICyriRexComponent.SecurityLevel has been deprecated. Please investigate the use of ICyriRexComponent.ExtSecurityLevel instead.")]
		SecurityLevel SecurityLevel { get; set; }
		[ComVisible(false)]
		[Obsolete("ICyriRexComponent.SecurityLevelCompatibility has been deprecated. Please investigate the use of ICyriRexComponent.SecurityLevel instead.")]
		int SecurityLevelCompatibility { get; set; }
		EnrollmentResult RunEnroll();
		VerifyResult RunCaptureVerify(object Reference_Template);
		string[] GetConnectedDevices();
		/// <summary>
		/// Overloads have no COM equivalent. Type library export gives the second one a suffixed
		/// name, so COM clients call it by that name.
		/// </summary>
		void BindEnrollmentDevice(IEnrollmentDevice Device);
		void BindEnrollmentDevice(DeviceType Device);
		DeviceType[] CheckAvailableComponents();
		ExtendedSecurityLevel ExtSecurityLevel { get; set; }
		void SetMatchingTemplateListFormat(TemplateFormat template_format);
		TemplateFormat GetMatchingTemplateListFormat();
		VerifyResult RunVerifyMatch(object Reference_Template, System.Collections.Generic.IList<object> Matching_Templates_List);
	}
	[ComVisible(true)]
	[Guid("8719A08F-5F2B-42d0-8D8C-3F0A0C7650FF")]
	public interface IVerifyResult : IEnrollmentResult
	{
		int AuthenticationScore { get; set; }

	}
	public delegate void ImageEventHandler(byte[] ImageBuffer, int NbLine, int NbColumn, int Resolution);
	internal enum ProgressBarDirection
	{
		Horizontal,
		Vertical
	}
	internal enum ProgressBarEdge
	{
		None,
		Rectangle,
		Rounded
	}
	internal enum ProgressCaptionMode
	{
		None,
		Percent,
		Value,
		Custom
	}
	internal enum ProgressStyle
	{
		Dashed,
		Solid
	}
	public delegate void QualityEventHandler(byte Quality);
	[ComVisible(true)]
	[Guid("ED895CBA-0DA8-4f0b-A0B4-0E4298BC61D8")]
	[Obsolete("SecurityLevel has been deprecated. Please investigate the use of ExtendedSecurityLevel instead.")]
	public enum SecurityLevel
	{
		STANDARD,
		MEDIUM = 512,
		HIGH = 256
	}
	internal delegate void TBLiveQualityThresholdEventHandler(int i_quality);
	[ComVisible(true)]
	[Guid("1DF003E1-B0A0-4155-A67C-C0DC34E48BF7")]
	public enum TemplateFormat
	{
		/// <summary>
		/// The values are positional and CFV (0) is the default. They are visible to COM, so new
		/// formats are appended at the end.
		/// </summary>
		CFV,
		PKMAT,
		PKCOMPV2,
		ANSI_378,
		ISO_19794_2_FMR,
		ISO_19794_2_Card_Format_Normal_Size,
		ISO_19794_2_Card_Format_Compact_Size,
		PK_FVP,
		PKLITE,
		PKMAT_NORM,
		PKCOMPV2_NORM
	}
}
