using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

public class ConfigTests
{
#if DEBUG
    const string Configuration = "Debug";
#else
    const string Configuration = "Release";
#endif

    [Fact]
    public void Built_config_holds_every_key_that_the_settings_window_writes()
    {
        var root = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(root.FullName, "src", "WpfApp5.csproj")))
            root = root.Parent!;
        string src = Path.Combine(root.FullName, "src");

        // The name that MainWindow, Window1 and main_class check for, beside the built exe.
        var config = XDocument.Load(Path.Combine(src, "bin", Configuration, "net48", "panda単ZIP.exe.config"));
        var settings = config.Root!.Element("appSettings")!.Elements("add")
            .ToDictionary(e => (string)e.Attribute("key")!, e => (string)e.Attribute("value")!);

        var written = Regex.Matches(File.ReadAllText(Path.Combine(src, "Window1.xaml.cs")), @"section\.Settings\[""([^""]+)""\]")
            .Select(m => m.Groups[1].Value).ToList();
        Assert.Equal(9, written.Count);
        Assert.All(written, key => Assert.Contains(key, settings.Keys));

        Assert.All(new[] { "圧縮率", "暗号化アルゴリズム", "スレッド数" }, key => int.Parse(settings[key]));
    }
}
