/*
 * Tests the startup language choice and the formatting of sizes, times, release days and lines
 * with optional parts. Tests run one at a time because they change the shared Text.En flag, the
 * thread's UI culture and a registry value.
 */
using System;
using System.Globalization;
using System.Threading;
using Launcher;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TextTests
{
    /// <summary>
    /// Sets the saved Lang value and the UI culture, runs Text.Init and returns whether it chose
    /// English. The finally block restores the culture and the earlier registry value, deleting it
    /// if none existed.
    /// </summary>
    static bool InitWith(string saved, string ui)
    {
        CultureInfo was = Thread.CurrentThread.CurrentUICulture;
        using (RegistryKey k = Registry.CurrentUser.CreateSubKey(@"Software\Selrilix"))
        {
            object before = k.GetValue("Lang");
            try
            {
                k.SetValue("Lang", saved);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(ui);
                Text.Init();
                return Text.En;
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = was;
                if (before == null) k.DeleteValue("Lang"); else k.SetValue("Lang", before);
            }
        }
    }

    [Fact]
    public void SavedChoiceWinsOverWindowsLanguage()
    {
        // A saved ru or en wins over the UI culture. Any other saved value falls back to the UI
        // language, so de with ru-RU gives Russian and de with de-DE gives English.
        Assert.True(InitWith("en", "ru-RU"));
        Assert.False(InitWith("ru", "en-US"));
        Assert.False(InitWith("de", "ru-RU"));
        Assert.True(InitWith("de", "de-DE"));
    }

    [Fact]
    public void Size()
    {
        Text.En = true;
        Assert.Equal("999 B", Text.Size(999));
        // Units change at 1000 bytes but divide by 1024. For example, 1000 gives 1.0 KB and 1536
        // gives 1.5 KB, while 150000 / 1024 ≈ 146.5 shows as 146 with no decimal.
        Assert.Equal("1.0 KB", Text.Size(1000));
        Assert.Equal("1.5 KB", Text.Size(1536));
        Assert.Equal("146 KB", Text.Size(150000));
        // 2 << 40 bytes stays in GB as 2048, with no larger unit.
        Assert.Equal("2048 GB", Text.Size(2L << 40));
        Text.En = false;
        // Russian uses a decimal comma and its own unit name.
        Assert.Equal("1,5 КБ", Text.Size(1536));
    }

    [Fact]
    public void Time()
    {
        Text.En = true;
        Assert.Equal("<1 min", Text.Time(0));
        // 61 seconds shows as 2 min, so minutes round up; 3700 s is about 61.7 min, giving 1 h 2
        // min.
        Assert.Equal("2 min", Text.Time(61));
        Assert.Equal("1 h 2 min", Text.Time(3700));
    }

    [Fact]
    public void ReleaseDay()
    {
        Text.En = true;
        Assert.Equal("March 5, 2026", Text.ReleaseDay("2026-03-05"));
        Assert.Equal("", Text.ReleaseDay(""));
        // A date with a time part, like an empty string, gives an empty text.
        Assert.Equal("", Text.ReleaseDay("2026-03-05T10:00"));
        Text.En = false;
        Assert.Equal("5 марта 2026", Text.ReleaseDay("2026-03-05"));
    }

    [Fact]
    public void OptionalParts()
    {
        Text.En = true;
        Assert.Equal("Update 1.2 available", Text.UpdateAvailable("1.2", 0));
        Assert.Equal("Update 1.2 available · 1.5 KB", Text.UpdateAvailable("1.2", 1536));
        Assert.Equal("1.5 KB left", Text.Left(1536, 1));
        // At speed 2, 1536 bytes take 768 s, which is 12.8 min, shown as ~13 min; at speed 1 the
        // time part is left out.
        Assert.Equal("1.5 KB left, ~13 min", Text.Left(1536, 2));
        var at = new DateTime(2026, 1, 1, 9, 7, 0);
        Assert.Equal("Logs sent · 5.0 MB, 3 files · 09:07", Text.LogsSentAt(5L << 20, 3, at));
        // 13212057 bytes is about 12.6 MiB, shown as 13 MB with no decimal, while 5 << 20 is
        // exactly 5 MiB, shown as 5.0 MB.
        Assert.Equal("Logs sent · 13 MB, 3 files · 09:07", Text.LogsSentAt(13212057, 3, at));
    }
}
