/*
 * Provides caller-written devices that CyriRexComponent can bind without a reader. CallerDevice
 * implements IEnrollmentDevice with fixed answers and records the enrollment security level and
 * compatibility it is given. CallerDevice2 adds IEnrollmentDevice2 and records the SecurityLevel.
 * ComponentTests read these public fields to see how the component translates ExtSecurityLevel for
 * each interface. Capture and enrollment throw NotSupportedException, so only binding and settings
 * can be tested with them.
 */
using System;
using Ralsalio.CyriRex;

// A caller's own device that implements only IEnrollmentDevice; it records the security settings it gets.
public class CallerDevice : IEnrollmentDevice
{
    public EnrollmentSecurityLevel EnrollmentLevel;
    /// <summary>
    /// Stays -1 until SetSecurityLevelCompatibility is called; the translations checked in
    /// ComponentTests set it to 0 or 1.
    /// </summary>
    public int Compatibility = -1;

    public VerifyResult CaptureVerify(byte[] i_x_ReferenceTemplate) { throw new NotSupportedException(); }
    public EnrollmentResult Enroll() { throw new NotSupportedException(); }
    /// <summary>
    /// Reports a single reader named caller, which GetActiveDevice also returns.
    /// </summary>
    public string[] GetConnectedDevices() { return new[] { "caller" }; }
    public void CancelAcquisition() { }
    public void SetTimeout(ushort i_Timeout) { }
    public ushort GetTimeout() { return 0; }
    public void SetActiveDevice(string i_ActiveDeviceIdentifier) { }
    public string GetActiveDevice() { return "caller"; }
    public void SetCoderAlgorithm(CoderAlgorithm i_CoderAlgorithm) { }
    public CoderAlgorithm GetCoderAlgorithm() { return CoderAlgorithm.EmbeddedCoder; }
    public bool GetConsolidation() { return false; }
    public void SetConsolidation(bool i_Consolidation) { }
    public void SetDisplayHandle(IntPtr i_Handle) { }
    public IntPtr GetDisplayHandle() { return IntPtr.Zero; }
    public bool GetJuvenileMode() { return false; }
    public void SetJuvenileMode(bool i_JuvenileMode) { }
    public void SetTemplateFormat(TemplateFormat i_TemplateFormat) { }
    public TemplateFormat GetTemplateFormat() { return TemplateFormat.PKMAT; }
    public void RegisterFingerEvent(FingerEventHandler FingerEvent) { }
    public void UnregisterFingerEvent(FingerEventHandler FingerEvent) { }
    public void RegisterEnrollmentEvent(EnrollmentEventHandler EnrollmentEvent) { }
    public void UnregisterEnrollmentEvent(EnrollmentEventHandler EnrollmentEvent) { }
    public void RegisterQualityEvent(QualityEventHandler QualityEvent) { }
    public void UnregisterQualityEvent(QualityEventHandler QualityEvent) { }
    public void RegisterImageEvent(ImageEventHandler ImageEvent) { }
    public void UnregisterImageEvent(ImageEventHandler ImageEvent) { }
    public void SetEnrollmentSecurityLevel(EnrollmentSecurityLevel i_EnrollmentSecurityLevel) { EnrollmentLevel = i_EnrollmentSecurityLevel; }
    public EnrollmentSecurityLevel GetEnrollmentSecurityLevel() { return EnrollmentLevel; }
    public void SetSecurityLevelCompatibility(int i_SecurityLevelCompatibility) { Compatibility = i_SecurityLevelCompatibility; }
    public int GetSecurityLevelCompatibility() { return Compatibility; }
    public int GetQualityThreshold() { return 0; }
    public void SetLiveQualityThreshold(int i_LiveQualityThreshold) { }
}

// A caller's own device that implements IEnrollmentDevice2 and no later interface.
public class CallerDevice2 : CallerDevice, IEnrollmentDevice2
{
    /// <summary>
    /// Holds the enum's default value until SetSecurityLevel stores one.
    /// </summary>
    public SecurityLevel Level;

    public void SetSecurityLevel(SecurityLevel i_SecurityLevel) { Level = i_SecurityLevel; }
    public SecurityLevel GetSecurityLevel() { return Level; }
    public int GetLiveQualityThreshold() { return 0; }
}
