/*
 * Exception for control operations that are not allowed, such as assigning an element type that
 * does not derive from CustomListViewElement. It is an InvalidOperationException that also
 * implements ITordadexException.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace Tordadex.CommonControls {
    [Serializable()]
    [Guid("625CB8CB-3490-461B-8932-6BEB03D82B5C")]
    public class TordadexCustomControlInvalidOperationException : InvalidOperationException, ITordadexException {
        /// <summary>
        /// Serialization constructor, protected and passed straight to the base class.
        /// </summary>
        protected TordadexCustomControlInvalidOperationException(SerializationInfo info, StreamingContext context) : base(info, context) {

        }
        public TordadexCustomControlInvalidOperationException() {

        }
        public TordadexCustomControlInvalidOperationException(String message) : base(message) {

        }
        public TordadexCustomControlInvalidOperationException(String message, Exception innerException) : base(message, innerException) {

        }
    }
}
