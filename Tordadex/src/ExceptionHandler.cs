/*
 * Handles a fatal exception by logging its details to DebugConsole, then starting the external
 * handler executable whose path TordadexUtility holds. The serialized exception information is
 * sent over the handler's standard input, and this process then exits with code 0. The data is a
 * 64-bit little-endian length followed by the bytes from ExceptionInformation.GetBytes. A static
 * lock lets one thread at a time run this sequence, and because the process exits inside the lock,
 * a waiting thread never gets to run it.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.IO;

using Tordadex.ExElements;

namespace Tordadex
{
    /// <summary>
    /// 未処理の例外が発生した際に内部のスレッド実行と情報の取得を行う静的クラスです。
    /// </summary>
    public static class ExceptionHandler
    {
        #region 非公開メンバ

        #region フィールド宣言

        private static object lockThis;

        #endregion

        #region メソッド宣言

        #region static

        static ExceptionHandler()
        {
            lockThis = new Object();
        }

        private static ProcessStartInfo _getHandlerProcessStartInfo()
        {
            // Standard input is redirected so the exception data can be written to the handler,
            // and that redirection requires UseShellExecute false. The argument is always
            // "Tordadex".
            return new ProcessStartInfo()
            {
                FileName = TordadexUtility.ExceptionHandlerAssembly,
                UseShellExecute = false,
                RedirectStandardInput = true,
                Arguments = "Tordadex",
            };
        }

        /// <summary>
        /// Announcement lines use the "EXH" session, and the detail block uses the session-less
        /// Push. Entries of " " keep spacer lines that an empty string would lose in
        /// _arrangeMessage.
        /// </summary>
        private static void _outputDebugInformation(Exception ex)
        {
            DebugConsole.Push("EXH", " ");
            DebugConsole.Push("EXH", "ハンドルされていない例外がスローされました。");
            DebugConsole.Push("EXH", " ");

            DebugConsole.Push(" ");
            DebugConsole.Push(" ****************************");
            DebugConsole.Push("         例 外 詳 細");
            DebugConsole.Push(" ****************************");
            DebugConsole.Push(" " + ExceptionUtility.GetName(ex));
            DebugConsole.Push(" " + ex.Message);
            DebugConsole.Push(" ");
            // Logs one line per stack entry returned by ExceptionUtility.GetStacks.
            foreach (string stacksheet in ExceptionUtility.GetStacks(ex))
            {
                DebugConsole.Push(" " + stacksheet);
            }
            DebugConsole.Push(" ");
            DebugConsole.Push(" ");
        }

        #endregion

        #region public

        /// <summary>
        /// ハンドラプロセスを実行し、指定された例外情報を渡します。
        /// </summary>
        /// <param name="ex">発生した例外</param>
        /// <param name="message">参考情報</param>
        /// <param name="softwareTitle">アプリケーションタイトル</param>
        /// <param name="assemblyPath">アセンブリのパス</param>
        /// <param name="enableDebugMode">デバッグモードの有無</param>
        /// <param name="restartParameter">再起動の引数</param>
        public static void RunHandler(Exception ex, string message, string softwareTitle, string assemblyPath, bool enableDebugMode, string restartParameter)
        {
            lock (lockThis)
            {
                _outputDebugInformation(ex);

                DebugConsole.Push(" ExceptionHandlerを起動します。");
                ExceptionInformation evi = new ExceptionInformation(
                    ex,
                    softwareTitle,
                    assemblyPath,
                    message,
                    enableDebugMode,
                    restartParameter);

                // The path comes from TordadexUtility; Initialize exits beforehand when that
                // file does not exist.
                Process proc = Process.Start(_getHandlerProcessStartInfo());

                BinaryWriter bw = new BinaryWriter(proc.StandardInput.BaseStream);
                IO.BinaryConverter binconv = new Tordadex.IO.BinaryConverter(IO.BinaryConverterByteOrder.LittleEndian, Encoding.UTF8);

                byte[] evb = evi.GetBytes();
                // The length prefix comes first so the handler knows how many bytes follow.
                bw.Write(binconv.GetBytes((ulong)evb.Length));
                bw.Write(evb);
                // Closing the writer closes the handler's standard input, which ends the data.
                bw.Close();            
                
                // Exits right after the hand-off, so nothing after the RunHandler call in the
                // caller runs.
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// ハンドラプロセスを既定の設定で実行し、指定された例外情報を渡します。
        /// </summary>
        /// <param name="ex">発生した例外</param>
        /// <param name="message">参考情報</param>
        public static void RunHandler(Exception ex, string message)
        {
            // Fills in the title from TordadexUtility, the entry assembly's full name as the
            // assembly path, debug mode on, and "/debug" as the restart argument.
            RunHandler(ex, 
                message, 
                TordadexUtility.SoftwareTitle,
                AssemblyInformationUtility.EntryAssemblyInformation.FullName,
                true,
                "/debug");
        }

        #endregion
        #endregion
        #endregion
    }
}
