/*
 * Exercises the BRINOTIA enrollment plug-in against simulated readers. Each test builds a
 * temporary folder of finger images with Readers, opens the device on one reader through Device,
 * and checks enrollment, verification, settings and cancellation through the results, exceptions
 * and event sequences it sees. Readers sets BRINOTIA_READERS and deletes its folder on Dispose, so
 * each device is created and used inside the using block that owns its readers. The tests rely on
 * each capture taking the reader's next finger image in order, so each test lays out exactly the
 * fingers its calls need.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Ralsalio.CyriRex;
using Xunit;

public class BrinoTiaDeviceTests
{
    // The plug-in as BindEnrollmentDevice(DeviceType.BRINOTIA) creates it, on the named reader.
    private static IEnrollmentDevice4 Device(string reader)
    {
        // The cast exposes the later-interface members the tests use, such as
        // SetExtendedSecurityLevel. An explicit cast throws InvalidCastException if the created
        // object does not implement IEnrollmentDevice4.
        var device = (IEnrollmentDevice4)new DeviceLoader().CreateDevice(DeviceType.BRINOTIA);
        device.SetActiveDevice(reader);
        // The value 1 keeps waits on an empty reader short, and ACaptureWithNoFingerTimesOut
        // relies on it expiring. The cancellation test raises it to 30 so that only
        // CancelAcquisition can end the wait quickly.
        device.SetTimeout(1);
        return device;
    }

    [Fact]
    public void EnrollWithConsolidationCapturesThreeFingersAndReportsThem()
    {
        // The three images are A, faint A and A. Consolidation is on by default, so Enroll takes
        // all three, and the faint middle one shows up as the "faint" quality event in the
        // expected sequence.
        using (new Readers().Reader("r1", "AaA"))
        {
            var device = Device("r1");
            var events = new List<string>();
            device.RegisterEnrollmentEvent(i => events.Add("enrol " + i));
            device.RegisterFingerEvent(s => events.Add(((FingerEventStatus)s).ToString()));
            // Buckets the raw quality into words so the expected list does not pin exact scores:
            // above 60 is good, 1 to 60 is faint, and 0 or less is flat.
            device.RegisterQualityEvent(q => events.Add(q > 60 ? "good" : q > 0 ? "faint" : "flat"));
            // Checks for a full width × height buffer, one byte per pixel, with 128-pixel rows,
            // matching the 128 × 160 bitmaps that Readers draws.
            device.RegisterImageEvent((image, width, height, resolution) => events.Add(image.Length == width * height && width == 128 ? "image" : "bad image"));
            EnrollmentResult result = device.Enroll();
            Assert.Equal(ErrorCodes.IED_NO_ERROR, result.Status);
            Assert.Equal(3, result.ImageList.Length);
            Assert.Equal(128 * 160, result.ImageList[1].Image.Length);
            Assert.Equal(160, result.ImageList[1].Height);
            // BestImageIndex is 0-based. Index 0 is the first strong A, not the faint image at
            // index 1.
            Assert.Equal(0, result.BestImageIndex);
            Assert.Equal(100, result.TemplateQuality);
            Assert.Equal(device.GetTemplateFormat(), result.TemplateFormat);
            // For each capture the device must raise, in this order: the 1-based enrollment step,
            // finger detected, quality, image, finger OK, then remove finger. The faint second
            // image changes only the quality word.
            Assert.Equal(new[] { "enrol 1", "FINGER_DETECTED", "good", "image", "FINGER_OK", "REMOVE_FINGER",
                                 "enrol 2", "FINGER_DETECTED", "faint", "image", "FINGER_OK", "REMOVE_FINGER",
                                 "enrol 3", "FINGER_DETECTED", "good", "image", "FINGER_OK", "REMOVE_FINGER" }, events);
        }
    }

    [Fact]
    public void EnrollWithoutConsolidationCapturesOneFinger()
    {
        // The reader holds a faint A, then a strong A. With consolidation off, each Enroll takes
        // one image, so the two Enroll calls see them in turn.
        using (new Readers().Reader("r1", "aA"))
        {
            var device = Device("r1");
            device.SetConsolidation(false);
            EnrollmentResult result = device.Enroll();
            Assert.Single(result.ImageList);
            // The faint image gives a quality from 1 to 59, while the next Enroll on the strong
            // image reaches 100.
            Assert.InRange(result.TemplateQuality, 1, 59);
            Assert.Equal(100, device.Enroll().TemplateQuality);
        }
    }

    [Fact]
    public void EnrollOfDifferentFingersFailsWithFingersNoMatch()
    {
        // Two A images are followed by a B. With consolidation on by default, the third capture is
        // another finger, and Enroll throws rather than returning a status.
        using (new Readers().Reader("r1", "AAB"))
            Assert.Throws<FingersNoMatchException>(() => Device("r1").Enroll());
    }

    [Fact]
    public void CaptureVerifyHitsTheSameFingerAndMissesAnother()
    {
        // r2 holds the reference finger A. r1 shows A for the hit, then B for the miss, with each
        // CaptureVerify taking the next image.
        using (new Readers().Reader("r1", "AB").Reader("r2", "A"))
        {
            var enroller = Device("r2");
            enroller.SetConsolidation(false);
            // The reference comes from a different reader than the one that verifies, so the hit
            // shows a template is usable across readers.
            byte[] reference = enroller.Enroll().Template;
            var device = Device("r1");
            VerifyResult hit = device.CaptureVerify(reference);
            Assert.Equal(ErrorCodes.IED_NO_ERROR, hit.Status);
            Assert.Equal(100, hit.MatchingScore);
            Assert.Single(hit.ImageList);
            VerifyResult miss = device.CaptureVerify(reference);
            // A miss is reported as a status, not an exception, and its authentication score stays
            // below 60.
            Assert.Equal(ErrorCodes.IED_ERR_NO_HIT, miss.Status);
            Assert.InRange(miss.AuthenticationScore, 0, 59);
        }
    }

    [Fact]
    public void VerifyMatchFindsTheMatchingTemplateOfTheList()
    {
        using (new Readers().Reader("r1", "AB"))
        {
            var device = Device("r1");
            device.SetConsolidation(false);
            // With consolidation off, the two Enroll calls take A and then B, giving templates of
            // two different fingers.
            byte[] a = device.Enroll().Template, b = device.Enroll().Template;
            // a against a list holding only b misses. Once a is added second, the match is found
            // past the first list entry.
            Assert.Equal(ErrorCodes.IED_ERR_NO_HIT, device.VerifyMatch(a, new List<byte[]> { b }).Status);
            VerifyResult result = device.VerifyMatch(a, new List<byte[]> { b, a });
            Assert.Equal(ErrorCodes.IED_NO_ERROR, result.Status);
            // Matching a template against itself scores 100.
            Assert.Equal(100, result.MatchingScore);
        }
    }

    [Fact]
    public void TheScoreAHitNeedsRisesWithTheSecurityLevel()
    {
        // 's' is A with its ring centre moved 8 pixels to the right. This partial match passes
        // STANDARD and MEDIUM but not HIGH or CRITICAL.
        using (new Readers().Reader("r1", "As"))
        {
            var device = Device("r1");
            device.SetConsolidation(false);
            byte[] a = device.Enroll().Template, shifted = device.Enroll().Template;
            var statuses = new List<ErrorCodes>();
            foreach (var level in new[] { ExtendedSecurityLevel.STANDARD, ExtendedSecurityLevel.MEDIUM, ExtendedSecurityLevel.HIGH, ExtendedSecurityLevel.CRITICAL })
            {
                // The level is changed on the same device between calls, so each VerifyMatch uses
                // the level set just before it.
                device.SetExtendedSecurityLevel(level);
                statuses.Add(device.VerifyMatch(a, new List<byte[]> { shifted }).Status);
            }
            Assert.Equal(new List<ErrorCodes> { ErrorCodes.IED_NO_ERROR, ErrorCodes.IED_NO_ERROR, ErrorCodes.IED_ERR_NO_HIT, ErrorCodes.IED_ERR_NO_HIT }, statuses);
        }
    }

    [Fact]
    public void AReferenceThatIsNoTemplateOfTheFormatSetIsRefused()
    {
        using (new Readers().Reader("r1", "AA"))
        {
            var device = Device("r1");
            device.SetConsolidation(false);
            byte[] template = device.Enroll().Template;
            // Three arbitrary bytes are not a template of the current format, so they are refused
            // as a reference.
            Assert.Throws<InvalidTemplateException>(() => device.CaptureVerify(new byte[] { 1, 2, 3 }));
            // Changing only the matching-list format makes the template, enrolled in the default
            // format, invalid as a list entry.
            device.SetMatchingTemplateListFormat(TemplateFormat.ANSI_378);
            Assert.Throws<InvalidTemplateException>(() => device.VerifyMatch(template, new List<byte[]> { template }));
            // With the reference format now ANSI_378 too, the same template is also refused by
            // CaptureVerify.
            device.SetTemplateFormat(TemplateFormat.ANSI_378);
            Assert.Throws<InvalidTemplateException>(() => device.CaptureVerify(template));
        }
    }

    [Fact]
    public void ACaptureWithNoFingerTimesOut()
    {
        // An empty finger string creates the reader folder with no images, so every capture finds
        // no finger.
        using (new Readers().Reader("r1", ""))
        {
            var device = Device("r1");
            var statuses = new List<int>();
            device.RegisterFingerEvent(statuses.Add);
            Assert.Throws<Ralsalio.CyriRex.TimeoutException>(() => device.Enroll());
            // Exactly one NO_FINGER_DETECTED event is raised before the timeout ends the capture.
            Assert.Equal(new[] { (int)FingerEventStatus.NO_FINGER_DETECTED }, statuses);
        }
    }

    [Fact]
    public void CancelAcquisitionStopsACaptureThatWaits()
    {
        using (new Readers().Reader("r1", ""))
        {
            var device = Device("r1");
            // With a timeout of 30, the check below that Enroll ends within 5 seconds shows that
            // cancellation ended it, not the timeout.
            device.SetTimeout(30);
            // CancelAcquisition runs on its own thread, started from the first finger event, so
            // the cancel arrives while Enroll is still waiting rather than inside the callback.
            device.RegisterFingerEvent(s => new Thread(device.CancelAcquisition).Start());
            DateTime start = DateTime.UtcNow;
            Assert.Throws<CancelAcquisitionException>(() => device.Enroll());
            Assert.True(DateTime.UtcNow - start < TimeSpan.FromSeconds(5));
        }
    }

    [Fact]
    public void TheReadersAreTheFoldersAndAnUnknownOneIsRefused()
    {
        IEnrollmentDevice4 device;
        // r2 is created before r1, yet GetConnectedDevices is expected to return them sorted as
        // r1, r2.
        using (new Readers().Reader("r2", "").Reader("r1", ""))
        {
            device = Device("r1");
            Assert.Equal(new[] { "r1", "r2" }, device.GetConnectedDevices());
            Assert.Throws<InvalidDeviceIdentifierException>(() => device.SetActiveDevice("r3"));
            // A refused SetActiveDevice leaves the previous reader active.
            Assert.Equal("r1", device.GetActiveDevice());
        }
        // Once Readers has deleted the folder and cleared BRINOTIA_READERS, the same device lists
        // no readers, so the list is read afresh on each call.
        Assert.Empty(device.GetConnectedDevices());
    }

    [Fact]
    public void DisposingTwiceLeavesAReaderOpenedSinceWorking()
    {
        // Disposing the first device a second time, after a second device has opened the same
        // reader, must not stop the second one; its three-image Enroll must still succeed.
        using (new Readers().Reader("r1", "AAA"))
        {
            var first = Device("r1");
            ((IDisposable)first).Dispose();
            var second = Device("r1");
            ((IDisposable)first).Dispose();
            Assert.Equal(ErrorCodes.IED_NO_ERROR, second.Enroll().Status);
        }
    }

    [Fact]
    public void SettingRules()
    {
        using (new Readers().Reader("r1", ""))
        {
            var device = Device("r1");
            // Only EmbeddedCoder is accepted here. V9, and CFV as template or list format, throw
            // InvalidParameterException.
            Assert.Throws<InvalidParameterException>(() => device.SetCoderAlgorithm(CoderAlgorithm.V9));
            device.SetCoderAlgorithm(CoderAlgorithm.EmbeddedCoder);
            Assert.Throws<InvalidParameterException>(() => device.SetTemplateFormat(TemplateFormat.CFV));
            Assert.Throws<InvalidParameterException>(() => device.SetMatchingTemplateListFormat(TemplateFormat.CFV));
            device.SetExtendedSecurityLevel(ExtendedSecurityLevel.CRITICAL);
            // CRITICAL has no SecurityLevel counterpart, so the older getter throws
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => device.GetSecurityLevel());
            // Compatibility 5 is taken as level HIGH, read back as 1, with enrollment level HIGH.
            // The same 1 for HIGH appears with CallerDevice in ComponentTests.
            device.SetSecurityLevelCompatibility(5);
            Assert.Equal(ExtendedSecurityLevel.HIGH, device.GetExtendedSecurityLevel());
            Assert.Equal(1, device.GetSecurityLevelCompatibility());
            Assert.Equal(EnrollmentSecurityLevel.HIGH, device.GetEnrollmentSecurityLevel());
        }
    }

    [Fact]
    public void TheComponentFindsAndBindsTheBrinoTiaPlugIn()
    {
        using (new Readers().Reader("r1", ""))
        {
            // The parameterless component starts unbound. Binding BRINOTIA exposes the r1 reader,
            // which can then be set as DeviceName.
            var component = new CyriRexComponent();
            Assert.Contains(DeviceType.BRINOTIA, component.CheckAvailableComponents());
            component.BindEnrollmentDevice(DeviceType.BRINOTIA);
            Assert.Equal(new[] { "r1" }, component.GetConnectedDevices());
            component.DeviceName = "r1";
            Assert.Equal("r1", component.DeviceName);
        }
    }
}
