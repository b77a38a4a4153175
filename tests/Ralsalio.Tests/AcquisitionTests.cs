/*
 * xUnit tests that drive CyriRexComponent with the BrinoTia plug-in against readers set up by
 * Readers and disposed at the end of each test. RunEnroll and the other Run calls block while the
 * component shows its acquisition window or error dialog. A test that must read or click in those
 * forms therefore starts a Watch first. The Watch's timer ticks on the same thread while the forms
 * pump messages, finds the visible form by type and a control by name, and acts on it. The
 * assertions then check results, thrown exceptions, window texts, and settings read back from the
 * device.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ralsalio.CyriRex;
using Xunit;

public class AcquisitionTests
{
    // The component as a caller sets it up, bound to the BrinoTia plug-in on the reader.
    private static CyriRexComponent Component(string reader)
    {
        // A one-second timeout keeps waits for an absent finger short; tests that need a longer
        // wait raise it.
        var component = new CyriRexComponent(DeviceType.BRINOTIA);
        component.DeviceName = reader;
        component.Timeout = 1;
        return component;
    }

    // Runs step on the window thread every 50 ms, while the acquisition windows are open, until it
    // returns true or the watch is disposed.
    internal static Timer Watch(Func<bool> step)
    {
        // A Windows Forms timer ticks on the thread that created it, through that thread's message
        // loop. Its ticks can therefore run while the blocking Run call shows its windows.
        // Disposing it through using ends the watch even if step never returns true.
        var timer = new Timer { Interval = 50 };
        timer.Tick += (sender, e) => { if (step()) timer.Stop(); };
        timer.Start();
        return timer;
    }

    internal static T Open<T>() where T : Form
    {
        // Only visible forms count; with none open this returns null, and the steps below return
        // false to try again on the next tick.
        return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
    }

    internal static Control Find(Form form, string name)
    {
        // Searches all nested controls; a name that is not found makes the indexer throw.
        return form.Controls.Find(name, true)[0];
    }

    [Fact]
    public void RunEnrollReturnsTheConsolidatedTemplate()
    {
        // No watch runs in this test, so nothing is clicked in the window during the enrollment.
        using (new Readers().Reader("r1", "AAA"))
        {
            var component = Component("r1");
            component.TimeoutQualityCoder = 1000;
            EnrollmentResult result = component.RunEnroll();
            Assert.Equal(ErrorCodes.IED_NO_ERROR, result.Status);
            // Consolidation is on by default, so one enrollment is expected to yield three images.
            Assert.Equal(3, result.ImageList.Length);
            Assert.Equal(100, result.TemplateQuality);
            Assert.NotEmpty(result.Template);
        }
    }

    [Fact]
    public void BadQualityWithoutRetryThrowsBadQualityException()
    {
        using (new Readers().Reader("r1", "aaa"))
        {
            var component = Component("r1");
            // With retry off, bad quality is expected to surface as an exception instead of an
            // error dialog.
            component.RetryAcquisition = false;
            Assert.Throws<BadQualityException>(() => component.RunEnroll());
        }
    }

    [Fact]
    public void BadQualityWithRetryAndAcceptShowsBothButtonsAndAcceptKeepsTheTemplate()
    {
        using (new Readers().Reader("r1", "aaa"))
        {
            var component = Component("r1");
            // Accepting bad quality should make the dialog offer Accept next to Retry.
            component.AcceptBadQualityEnrollment = true;
            bool accept = false, retry = false;
            EnrollmentResult result;
            using (Watch(() =>
            {
                var dialog = Open<RalsalioErrorDialog>();
                if (dialog == null) return false;
                // Button visibility is read before the click, while the dialog is still in the
                // state it was shown in.
                accept = Find(dialog, "m_x_AcceptBtn").Visible;
                retry = Find(dialog, "m_x_RetryBtn").Visible;
                ((Button)Find(dialog, "m_x_AcceptBtn")).PerformClick();
                return true;
            }))
                result = component.RunEnroll();
            // Accept keeps the low-quality enrollment: the status is the accepted-bad-quality
            // warning, and the quality is expected between 1 and 59, below the default threshold
            // of 60.
            Assert.True(accept && retry);
            Assert.Equal(ErrorCodes.WARNING_BAD_QUALITY_ACCEPTED, result.Status);
            Assert.InRange(result.TemplateQuality, 1, 59);
        }
    }

    [Fact]
    public void RetryOpensANewWindow()
    {
        using (new Readers().Reader("r1", "aA"))
        {
            var component = Component("r1");
            // One capture per attempt, so the failed first attempt and the retried one are whole
            // runs of their own.
            component.Consolidation = false;
            var windows = new HashSet<Form>();
            EnrollmentResult result;
            using (Watch(() =>
            {
                // The HashSet counts each window once, however many ticks see it; this step never
                // returns true, so the watch runs until it is disposed.
                var window = Open<CyriRexComponentForm>();
                if (window != null) windows.Add(window);
                var dialog = Open<RalsalioErrorDialog>();
                if (dialog != null) ((Button)Find(dialog, "m_x_RetryBtn")).PerformClick();
                return false;
            }))
                result = component.RunEnroll();
            // Two windows means Retry opened a new acquisition window rather than reusing the
            // first; the check below reads each window's private aTimer field by reflection.
            Assert.Equal(2, windows.Count);
            Assert.Equal(100, result.TemplateQuality);
            // Both close timers, after Retry and after the enrollment, fire once and stop.
            Assert.All(windows, w => Assert.False(((System.Timers.Timer)typeof(CyriRexComponentForm).GetField("aTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(w)).Enabled));
        }
    }

    [Fact]
    public void FingersThatDoNotMatchOfferRetryWithTheirOwnText()
    {
        using (new Readers().Reader("r1", "ABAAAA"))
        {
            var component = Component("r1");
            var captions = new List<string>();
            EnrollmentResult result;
            using (Watch(() =>
            {
                var dialog = Open<RalsalioErrorDialog>();
                if (dialog == null) return false;
                // The step stops the watch after the first dialog, so the list can hold at most
                // one caption; the assertion checks its text, and the retried enrollment must then
                // succeed.
                captions.Add(dialog.Caption);
                ((Button)Find(dialog, "m_x_RetryBtn")).PerformClick();
                return true;
            }))
                result = component.RunEnroll();
            Assert.Equal(new List<string> { "Acquisition failed" }, captions);
            Assert.Equal(ErrorCodes.IED_NO_ERROR, result.Status);
        }
    }

    [Fact]
    public void EnrollThenVerifyInOneSessionHitsAndMisses()
    {
        using (new Readers().Reader("r1", "AAAAB"))
        {
            var component = Component("r1");
            byte[] template = component.RunEnroll().Template;
            // Each capture takes the reader's next finger, so the two verifications of the same
            // template see different captures: the first must score 100 and the second must come
            // back as a no-hit status, not an exception.
            VerifyResult hit = component.RunCaptureVerify(template);
            Assert.Equal(ErrorCodes.IED_NO_ERROR, hit.Status);
            Assert.Equal(100, hit.AuthenticationScore);
            VerifyResult miss = component.RunCaptureVerify(template);
            Assert.Equal(ErrorCodes.IED_ERR_NO_HIT, miss.Status);
        }
    }

    [Fact]
    public void RunVerifyMatchFindsTheTemplateInTheList()
    {
        using (new Readers().Reader("r1", "AB"))
        {
            var component = Component("r1");
            component.Consolidation = false;
            // Two one-capture enrollments give two templates; a list that contains a must hit, and
            // a list holding only b must give a no-hit status.
            byte[] a = component.RunEnroll().Template, b = component.RunEnroll().Template;
            Assert.Equal(ErrorCodes.IED_NO_ERROR, component.RunVerifyMatch(a, new List<object> { b, a }).Status);
            Assert.Equal(ErrorCodes.IED_ERR_NO_HIT, component.RunVerifyMatch(a, new List<object> { b }).Status);
        }
    }

    [Fact]
    public void RunVerifyMatchWithAnInvalidReferenceReturnsTheErrorNotTheLastResult()
    {
        using (new Readers().Reader("r1", "AA"))
        {
            var component = Component("r1");
            component.Consolidation = false;
            byte[] a = component.RunEnroll().Template, b = component.RunEnroll().Template;
            Assert.Equal(ErrorCodes.IED_NO_ERROR, component.RunVerifyMatch(a, new List<object> { b }).Status);
            // a and b were coded in the earlier format; after the switch, the same call must
            // report IED_ERR_INVALID_TEMPLATE instead of repeating the previous success.
            component.TemplateFormat = TemplateFormat.ANSI_378;
            Assert.Equal(ErrorCodes.IED_ERR_INVALID_TEMPLATE, component.RunVerifyMatch(a, new List<object> { b }).Status);
        }
    }

    [Fact]
    public void StopDuringAWaitThrowsCancelAcquisitionException()
    {
        using (new Readers().Reader("r1", ""))
        {
            var component = Component("r1");
            // A 30-second wait that must end within 10 seconds shows that Cancel, not the timeout,
            // stopped the enrollment.
            component.Timeout = 30;
            component.RetryAcquisition = false;
            DateTime start = DateTime.UtcNow;
            using (Watch(() =>
            {
                var window = Open<CyriRexComponentForm>();
                // Waits until the window reports no finger, so the click lands while the
                // acquisition is waiting.
                if (window == null || Find(window, "FingerZone").Text != "No finger detected") return false;
                ((Button)Find(window, "btn_Cancel")).PerformClick();
                return true;
            }))
                Assert.Throws<CancelAcquisitionException>(() => component.RunEnroll());
            Assert.True(DateTime.UtcNow - start < TimeSpan.FromSeconds(10));
        }
    }

    [Fact]
    public void NoFingerUntilTheTimeoutThrowsTimeoutException()
    {
        using (new Readers().Reader("r1", "A"))
        {
            var component = Component("r1");
            component.Consolidation = false;
            component.RetryAcquisition = false;
            // Once the enrollment has run, the verification capture is expected to get no finger
            // within the one-second timeout and, with retry off, to throw.
            byte[] template = component.RunEnroll().Template;
            Assert.Throws<Ralsalio.CyriRex.TimeoutException>(() => component.RunCaptureVerify(template));
        }
    }

    [Fact]
    public void SetCultureChangesTheWindowTexts()
    {
        using (new Readers().Reader("r1", "AAAAAA"))
        {
            var component = Component("r1");
            var texts = new List<string>();
            // Each culture gets its own enrollment, and the watch reads the threshold label once
            // from that run's window.
            foreach (string culture in new[] { "fr-FR", "en-US" })
            {
                component.SetCulture(culture);
                using (Watch(() =>
                {
                    var window = Open<CyriRexComponentForm>();
                    if (window == null) return false;
                    texts.Add(Find(window, "LB_LiveQualityTreshold").Text);
                    return true;
                }))
                    component.RunEnroll();
            }
            // French first, then English, both showing the default threshold of 60.
            Assert.Equal(new List<string> { "Seuil de qualité : 60", "Live quality threshold: 60" }, texts);
        }
    }

    [Fact]
    public void WithoutLiveImageTheWindowShowsTheStatusImage()
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
        using (var image = new Bitmap(20, 30)) image.Save(path);
        using (new Readers().Reader("r1", ""))
        {
            var component = Component("r1");
            component.RetryAcquisition = false;
            // With the live image off, the window is expected to show the image set for the
            // no-finger status while it waits.
            component.LiveImage = false;
            // The image saved above is 20 by 30 pixels, so the size shown identifies it.
            component.SetImagePath(FingerEventStatus.NO_FINGER_DETECTED, path);
            Size shown = Size.Empty;
            using (Watch(() =>
            {
                var window = Open<CyriRexComponentForm>();
                var picture = window == null ? null : ((PictureBox)Find(window, "pictureBoxFinger1")).Image;
                if (picture == null) return false;
                shown = picture.Size;
                return true;
            }))
                Assert.Throws<Ralsalio.CyriRex.TimeoutException>(() => component.RunEnroll());
            Assert.Equal(new Size(20, 30), shown);
        }
    }

    [Fact]
    public void DeviceSettingsReachThePlugIn()
    {
        using (new Readers().Reader("r1", ""))
        {
            // The device is created directly and given to the component, so its getters can
            // confirm what the component's setters passed on.
            var device = (IEnrollmentDevice4)new DeviceLoader().CreateDevice(DeviceType.BRINOTIA);
            var component = new CyriRexComponent(device);
            component.Timeout = 70000;
            component.JuvenileMode = true;
            component.TemplateFormat = TemplateFormat.ANSI_378;
            component.SetMatchingTemplateListFormat(TemplateFormat.PKLITE);
            component.ExtSecurityLevel = ExtendedSecurityLevel.CRITICAL;
            component.LiveQualityThreshold = 70;
            // 70000 does not fit the ushort timeout: 70000 − 65536 = 4464, so the wrapped value is
            // expected.
            Assert.Equal(4464, device.GetTimeout());
            Assert.True(device.GetJuvenileMode());
            Assert.Equal(TemplateFormat.ANSI_378, device.GetTemplateFormat());
            Assert.Equal(TemplateFormat.PKLITE, component.GetMatchingTemplateListFormat());
            Assert.Equal(ExtendedSecurityLevel.CRITICAL, component.ExtSecurityLevel);
            // With the extended level set to CRITICAL, reading the plain SecurityLevel is expected
            // to throw.
            Assert.Throws<ArgumentException>(() => component.SecurityLevel);
            Assert.Equal(70, device.GetLiveQualityThreshold());
            // The V9 coder is expected to be refused with InvalidParameterException, and reading
            // AcquisitionModeStrategy to be unimplemented.
            Assert.Throws<InvalidParameterException>(() => component.CoderAlgorithm = CoderAlgorithm.V9);
            Assert.Throws<MethodNotImplementedException>(() => component.AcquisitionModeStrategy);
        }
    }

    [Fact]
    public void WithoutTheQualityBarsAndTheCoderTimeoutTheWindowWaitsForValidate()
    {
        using (new Readers().Reader("r1", "A"))
        {
            var component = Component("r1");
            component.Consolidation = false;
            component.ShowLiveQualityBar = false;
            component.ShowLiveQualityThreshold = false;
            // With the coder timeout at -1, the window is expected to wait until btn_Cancel,
            // relabelled Validate, is clicked.
            component.TimeoutQualityCoder = -1;
            var seen = new List<bool>();
            EnrollmentResult result;
            using (Watch(() =>
            {
                var window = Open<CyriRexComponentForm>();
                // Once the button reads Validate, the step records whether either quality control
                // is still visible and then clicks it.
                if (window == null || Find(window, "btn_Cancel").Text != "Validate") return false;
                seen.Add(Find(window, "vpb").Visible || Find(window, "TB_LiveQualityTreshold").Visible);
                ((Button)Find(window, "btn_Cancel")).PerformClick();
                return true;
            }))
                result = component.RunEnroll();
            Assert.Equal(new List<bool> { false }, seen);
            Assert.Equal(ErrorCodes.IED_NO_ERROR, result.Status);
        }
    }

    [Fact]
    public void AnFvpReaderNeedsConsolidation()
    {
        using (new Readers().Reader("FVP 1", "A"))
        {
            var component = Component("FVP 1");
            // A reader named FVP 1 with consolidation off is expected to throw
            // ConsolidationException.
            component.Consolidation = false;
            Assert.Throws<ConsolidationException>(() => component.RunEnroll());
        }
    }
}
