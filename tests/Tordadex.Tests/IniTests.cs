/*
 * Tests the INI handler on Shift_JIS text. They cover last-wins duplicate keys, {var:...} and
 * {func:...} expansion, raw access, saving with normalized comments, guards against sharing value
 * or section objects between sections, and read errors that name the line. Both scenarios run
 * through EntryDomain.Run in a separate domain.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Tordadex.IniHandler;
using Xunit;

namespace Tordadex.Tests
{
    public class IniTests
    {
        [Fact]
        public void IniFileLoadsExpandsSetsAndSaves()
        {
            EntryDomain.Run(LoadSetSaveScenario);
        }

        public static void LoadSetSaveScenario()
        {
            var sjis = Encoding.GetEncoding("Shift_JIS");
            var path = Path.Combine(Path.GetTempPath(), "tdx-settings.ini");
            // The sample holds '#' and ';' comments, a blank line, a duplicate "name" key, a path
            // variable, a reference to another value, a reference to a missing key and a value
            // containing '='.
            File.WriteAllText(path, "# 先頭\n\n[Main]\nname = 再生機\nexpr={var:Ini_Path}\nref={func:Ini_RefValue,Main,name}!\nlost={func:Ini_RefValue,Main,none}\neq=a=b\nname=last\n; sub\n[Sub]\nkey=1\n", sjis);
            var ini = new IniFile(path);
            Assert.Equal("last", ini.GetValue("Main", "name"));
            // {var:Ini_Path} expands to the loaded file's path; passing true returns the raw text
            // instead.
            Assert.Equal(path, ini.GetValue("Main", "expr"));
            Assert.Equal("{var:Ini_Path}", ini.GetValue("Main", "expr", true));
            // The reference resolves to the final "name" value, "last", and the trailing "!" is
            // kept.
            Assert.Equal("last!", ini.GetValue("Main", "ref"));
            Assert.Throws<TordadexArgumentException>(() => ini.GetValue("Main", "lost"));
            Assert.Equal("a=b", ini.GetValue("Main", "eq"));
            // TryGetValue returns false and hands back the given default when the key is missing.
            Assert.False(ini.TryGetValue("Main", "none", out string missing, "dflt"));
            Assert.Equal("dflt", missing);
            Assert.Throws<TordadexKeyNotFoundException>(() => ini.GetValue("Nope", "k"));

            ini.SetValue("New", "k", "{var:Ini_Path}");
            var saved = Path.Combine(Path.GetTempPath(), "tdx-saved.ini");
            ini.Save(saved);
            // The saved text keeps only the last "name", placed where it last appeared. The ';'
            // comment is written with '#' after a blank line, and a blank line separates each
            // section.
            Assert.Equal("# 先頭\n\n[Main]\nexpr={var:Ini_Path}\nref={func:Ini_RefValue,Main,name}!\nlost={func:Ini_RefValue,Main,none}\neq=a=b\nname=last\n\n# sub\n[Sub]\nkey=1\n\n[New]\nk={var:Ini_Path}\n",
                File.ReadAllText(saved, sjis));
            // Reloading the saved copy expands the variable to the new file's path.
            Assert.Equal(saved, new IniFile(saved).GetValue("New", "k"));
            // The comment-sign list cannot be changed after loading.
            Assert.Throws<System.InvalidOperationException>(() => ini.CommentOutSigns.Add("--"));

            // Assigning a value or section object that belongs elsewhere throws, and the target
            // keeps its old content.
            Assert.Throws<TordadexArgumentException>(() => ini.Sections["Main"].Values["eq"] = ini.Sections["New"].Values["k"]);
            Assert.Equal("a=b", ini.GetValue("Main", "eq"));
            Assert.Throws<TordadexArgumentException>(() => ini.Sections["Sub"] = ini.Sections["New"]);
            Assert.Equal("1", ini.GetValue("Sub", "key"));
            Assert.Equal(path, ini.GetValue("New", "k"));
        }

        [Fact]
        public void IniFileReportsBadLinesAndHonoursCustomCommentSigns()
        {
            EntryDomain.Run(ReadErrorScenario);
        }

        public static void ReadErrorScenario()
        {
            var sjis = Encoding.GetEncoding("Shift_JIS");
            Stream Text(string s) => new MemoryStream(sjis.GetBytes(s));
            // Both an unclosed section header and a line without '=' are reported with line number
            // 2 in the message.
            Assert.Contains(" 2 ", Assert.Throws<TordadexIniHandlerReadException>(() => new IniFile(Text("[A]\n[Bad\n"))).Message);
            Assert.Contains(" 2 ", Assert.Throws<TordadexIniHandlerReadException>(() => new IniFile(Text("[A]\nnovalue\n"))).Message);
            // A key placed before any section header is still found when an unknown section name
            // is given.
            Assert.Equal("v", new IniFile(Text("k=v\n")).GetValue("unknown", "k"));
            // Custom comment signs replace the defaults, so "#k" becomes a key. The "--note" line
            // before [A] becomes that section's PreComments, without the sign.
            var custom = new IniFile(Text("--note\n[A]\n#k=v\n"), sjis, new List<string> { "--" });
            Assert.Equal("v", custom.GetValue("A", "#k"));
            Assert.Equal(new[] { "note" }, custom.Sections["A"].PreComments);
        }
    }
}
