/*
 * Holds one error report: the exception, the software's title and assembly path, a message, a
 * debug-mode flag and a restart parameter. The constructor sets them once, and read-only
 * properties expose them. GetBytes writes the whole instance to a byte array with BinaryFormatter,
 * and FromBytes rebuilds an instance from such an array held in memory, so the two work as a pair.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Tordadex.ExElements
{
    [Serializable]
    public class ExceptionInformation
    {
        /// <summary>
        /// The fields have no setters, so values are fixed after construction; BinaryFormatter
        /// saves and restores these private fields, not the properties.
        /// </summary>
        private Exception exception;
        /// <summary>
        /// 作成者に送るメッセージの例外を取得
        /// </summary>
        public Exception Exception => exception;

        private string softwareTitle;
        /// <summary>
        /// 例外が起こったソフトウェア名を取得
        /// </summary>
        public string SoftwareTitle => softwareTitle;
        private string assemblyPath;
        /// <summary>
        /// 例外が起こったソフトウェアのアセンブリのあるパスを取得
        /// </summary>
        public string AssemblyPath => assemblyPath;
        private string message;
        /// <summary>
        /// 作成者へのメッセージを取得
        /// </summary>
        public string Message => message;
        private bool enableDebugMode;
        /// <summary>
        /// デバッグモードに入ることを希望するかどうかを取得
        /// </summary>
        public bool EnableDebugMode => enableDebugMode;
        private string restartParameter;
        /// <summary>
        /// アプリケーションのリスタート時に受け渡すパラメーターを取得
        /// </summary>
        public string RestartParameter => restartParameter;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="exception">作成者に送るメッセージの例外。エラーを起こした例外とは別の例外。</param>
        /// <param name="softwareTitle">例外が起こったソフトウェア名</param>
        /// <param name="assemblyPath">例外が起こったソフトウェアのアセンブリのあるパス</param>
        /// <param name="message">作成者へのメッセージ</param>
        /// <param name="enableDebugMode">デバッグモードに入ることを希望するかどうか</param>
        /// <param name="restartParameter">リスタート時に受け渡すパラメーター。無い場合はnull。</param>
        public ExceptionInformation(Exception exception, string softwareTitle, string assemblyPath, string message, bool enableDebugMode, string restartParameter)
        {
            // No argument is checked; a null is stored as is and comes back as null after a round
            // trip.
            this.exception = exception;
            this.softwareTitle = softwareTitle;
            this.assemblyPath = assemblyPath;
            this.message = message;
            this.enableDebugMode = enableDebugMode;
            this.restartParameter = restartParameter;
        }

        /// <summary>
        /// このインスタンスをバイト配列にして取得します。
        /// </summary>
        public byte[] GetBytes()
        {
            // ToArray copies the buffer, so the returned array stays valid after the using block
            // disposes the stream.
            using (var ms = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                // Writes every object reachable from this instance, including the stored exception
                // and any inner exceptions it holds.
                formatter.Serialize(ms, this);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// GetBytes()で作成したバイト配列をこのクラスのインスタンスに戻します。その際、ファイルストリームからの読み込みは行いません。
        /// </summary>
        public static ExceptionInformation FromBytes(byte[] buf)
        {
            // The stream reads the given array directly; a null buf throws ArgumentNullException
            // here.
            MemoryStream mem = new MemoryStream(buf);
            BinaryFormatter formatter = new BinaryFormatter();
            // The cast throws InvalidCastException if the bytes hold an object of another type.
            var information = (ExceptionInformation)formatter.Deserialize(mem);
            mem.Close();
            return information;
        }
    }
}
