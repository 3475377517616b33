/*
 * Loads the embedded resources once into static fields: two fonts, the logo strip, the robot
 * sprite sheet with its text table, and the icon. Load must run before the images, Kinds or
 * AppIcon are read. Ui falls back to system fonts until LoadFonts has set the families. Images are
 * redrawn into premultiplied 32-bit bitmaps, which Gray can recolour in place.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Launcher
{
    internal sealed class RobotKind
    {
        public int Y, W, H, N, Ox;
        public float Stride, Back, Front;
    }

    internal static class Art
    {
        public static Bitmap Logo;
        public static int LogoFrames;
        public static Bitmap Robots;
        public static readonly List<RobotKind> Kinds = new List<RobotKind>();
        public static Icon AppIcon;
        public const int LogoW = 155, LogoH = 23, LogoFps = 25;
        static readonly PrivateFontCollection fonts = new PrivateFontCollection();
        static FontFamily regular, semiBold;

        [DllImport("gdi32.dll")]
        static extern IntPtr AddFontMemResourceEx(IntPtr data, uint size, IntPtr reserved,
            out uint count);

        /// <summary>
        /// Each font is registered twice from one unmanaged copy, with the GDI+ collection that Ui
        /// uses and with GDI through AddFontMemResourceEx. The block is not freed here, so it stays
        /// valid while either registration reads it.
        /// </summary>
        static void LoadFonts()
        {
            foreach (string name in new[] { "Inter-Regular.ttf", "Inter-SemiBold.ttf" })
            {
                using (Stream s = Res(name))
                using (MemoryStream ms = new MemoryStream())
                {
                    s.CopyTo(ms);
                    byte[] data = ms.ToArray();
                    IntPtr p = Marshal.AllocCoTaskMem(data.Length);
                    Marshal.Copy(data, 0, p, data.Length);
                    fonts.AddMemoryFont(p, data.Length);
                    uint n;
                    AddFontMemResourceEx(p, (uint)data.Length, IntPtr.Zero, out n);
                }
            }
            // Families are matched by exact name. A name that doesn't match leaves its field null,
            // and Ui then uses Segoe UI.
            foreach (FontFamily f in fonts.Families)
                if (f.Name == "Inter") regular = f;
                else if (f.Name == "Inter SemiBold") semiBold = f;
        }

        /// <summary>The requested weight if we shipped it, otherwise one the system has.</summary>
        public static Font Ui(float px, bool bold = false, FontStyle style = FontStyle.Regular)
        {
            FontFamily f = bold ? semiBold : regular;
            return f != null ? new Font(f, px, style, GraphicsUnit.Pixel)
                : new Font(bold ? "Segoe UI Semibold" : "Segoe UI", px, style, GraphicsUnit.Pixel);
        }

        static Stream Res(string name)
        {
            return Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
        }

        /// <summary>
        /// Copies the decoded image into a new premultiplied bitmap and disposes the original, so
        /// the result no longer depends on the stream the caller closes.
        /// </summary>
        static Bitmap Fast(Stream s)
        {
            using (Bitmap src = new Bitmap(s))
            {
                Bitmap b = new Bitmap(src.Width, src.Height, PixelFormat.Format32bppPArgb);
                using (Graphics g = Graphics.FromImage(b))
                    g.DrawImage(src, 0, 0, src.Width, src.Height);
                return b;
            }
        }

        static void Gray(Bitmap b)
        {
            Rectangle r = new Rectangle(0, 0, b.Width, b.Height);
            var d = b.LockBits(r, ImageLockMode.ReadWrite, PixelFormat.Format32bppPArgb);
            byte[] px = new byte[d.Stride * b.Height];
            Marshal.Copy(d.Scan0, px, 0, px.Length);
            // Bytes run blue, green, red, alpha. At 32 bits per pixel rows carry no padding, so
            // stepping by four covers every pixel.
            for (int i = 0; i < px.Length; i += 4)
            {
                // The weights sum to 256 and the shift binds after the additions, giving a
                // weighted average in 0..255.
                int lum = px[i] * 29 + px[i + 1] * 150 + px[i + 2] * 77 >> 8;
                // Doubling brightens, and the alpha cap keeps a premultiplied channel within its
                // alpha. Example: B=G=R=100 with A=255 gives 200, but with A=150 it gives 150.
                lum = Math.Min(px[i + 3], lum * 2);
                px[i] = px[i + 1] = px[i + 2] = (byte)lum;
            }
            Marshal.Copy(px, 0, d.Scan0, px.Length);
            b.UnlockBits(d);
        }

        public static void Load()
        {
            LoadFonts();
            using (Stream s = Res("logo.png")) Logo = Fast(s);
            // A strip 230 pixels tall holds 230 / 23 = 10 frames. Max keeps one frame when the
            // image is shorter than LogoH.
            LogoFrames = Math.Max(1, Logo.Height / LogoH);
            using (Stream s = Res("robots.png")) Robots = Fast(s);
            using (Stream s = Res("robots.txt"))
            using (StreamReader r = new StreamReader(s))
            {
                string line;
                while ((line = r.ReadLine()) != null)
                {
                    if (line.StartsWith("#") || line.Trim().Length == 0) continue;
                    // Fields are split on single spaces and columns 0 and 6 are not read. A line
                    // with fewer than ten fields throws, and invariant parsing keeps the decimal
                    // point a dot.
                    string[] f = line.Split(' ');
                    var inv = CultureInfo.InvariantCulture;
                    Kinds.Add(new RobotKind
                    {
                        Y = int.Parse(f[1]), W = int.Parse(f[2]), H = int.Parse(f[3]),
                        N = int.Parse(f[4]), Ox = int.Parse(f[5]),
                        Stride = float.Parse(f[7], inv), Back = float.Parse(f[8], inv),
                        Front = float.Parse(f[9], inv),
                    });
                }
            }
            using (Stream s = Res("icon.ico")) AppIcon = new Icon(s);
        }
    }
}
