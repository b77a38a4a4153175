/*
 * Console walk-through of the component. It lists the available components, binds the BrinoTia
 * plug-in and selects the first connected reader. It then enrolls, verifies a fresh capture
 * against the enrolled template, and matches that template against a two-entry list, printing the
 * fields of each result.
 */
using System;
using System.Collections.Generic;
using Ralsalio.CyriRex;

// A caller of the component: enroll a finger on the first connected BrinoTia reader, verify it,
// then match the template against a list.
internal static class Program
{
    /// <summary>
    /// The component opens Windows Forms windows during acquisitions, and these are run on a
    /// single-threaded apartment thread.
    /// </summary>
    [STAThread]
    private static void Main()
    {
        var component = new CyriRexComponent();
        Console.WriteLine("Available components: " + string.Join(", ", component.CheckAvailableComponents()));
        component.BindEnrollmentDevice(DeviceType.BRINOTIA);
        string[] readers = component.GetConnectedDevices();
        // Without a reader there is nothing to select, so the program stops before any
        // acquisition.
        if (readers.Length == 0)
        {
            Console.WriteLine("No reader connected: set BRINOTIA_READERS to a folder of readers.");
            return;
        }
        component.DeviceName = readers[0];
        Console.WriteLine("Reader: " + component.DeviceName);

        EnrollmentResult enrolled = component.RunEnroll();
        Console.WriteLine("Enroll: status {0}, quality {1}, template {2} bytes ({3}), {4} images, best image {5}",
            enrolled.Status, enrolled.TemplateQuality, enrolled.Template.Length, enrolled.TemplateFormat,
            enrolled.ImageList.Length, enrolled.BestImageIndex);

        VerifyResult verified = component.RunCaptureVerify(enrolled.Template);
        Console.WriteLine("Verify: status {0}, quality {1}, score {2}",
            verified.Status, verified.TemplateQuality, verified.AuthenticationScore);

        // The list holds the template just captured and the enrolled template itself, so the
        // reference appears in its own list.
        VerifyResult matched = component.RunVerifyMatch(enrolled.Template, new List<object> { verified.Template, enrolled.Template });
        Console.WriteLine("Match: status {0}, score {1}", matched.Status, matched.MatchingScore);
    }
}
