/*
 * Checks CyriRexComponent's own rules using the caller devices from FakeDevices. It covers what
 * binding refuses, NoDeviceException when nothing is bound, the accepted ranges of settings, how
 * ExtSecurityLevel is translated for devices of older interfaces, VerticalProgressBar clamping and
 * localized resource messages. The culture test restores the thread's UI culture in finally so
 * that later tests on the same thread are unaffected.
 */
using System;
using System.Globalization;
using System.Threading;
using Ralsalio.CyriRex;
using Ralsalio.CyriRex.Resources;
using Xunit;

public class ComponentTests
{
    [Fact]
    public void BindEnrollmentDeviceRefusesNullNoDeviceAbsentPlugInAndASecondBind()
    {
        // Each refusal has its own exception: a null device, the NO_DEVICE type, a type whose
        // plug-in is not found, and a bind on a component its constructor already bound.
        Assert.Throws<NULLParameterException>(() => new CyriRexComponent().BindEnrollmentDevice((IEnrollmentDevice)null));
        Assert.Throws<InvalidDeviceIdentifierException>(() => new CyriRexComponent(DeviceType.NO_DEVICE));
        Assert.Throws<DeviceTypeNotFound>(() => new CyriRexComponent(DeviceType.ACTIVE_MACI));
        var component = new CyriRexComponent(new CallerDevice());
        Assert.Throws<BindDeviceException>(() => component.BindEnrollmentDevice(new CallerDevice()));
    }

    [Fact]
    public void DevicePropertiesThrowNoDeviceExceptionWhenNothingIsBound()
    {
        var component = new CyriRexComponent();
        // Timeout is a property, so the lambda reads it. Reading it with no bound device throws
        // just as GetConnectedDevices does.
        Assert.Throws<NoDeviceException>(() => component.Timeout);
        Assert.Throws<NoDeviceException>(() => component.GetConnectedDevices());
    }

    [Fact]
    public void TimeoutQualityCoderAcceptsNegativeAndFrom500To60000()
    {
        var component = new CyriRexComponent();
        // Negative values are accepted, as is 500 to 60000 inclusive. The component needs no bound
        // device for this setting.
        foreach (int accepted in new[] { -1, 500, 1000, 60000 })
        {
            component.TimeoutQualityCoder = accepted;
            Assert.Equal(accepted, component.TimeoutQualityCoder);
        }
        foreach (int refused in new[] { 0, 499, 60001 })
            Assert.Throws<InvalidParameterException>(() => component.TimeoutQualityCoder = refused);
        // Each refused value leaves the last accepted one, 60000, in place.
        Assert.Equal(60000, component.TimeoutQualityCoder);
    }

    [Fact]
    public void LiveQualityThresholdAcceptsZeroToHundred()
    {
        // Unlike TimeoutQualityCoder, this setting is tested on a component bound to a
        // CallerDevice.
        var component = new CyriRexComponent(new CallerDevice());
        component.LiveQualityThreshold = 0;
        component.LiveQualityThreshold = 100;
        Assert.Throws<InvalidParameterException>(() => component.LiveQualityThreshold = 101);
        Assert.Throws<InvalidParameterException>(() => component.LiveQualityThreshold = -1);
        // 101 and -1 are refused without changing the 100 set before them.
        Assert.Equal(100, component.LiveQualityThreshold);
    }

    [Fact]
    public void SetImagePathOnAMissingFileThrowsFileNotFound()
    {
        Assert.Throws<Ralsalio.CyriRex.FileNotFoundException>(
            () => new CyriRexComponent().SetImagePath(FingerEventStatus.NO_FINGER_DETECTED, "/no/such/image.png"));
    }

    [Fact]
    public void ExtSecurityLevelOnAnIEnrollmentDevice2GoesThroughSecurityLevel()
    {
        var device = new CallerDevice2();
        var component = new CyriRexComponent(device);
        // On an IEnrollmentDevice2, the extended level is passed down as the SecurityLevel of the
        // same name.
        component.ExtSecurityLevel = ExtendedSecurityLevel.MEDIUM;
        Assert.Equal(SecurityLevel.MEDIUM, device.Level);
        Assert.Equal(ExtendedSecurityLevel.MEDIUM, component.ExtSecurityLevel);
        // CRITICAL has no SecurityLevel value, so setting it throws and the device keeps MEDIUM.
        Assert.Throws<ArgumentException>(() => component.ExtSecurityLevel = ExtendedSecurityLevel.CRITICAL);
        Assert.Equal(SecurityLevel.MEDIUM, device.Level);
    }

    [Fact]
    public void ExtSecurityLevelOnAnIEnrollmentDeviceGoesThroughEnrollmentSecurityLevelAndCompatibility()
    {
        var device = new CallerDevice();
        var component = new CyriRexComponent(device);
        // On a plain IEnrollmentDevice, HIGH becomes enrollment level HIGH with compatibility 1.
        // STANDARD later sets compatibility 0.
        component.ExtSecurityLevel = ExtendedSecurityLevel.HIGH;
        Assert.Equal(EnrollmentSecurityLevel.HIGH, device.EnrollmentLevel);
        Assert.Equal(1, device.Compatibility);
        Assert.Equal(ExtendedSecurityLevel.HIGH, component.ExtSecurityLevel);
        component.ExtSecurityLevel = ExtendedSecurityLevel.STANDARD;
        Assert.Equal(0, device.Compatibility);
        Assert.Throws<ArgumentException>(() => component.ExtSecurityLevel = ExtendedSecurityLevel.CRITICAL);
    }

    [Fact]
    public void VerticalProgressBarClampsItsValue()
    {
        // Value is unsigned, hence the u suffixes, and it is clamped on set, on Increment, and
        // when Maximum drops below it. For example, Increment(100) from 10 would give 110 and is
        // capped at 90.
        using (var bar = new VerticalProgressBar { Minimum = 10, Maximum = 90 })
        {
            bar.Value = 200;
            Assert.Equal(90u, bar.Value);
            bar.Value = 3;
            Assert.Equal(10u, bar.Value);
            bar.Increment(100);
            Assert.Equal(90u, bar.Value);
            bar.Maximum = 20;
            Assert.Equal(20u, bar.Value);
        }
    }

    [Fact]
    public void ResourceMessagesFollowTheUICulture()
    {
        CultureInfo before = Thread.CurrentThread.CurrentUICulture;
        try
        {
            // The same property yields French, then English text, so the message is looked up in
            // the current UI culture on each access.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr-FR");
            Assert.Equal("Aucun doigt détecté", ResourceMessages.NO_FINGER);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            Assert.Equal("No finger detected", ResourceMessages.NO_FINGER);
            Assert.Equal("Live quality threshold: 42", string.Format(ResourceMessages.LIVE_QUALITY_THRESHOLD, 42));
        }
        finally
        {
            Thread.CurrentThread.CurrentUICulture = before;
        }
    }
}
