/*
 * Tests the text-processing helpers. EscapeSequenceProcessor turns backslash sequences into
 * characters, and EscapeSequenceCollection keeps its entries ordered by symbol. FunctionProcessor
 * expands {var:…}, {env:…} and {func:…} placeholders and then applies escape sequences. The tests
 * also cover the exception type each kind of bad input raises.
 */
using System;
using System.IO;
using Tordadex.AssemblyInformationUtility;
using Tordadex.Text;
using Tordadex.Text.Scripting;
using Xunit;

namespace Tordadex.Tests
{
    public class TextTests
    {
        [Fact]
        public void EscapeSequenceProcessorReplacesSequences()
        {
            var p = new EscapeSequenceProcessor();
            // Input "a\tb\nc\\d" (read as raw text) becomes a tab, a newline and one backslash.
            Assert.Equal("a\tb\nc\\d", p.DoProcessingSequences("a\\tb\\nc\\\\d"));
            Assert.Equal("a\0b", p.DoProcessingSequences("a\\0b"));
            // The escaped backslash is consumed first, and the output is not scanned again. The
            // result is therefore the two characters backslash and n, not a newline.
            Assert.Equal("\\n", p.DoProcessingSequences("\\\\n"));
            // When the second argument is true, surrounding spaces and one pair of enclosing
            // quotes are removed before processing.
            Assert.Equal("x\ty", p.DoProcessingSequences("  \"x\\ty\"  ", true));
            // With quote handling on, quotes that do not enclose the whole string are rejected.
            Assert.Throws<TordadexArgumentException>(() => p.DoProcessingSequences("a\"b\"", true));
            // A raw line break in the input is rejected.
            Assert.Throws<TordadexArgumentException>(() => p.DoProcessingSequences("a\nb"));
            // New sequences can be added through the indexer, and they take effect on the next
            // call.
            p.EscapeSequences["q"] = "?";
            Assert.Equal("?!", p.DoProcessingSequences("\\q!"));
        }

        [Fact]
        public void EscapeSequenceCollectionKeepsOneEntryPerSymbol()
        {
            var c = EscapeSequenceCollection.GetDefaultEscapeSequences();
            Assert.Equal("\t", c["t"]);
            Assert.Throws<TordadexArgumentException>(() => c.Add("t", "x"));
            // Setting an existing symbol replaces its value and moves the entry to the end. The
            // next two lines check the new order.
            c["t"] = "TAB";
            Assert.Equal("TAB", c["t"]);
            Assert.Equal("t", c[c.Count - 1].Symbol);
            // After the move, t follows the other default symbols.
            Assert.Equal(new[] { "\\", "r", "n", "v", "0", "t" }, c.Keys);
            Assert.True(c.Remove("t"));
            // Lookup of a removed symbol throws the Tordadex exception, not the BCL one.
            Assert.Throws<TordadexKeyNotFoundException>(() => c["t"]);
        }

        [Fact]
        public void FunctionProcessorExpandsVariablesEnvironmentAndFunctions()
        {
            var p = new FunctionProcessor();
            p.Variables["x"] = "Bob";
            Environment.SetEnvironmentVariable("TDX_FP", "env");
            // Placeholders are expanded first and escapes are applied afterwards, so the trailing
            // \t becomes a tab.
            Assert.Equal("Hi Bob! env\t", p.DoProcessing("Hi {var:x}! {env:TDX_FP}\\t"));
            Assert.Equal(DateTime.Now.Year.ToString(), p.DoProcessing("{func:DateTime,yyyy}"));
            // Spaces around the variable name are trimmed. Backslash-brace pairs are not in the
            // escape table, so they pass through unchanged with the backslash kept.
            Assert.Equal("Bob a\\{b\\} c", p.DoProcessing("{var: x } a\\{b\\} c"));
            Assert.Equal("a\\{bBob", p.DoProcessing("a\\{b{var:x}"));
            Assert.Throws<TordadexArgumentException>(() => p.DoProcessing("{unknown:x}"));
            Assert.Throws<TordadexArgumentException>(() => p.DoProcessing("a\nb"));
            // A missing variable surfaces as the BCL KeyNotFoundException, whereas an unknown
            // function name raises TordadexKeyNotFoundException.
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => p.DoProcessing("{var:missing}"));
        }

        [Fact]
        public void FunctionProcessorJoinsQuotedArgumentsAndReportsFunctionErrors()
        {
            var p = new FunctionProcessor();
            string[] seen = null;
            p.Functions.Add(new ScriptingFunction("Echo", (sender, e) => { seen = e.Arguments; e.Result.Value = e.Arguments.Length.ToString(); }));
            // Arguments are split on commas outside quotes and trimmed, but quotes are kept. Here
            // the call receives two arguments, so Echo returns "2".
            Assert.Equal("2", p.DoProcessing("{func:Echo, \"a, b\" , c}"));
            Assert.Equal(new[] { "\"a, b\"", "c" }, seen);
            Assert.Throws<TordadexArgumentException>(() => p.DoProcessing("{func:Echo,\"open}"));
            // Function names must be unique within the collection.
            Assert.Throws<TordadexArgumentException>(() => p.Functions.Add(new ScriptingFunction("Echo", (s, e) => { })));
            Assert.Throws<TordadexKeyNotFoundException>(() => p.DoProcessing("{func:Nope}"));

            var file = Path.Combine(Path.GetTempPath(), "tdx-lines.txt");
            File.WriteAllLines(file, new[] { "zero", "one" });
            // GetLine takes a zero-based index: index 1 of {zero, one} returns "one".
            Assert.Equal("one", p.DoProcessing("{func:GetLine," + file + ",1}"));
            // An index past the end is reported as an outer TordadexArgumentException that wraps
            // an inner one of the same type.
            Assert.IsType<TordadexArgumentException>(Assert.Throws<TordadexArgumentException>(() => p.DoProcessing("{func:GetLine," + file + ",5}")).InnerException);
            Assert.Throws<TordadexArgumentException>(() => p.DoProcessing("{func:GetLine,/no/such/file,0}"));
        }

        [Fact]
        public void ModulePathNamesTheProgram()
        {
            // The assertion lives in a public static method so that it can be passed to
            // EntryDomain.Run as a delegate.
            EntryDomain.Run(ModulePathScenario);
        }

        public static void ModulePathScenario()
        {
            // ModulePath is expected to return the same value as EntryAssemblyInformation.Path.
            Assert.Equal(EntryAssemblyInformation.Path, new FunctionProcessor().DoProcessing("{func:ModulePath}"));
        }
    }
}
