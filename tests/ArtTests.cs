using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using Launcher;
using Xunit;

public class ArtTests
{
    static ArtTests() { Art.Load(); }

    [Fact]
    public void LoadFillsLogoRobotsIconAndFont()
    {
        Assert.Equal(Art.Logo.Height / Art.LogoH, Art.LogoFrames);
        string[][] rows;
        using (var r = new StreamReader(typeof(Art).Assembly.GetManifestResourceStream("robots.txt")))
            rows = r.ReadToEnd().Split('\n').Where(l => l.Trim().Length > 0 && !l.StartsWith("#"))
                .Select(l => l.Split(' ')).ToArray();
        Assert.Equal(rows.Length, Art.Kinds.Count);
        for (int i = 0; i < rows.Length; i++)
        {
            RobotKind k = Art.Kinds[i];
            Assert.Equal(string.Join(" ", rows[i].Skip(1).Take(5)), string.Join(" ", k.Y, k.W, k.H, k.N, k.Ox));
            Assert.Equal(rows[i].Skip(7).Select(v => float.Parse(v, CultureInfo.InvariantCulture)),
                new[] { k.Stride, k.Back, k.Front });
        }
        Assert.NotNull(Art.AppIcon);
        using (Font f = Art.Ui(12)) Assert.Equal("Inter", f.FontFamily.Name);
    }
}
