/*
 * Tests the core Tordadex library: metadata files, argument parsing, version strings,
 * event-raising lists, debug console output, binary conversion, streams, path and variable
 * helpers, text widths and system information. Several tests swap the global DebugConsole writers
 * for one StringWriter through Capture, so they share that static state and cannot run side by
 * side. Tests that need an entry assembly pass a static scenario method to EntryDomain.Run, which
 * runs it in a fresh AppDomain with this assembly as the program. File-based tests write into one
 * shared temp subfolder and overwrite the same names on each run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Tordadex.AssemblyInformationUtility;
using Tordadex.Collections;
using Tordadex.Http;
using Tordadex.IO;
using Tordadex.SystemInformation;
using Xunit;

namespace Tordadex.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// Creates the shared folder on each call; CreateDirectory does nothing if it already
        /// exists. Files left by an earlier run are simply overwritten.
        /// </summary>
        static string Temp(string name)
        {
            var dir = Path.Combine(Path.GetTempPath(), "tordadex-tests");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        [Fact]
        public void ApplicationMetaDataSavesAndLoadsBack()
        {
            var path = Temp("meta.apm");
            // The copy is saved with DebugMode set to true so the assertion below can show what
            // the saved file keeps.
            new ApplicationMetaData("Player", "https://support.example/", "%mod_dir%\\log.txt") { DebugMode = true }.Save(path);
            var loaded = new ApplicationMetaData(path);
            Assert.Equal("Player", loaded.SoftwareName);
            Assert.Equal("https://support.example/", loaded.SoftwareSupportUrl);
            Assert.Equal("%mod_dir%\\log.txt", loaded.OutputPath);
            Assert.Equal(path, loaded.MetaFilePath);
            // The loaded copy reports false, so DebugMode does not survive a save and load.
            Assert.False(loaded.DebugMode);
            // Only an instance read from a file knows its path; one built from values has a null
            // MetaFilePath.
            Assert.Null(new ApplicationMetaData("a", "b", "c").MetaFilePath);
        }

        [Fact]
        public void ApplicationMetaDataRejectsAForeignFile()
        {
            var path = Temp("foreign.apm");
            // Writes four strings in the length-prefixed block layout, but with a leading value
            // the loader must reject. The failure surfaces as a TordadexIOException wrapping a
            // second one.
            File.WriteAllBytes(path, new BinaryConverter().GetBytesWithUInt16LengthAndUInt32ValueLengthInfo(new[] { "other", "a", "b", "c" }));
            var ex = Assert.Throws<TordadexIOException>(() => new ApplicationMetaData(path));
            Assert.IsType<TordadexIOException>(ex.InnerException);
        }

        [Fact]
        public void ArgumentServiceNamesAndNumbersArguments()
        {
            // "/name:value" and "-name" become named entries, and "-debug" gets an empty value.
            // Bare values are keyed untitled_00, untitled_01 in order. The repeated "/n" keeps its
            // last value, so the result holds 5 keys: path, debug, untitled_00, untitled_01 and n.
            var args = ArgumentService.Convert(new[] { "/path:C:\\x", "-debug", "first", "/n:1", "second", "/n:2" });
            Assert.Equal("C:\\x", args["path"]);
            Assert.Equal("", args["debug"]);
            Assert.Equal("first", args["untitled_00"]);
            Assert.Equal("second", args["untitled_01"]);
            Assert.Equal("2", args["n"]);
            Assert.Equal(5, args.Count);
        }

        [Fact]
        public void VersionStringParsesTheLastToken()
        {
            var v = new VersionString("App v1.2.3");
            Assert.Equal(new[] { 1, 2, 3, 0 }, new[] { v.Major, v.Minor, v.Build, v.Revision });
            Assert.Equal("4.0.0.0", new VersionString("4").ToString());
            Assert.Equal("0.0.0.0", new VersionString("").ToString());
            Assert.Contains("x", Assert.Throws<VersionStringException>(() => new VersionString("1.x")).Message);
            Assert.Throws<VersionStringException>(() => new VersionString("1.2.3.q"));
            Assert.Equal("0.0.0.0 (Disabled)", VersionString.CreateNeutralVersion().ToStringWithNeutralInfo(" (Disabled)"));
            Assert.Equal("1.0.0.0", new VersionString("1").ToStringWithNeutralInfo(" (Disabled)"));
        }

        [Fact]
        public void AssemblyInformationGivesTheProgramsVersions()
        {
            // EntryAssemblyInformation needs an entry assembly, which the test host lacks, so the
            // checks run in a separate domain.
            EntryDomain.Run(AssemblyInformationScenario);
        }

        public static void AssemblyInformationScenario()
        {
            Assert.Equal("Tordadex", LibraryInformation.Name);
            // Inside that domain the test assembly is the program, so its file and simple names
            // are the entry names.
            Assert.Equal("Tordadex.Tests.exe", EntryAssemblyInformation.FullName);
            Assert.Equal("Tordadex.Tests", EntryAssemblyInformation.Name);
            Assert.Equal(Path.GetDirectoryName(typeof(CoreTests).Assembly.Location), EntryAssemblyInformation.Dir);
            // Both the program's version and the library's version are expected to be neutral.
            Assert.True(EntryAssemblyInformation.GetVersion().IsNeutral);
            // The current runtime version is compared through VersionString formatting so that
            // both sides print four parts.
            Assert.Equal(new VersionString(Environment.Version).ToString(), EntryAssemblyInformation.GetCurrentRuntimeVersion().ToString());
            Assert.Equal(4, EntryAssemblyInformation.GetTargetRuntimeVersion().Major);
            Assert.True(LibraryInformation.GetVersion().IsNeutral);
        }

        [Fact]
        public void EventDefinedListReportsAddsAndRemoves()
        {
            var list = new EventDefinedList<string>();
            var log = new List<string>();
            // Each handler logs a sign, the item and the index carried by the event args.
            list.ItemAdded += (s, e) => log.Add("+" + e.Item + e.Index);
            list.ItemRemoved += (s, e) => log.Add("-" + e.Item + e.Index);
            list.AddRange(new[] { "a", "b", "c", "d" });
            list.Remove("b");
            list.RemoveRange(1, 2);
            list.Clear();
            // Trace: AddRange raises adds at 0 to 3; Remove("b") reports index 1; RemoveRange(1,
            // 2) removes c and then d, both at index 1; Clear reports the remaining a at 0.
            Assert.Equal("+a0 +b1 +c2 +d3 -b1 -c1 -d1 -a0", string.Join(" ", log));
            list.Add("x");
            // Removing an absent item raises nothing and leaves the list as it was.
            list.Remove("missing");
            Assert.Equal(new[] { "x" }, list);
        }

        [Fact]
        public void NativeExtendableListGrowsInsertsAndRemoves()
        {
            // Starts with capacity 1, so the second Add must grow the storage. Insert(1, 2) shifts
            // 3 up to index 2.
            var list = new NativeExtendableList<int>(1);
            list.Add(1);
            list.Add(3);
            list.Insert(1, 2);
            Assert.Equal(new[] { 1, 2, 3 }, list.ToArray());
            // Remove returns whether the item was found, and IndexOf reflects the shift after
            // removal.
            Assert.True(list.Remove(2));
            Assert.False(list.Remove(9));
            Assert.Equal(1, list.IndexOf(3));
            Assert.Equal(new[] { 1, 3 }, list.ToList());
            list.Clear();
            Assert.Empty(list);
            // A capacity of 0 is accepted. Null items are stored, and both IndexOf and Contains
            // match them.
            var names = new NativeExtendableList<string>(0);
            names.Add(null);
            names.Add("s");
            Assert.Equal(1, names.IndexOf("s"));
            Assert.True(names.Contains(null));
        }

        [Fact]
        public void NativeEventDefinedListRaisesOnInsertAndClear()
        {
            var list = new NativeEventDefinedExtendList<string>();
            var log = new List<string>();
            list.ItemAdded += (s, e) => log.Add("+" + e.Item + e.Index);
            // The removed handler also logs the sender's Count at the moment the event is raised.
            list.ItemRemoved += (s, e) => log.Add("-" + e.Item + e.Index + ":" + s.Count);
            list.AddRange(new[] { "a", "c" });
            list.Insert(1, "b");
            list.RemoveAt(0);
            list.Clear();
            // Trace: after AddRange and Insert the list is a,b,c. RemoveAt(0) reports a at 0 with
            // Count already 2. Clear empties the list before raising, so b and c are reported at
            // their former indices 0 and 1 with Count 0.
            Assert.Equal("+a0 +c1 +b1 -a0:2 -b0:0 -c1:0", string.Join(" ", log));
            log.Clear();
            list.Add("z");
            // With this flag off, Clear removes items silently, so the log keeps only the add of
            // z.
            list.RaiseRemovedEventWithClear = false;
            list.Clear();
            Assert.Equal("+z0", string.Join(" ", log));
        }

        /// <summary>
        /// Replaces every DebugConsole writer with one fresh StringWriter. This is global state,
        /// which is why test parallelization is turned off for the assembly.
        /// </summary>
        static StringWriter Capture()
        {
            var writer = new StringWriter();
            DebugConsole.OutputWriters.Clear();
            DebugConsole.OutputWriters.Add(writer);
            return writer;
        }

        [Fact]
        public void DebugConsolePushesWithAndWithoutHeader()
        {
            var w = Capture();
            DebugConsole.Push("hello");
            // Each line starts with an "HH:mm:ss | " header and ends with CRLF.
            Assert.Matches(@"^\d\d:\d\d:\d\d \| hello\r\n$", w.ToString());
            w.GetStringBuilder().Clear();
            // The function name goes between the time and the text. Each line of a multi-line
            // message gets its own header.
            DebugConsole.Push("ABC", "line1\nline2");
            Assert.Matches(@"^\d\d:\d\d:\d\d \| ABC \| line1\r\n\d\d:\d\d:\d\d \| ABC \| line2\r\n$", w.ToString());
            w.GetStringBuilder().Clear();
            // Without a header, empty lines are dropped: "plain\n\nnext" yields two lines.
            DebugConsole.PushWithOutHeader("plain\n\nnext");
            Assert.Equal("plain\r\nnext\r\n", w.ToString());
            // Function names in full-width characters are rejected.
            Assert.Throws<DebugConsoleFunctionNameException>(() => DebugConsole.Push("ＡＢＣ", "x"));
        }

        [Fact]
        public void DebugConsoleWrapsLongLinesWithoutAStrayCarriageReturn()
        {
            var w = Capture();
            // 78 characters fit on one line. 80 characters wrap after 78, and the remaining "bb"
            // gets its own line with a single CRLF.
            DebugConsole.PushWithOutHeader(new string('a', 78));
            Assert.Equal(new string('a', 78) + "\r\n", w.ToString());
            w.GetStringBuilder().Clear();
            DebugConsole.PushWithOutHeader(new string('b', 80));
            Assert.Equal(new string('b', 78) + "\r\nbb\r\n", w.ToString());
        }

        [Fact]
        public void DebugConsoleCentersAndAlignsRight()
        {
            var w = Capture();
            DebugConsole.PushCenter("mi");
            // Substring(11) skips the 8-character time and " | ". The centered body is 66
            // characters wide: 31 dashes, " mi " (4 characters) and 31 dashes.
            var line = w.ToString().Substring(11).TrimEnd('\r', '\n');
            Assert.Equal(new string('-', 31) + " mi " + new string('-', 31), line);
            w.GetStringBuilder().Clear();
            DebugConsole.PushCenter("ODD");
            // With an odd remainder the extra dash goes to the right: 30 + 5 + 31 = 66.
            Assert.Equal(new string('-', 30) + " ODD " + new string('-', 31) + "\r\n", w.ToString().Substring(11));
            w.GetStringBuilder().Clear();
            DebugConsole.PushCenter("FNC", "Title");
            // "FNC | " uses 6 of the 66 columns, leaving 26 + 7 + 27 = 60 for the centered title.
            Assert.Equal("FNC | " + new string('-', 26) + " Title " + new string('-', 27) + "\r\n", w.ToString().Substring(11));
            w.GetStringBuilder().Clear();
            DebugConsole.PushRight("end", '.');
            line = w.ToString().Substring(11).TrimEnd('\r', '\n');
            // Right alignment fills with the given character: 62 dots plus " end" make 66.
            Assert.Equal(new string('.', 62) + " end", line);
            // A full-width fill character throws, and so does centered text too long for the line.
            Assert.Throws<DebugConsoleException>(() => DebugConsole.PushRight("x", 'あ'));
            Assert.Throws<DebugConsoleException>(() => DebugConsole.PushCenter(new string('x', 80)));
        }

        [Fact]
        public void DebugConsoleHelperForwardsItsOutStream()
        {
            var w = Capture();
            // The helper carries the function name "TST" into each line. Text written to its Out
            // writer is pushed as a line of its own.
            var helper = new DebugConsoleHelper("TST");
            helper.Out.Write("from stream");
            // With arguments the text is formatted. Without arguments "{braces}" is printed as it
            // stands, not treated as a format string.
            helper.WriteLine("{0}+{1}", 1, 2);
            helper.WriteLine("{braces}");
            Assert.Matches(@"^\d\d:\d\d:\d\d \| TST \| from stream\r\n\d\d:\d\d:\d\d \| TST \| 1\+2\r\n\d\d:\d\d:\d\d \| TST \| \{braces\}\r\n$", w.ToString());
            // The setter applies the same full-width check as Push.
            Assert.Throws<DebugConsoleFunctionNameException>(() => helper.FunctionName = "ＴＳＴ");
            w.GetStringBuilder().Clear();
            // A helper without a function name still writes centered lines.
            new DebugConsoleHelper().WriteCenter("mid");
            Assert.Contains(" mid ", w.ToString());
        }

        [Fact]
        public void InitializeSetsUpUntilTheBannerRefusesThisSystem()
        {
            EntryDomain.Run(InitializeScenario);
        }

        public static void InitializeScenario()
        {
            // The metadata file is placed in the program's directory so that it can be loaded from
            // there below.
            var path = Path.Combine(EntryAssemblyInformation.Dir, "scenario.apm");
            new ApplicationMetaData("Player", "https://support.example/", "out.log").Save(path);
            var writer = new StringWriter();
            Assert.True(File.Exists(TordadexUtility.ExceptionHandlerAssembly));
            // Initialize throws, yet the assertions below show that the title, support address and
            // output writer are already applied when it does.
            Assert.Throws<TordadexNotImplementedException>(() => TordadexUtility.Initialize("Title", "https://x.example/", new TextWriter[] { writer }));
            Assert.Equal("Title", TordadexUtility.SoftwareTitle);
            Assert.Equal("https://x.example/", TordadexUtility.SoftwareSupportUrl);
            Assert.Contains(writer, DebugConsole.OutputWriters);
            // The metadata overload records the file's path and takes the title from the file.
            Assert.Throws<TordadexNotImplementedException>(() => TordadexUtility.Initialize(new ApplicationMetaData(path)));
            Assert.Equal(path, TordadexUtility.ApplicationMetaFilePath);
            Assert.Equal("Player", TordadexUtility.SoftwareTitle);
        }

        [Fact]
        public void UndeadlockerRunsUntilStopped()
        {
            var w = Capture();
            // Both Start calls go through the captured console, so the repeated Start and the Stop
            // leave messages in the text.
            DebugTools.Undeadlocker.ConsoleHelper = new DebugConsoleHelper();
            DebugTools.Undeadlocker.Distance = 1;
            DebugTools.Undeadlocker.Alert = true;
            DebugTools.Undeadlocker.Start();
            // A second Start while running only logs a message.
            DebugTools.Undeadlocker.Start();
            // With Distance 1 and Alert on, the 2.5-second sleep is expected to let at least one
            // DoEvents pass be logged.
            Thread.Sleep(2500);
            DebugTools.Undeadlocker.Stop();
            // A Start after Stop is accepted again and is stopped at once, leaving no loop
            // running.
            DebugTools.Undeadlocker.Start();
            DebugTools.Undeadlocker.Stop();
            var text = w.ToString();
            Assert.Contains("UndeadLockerはすでに開始されています。", text);
            Assert.Contains("DoEventsが実行されました。", text);
            Assert.Contains("UndeadLockerを停止します。", text);
        }

        [Fact]
        public void ExMathAndArrayServices()
        {
            // Pow has int and ulong forms; an exponent of 0 gives 1. 10^10 exceeds the int range,
            // so it needs the ulong form.
            Assert.Equal(1024, ExMath.Pow(2, 10));
            Assert.Equal(1, ExMath.Pow(5, 0));
            Assert.Equal(10000000000UL, ExMath.Pow(10UL, 10UL));
            // Each item is converted with its ToString, so true becomes "True". The extension form
            // works on typed arrays too.
            Assert.Equal(new[] { "1", "a", "True" }, ArrayServices.ToStringArray(new object[] { 1, "a", true }));
            Assert.Equal(new[] { "3", "4" }, new[] { 3, 4 }.ToStringArray());
        }

        [Fact]
        public void QueryStringDictionaryDecodesValues()
        {
            // Values are percent-decoded with the given encoding: "x%20y" becomes "x y", and three
            // escaped bytes decode to one character. A key without '=' maps to null. Only the
            // first '=' splits, so "d=e=f" gives "e=f".
            var q = new QueryStringDictionary(Encoding.UTF8, "a=1&b=x%20y%E3%81%82&flag&d=e=f");
            Assert.Equal("1", q["a"]);
            Assert.Equal("x yあ", q["b"]);
            Assert.True(q.ContainsKey("flag"));
            Assert.Null(q["flag"]);
            Assert.Equal("e=f", q["d"]);
            // Adding a pair whose key already exists overwrites the earlier value.
            q.Add("a=2");
            Assert.Equal("2", q["a"]);
        }

        [Fact]
        public void BinaryConverterConvertsNumbersAndStrings()
        {
            // The byte order and encoding are fixed here, so the expected byte arrays below are
            // exact.
            var le = new BinaryConverter(BinaryConverterByteOrder.LittleEndian, Encoding.UTF8);
            var be = new BinaryConverter(BinaryConverterByteOrder.BigEndian, Encoding.UTF8);
            Assert.Equal(new byte[] { 1, 0, 0, 0 }, le.GetBytes(1));
            Assert.Equal(new byte[] { 0, 0, 0, 1 }, be.GetBytes(1));
            Assert.Equal(new byte[] { 0, 2 }, be.GetBytes((ushort)2));
            Assert.Equal(-5, be.ToInt32(be.GetBytes(-5)));
            Assert.Equal(ulong.MaxValue - 1, le.ToUInt64(le.GetBytes(ulong.MaxValue - 1)));
            Assert.Equal((short)-2, le.ToInt16(le.GetBytes((short)-2)));
            // The UInt16 prefix counts bytes, not characters: "é" is 2 UTF-8 bytes, so the prefix
            // is 2,0 in little-endian order.
            Assert.Equal(new byte[] { 2, 0, 0xC3, 0xA9 }, le.GetBytesWithUInt16LengthInfo("é"));
            // Bytes after the counted string (0x41) are ignored when reading.
            Assert.Equal("é", le.GetStringWithUInt16LengthInfo(le.GetBytesWithUInt16LengthInfo("é").Concat(new byte[] { 0x41 }).ToArray()));
            // Arrays round-trip in both byte orders, including an empty string and multi-byte
            // characters.
            var block = le.GetBytesWithUInt16LengthAndUInt32ValueLengthInfo(new[] { "a", "", "日本" });
            Assert.Equal(new[] { "a", "", "日本" }, le.GetArrayWithUInt16LengthAndUInt32ValueLengthInfo(block));
            block = be.GetBytesWithUInt16LengthAndUInt32ValueLengthInfo(new[] { "alpha", "", "日本" });
            Assert.Equal(new[] { "alpha", "", "日本" }, be.GetArrayWithUInt16LengthAndUInt32ValueLengthInfo(block));
        }

        [Fact]
        public void BinaryConverterStringArraysChecksTheirStructure()
        {
            var c = new BinaryConverter();
            var bytes = c.ConvertStringArrayToBytes(new[] { "ab" });
            // One two-letter string takes 16 bytes, and an empty array takes 5.
            Assert.Equal(16, bytes.Length);
            Assert.Equal(new[] { "ab" }, c.ConvertBytesToStringArray(bytes));
            Assert.Equal(5, c.ConvertStringArrayToBytes(new string[0]).Length);
            // Each corrupted copy changes one byte the reader checks: the count at offset 0, a
            // length at 4, a separator at 12 and the final byte. Every case must raise
            // TordadexIOException.
            var badCount = (byte[])bytes.Clone();
            badCount[0] = 2;
            Assert.Throws<TordadexIOException>(() => c.ConvertBytesToStringArray(badCount));
            var badSeparator = (byte[])bytes.Clone();
            badSeparator[12] = 1;
            Assert.Throws<TordadexIOException>(() => c.ConvertBytesToStringArray(badSeparator));
            var badLength = (byte[])bytes.Clone();
            badLength[4] = 9;
            Assert.Throws<TordadexIOException>(() => c.ConvertBytesToStringArray(badLength));
            var badEnd = (byte[])bytes.Clone();
            badEnd[15] = 7;
            Assert.Throws<TordadexIOException>(() => c.ConvertBytesToStringArray(badEnd));
        }

        [Fact]
        public void BinaryConverterWritesArraysAndDictionariesToStreamsAndFiles()
        {
            var c = new BinaryConverter(BinaryConverterByteOrder.BigEndian, Encoding.UTF8);
            var path = Temp("array.bin");
            // The file form writes and reads a whole array by path.
            c.WriteArray(new[] { "x", "yz" }, path);
            Assert.Equal(new[] { "x", "yz" }, c.ReadArray(path));

            var dict = new Dictionary<string, string> { { "k1", "v1" }, { "k2", "" } };
            var ms = new MemoryStream();
            // A dictionary and an array are written one after the other to one stream. Reading
            // them back in the same order shows that each read consumes exactly its own block.
            c.WriteDictionary(dict, ms);
            c.WriteArray(new[] { "after" }, ms);
            ms.Position = 0;
            var back = new Dictionary<string, string>();
            c.ReadDictionary(back, ms);
            Assert.Equal(dict, back);
            Assert.Equal(new[] { "after" }, c.ReadArray(ms));

            // A reader with the other byte order cannot read the big-endian file and throws.
            var other = new BinaryConverter(BinaryConverterByteOrder.LittleEndian, Encoding.UTF8);
            Assert.Throws<TordadexIOException>(() => other.ReadArray(path));
            var truncated = File.ReadAllBytes(path);
            // Cutting 3 bytes from the end makes the read fail rather than return a partial array.
            Array.Resize(ref truncated, truncated.Length - 3);
            Assert.Throws<TordadexIOException>(() => c.ReadArray(new MemoryStream(truncated)));
            // Writing to a non-writable stream is reported as an argument error.
            Assert.Throws<TordadexArgumentException>(() => c.WriteArray(new[] { "a" }, new MemoryStream(new byte[4], false)));
        }

        [Fact]
        public void EventDefinedStreamLetsHandlersSeeAndReplaceBlocks()
        {
            var inner = new MemoryStream();
            var s = new EventDefinedStream(inner);
            var log = new List<string>();
            // BeforeWrite replaces the buffer, offset and count, so the inner stream receives
            // 9,8,7 instead of the caller's byte.
            s.BeforeWrite += (sender, e) => { e.Buffer = new byte[] { 9, 8, 7 }; e.Offset = 0; e.Count = 3; };
            s.AfterWrite += (sender, e) => log.Add("wrote " + e.Count);
            s.AfterRead += (sender, e) => log.Add("read " + e.Count);
            s.Write(new byte[] { 1 }, 0, 1);
            Assert.Equal(new byte[] { 9, 8, 7 }, inner.ToArray());
            s.Position = 0;
            var buf = new byte[8];
            Assert.Equal(3, s.Read(buf, 0, 8));
            // AfterWrite sees the replaced count of 3. AfterRead reports the requested count of 8,
            // while Read returns the 3 bytes actually read.
            Assert.Equal("wrote 3,read 8", string.Join(",", log));
            // Closing the wrapper closes the inner stream too.
            s.Close();
            Assert.False(inner.CanRead);
        }

        [Fact]
        public void StringEventStreamRaisesTheTextOfEachWrite()
        {
            // The returned writer's BaseStream is a StringEventStream. Each Flush delivers the
            // decoded text of that write through Wrote, so multi-byte text arrives whole.
            var writer = StringEventStream.CreateStreamWriter(new UTF8Encoding(false));
            var texts = new List<string>();
            ((StringEventStream)writer.BaseStream).Wrote += (sender, e) => texts.Add(e.Text);
            writer.Write("日本語");
            writer.Flush();
            writer.Write("next");
            writer.Flush();
            Assert.Equal(new[] { "日本語", "next" }, texts);
            // The stream can only be written; Read throws TordadexNotImplementedException.
            Assert.Throws<TordadexNotImplementedException>(() => writer.BaseStream.Read(new byte[1], 0, 1));
        }

        [Fact]
        public void IOUtilityPathsAndMimeTypes()
        {
            // An unknown extension falls back to application/octet-stream, and the source property
            // records that the default was used.
            Assert.Equal("application/octet-stream", IOUtility.GetMimeTypeByExtension(".nosuchextension"));
            Assert.Equal(GetMimeTypeByExtensionSource.DefaultValue, IOUtility.LastGetMimeTypeByExtensionSourceInformation);
            // The relative path uses backslashes even for slash-separated input, and keeps spaces
            // and '%' unescaped.
            Assert.Equal("b\\c d%.txt", IOUtility.GetRelativePath("/tmp/a", "/tmp/a/b/c d%.txt"));
            // ".." is resolved against the base directory, and an absolute second argument is
            // returned unchanged.
            Assert.Equal("/tmp/b", IOUtility.GetFullPath("/tmp/a", "../b"));
            Assert.Equal("/etc/x", IOUtility.GetFullPath("/tmp/a", "/etc/x"));
            // The relative name is resolved against the directory of the given file.
            Assert.Equal("/tmp/a/x", IOUtility.GetFullPathFromFile("/tmp/a/f.txt", "x"));
        }

        [Fact]
        public void IOUtilityReplacesProgramVariables()
        {
            EntryDomain.Run(ReplaceVariablesScenario);
        }

        public static void ReplaceVariablesScenario()
        {
            // mod_name is also set as an environment variable, but the expected result uses the
            // program's name, so the library's own variable wins.
            Environment.SetEnvironmentVariable("mod_name", "env-value");
            Environment.SetEnvironmentVariable("TDX_TEST", "T");
            // With false, plain environment variables such as %TDX_TEST% stay in the text; with
            // true they are expanded.
            Assert.Equal(EntryAssemblyInformation.Dir + "/Tordadex.Tests-%TDX_TEST%", IOUtility.ReplaceTordadexSystemVariables("%mod_dir%/%mod_name%-%TDX_TEST%", false));
            Assert.Equal("Tordadex.Tests.exe T", IOUtility.ReplaceTordadexSystemVariables("%mod_filename% %TDX_TEST%", true));
            Assert.Equal(typeof(TordadexUtility).Assembly.Location, IOUtility.ReplaceTordadexSystemVariables("%lib_path%", false));
            // ReplacedOutputPath expands the variables in the stored output path.
            Assert.Equal(Path.Combine(EntryAssemblyInformation.Dir, "log.txt"), new ApplicationMetaData("a", "b", "%mod_dir%/log.txt").ReplacedOutputPath);
        }

        [Fact]
        public void StreamCopierCopiesEveryJobWithProgress()
        {
            // The source holds 3000 numbered bytes and the second job 1000 zero bytes, 4000 in
            // all.
            var a = new MemoryStream(Enumerable.Range(0, 3000).Select(i => (byte)i).ToArray());
            var b = new MemoryStream(new byte[1000]);
            var da = new MemoryStream();
            var db = new MemoryStream();
            var jobs = new CopyStreamJobDictionary();
            jobs.Add(a, da);
            jobs.Add(b, db);
            var copier = new StreamCopier(jobs);
            var reports = new List<string>();
            copier.Progress += (s, e) => reports.Add(e.SumCopiedLength + "/" + e.SumLength + " " + e.JobCount + ":" + e.JobCopiedLength + "/" + e.JobLength);
            // The position is moved to 100, yet the destination ends up equal to the whole source,
            // so the copy covers all 3000 bytes.
            a.Position = 100;
            copier.Copy();
            // Progress comes in 2048-byte blocks: 2048 and then 3000 for the first job, then 1000
            // in one block for the second. JobCount reads 0 and then 1.
            Assert.Equal(new[] { "2048/4000 0:2048/3000", "3000/4000 0:3000/3000", "4000/4000 1:1000/1000" }, reports);
            Assert.Equal(a.ToArray(), da.ToArray());
            Assert.Equal(1000, db.Length);
            // Disposing through the copier also closes the destination streams.
            copier.AllStreamsDispose();
            Assert.False(da.CanWrite);
            // Adding a job whose destination cannot be written throws at once.
            Assert.Throws<TordadexIOException>(() => jobs.Add(new MemoryStream(), new MemoryStream(new byte[1], false)));
        }

        [Fact]
        public void StreamCopierWrapsCopyErrors()
        {
            // The 4-byte destination cannot expand, so copying 10 bytes fails. The underlying
            // NotSupportedException is kept as the inner exception.
            var copier = new StreamCopier(new MemoryStream(new byte[10]), new MemoryStream(new byte[4]));
            var ex = Assert.Throws<TordadexIOException>(() => copier.Copy());
            Assert.IsType<NotSupportedException>(ex.InnerException);
        }

        [Fact]
        public void StringAndCharWidths()
        {
            // Half-width katakana count as half width. GetByteCharCount counts full-width
            // characters as 2: "abあ" gives 1 + 1 + 2 = 4.
            Assert.True(StringService.IsHalfWidth("abc"));
            Assert.False("abあ".IsHalfWidth());
            Assert.True("あい".IsFullWidth());
            Assert.False(StringService.IsFullWidth("aい"));
            Assert.Equal(4, "abあ".GetByteCharCount());
            Assert.True(CharService.IsHalfWidth('ｱ'));
            Assert.True('漢'.IsFullWidth());
        }

        [Fact]
        public void SystemInformationNamesSystemsAndRefusesMemoryOutsideWindows()
        {
            var size = ComputerInformationService.GetDisplaySize();
            Assert.True(size.Width > 0 && size.Height > 0);
            // Names are chosen from the platform plus major and minor version: NT 10.0 is Windows
            // 10, NT 6.1 is Windows 7 and Win32Windows 4.10 is Windows 98.
            Assert.Equal("Windows 10", OperationSystemInformationService.GetSystemName(new OperatingSystem(PlatformID.Win32NT, new Version(10, 0))));
            Assert.Equal("Windows 7", OperationSystemInformationService.GetSystemName(new OperatingSystem(PlatformID.Win32NT, new Version(6, 1))));
            Assert.Equal("Windows 98", OperationSystemInformationService.GetSystemName(new OperatingSystem(PlatformID.Win32Windows, new Version(4, 10))));
            // An unmapped version, or a non-Windows platform, gives "Unknown".
            Assert.Equal("Unknown", OperationSystemInformationService.GetSystemName(new OperatingSystem(PlatformID.Win32NT, new Version(6, 9))));
            Assert.Equal("Unknown", OperationSystemInformationService.GetSystemName(new OperatingSystem(PlatformID.Unix, new Version(6, 1))));
            // Memory information is not available here and throws TordadexNotImplementedException.
            Assert.Throws<TordadexNotImplementedException>(() => ComputerInformationService.GetMemoryInformation());
        }
    }
}
