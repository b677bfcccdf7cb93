/*
 * Holds an application's name, support URL, output path and debug flag, and reads or writes the
 * first three as a binary meta file. Loading reads the whole file and decodes a string array with
 * the shared BinaryConverter. The first element must equal authCode; elements 1 to 3 become the
 * name, URL and output path, and only this path sets MetaFilePath. Save encodes authCode and the
 * three strings in the same layout, then appends two runs of random filler and a length-prefixed
 * resource block. DebugMode is not part of the file: every constructor sets it to false, and only
 * the caller changes it.
 */
using System;
using System.Text;

using Tordadex.IO;

namespace Tordadex
{
    /// <summary>
    /// 実行アセンブリから読み込まれるアプリケーションメタデータを格納するクラスです。
    /// </summary>
    public class ApplicationMetaData
    {
        #region フィールド

        private string softwareName;

        private string softwareSupportUrl;

        /// <summary>
        /// Kept in raw form; ReplacedOutputPath performs the variable substitution on each read.
        /// </summary>
        private string outputPath;

        /// <summary>
        /// Null unless the instance was loaded from a file; Save writes a file without changing
        /// this value.
        /// </summary>
        private string metaFilePath;

        private bool debugMode;

        #endregion

        #region プロパティ

        #region static

        public static string DefaultPath
        {
            get
            {
                // The entry assembly's directory and name are joined with a backslash and given an
                // .apm extension. Example: Dir "C:\App" and Name "Foo" give "C:\App\Foo.apm".
                return AssemblyInformationUtility.EntryAssemblyInformation.Dir + @"\" +
                    AssemblyInformationUtility.EntryAssemblyInformation.Name + ".apm";
            }
        }

        #endregion

        /// <summary>
        /// アプリケーションのタイトルを取得又は設定します。
        /// </summary>
        public string SoftwareName
        {
            get
            {
                return softwareName;
            }
            set
            {
                this.softwareName = value;
            }
        }

        /// <summary>
        /// アプリケーションのサポートURLを取得又は設定します。
        /// </summary>
        public string SoftwareSupportUrl
        {
            get
            {
                return softwareSupportUrl;
            }
            set
            {
                this.softwareSupportUrl = value;
            }
        }

        /// <summary>
        /// アプリケーションの既定の出力先パスを取得又は設定します。
        /// </summary>
        public string OutputPath
        {
            get
            {
                return outputPath;
            }
            set
            {
                this.outputPath = value;
            }
        }

        /// <summary>
        /// Tordadexシステム定義変数に置換された既定の出力先パスを取得します。(getのみ)
        /// </summary>
        public string ReplacedOutputPath
        {
            get
            {
                // Computed on every read, so a later change to OutputPath shows up here
                // immediately.
                return IO.IOUtility.ReplaceTordadexSystemVariables(outputPath, true);
            }
        }

        /// <summary>
        /// メタファイルのフルパスを取得します。(getのみ)
        /// </summary>
        public string MetaFilePath
        {
            get
            {
                return metaFilePath;
            }
        }

        /// <summary>
        /// デバッグモードが有効か否かを取得又は設定します。
        /// </summary>
        public bool DebugMode
        {
            get
            {
                return debugMode;
            }
            set
            {
                debugMode = value;
            }
        }

        #endregion

        #region 静的変数

        /// <summary>
        /// Shared by the loading constructor and Save, so both sides of the file format use the
        /// same little-endian, UTF-8 settings.
        /// </summary>
        private static BinaryConverter binConverter;

        /// <summary>
        /// Written as the first string of every meta file. The loader compares it exactly,
        /// including the leading and trailing spaces.
        /// </summary>
        private static string authCode;

        #endregion

        static ApplicationMetaData()
        {
            binConverter = new BinaryConverter(BinaryConverterByteOrder.LittleEndian, Encoding.UTF8);

            authCode = " Tordadex Application Meta File   ";
        }

        /// <summary>
        /// 内容を指定してインスタンスを初期化します。
        /// </summary>
        /// <param name="softwareName">アプリケーションのタイトル</param>
        /// <param name="softwareSupportUrl">サポートURL</param>
        /// <param name="outputPath">出力ディレクトリ</param>
        public ApplicationMetaData(string softwareName, string softwareSupportUrl, string outputPath)
        {
            this.softwareName = softwareName;
            this.softwareSupportUrl = softwareSupportUrl;
            this.outputPath = outputPath;
            // This instance is not backed by a file.
            // TordadexUtility.Initialize(ApplicationMetaData) copies this null, and the debug
            // banner then prints "invalid" for the meta file.
            this.metaFilePath = null;
            this.debugMode = false;
        }

        /// <summary>
        /// 指定されたメタファイルパスの情報を使用してインスタンスの初期化を行います。
        /// </summary>
        /// <param name="dataFilePath">メタファイルのパス</param>
        public ApplicationMetaData(string dataFilePath)
        {
            // The stream is also closed before a parse failure is rethrown.
            System.IO.FileStream fs = new System.IO.FileStream(dataFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
            // The entire file is read into one buffer, including the filler and resource block
            // that Save appends after the strings.
            long flen = fs.Length;
            byte[] buf = new byte[(int)flen];

            fs.Read(buf, 0, (int)flen);

            try
            {
                // Decodes the same length-prefixed string layout that Save produces with
                // GetBytesWithUInt16LengthAndUInt32ValueLengthInfo.
                string[] strs = binConverter.GetArrayWithUInt16LengthAndUInt32ValueLengthInfo(buf);

                // An exact string comparison; a file whose first string differs in any character
                // is rejected.
                if (strs[0] != authCode)
                {
                    // Thrown inside the try, so the catch below wraps it. Callers receive the
                    // "read failed" exception with this one as InnerException.
                    throw new IO.TordadexIOException("アプリケーションメタファイルが壊れています。");
                }

                // Indexes 1 to 3 follow Save's array order. An array with fewer than four elements
                // throws IndexOutOfRangeException, which the catch also wraps.
                softwareName = strs[1];
                softwareSupportUrl = strs[2];
                outputPath = strs[3];

                // Assigned only after the check and the three reads succeed.
                metaFilePath = dataFilePath;
            }
            catch (Exception ex)
            {
                fs.Close();
                throw new IO.TordadexIOException("アプリケーションメタファイルの読み込みに失敗しました。", ex);
            }

            fs.Close();

            // The file holds no debug flag, so a loaded instance always starts with debug mode
            // off.
            this.debugMode = false;
        }

        /// <summary>
        /// 実行ファイル名と同じ名前の.apmファイルで初期化を行います。
        /// </summary>
        public ApplicationMetaData() : this(ApplicationMetaData.DefaultPath) { }

        /// <summary>
        /// 指定されたファイルパスに、このインスタンスのデータを出力します。
        /// </summary>
        /// <param name="path">ファイルパス</param>
        public void Save(string path)
        {
            // The array order must match the loader: authCode, name, URL, output path.
            byte[] metaVal = binConverter.GetBytesWithUInt16LengthAndUInt32ValueLengthInfo(
                new string[]
                {
                    authCode,
                    softwareName,
                    softwareSupportUrl,
                    outputPath,
                }
                );

            // FileMode.Create overwrites an existing file, and FileShare.None blocks other opens
            // while the file is written.
            System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
            System.IO.BinaryWriter bw = new System.IO.BinaryWriter(fs);

            //ヘッダ
            bw.Write(metaVal);

            //ダミーデータ
            System.Random r = new Random(Environment.TickCount);

            // Random.Next excludes its upper bound, so this run is 4096 to 8191 bytes long, with
            // each byte in 50..199.
            byte[] dummy1 = new byte[r.Next(4096, 8192)];
            for (int i = 0; i < dummy1.Length; i++)
            {
                dummy1[i] = (byte)r.Next(50, 200);
            }
            bw.Write(dummy1);

            // The second run is 8192 to 16383 bytes long, with values in 3..63.
            byte[] dummy2 = new byte[r.Next(8192, 16384)];
            for (int i = 0; i < dummy2.Length; i++)
            {
                dummy2[i] = (byte)r.Next(3, 64);
            }
            bw.Write(dummy2);

            // The resource bytes follow the filler with a 64-bit length prefix.
            bw.Write(binConverter.GetBytesWithUInt64LengthInfo(Tordadex.Properties.Resources.apm_data01));

            // Closing the FileStream ends the write; the BinaryWriter wraps it and is not closed
            // separately.
            fs.Close();
        }

        /// <summary>
        /// 実行ファイル名と同じ名前の.apmファイルにこのインスタンスの内容を出力します。
        /// </summary>
        public void Save()
        {
            // Writes next to the entry assembly at the path given by DefaultPath.
            this.Save(DefaultPath);
        }
    }
}
