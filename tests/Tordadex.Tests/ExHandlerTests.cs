/*
 * Checks both ends of the crash report. The first test frames a report as the crash path does, an
 * 8-byte little-endian length followed by the report bytes, and checks that the reporter's
 * ReadReport restores every field. The second test starts the test program under mono with the
 * argument "crash", which EntryDomain.Main hands to ExceptionHandler.RunHandler. It then searches
 * /proc for the reporter process, checks that it stays running, and kills it. The /proc search
 * ties the second test to Linux.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Text;
using Tordadex.ExElements;
using Tordadex.IO;
using Xunit;

namespace Tordadex.Tests
{
    public class ExHandlerTests
    {
        [Fact]
        public void ExHandlerReadsTheReportAsRunHandlerFramesIt()
        {
            Exception thrown;
            try { throw new TordadexArgumentException("bad argument"); }
            catch (Exception ex) { thrown = ex; }
            // The arguments are a null title, the program path, a message, debug mode on and a
            // restart parameter, each checked after reading.
            var report = new ExceptionInformation(thrown, null, "Program.exe", "while loading", true, "/debug").GetBytes();
            var pipe = new MemoryStream();
            var writer = new BinaryWriter(pipe);
            // The length prefix is the report size as a UInt64, 8 bytes in little-endian order.
            writer.Write(new BinaryConverter(BinaryConverterByteOrder.LittleEndian, Encoding.UTF8).GetBytes((ulong)report.Length));
            writer.Write(report);
            pipe.Position = 0;

            var read = ExHandler.Program.ReadReport(pipe);
            Assert.Null(read.SoftwareTitle);
            Assert.Equal("Program.exe", read.AssemblyPath);
            Assert.Equal("while loading", read.Message);
            Assert.True(read.EnableDebugMode);
            Assert.Equal("/debug", read.RestartParameter);
            Assert.IsType<TordadexArgumentException>(read.Exception);
            Assert.Equal("bad argument", read.Exception.Message);
            // The stack trace travels with the exception, so it still names this test method.
            Assert.Contains("ExHandlerReadsTheReportAsRunHandlerFramesIt", read.Exception.StackTrace);
        }
    
        [Fact]
        public void AnUnhandledCrashStartsTheReporterWithTheReport()
        {
            // UseShellExecute must be false for standard output to be redirected.
            var program = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tordadex.Tests.exe") + "\" crash")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            // The reporter inherits this output, so it is read as it comes rather than to its end.
            var output = new System.Text.StringBuilder();
            program.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            program.BeginOutputReadLine();
            Assert.True(program.WaitForExit(20000));
            Assert.Equal(0, program.ExitCode);

            // The reporter, started with the argument "Tordadex", has read the report and shows it.
            int reporter = 0;
            // Polls at most 50 times with a 100 ms sleep in the loop step, about 5 seconds in all.
            for (int i = 0; i < 50 && reporter == 0; i++, Thread.Sleep(100))
            {
                // /proc cmdline separates arguments with NUL, so the match requires the reporter
                // executable followed by the argument "Tordadex". A process that exits between
                // listing and reading throws IOException and is skipped.
                reporter = Directory.GetDirectories("/proc").Select(d => Path.GetFileName(d)).Where(d => d.All(char.IsDigit))
                    .Where(d => { try { return File.ReadAllText("/proc/" + d + "/cmdline").Contains("Tordadex.ExHandler.exe\0Tordadex"); } catch (IOException) { return false; } })
                    .Select(int.Parse).FirstOrDefault();
            }
            Assert.NotEqual(0, reporter);
            // Waits 2 seconds and then checks that the reporter is still running, showing that it
            // stays open with the report rather than exiting.
            Thread.Sleep(2000);
            var process = Process.GetProcessById(reporter);
            Assert.False(process.HasExited);
            process.Kill();
            // The output handler appends on another thread, so reads take the same lock.
            lock (output)
            {
                Assert.Contains("InvalidOperationException", output.ToString());
                Assert.Contains("ExceptionHandlerを起動します。", output.ToString());
            }
        }
    }
}
