/*
 * Prepares the library at program start. It checks that the exception handler executable exists
 * next to the entry assembly, stores the title and support URL, adds extra debug writers and
 * prints the DebugConsole banner. Every string-based Initialize overload ends in the one taking a
 * title, URL and writers. The ApplicationMetaData overload first opens a log file when debug mode
 * is on and records the meta file path. A missing handler shows an error box and ends the process;
 * DebugConsole's banner and ExceptionHandler read the stored values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Tordadex
{
    /// <summary>
    /// 共通クラスライブラリ 'TordadexLibrary' の機能を使用する実行プログラムに必須となるメソッドや初期化を提供します。
    /// </summary>
    public static class TordadexUtility
    {
        #region 非公開メンバ
        #region プロパティ
        private static string defaultHandlerAssembly
        {
            get
            {
                // Expects Tordadex.ExHandler.exe in the entry assembly's directory; the static
                // constructor reads this once.
                return Path.Combine(AssemblyInformationUtility.EntryAssemblyInformation.Directory, "Tordadex.ExHandler.exe");
            }
        }
        #endregion
        #region フィールド
        private static string softwareTitle;

        private static string softwareSupportUrl;

        /// <summary>
        /// Set once in the static constructor. This path is both the module checked at startup and
        /// the process ExceptionHandler starts.
        /// </summary>
        private static string exceptionHandlerAssembly;

        /// <summary>
        /// Only Initialize(ApplicationMetaData) sets this; otherwise it stays null and the banner
        /// prints "invalid".
        /// </summary>
        private static string applicationMetaFilePath;
        #endregion
        #region メソッド
        #region static
        static TordadexUtility()
        {
            softwareTitle = null;
            softwareSupportUrl = null;
            exceptionHandlerAssembly = defaultHandlerAssembly;
            applicationMetaFilePath = null;
        }
        #endregion
        #endregion
        #endregion


        #region 公開メンバ
        #region プロパティ
        #region getのみ
        /// <summary>
        /// アプリケーションのタイトルを取得します。(getのみ)
        /// </summary>
        public static string SoftwareTitle
        {
            get
            {
                return softwareTitle;
            }
        }

        /// <summary>
        /// アプリケーションのｻﾎﾟｰﾄURLを取得します。(getのみ)
        /// </summary>
        public static string SoftwareSupportUrl
        {
            get
            {
                return softwareSupportUrl;
            }
        }

        /// <summary>
        /// 例外ハンドルプロセスを起動するアセンブリのパスを取得します。(getのみ)
        /// </summary>
        public static string ExceptionHandlerAssembly
        {
            get
            {
                return exceptionHandlerAssembly;
            }
        }

        /// <summary>
        /// アプリケーションメタファイルのフルパスを取得します(getのみ)
        /// </summary>
        public static string ApplicationMetaFilePath
        {
            get
            {
                return applicationMetaFilePath;
            }
        }
        #endregion
        #endregion
        #region メソッド宣言
        #region 非公開メンバ
        private static void _setApplicationInfo(string softwareTitle, string softwareSupportUrl)
        {
            TordadexUtility.softwareTitle = softwareTitle;
            TordadexUtility.softwareSupportUrl = softwareSupportUrl;
        }

        /// <summary>
        /// Appends to the shared list without removing anything, so Console.Out stays, and calling
        /// Initialize twice registers the same writers twice.
        /// </summary>
        private static void _setExternalDebugStream(TextWriter[] writers)
        {
            DebugConsole.OutputWriters.AddRange(writers);
        }

        private static string[] _createCriticalModuleList()
        {
            return new string[]
            {
                exceptionHandlerAssembly,
            };
        }

        /// <summary>
        /// Returns the paths that do not exist on disk; an empty array means every module is
        /// present.
        /// </summary>
        private static string[] _checkCriticalModules()
        {
            string[] criticals = _createCriticalModuleList();
            List<string> lostmodules = new List<string>();

            foreach (string module in criticals)
            {
                if (!File.Exists(module))
                {
                    lostmodules.Add(module);
                }
            }

            return lostmodules.ToArray();
        }
        #endregion
        #region 公開メンバ
        /// <summary>
        /// Tordadexライブラリを使用可能な状態に初期化します。
        /// </summary>
        public static void Initialize()
        {
            // The cast selects the string overload; a bare null would be ambiguous between the
            // string and ApplicationMetaData overloads.
            Initialize((string)null);
        }

        /// <summary>
        /// Tordadexライブラリを使用可能な状態に初期化します。
        /// </summary>
        /// <param name="softwareTitle">アプリケーションのタイトル。</param>
        public static void Initialize(string softwareTitle)
        {
            Initialize(softwareTitle, null);
        }

        /// <summary>
        /// Tordadexライブラリを使用可能な状態に初期化します。
        /// </summary>
        /// <param name="softwareTitle">アプリケーションのタイトル。</param>
        /// <param name="softwareSupportUrl">アプリケーションのサポートURL。</param>
        public static void Initialize(string softwareTitle, string softwareSupportUrl)
        {
            // With an empty writer array, output goes only to the writers already in the list,
            // which by default is Console.Out.
            Initialize(softwareTitle, softwareSupportUrl, new TextWriter[] {});
        }

        /// <summary>
        /// Tordadexライブラリを使用可能な状態に初期化します。
        /// </summary>
        /// <param name="softwareTitle">アプリケーションのタイトル。</param>
        /// <param name="softwareSupportUrl">アプリケーションのサポートURL。</param>
        /// <param name="writers">アセンブリのデバッグストリーム出力ストリーム。</param>
        public static void Initialize(string softwareTitle, string softwareSupportUrl, TextWriter[] writers)
        {
            // Runs first, so a missing handler stops startup before any state is stored or output
            // written.
            string[] cms = _checkCriticalModules();
            if (cms.Length != 0)
            {
                List<string> filenames = new List<string>();

                foreach (string cm in cms)
                {
                    // The message shows only file names, for example "Tordadex.ExHandler.exe"
                    // without its folder.
                    filenames.Add(Path.GetFileName(cm));
                }

                MessageBox.Show("アプリケーションの補助アセンブリが見つかりませんでした。" + "\n\n" + String.Join("\n", filenames.ToArray()),
                    "",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);


                // Ends with exit code 1 because startup failed; nothing after this point runs.
                Environment.Exit(1);
            }

            // The title and URL must be stored before PushInitializeMessage, which reads them for
            // the banner.
            _setApplicationInfo(softwareTitle, softwareSupportUrl);

            _setExternalDebugStream(writers);

            DebugConsole.PushInitializeMessage();
        }


        /// <summary>
        /// Tordadexライブラリを使用可能な状態に初期化します。
        /// </summary>
        /// <param name="data">アプリケーションメタデータ。</param>
        public static void Initialize(ApplicationMetaData data)
        {
            TextWriter[] writers;

            // In debug mode the log file at ReplacedOutputPath is created or overwritten, locked
            // against other opens, and added next to Console.Out as a debug writer.
            if (data.DebugMode)
            {
                writers = new TextWriter[] 
                {
                    new StreamWriter(new FileStream(
                        data.ReplacedOutputPath,
                        FileMode.Create,
                        FileAccess.Write,
                        FileShare.None))
                };
            }
            else
            {
                writers = new TextWriter[] { };
            }

            // Set before Initialize prints the banner, so the banner shows the loaded file.
            applicationMetaFilePath = data.MetaFilePath;
            Initialize(data.SoftwareName, data.SoftwareSupportUrl, writers);
        }
        #endregion
        #endregion
        #endregion
    }
}
