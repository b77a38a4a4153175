/*
 * Drives CyriRexComponentForm and RalsalioErrorDialog directly. Finger events, enrollment steps
 * and live images are fed to the form's handlers, and the results are read from its controls, or
 * by reflection from its private frame brushes. One test runs a real enrollment on simulated
 * readers and inspects the preview while the window is open, using helpers from AcquisitionTests.
 * Culture-dependent text is checked under en-US, with the previous UI culture restored afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Ralsalio.CyriRex;
using Xunit;

public class WindowTests
{
    private static Color Frame(CyriRexComponentForm window, int index)
    {
        // Reads the private fields m_Brush1, m_Brush2 and so on by name. If no such field exists,
        // GetField returns null and GetValue throws NullReferenceException.
        var brush = (SolidBrush)typeof(CyriRexComponentForm).GetField("m_Brush" + index, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
        return brush.Color;
    }

    [Fact]
    public void EachFingerStatusHasItsTextAndFrameColour()
    {
        CultureInfo before = Thread.CurrentThread.CurrentUICulture;
        Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
        try
        {
            using (var window = new CyriRexComponentForm())
            {
                Control text = window.Controls.Find("FingerZone", true)[0];
                // Events colour frame 1 until OnEnrolEventHandler moves to another step.
                window.OnFingerEventHandler((int)FingerEventStatus.NO_FINGER_DETECTED);
                Assert.Equal("No finger detected", text.Text);
                Assert.Equal(Color.Red, Frame(window, 1));
                // REMOVE_FINGER not preceded by FINGER_OK gets the dirty-sensor text and orange.
                // After FINGER_OK it gets the plain text and green.
                window.OnFingerEventHandler((int)FingerEventStatus.REMOVE_FINGER);
                Assert.Equal("Remove your finger (Sensor may be dirty .. )", text.Text);
                Assert.Equal(Color.Orange, Frame(window, 1));
                window.OnFingerEventHandler((int)FingerEventStatus.FINGER_OK);
                window.OnFingerEventHandler((int)FingerEventStatus.REMOVE_FINGER);
                Assert.Equal("Remove your finger", text.Text);
                Assert.Equal(Color.Green, Frame(window, 1));
                // MOVE_FINGER_UP leaves the green frame unchanged.
                window.OnFingerEventHandler((int)FingerEventStatus.MOVE_FINGER_UP);
                Assert.Equal(Color.Green, Frame(window, 1));
                // After step 2, events colour frame 2. The unknown status 99 is shown like
                // NO_FINGER_DETECTED, and the next REMOVE_FINGER, with no FINGER_OK before it, is
                // orange again.
                window.OnEnrolEventHandler(2);
                window.OnFingerEventHandler(99);
                Assert.Equal("No finger detected", text.Text);
                Assert.Equal(Color.Red, Frame(window, 2));
                window.OnFingerEventHandler((int)FingerEventStatus.REMOVE_FINGER);
                Assert.Equal(Color.Orange, Frame(window, 2));
            }
        }
        finally
        {
            Thread.CurrentThread.CurrentUICulture = before;
        }
    }

    [Fact]
    public void ALiveImageWhoseWidthIsNoMultipleOfFourIsShownRowByRow()
    {
        using (var window = new CyriRexComponentForm())
        {
            // The image is five by two, one byte per pixel. A width of 5 does not fill a
            // 4-byte-aligned bitmap row, so pixel (0,1) reading 50, the sixth byte, shows that
            // each row is taken from offset width × row.
            window.OnImageEventHandler(new byte[] { 0, 10, 20, 30, 40, 50, 60, 70, 80, 90 }, 5, 2, 500);
            var shown = (Bitmap)((PictureBox)window.Controls.Find("pictureBoxFinger1", true)[0]).Image;
            // These are the ends of each row, read as the red channel: bytes 0 and 4 for row 0,
            // and bytes 5 and 9 for row 1.
            Assert.Equal(new[] { 0, 40, 50, 90 }, new[] { shown.GetPixel(0, 0).R, shown.GetPixel(4, 0).R, shown.GetPixel(0, 1).R, shown.GetPixel(4, 1).R }.Select(r => (int)r));
        }
    }

    [Fact]
    public void ThePreviewSizeFollowsTheReaderName()
    {
        // Each name is expected to give its own preview width at height 180, and Readers.Reader
        // puts one A image on each.
        var names = new[] { "MSO13 BTO", "BTO 1", "plain" };
        var readers = new Readers();
        using (readers)
        {
            foreach (string name in names) readers.Reader(name, "A");
            var sizes = new List<Size>();
            foreach (string name in names)
            {
                // With consolidation off, each RunEnroll makes one capture, from the single A
                // image.
                var component = new CyriRexComponent(DeviceType.BRINOTIA) { DeviceName = name, Consolidation = false };
                // The callback returns false while no CyriRexComponentForm is open, and true once
                // it has recorded that window's preview size.
                using (AcquisitionTests.Watch(() =>
                {
                    var window = AcquisitionTests.Open<CyriRexComponentForm>();
                    if (window == null) return false;
                    sizes.Add(AcquisitionTests.Find(window, "pictureBoxFinger1").Size);
                    return true;
                }))
                    component.RunEnroll();
            }
            // One size per reader name, in the order of names.
            Assert.Equal(new List<Size> { new Size(115, 180), new Size(144, 180), new Size(180, 180) }, sizes);
        }
    }

    [Fact]
    public void TheErrorDialogCentresItsVisibleButtonsInOrder()
    {
        // Accept, retry and cancel must sit left to right on one row, centred so the left and
        // right margins differ by at most 7 pixels.
        using (var dialog = new RalsalioErrorDialog { ShowAccept = true, ShowRetry = true, Message = "Bad quality (42). Do you want to retry the acquisition ?" })
        {
            dialog.Show();
            // DoEvents lets the shown dialog handle pending messages, so its layout has run before
            // positions are read.
            Application.DoEvents();
            Control accept = dialog.Controls.Find("m_x_AcceptBtn", true)[0], retry = dialog.Controls.Find("m_x_RetryBtn", true)[0], cancel = dialog.Controls.Find("m_x_CancelBtn", true)[0];
            Assert.True(accept.Right < retry.Left && retry.Right < cancel.Left);
            Assert.Equal(accept.Top, cancel.Top);
            Assert.InRange(accept.Left - (dialog.ClientSize.Width - cancel.Right), -7, 7);
        }
        // With no flags set, only cancel is checked, and on its own it is centred too.
        using (var dialog = new RalsalioErrorDialog())
        {
            dialog.Show();
            Application.DoEvents();
            Control cancel = dialog.Controls.Find("m_x_CancelBtn", true)[0];
            Assert.InRange(cancel.Left - (dialog.ClientSize.Width - cancel.Right), -7, 7);
        }
    }
}
