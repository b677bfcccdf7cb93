using System;
using System.Windows.Forms;

namespace Tordadex.Applications.TweetLive.UserInterface
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// TordadexUtility.Initialize は呼びません。その起動メッセージは Windows 以外では例外になるためです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // 処理されない例外は例外ハンドラプロセスに渡します。
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += (sender, e) =>
                ExceptionHandler.RunHandler(e.Exception, "画面の処理中に例外が発生しました。");
            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
                ExceptionHandler.RunHandler((Exception)e.ExceptionObject, "バックグラウンドの処理中に例外が発生しました。");

            Application.Run(new MainForm());
        }
    }
}
