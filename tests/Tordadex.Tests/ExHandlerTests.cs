using System;
using System.IO;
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
            var report = new ExceptionInformation(thrown, null, "Program.exe", "while loading", true, "/debug").GetBytes();
            var pipe = new MemoryStream();
            var writer = new BinaryWriter(pipe);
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
            Assert.Contains("ExHandlerReadsTheReportAsRunHandlerFramesIt", read.Exception.StackTrace);
        }
    }
}
