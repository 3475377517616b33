/*
 * Tests art loading and the main window. Load must fill the logo frame count, the icon and the UI
 * font, plus one robot kind per data row of the embedded robots.txt, in row order. The window must
 * open, render, show its game title and choose its text lines by phase and flags.
 */
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using Launcher;
using Xunit;

public class WindowTests
{
    // Art.Load adds to Art.Kinds, so it runs once for the class.
    static WindowTests() { Art.Load(); }

    [Fact]
    public void LoadFillsLogoRobotsIconAndFont()
    {
        // The logo is a vertical strip, so its frame count is the image height divided by one
        // frame's height.
        Assert.Equal(Art.Logo.Height / Art.LogoH, Art.LogoFrames);
        string[][] rows;
        using (var r = new StreamReader(typeof(Art).Assembly.GetManifestResourceStream("robots.txt")))
            rows = r.ReadToEnd().Split('\n').Where(l => l.Trim().Length > 0 && !l.StartsWith("#"))
                .Select(l => l.Split(' ')).ToArray();
        Assert.Equal(rows.Length, Art.Kinds.Count);
        for (int i = 0; i < rows.Length; i++)
        {
            RobotKind k = Art.Kinds[i];
            // Fields 1 to 5 of a row must match Y, W, H, N and Ox of its kind; field 0 is not
            // checked.
            Assert.Equal(string.Join(" ", rows[i].Skip(1).Take(5)), string.Join(" ", k.Y, k.W, k.H, k.N, k.Ox));
            // From field 7 on, a row holds Stride, Back and Front, parsed with the invariant
            // culture so a dot is the decimal sign.
            Assert.Equal(rows[i].Skip(7).Select(v => float.Parse(v, CultureInfo.InvariantCulture)),
                new[] { k.Stride, k.Back, k.Front });
        }
        Assert.NotNull(Art.AppIcon);
        using (Font f = Art.Ui(12)) Assert.Equal("Inter", f.FontFamily.Name);
    }

    [Fact]
    public void WindowOpensAndDrawsTheDownloadLine()
    {
        Text.En = false;
        using (var f = new MainForm(new Snapshot { Phase = Phase.Starting }))
        {
            f.Show();
            Assert.True(f.Visible);
            Assert.Equal(Stamp.Game, f.Text);
            // Done 250 of Total 1000 gives 250 * 100 / 1000 = 25 percent in the first line.
            f.Take(new Snapshot { Phase = Phase.Loading, Target = "1.4", Done = 250, Total = 1000 });
            Assert.Equal(Text.Downloading("1.4", 25), f.Lines()[0]);
            Assert.Equal(Text.LauncherVersion(Stamp.Version), f.Lines().Last());
            // Rendering into a bitmap runs the form's painting of logo, robots and lines off
            // screen.
            using (var b = new Bitmap(f.Width, f.Height)) f.DrawToBitmap(b, new Rectangle(Point.Empty, f.Size));
        }
    }

    [Fact]
    public void LinesFollowThePhaseAndItsFlags()
    {
        Text.En = true;
        // With all three flags set the disk error wins over the network wait and the pause, and
        // Total 0 gives 0 percent.
        using (var f = new MainForm(new Snapshot { Phase = Phase.Loading, DiskError = true, WaitingNet = true, Paused = true }))
        {
            Assert.Equal(Text.DiskError(0), f.Lines()[0]);
            f.Take(new Snapshot { Phase = Phase.Loading, WaitingNet = true, Paused = true, Done = 1, Total = 3 });
            // 1 * 100 / 3 is 33 in integer arithmetic.
            Assert.Equal(Text.NoNet(33), f.Lines()[0]);
            f.Take(new Snapshot { Phase = Phase.Loading, Paused = true });
            Assert.Equal(Text.Paused(0), f.Lines()[0]);
            f.Take(new Snapshot { Phase = Phase.NoGame, Offline = true, Sending = 1, SentNote = "note" });
            // After the phase line come the log-sending line and then the sent note.
            Assert.Equal(new[] { Text.NoNetRetry, Text.SendingLogs, "note" }, f.Lines().Take(3));
            f.Take(new Snapshot { Phase = Phase.Ready, Installed = "1.3", Offer = "1.4" });
            // An offer with size 0 gives the update line with no size part.
            Assert.Equal(new[] { Text.Version("1.3"), Text.UpdateAvailable("1.4", 0) }, f.Lines().Take(2));
        }
    }
}
