/*
 * A settings error derived straight from System.Exception, so unlike the maker and argument
 * exceptions it is not caught by ArgumentException handlers.
 */
using System;

using Tordadex;

namespace Tordadex.StreamArchive
{
    [Serializable()]
    public class StreamArchiveSettingsException : System.Exception, IStreamArchiveException, ITordadexException
    {
        #region コンストラクタ
        /// <summary>
        /// Deserialization constructor required for [Serializable].
        /// </summary>
        protected StreamArchiveSettingsException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info,context)
        {
        }

        public StreamArchiveSettingsException()
            : base()
        {
        }

        public StreamArchiveSettingsException(string message) 
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the underlying cause as InnerException.
        /// </summary>
        public StreamArchiveSettingsException(string message, Exception innerException)
            : base(message,innerException)
        {
        }
        #endregion
    }
}
