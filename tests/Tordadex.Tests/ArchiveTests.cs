/*
 * Tests the StreamArchive library by round-tripping: each test builds an archive with ArchiveMaker
 * in its own fresh temporary folder, then opens it with ArchiveReader to check headers, item
 * metadata, item streams and full extraction. It also checks what the reader refuses: existing
 * files, missing folders, names that climb out of the target folder and damaged leading bytes. The
 * last two tests cover ContentPath, the item-information classes and the file-type and attribute
 * conversion utilities, with no archive file.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using Tordadex.StreamArchive;
using Xunit;

namespace Tordadex.Tests
{
    public class ArchiveTests
    {
        /// <summary>
        /// Deletes any folder left by an earlier run, so each test starts from an empty directory
        /// under the temp path.
        /// </summary>
        static string Dir(string name)
        {
            var dir = Path.Combine(Path.GetTempPath(), "tdx-archive", name);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            return dir;
        }

        static string Make(string dir, params IStoringItemInformation[] items)
        {
            var path = Path.Combine(dir, "test.arc");
            // Title, Author and one extra header are set so the reader test can check that they
            // come back.
            var maker = new ArchiveMaker(path) { Title = "タイトル", Author = "me" };
            maker.AdditionalHeaders.Add("extra");
            maker.ItemList.AddRange(items);
            maker.Save();
            return path;
        }

        [Fact]
        public void ArchiveMakerSavesAndArchiveReaderReadsBack()
        {
            var dir = Dir("roundtrip");
            var file = Path.Combine(dir, "note.txt");
            File.WriteAllText(file, "file contents");
            var source = new MemoryStream(Encoding.UTF8.GetBytes("0123456789"));
            // The window from two seconds before to one second after the save bounds the creation
            // time recorded in the archive.
            var before = DateTime.Now.AddSeconds(-2);
            // The stream item takes offset 2 and length 5 of 0123456789, so its stored content is
            // 23456; the file item takes its name and type from note.txt.
            var path = Make(dir, new StoringStreamItem("part.bin", FileTypes.Unknown, ItemFileAttributes.ReadOnly, source, 2, 5), new StoringFileInformation(file));

            using (var reader = new ArchiveReader(path))
            {
                // SoftwareId and EngineId are never set on the maker, and the reader reports
                // GENERAL and TordadexLibrary for them.
                Assert.Equal(new[] { "タイトル", "me", "GENERAL", "TordadexLibrary" }, new[] { reader.Title, reader.Author, reader.SoftwareId, reader.EngineId });
                // The added header appears at index 5, after the five header entries written
                // before it.
                Assert.Equal("extra", reader.Headers[5]);
                Assert.InRange(reader.CreatedDateTime, before, DateTime.Now.AddSeconds(1));
                Assert.Equal(2, reader.Items.Count);
                var part = (ArchiveItem)reader.Items.GetItem("part.bin");
                Assert.Equal(ItemFileAttributes.ReadOnly, part.Attributes);
                // An item's full path is the archive path, a hash sign and the item name, the same
                // form that ContentPath parses.
                Assert.Equal(path + "#part.bin", part.ContentFullPath);
                var note = reader.Items.GetItem("note.txt");
                Assert.Equal(FileTypesUtility.GetFileTypeWithExtension(".txt"), note.FileType);
                Assert.Equal("23456", new StreamReader(part.GetStream()).ReadToEnd());
                var noteStream = note.GetStream();
                // Seeking 5 bytes into "file contents" skips "file" and its space, leaving
                // "contents".
                noteStream.Seek(5, SeekOrigin.Begin);
                Assert.Equal("contents", new StreamReader(noteStream).ReadToEnd());
                // Reading part a second time gives the same text, so each GetStream starts at the
                // item's own beginning, whatever was read before.
                Assert.Equal("23456", new StreamReader(part.GetStream()).ReadToEnd());
            }
        }

        [Fact]
        public void ArchiveReaderExtractsEverythingIntoAFolder()
        {
            var dir = Dir("extract");
            // b.txt holds 5000 zero bytes, so extraction is checked on a larger item as well as a
            // three-byte one.
            var path = Make(dir, new StoringStreamItem("a.txt", new MemoryStream(Encoding.UTF8.GetBytes("AAA"))), new StoringStreamItem("b.txt", new MemoryStream(new byte[5000])));
            var outDir = Path.Combine(dir, "out");
            Directory.CreateDirectory(outDir);
            using (var reader = new ArchiveReader(path))
            {
                var copier = reader.GetStreamCopierForAllExtract(outDir, false);
                // Copy writes the items and AllDestStreamsDispose closes the written files; the
                // file reads below come after both.
                copier.Copy();
                copier.AllDestStreamsDispose();
                Assert.Equal("AAA", File.ReadAllText(Path.Combine(outDir, "a.txt")));
                Assert.Equal(5000, new FileInfo(Path.Combine(outDir, "b.txt")).Length);
                File.Delete(Path.Combine(outDir, "a.txt"));
                // With false, the b.txt still present makes the call throw, and a.txt is not
                // recreated, so the check happens before any file is written.
                Assert.Throws<StreamArchiveIOException>(() => reader.GetStreamCopierForAllExtract(outDir, false));
                Assert.False(File.Exists(Path.Combine(outDir, "a.txt")));
                // With true, a target folder that does not exist gives a directory-not-found
                // error.
                Assert.Throws<StreamArchiveDirectoryNotFoundException>(() => reader.GetStreamCopierForAllExtract(Path.Combine(dir, "none"), true));
            }
            var cwd = Environment.CurrentDirectory;
            // A relative target is resolved against the current directory, which is restored in
            // finally so later tests see the usual one.
            Environment.CurrentDirectory = dir;
            try
            {
                Directory.CreateDirectory("rel");
                using (var reader = new ArchiveReader(path))
                {
                    var copier = reader.GetStreamCopierForAllExtract("rel", false);
                    copier.Copy();
                    copier.AllDestStreamsDispose();
                }
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
            Assert.Equal("AAA", File.ReadAllText(Path.Combine(dir, "rel", "a.txt")));
        }

        [Fact]
        public void ArchiveReaderRefusesNamesThatLeaveTheFolder()
        {
            var dir = Dir("escape");
            // The item name climbs one level out of whatever folder it is extracted into.
            var path = Make(dir, new StoringStreamItem("../evil.txt", new MemoryStream(new byte[1])));
            var outDir = Path.Combine(dir, "out");
            Directory.CreateDirectory(outDir);
            using (var reader = new ArchiveReader(path))
            {
                // The name is refused even with true, and nothing is written next to the out
                // folder.
                Assert.Throws<StreamArchiveIOException>(() => reader.GetStreamCopierForAllExtract(outDir, true));
            }
            Assert.False(File.Exists(Path.Combine(dir, "evil.txt")));
        }

        [Fact]
        public void ArchiveReaderChecksTheMagicCode()
        {
            var dir = Dir("magic");
            var path = Path.Combine(dir, "bad.arc");
            File.WriteAllBytes(path, Encoding.ASCII.GetBytes("NotAStreamArchive and more bytes"));
            // Leading bytes that are not the archive's magic code make the constructor refuse the
            // file.
            Assert.Throws<StreamArchiveUnSupportedException>(() => new ArchiveReader(path));
            var good = Make(dir);
            var bytes = File.ReadAllBytes(good);
            // Flipping one bit at offset 17 of an otherwise valid empty archive is also refused as
            // unsupported.
            bytes[17] ^= 1;
            var badVersion = Path.Combine(dir, "version.arc");
            File.WriteAllBytes(badVersion, bytes);
            Assert.Throws<StreamArchiveUnSupportedException>(() => new ArchiveReader(badVersion));
        }

        [Fact]
        public void ContentPathAndItemInformation()
        {
            // A hash sign splits the file path from the item name.
            var cp = new ContentPath("/data/a.arc#item.txt");
            Assert.Equal("/data/a.arc", cp.FilePath);
            Assert.Equal("item.txt", cp.ItemFileName);
            Assert.True(cp.IsItemPath);
            Assert.False(new ContentPath("/data/a.arc").IsItemPath);
            // Setting a full path with no hash sign clears the item name.
            cp.ContentFullPath = "/data/b.txt";
            Assert.Equal("/data/b.txt", cp.ContentFullPath);
            Assert.False(cp.IsItemPath);
            Assert.Equal("/x#y", new ContentPath("/x", "y").ContentFullPath);
            // A second hash sign, or a hash sign set into FilePath alone, is an argument error.
            Assert.Throws<StreamArchiveArgumentException>(() => new ContentPath("a#b#c"));
            Assert.Throws<StreamArchiveArgumentException>(() => { var p = new ContentPath(); p.FilePath = "a#b"; });

            var dir = Dir("items");
            var file = Path.Combine(dir, "pic.PNG");
            File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
            // A plain file path with no item name opens the file itself, here of length 3.
            using (var s = new ItemInformation(file).GetStream())
                Assert.Equal(3, s.Length);
            Assert.Throws<TordadexNotImplementedException>(() => new ItemInformation(file, "inner").GetStream());
            Assert.Throws<StreamArchiveFileNotFoundException>(() => new ItemInformation(Path.Combine(dir, "none")).GetStream());

            var storing = new StoringFileInformation(file);
            // The item name is the bare file name with its case kept, and the upper-case extension
            // still maps to the PNG type.
            Assert.Equal("pic.PNG", ((IStoringItemInformation)storing).ItemFileName);
            Assert.Equal(FileTypesUtility.GetFileTypeWithImageFormat(ImageFormat.Png), storing.FileType);
            // StoringFileInformation checks the file when it is constructed; an empty path is an
            // argument error rather than not-found.
            Assert.Throws<StreamArchiveFileNotFoundException>(() => new StoringFileInformation(Path.Combine(dir, "none")));
            Assert.Throws<StreamArchiveArgumentException>(() => new StoringFileInformation(""));
        }

        [Fact]
        public void FileTypesAndAttributesUtilities()
        {
            var png = FileTypesUtility.GetFileTypeWithExtension(".PNG");
            // The extension lookup ignores case, and the reverse lookup gives the lower-case form.
            Assert.Equal(".png", FileTypesUtility.GetFileExtensionWithFileType(png));
            Assert.True(FileTypesUtility.ValueIsImage(png, false));
            Assert.False(FileTypesUtility.ValueIsText(png, true));
            Assert.Equal(ImageFormat.Png, FileTypesUtility.GetImageFormatWithFileType(png));
            // An unknown extension gets the same type as the wildcard .*, and .aac shares the type
            // of .m4a.
            Assert.Equal(FileTypesUtility.GetFileTypeWithExtension(".*"), FileTypesUtility.GetFileTypeWithExtension(".nothing"));
            Assert.Equal(FileTypesUtility.GetFileTypeWithExtension(".m4a"), FileTypesUtility.GetFileTypeWithExtension(".aac"));

            // Archive has no counterpart and is dropped, while Hidden maps to Hide and back.
            var attrs = ItemFileAttributesUtility.FromSystemAttribute(FileAttributes.ReadOnly | FileAttributes.Hidden | FileAttributes.Archive);
            Assert.Equal(ItemFileAttributes.ReadOnly | ItemFileAttributes.Hide, attrs);
            Assert.Equal(FileAttributes.ReadOnly | FileAttributes.Hidden, ItemFileAttributesUtility.ToSystemAttribute(attrs));
            // No attributes convert to Normal rather than to zero.
            Assert.Equal(FileAttributes.Normal, ItemFileAttributesUtility.ToSystemAttribute(ItemFileAttributes.NoAttribute));
        }
    }
}
