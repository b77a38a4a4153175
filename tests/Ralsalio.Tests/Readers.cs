using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

// A temporary folder of simulated readers, named by BRINOTIA_READERS while it lives.
public sealed class Readers : IDisposable
{
    public readonly string Root = Path.Combine(Path.GetTempPath(), "readers-" + Guid.NewGuid().ToString("N"));

    public Readers()
    {
        Directory.CreateDirectory(Root);
        Environment.SetEnvironmentVariable("BRINOTIA_READERS", Root);
    }

    // Places fingers on a reader: 'A' and 'B' are two different fingers, 'a' is A faint, 's' is A
    // shifted by 8 pixels, '-' is flat.
    public Readers Reader(string name, string fingers)
    {
        string folder = Path.Combine(Root, name);
        Directory.CreateDirectory(folder);
        for (int i = 0; i < fingers.Length; i++)
            Draw(fingers[i], Path.Combine(folder, "finger" + i + ".png"));
        return this;
    }

    private static void Draw(char finger, string path)
    {
        using (var bitmap = new Bitmap(128, 160, PixelFormat.Format32bppArgb))
        {
            for (int y = 0; y < bitmap.Height; y++)
                for (int x = 0; x < bitmap.Width; x++)
                {
                    double wave = finger == 'B'
                        ? Math.Sin((x + 2 * y) * 2 * Math.PI / 48)
                        : Math.Sin(Math.Sqrt(Square(x - (finger == 's' ? 58 : 50)) + Square(y - 70)) * 2 * Math.PI / 40);
                    double amplitude = finger == '-' ? 0 : finger == 'a' ? 20 : 120;
                    int grey = (int)(128 + amplitude * wave);
                    bitmap.SetPixel(x, y, Color.FromArgb(grey, grey, grey));
                }
            bitmap.Save(path, ImageFormat.Png);
        }
    }

    private static double Square(double value)
    {
        return value * value;
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("BRINOTIA_READERS", null);
        Directory.Delete(Root, true);
    }
}
