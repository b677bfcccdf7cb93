/*
 * Maps file-name extensions and System.Drawing ImageFormat objects to FileTypes values and back,
 * using two dictionaries that the static constructor fills before any member runs. Forward lookups
 * index a table directly, while reverse lookups scan a table for the first matching value. The
 * ValueIs checks rely on FileTypes groups starting at multiples of ten, so val / 10 names the
 * group. GetImageFormatWithFileType uses ValueIsImage as its guard.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;

namespace Tordadex.StreamArchive
{
    public static class FileTypesUtility
    {
        static FileTypesUtility()
        {
            // Keys carry the leading dot and are lower case to match the lowered input of
            // GetFileTypeWithExtension; Add throws on a repeated key.
            fileTypeTable = new Dictionary<string, FileTypes>();
            // ".*" is the fallback key for unmatched extensions, and it is the extension given
            // back for Unknown.
            fileTypeTable.Add(".*", FileTypes.Unknown);
            fileTypeTable.Add(".txt", FileTypes.Text);
            fileTypeTable.Add(".html", FileTypes.Html);
            fileTypeTable.Add(".xml", FileTypes.Xml);
            fileTypeTable.Add(".cs", FileTypes.CSharpSource);
            fileTypeTable.Add(".vb", FileTypes.VisualBasicSource);
            fileTypeTable.Add(".js", FileTypes.JavaScript);
            fileTypeTable.Add(".vbs", FileTypes.VisualBasicScript);
            fileTypeTable.Add(".csv", FileTypes.Csv);
            fileTypeTable.Add(".tsv", FileTypes.Tsv);
            fileTypeTable.Add(".image", FileTypes.SupportedImage);
            fileTypeTable.Add(".bmp", FileTypes.Bitmap);
            fileTypeTable.Add(".png", FileTypes.Png);
            fileTypeTable.Add(".jpg", FileTypes.Jpeg);
            fileTypeTable.Add(".gif", FileTypes.Gif);
            fileTypeTable.Add(".sound", FileTypes.SupportedSound);
            fileTypeTable.Add(".wav", FileTypes.Wave);
            fileTypeTable.Add(".wma", FileTypes.WMAudio);
            fileTypeTable.Add(".mp3", FileTypes.MP3);
            fileTypeTable.Add(".flac", FileTypes.Flac);
            fileTypeTable.Add(".ogg", FileTypes.Ogg);
            fileTypeTable.Add(".ac3", FileTypes.DolbyDigitalAudio);
            // .m4a and .aac share MPEG4Audio, so the reverse lookup for that value returns only
            // one of them.
            fileTypeTable.Add(".m4a", FileTypes.MPEG4Audio);
            fileTypeTable.Add(".aac", FileTypes.MPEG4Audio);
            fileTypeTable.Add(".video", FileTypes.SupportedVideo);
            fileTypeTable.Add(".avi", FileTypes.AVI);
            fileTypeTable.Add(".wmv", FileTypes.WMVideo);
            fileTypeTable.Add(".mpg", FileTypes.MPEG);
            fileTypeTable.Add(".mp2", FileTypes.MPEG2);
            fileTypeTable.Add(".mp4", FileTypes.MPEG4);
            fileTypeTable.Add(".rtf", FileTypes.RichTextFormat);
            fileTypeTable.Add(".doc", FileTypes.MicrosoftWord);
            fileTypeTable.Add(".docx", FileTypes.MicrosoftWord2007);
            fileTypeTable.Add(".xls", FileTypes.MicrosoftExcel);
            fileTypeTable.Add(".xlsx", FileTypes.MicrosoftExcel2007);
            fileTypeTable.Add(".ppt", FileTypes.MicrosoftPowerPoint);
            fileTypeTable.Add(".pptx", FileTypes.MicrosoftPowerPoint2007);

            imageFormatTable = new Dictionary<ImageFormat, FileTypes>();
            imageFormatTable.Add(ImageFormat.Bmp, FileTypes.Bitmap);
            imageFormatTable.Add(ImageFormat.Png, FileTypes.Png);
            imageFormatTable.Add(ImageFormat.Jpeg, FileTypes.Jpeg);
            imageFormatTable.Add(ImageFormat.Gif, FileTypes.Gif);
        }

        private static Dictionary<string, FileTypes> fileTypeTable;
        private static Dictionary<ImageFormat, FileTypes> imageFormatTable;

        /// <summary>
        /// The argument needs its dot: ".PNG" lowers to ".png" and gives Png, while "png" finds no
        /// key and gives Unknown; a null argument throws from ToLower.
        /// </summary>
        public static FileTypes GetFileTypeWithExtension(string ext)
        {
            ext = ext.ToLower();
            if (fileTypeTable.ContainsKey(ext))
            {
                return fileTypeTable[ext];
            }
            else
            {
                return fileTypeTable[".*"];
            }
        }

        public static string GetFileExtensionWithFileType(FileTypes type)
        {
            // Dictionary enumerates Keys and Values in matching order, so keys[i] pairs with
            // values[i].
            string[] keys = new string[fileTypeTable.Count];
            FileTypes[] values = new FileTypes[fileTypeTable.Count];

            fileTypeTable.Keys.CopyTo(keys, 0);
            fileTypeTable.Values.CopyTo(values, 0);

            for (int index = 0; index < fileTypeTable.Count; index++)
            {
                if (values[index] == type)
                {
                    return keys[index];
                }
            }

            return null;
        }

        public static bool ValueIsText(FileTypes type, bool includeZero)
        {
            int val = (int)type;

            // Text is 0 to 9; with includeZero false, Unknown (0) fails and Text (1) through Tsv
            // (9) pass.
            return (includeZero || val != 0) &&  val / 10 == 0;
        }

        public static bool ValueIsImage(FileTypes type, bool includeZero)
        {
            int val = (int)type;

            // Image is 20 to 29; SupportedImage (20) fails unless includeZero is set, and Bitmap
            // (21) through Gif (24) pass.
            return (includeZero || val != 20 ) && val / 10 == 2;
        }

        public static bool ValueIsSound(FileTypes type, bool includeZero)
        {
            int val = (int)type;

            // Sound is 40 to 49; SupportedSound (40) fails unless includeZero is set, and Wave
            // (41) through MPEG4Audio (47) pass.
            return (includeZero || val != 40 ) && val / 10 == 4;
        }

        public static ImageFormat GetImageFormatWithFileType(FileTypes fileType)
        {
            // Throws a plain Exception for non-image values and also for SupportedImage, because
            // includeZero is passed as false.
            if (!ValueIsImage(fileType, false))
            {
                throw new Exception("ImageFormatに変換できません :" + fileType.ToString());
            }

            ImageFormat[] keys = new ImageFormat[imageFormatTable.Count];
            FileTypes[] values = new FileTypes[imageFormatTable.Count];

            imageFormatTable.Keys.CopyTo(keys, 0);
            imageFormatTable.Values.CopyTo(values, 0);

            for (int index = 0; index < imageFormatTable.Count; index++)
            {
                if (values[index] == fileType)
                {
                    return keys[index];
                }
            }

            // Reached only by an image-range value with no table entry, such as (FileTypes)25.
            return null;
        }

        public static FileTypes GetFileTypeWithImageFormat(ImageFormat format)
        {
            // Indexes directly, so a format outside the four entries, such as Tiff, throws
            // KeyNotFoundException.
            return imageFormatTable[format];
        }
    }
}
