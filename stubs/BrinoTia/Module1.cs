// Stand-in for the BrinoTia reader's native driver (the functions of Module1): a simulated
// fingerprint reader. The environment variable BRINOTIA_READERS names a folder; each sub-folder
// is one connected reader, and the PNG or BMP files in it are the fingers placed on it, one per
// capture, in file-name order. Qualities, templates and scores are computed from those images.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using MSmart;
using Ralsalio.BrinoTia;
using Ralsalio.CyriRex;

internal static unsafe class Module1 {
    // Cells of the grid a template is coded on, along each side of the image.
    private const int Grid = 32;
    private const int HeaderSize = 4;
    private const int Resolution = 500;

    private class Reader {
        internal BrinoTiaDevice Owner;
        internal string Name;
        internal int Consumed;
        internal volatile bool Cancelled;
        internal IntPtr DisplayHandle;
    }

    private class Capture {
        internal byte[] Pixels;
        internal int Width;
        internal int Height;
        internal byte Quality;
        internal byte[] Features;
    }

    private static readonly Dictionary<int, Reader> s_Readers = new Dictionary<int, Reader>();
    private static int s_NextId;

    private static Reader Get(RalsalioDevice* device) {
        lock (s_Readers) {
            return s_Readers[device->Id];
        }
    }

    // Opens the device for the plug-in that reports its events.
    internal static RalsalioDevice* Open(BrinoTiaDevice owner) {
        RalsalioDevice* device = (RalsalioDevice*)Marshal.AllocHGlobal(sizeof(RalsalioDevice));
        lock (s_Readers) {
            device->Id = ++s_NextId;
            s_Readers[device->Id] = new Reader { Owner = owner };
        }
        return device;
    }

    // Closes the device.
    internal static void Close(RalsalioDevice* device) {
        lock (s_Readers) {
            s_Readers.Remove(device->Id);
        }
    }

    internal static void delete(void* memory, long size) {
        Marshal.FreeHGlobal((IntPtr)memory);
    }

    // Cancels the running capture.
    internal static int Cancel(RalsalioDevice* device) {
        Get(device).Cancelled = true;
        return 0;
    }

    // Lists the connected readers.
    internal static string[] ListReaders(RalsalioDevice* device) {
        string root = Environment.GetEnvironmentVariable("BRINOTIA_READERS");
        if (string.IsNullOrEmpty(root) || !Directory.Exists(root)) {
            return new string[0];
        }
        return Directory.GetDirectories(root).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
    }

    // Keeps the display handle; nothing draws into it.
    internal static void SetDisplay(RalsalioDevice* device, void* handle) {
        Get(device).DisplayHandle = (IntPtr)handle;
    }

    internal static int SelectReader(RalsalioDevice* device, string name) {
        if (!ListReaders(device).Contains(name)) {
            return -(int)ErrorCodes.IED_ERR_INVALID_DEVICE_IDENTIFIER;
        }
        Reader reader = Get(device);
        reader.Name = name;
        reader.Consumed = 0;
        return 0;
    }

    internal static int Enroll(RalsalioDevice* device, ushort timeout, bool consolidation, int securityLevel, int templateFormat,
                               out byte[] template, out byte quality, out byte[][] images, out int[] widths, out int[] heights, out int bestImage) {
        template = null;
        quality = 0;
        images = null;
        widths = null;
        heights = null;
        bestImage = 0;
        Reader reader = Get(device);
        reader.Cancelled = false;
        int count = consolidation ? 3 : 1;
        Capture[] captures = new Capture[count];
        for (int i = 0; i < count; i++) {
            if (consolidation) {
                reader.Owner.FireEnrolmentEvent(i + 1);
            }
            int status = Acquire(reader, timeout, out captures[i]);
            if (status < 0) {
                return status;
            }
        }
        for (int i = 0; i < count; i++) {
            for (int j = i + 1; j < count; j++) {
                if (Score(captures[i].Features, captures[j].Features) < Threshold(securityLevel)) {
                    return -(int)ErrorCodes.IED_ERR_FINGERS_NO_MATCH;
                }
            }
            if (captures[i].Quality > captures[bestImage].Quality) {
                bestImage = i;
            }
        }
        template = Code(captures[bestImage], templateFormat);
        quality = captures[bestImage].Quality;
        images = captures.Select(c => c.Pixels).ToArray();
        widths = captures.Select(c => c.Width).ToArray();
        heights = captures.Select(c => c.Height).ToArray();
        return (int)ErrorCodes.IED_NO_ERROR;
    }

    internal static int CaptureVerify(RalsalioDevice* device, ushort timeout, int securityLevel, int templateFormat, byte[] reference,
                                      out byte[] template, out byte quality, out byte[] image, out int width, out int height, out int score) {
        template = null;
        quality = 0;
        image = null;
        width = 0;
        height = 0;
        score = 0;
        int status = Check(reference, templateFormat);
        if (status < 0) {
            return status;
        }
        Reader reader = Get(device);
        reader.Cancelled = false;
        Capture capture;
        status = Acquire(reader, timeout, out capture);
        if (status < 0) {
            return status;
        }
        template = Code(capture, templateFormat);
        quality = capture.Quality;
        image = capture.Pixels;
        width = capture.Width;
        height = capture.Height;
        score = Score(Features(reference), capture.Features);
        return (int)(score >= Threshold(securityLevel) ? ErrorCodes.IED_NO_ERROR : ErrorCodes.IED_ERR_NO_HIT);
    }

    internal static int VerifyMatch(RalsalioDevice* device, int securityLevel, int templateFormat, int matchingFormat, byte[] reference,
                                    IList<byte[]> matchingTemplates, out int score) {
        score = 0;
        int status = Check(reference, templateFormat);
        if (status < 0) {
            return status;
        }
        if (matchingTemplates == null) {
            return -(int)ErrorCodes.IED_ERR_NULL_PARAMETER;
        }
        byte[] features = Features(reference);
        foreach (byte[] candidate in matchingTemplates) {
            status = Check(candidate, matchingFormat);
            if (status < 0) {
                return status;
            }
            score = Math.Max(score, Score(features, Features(candidate)));
        }
        return (int)(score >= Threshold(securityLevel) ? ErrorCodes.IED_NO_ERROR : ErrorCodes.IED_ERR_NO_HIT);
    }

    // The score a hit needs at each security level, on a 0 to 100 scale.
    private static int Threshold(int securityLevel) {
        switch ((ExtendedSecurityLevel)securityLevel) {
            case ExtendedSecurityLevel.MEDIUM:
                return 70;
            case ExtendedSecurityLevel.HIGH:
                return 80;
            case ExtendedSecurityLevel.CRITICAL:
                return 90;
            default:
                return 60;
        }
    }

    // Waits for the next finger on the reader, up to timeout seconds, and reports it.
    private static int Acquire(Reader reader, ushort timeout, out Capture capture) {
        capture = null;
        if (reader.Name == null) {
            return -(int)ErrorCodes.IED_ERR_INVALID_DEVICE_IDENTIFIER;
        }
        DateTime deadline = DateTime.UtcNow.AddSeconds(timeout);
        bool waiting = false;
        string file;
        while ((file = NextFile(reader)) == null) {
            if (reader.Cancelled) {
                return -(int)ErrorCodes.IED_ERR_CANCEL_ACQUISITION;
            }
            if (DateTime.UtcNow >= deadline) {
                return -(int)ErrorCodes.IED_ERR_TIMEOUT;
            }
            if (!waiting) {
                reader.Owner.FireFingerEvent((int)FingerEventStatus.NO_FINGER_DETECTED);
                waiting = true;
            }
            Thread.Sleep(20);
        }
        if (reader.Cancelled) {
            return -(int)ErrorCodes.IED_ERR_CANCEL_ACQUISITION;
        }
        reader.Consumed++;
        capture = Read(file);
        reader.Owner.FireFingerEvent((int)FingerEventStatus.FINGER_DETECTED);
        reader.Owner.FireQualityEvent(capture.Quality);
        reader.Owner.FireImageEvent(capture.Pixels, capture.Width, capture.Height, Resolution);
        reader.Owner.FireFingerEvent((int)FingerEventStatus.FINGER_OK);
        reader.Owner.FireFingerEvent((int)FingerEventStatus.REMOVE_FINGER);
        return 0;
    }

    private static string NextFile(Reader reader) {
        string root = Environment.GetEnvironmentVariable("BRINOTIA_READERS");
        string folder = string.IsNullOrEmpty(root) ? null : Path.Combine(root, reader.Name);
        if (folder == null || !Directory.Exists(folder)) {
            return null;
        }
        string[] files = Directory.GetFiles(folder)
            .Where(f => f.EndsWith(".png", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".bmp", StringComparison.OrdinalIgnoreCase))
            .OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal).ToArray();
        return reader.Consumed < files.Length ? files[reader.Consumed] : null;
    }

    // Reads an image as 8-bit grey, one byte a pixel, row after row.
    private static Capture Read(string file) {
        Capture capture = new Capture();
        using (Bitmap bitmap = new Bitmap(file)) {
            capture.Width = bitmap.Width;
            capture.Height = bitmap.Height;
            capture.Pixels = new byte[capture.Width * capture.Height];
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, capture.Width, capture.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            int[] row = new int[capture.Width];
            for (int y = 0; y < capture.Height; y++) {
                Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, capture.Width);
                for (int x = 0; x < capture.Width; x++) {
                    int argb = row[x];
                    capture.Pixels[y * capture.Width + x] = (byte)((((argb >> 16) & 0xff) * 299 + ((argb >> 8) & 0xff) * 587 + (argb & 0xff) * 114) / 1000);
                }
            }
            bitmap.UnlockBits(data);
        }
        double mean = capture.Pixels.Average(p => (double)p);
        double deviation = Math.Sqrt(capture.Pixels.Average(p => (p - mean) * (p - mean)));
        capture.Quality = (byte)Math.Min(100, (int)Math.Round(deviation * 2));
        capture.Features = new byte[Grid * Grid];
        for (int cy = 0; cy < Grid; cy++) {
            for (int cx = 0; cx < Grid; cx++) {
                int x0 = cx * capture.Width / Grid, x1 = Math.Max(x0 + 1, (cx + 1) * capture.Width / Grid);
                int y0 = cy * capture.Height / Grid, y1 = Math.Max(y0 + 1, (cy + 1) * capture.Height / Grid);
                long sum = 0;
                int n = 0;
                for (int y = y0; y < y1 && y < capture.Height; y++) {
                    for (int x = x0; x < x1 && x < capture.Width; x++) {
                        sum += capture.Pixels[y * capture.Width + x];
                        n++;
                    }
                }
                capture.Features[cy * Grid + cx] = (byte)(n == 0 ? 0 : sum / n);
            }
        }
        return capture;
    }

    // A template: 'R', 'T', the format it was coded in, the quality, then the grid of the image.
    private static byte[] Code(Capture capture, int templateFormat) {
        byte[] template = new byte[HeaderSize + capture.Features.Length];
        template[0] = (byte)'R';
        template[1] = (byte)'T';
        template[2] = (byte)templateFormat;
        template[3] = capture.Quality;
        Array.Copy(capture.Features, 0, template, HeaderSize, capture.Features.Length);
        return template;
    }

    private static int Check(byte[] template, int templateFormat) {
        if (template == null) {
            return -(int)ErrorCodes.IED_ERR_NULL_PARAMETER;
        }
        if (template.Length != HeaderSize + Grid * Grid || template[0] != 'R' || template[1] != 'T' || template[2] != templateFormat) {
            return -(int)ErrorCodes.IED_ERR_INVALID_TEMPLATE;
        }
        return 0;
    }

    private static byte[] Features(byte[] template) {
        byte[] features = new byte[Grid * Grid];
        Array.Copy(template, HeaderSize, features, 0, features.Length);
        return features;
    }

    // The correlation of two grids, 0 to 100: 100 for the same image, near 0 for unrelated ones.
    private static int Score(byte[] a, byte[] b) {
        double meanA = a.Average(v => (double)v), meanB = b.Average(v => (double)v);
        double ab = 0, aa = 0, bb = 0;
        for (int i = 0; i < a.Length; i++) {
            ab += (a[i] - meanA) * (b[i] - meanB);
            aa += (a[i] - meanA) * (a[i] - meanA);
            bb += (b[i] - meanB) * (b[i] - meanB);
        }
        if (aa == 0 || bb == 0) {
            return 0;
        }
        return (int)Math.Round(Math.Max(0, ab / Math.Sqrt(aa * bb)) * 100);
    }
}
