using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace Tordadex.CommonControls {
    /// <summary>
    /// Library exception for custom control failures; implements ITordadexException so callers
    /// can catch library errors by that interface. Serializable, with the serialization constructor
    /// kept protected.
    /// </summary>
    [Serializable()]
    [Guid("8FB8B7D5-D4B8-4C1A-9472-6A57466407D1")]
    public class TordadexCustomControlException : Exception, ITordadexException {
        protected TordadexCustomControlException(SerializationInfo info, StreamingContext context) : base(info, context) {

        }
        public TordadexCustomControlException() {

        }
        public TordadexCustomControlException(String message) : base(message) {

        }
        public TordadexCustomControlException(String message, Exception innerException) : base(message, innerException) {

        }
    }
}
