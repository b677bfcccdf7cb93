using System;

namespace Tordadex.SystemInformation
{
    /// <summary>
    /// SystemInformation名前空間の例外です。
    /// </summary>
    public class SystemInformationException : Exception, ITordadexException
    {/// <summary>
     /// SystemInformationException型の新しいインスタンスを初期化します。
     /// </summary>	
        public SystemInformationException() : base()
        {
        }

        /// <summary>
        /// 指定した例外メッセージを使用して、SystemInformationException型の新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="message">例外メッセージ</param>
        public SystemInformationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// 例外の原因となった特定の内部例外および指定した例外メッセージを使用してSystemInformationException型の新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="message">例外メッセージ</param>
        /// <param name="innerException">内部例外</param>
        public SystemInformationException(string message, Exception innerException)
            : base(message, innerException)
        {

        }
    }
}
