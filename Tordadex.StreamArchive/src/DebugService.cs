/*
 * Routes the library's debug messages to an optional console helper. While no helper is set,
 * Output discards messages, so assigning null turns logging off.
 */
namespace Tordadex.StreamArchive
{
	/// <summary>停止可能なデバッグモニターのサービスを提供します。</summary>
	public static class DebugService
	{

		private static DebugConsoleHelper consoleHelper ;

		/// <summary>
		/// コンソール表示機能を備えたデバッグヘルパー。
		/// </summary>
		public static DebugConsoleHelper ConsoleHelper {
			get{ return consoleHelper; }
			set{ _setConsoleHelper( value ); }
		}

		static DebugService()
		{
			// 初期化
			consoleHelper = null;
		}

		

		private static void _setConsoleHelper( DebugConsoleHelper helper )
		{
			// Stamps the helper with a fixed function name before storing it; null is stored as
			// is.
			if( helper != null ) helper.FunctionName = "STA";
			consoleHelper = helper;
		}
		

		/// <summary>コンソールにデバッグモニターから出力します。</summary>
		internal static void Output( string message )
		{
			// nullチェックしておく。
			if( consoleHelper != null ) consoleHelper.WriteLine( message );

		}


	}
}
