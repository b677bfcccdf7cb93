using System;
using System.Collections.Generic;

namespace Tordadex
{
    /// <summary>
    /// この標準クラスライブラリの各標準例外クラスのベースとなり、すべての標準例外の基本的なメソッドの
    /// 実装を提供します。
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.Guid("D56D6728-8041-49CF-89A2-CCF4F5CA8314")]
    public class TordadexNotImplementedException : System.NotImplementedException, ITordadexException, ITordadexCriticalException
    {
        #region メソッド宣言
        #region Protected
        /// <summary>
        /// object の値が null または無効な場合に、シリアル化されたオブジェクトデータから例外に関する情報を使用して
        /// System.NotImplementedException クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="info">シリアル化オブジェクトデータを保有する StreamingContext</param>
        /// <param name="context">指定された serializationInfo に関する contextual 情報。</param>
        protected TordadexNotImplementedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context){}
        #endregion
        #region Public
        /// <summary>
        /// System.NotImplementedException クラスの新しいインスタンスを初期化します。
        /// </summary>
        public TordadexNotImplementedException() { }
        /// <summary>
        /// 例外の原因を示すエラーメッセージを指定して System.NotImplementedException クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="message">エラーの内容を説明するメッセージ。</param>
        public TordadexNotImplementedException(string message) : base(message) { }

        /// <summary>
        /// 指定したエラーメッセージと、この例外の原因となった内部例外への参照を指定して
        /// System.NotImplementedException クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="message">例外の原因を示すエラーメッセージ。</param>
        /// <param name="innerException">現在の例外の原因である例外。inner パラメータが null の場合、現在の例外は内部例外が指定されずに発生します。</param>
        public TordadexNotImplementedException(string message, Exception innerException) : base(message, innerException) { } 
        #endregion
        #endregion
    }

    /// <summary>
    /// この標準クラスライブラリの各標準例外クラスのベースとなり、すべての標準例外の基本的なメソッドの
    /// 実装を提供します。
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.Guid("8B9CD19A-FC4C-4A68-9876-1C48C3E870FD")]
    public class TordadexKeyNotFoundException : System.Collections.Generic.KeyNotFoundException, ITordadexException
    {
        #region メソッド宣言
        #region Protected
        /// <summary>
        /// object の値が null または無効な場合に、シリアル化されたオブジェクトデータから例外に関する情報を使用して
        /// System.Collections.Generic.KeyNotFoundException クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="info">シリアル化オブジェクトデータを保有する StreamingContext</param>
        /// <param name="context">指定された serializationInfo に関する contextual 情報。</param>
        protected TordadexKeyNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context){}
        #endregion
        #region Public
        /// <summary>
        /// System.Collections.Generic.KeyNotFoundException クラスの新しいインスタンスを初期化します。
        /// </summary>
        public TordadexKeyNotFoundException() { }
        /// <summary>
        /// 例外の原因を示すエラーメッセージを指定して System.Collections.Generic.KeyNotFoundException クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="message">エラーの内容を説明するメッセージ。</param>
        public TordadexKeyNotFoundException(string message) : base(message) { }

        /// <summary>
        /// 指定したエラーメッセージと、この例外の原因となった内部例外への参照を指定して
        /// System.Collections.Generic.KeyNotFoundException クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="message">例外の原因を示すエラーメッセージ。</param>
        /// <param name="innerException">現在の例外の原因である例外。inner パラメータが null の場合、現在の例外は内部例外が指定されずに発生します。</param>
        public TordadexKeyNotFoundException(string message, Exception innerException) : base(message, innerException) { } 
        #endregion
        #endregion
    }

    /// <summary>
    /// この標準クラスライブラリの各標準例外クラスのベースとなり、すべての標準例外の基本的なメソッドの
    /// 実装を提供します。
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.Guid("BD905CF8-8A90-4173-B82B-2AFA43E95A71")]
    public class TordadexArgumentException : System.ArgumentException, ITordadexException
    {
        #region メソッド宣言
        #region Protected
        /// <summary>
        /// object の値が null または無効である場合に、シリアル化されたオブジェクト データから例外に関する情報を使用して
        /// System.ArgumentException クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="info">シリアル化オブジェクト データを保有する StreamingContext</param>
        /// <param name="context">指定された serializationInfo に関する contextual 情報。</param>
        protected TordadexArgumentException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context){}
        #endregion
        #region Public
        /// <summary>
        /// System.ArgumentException クラスの新しいインスタンスを初期化します。
        /// </summary>
        public TordadexArgumentException() { }
        /// <summary>
        /// 例外の原因を示すエラーメッセージを指定して System.ArgumentException クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="message">エラーの内容を説明するメッセージ。</param>
        public TordadexArgumentException(string message) : base(message) { }

        /// <summary>
        /// 指定したエラー メッセージと、この例外の原因となった内部例外への参照を指定して、
        /// System.ArgumentException クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="message">例外の原因を示すエラーメッセージ。</param>
        /// <param name="innerException">現在の例外の原因となった例外。inner が null 参照 (Visual Basic の場合は Nothing) でない場合は、現在の例外を処理する catch ブロック内から内部例外を処理する必要があります。</param>
        public TordadexArgumentException(string message, Exception innerException) : base(message, innerException) { } 
        #endregion
        #endregion
    }

    /// <summary>
    /// この標準クラスライブラリの各標準例外クラスのベースとなり、すべての標準例外の基本的なメソッドの
    /// 実装を提供します。
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.Guid("B0233452-D0E5-4D3B-A1FE-1BF3D5F56BDE")]
    public class TordadexArgumentNullException : System.ArgumentNullException, ITordadexException
    {
        #region メソッド宣言
        #region Protected
        /// <summary>
        /// object の値が null である場合に、シリアル化されたオブジェクト データから例外に関する情報を使用して
        /// System.ArgumentNullException クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="info">シリアル化オブジェクト データを保有する StreamingContext</param>
        /// <param name="context">指定された serializationInfo に関する contextual 情報。</param>
        protected TordadexArgumentNullException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context){}
        #endregion
        #region Public
        /// <summary>
        /// System.ArgumentNullException クラスの新しいインスタンスを初期化します。
        /// </summary>
        public TordadexArgumentNullException() { }
        /// <summary>
        /// 例外の原因を示すエラーメッセージを指定して System.ArgumentNullException クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="message">エラーの内容を説明するメッセージ。</param>
        public TordadexArgumentNullException(string message) : base(null, message) { }

        /// <summary>
        /// 指定したエラー メッセージと、この例外の原因となった内部例外への参照を指定して、
        /// System.ArgumentNullException クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="message">例外の原因を示すエラーメッセージ。</param>
        /// <param name="innerException">現在の例外の原因となった例外。inner が null 参照 (Visual Basic の場合は Nothing) でない場合は、現在の例外を処理する catch ブロック内から内部例外を処理する必要があります。</param>
        public TordadexArgumentNullException(string message, Exception innerException) : base(message, innerException) { } 
        #endregion
        #endregion
    }

    /// <summary>
    /// この標準クラスライブラリの各標準例外クラスのベースとなり、すべての標準例外の基本的なメソッドの
    /// 実装を提供します。
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.Guid("B8A2E22F-942E-4643-9368-E42156F156E3")]
    public class TordadexArgumentOutOfRangeException : System.ArgumentOutOfRangeException, ITordadexException
    {
        #region メソッド宣言
        #region Protected
        /// <summary>
        /// オブジェクト データが null または無効である場合に、シリアル化されたオブジェクト データから 
        /// System.ArgumentOutOfRangeException クラスの新しいインスタンスを初期化します。 
        /// </summary>
        /// <param name="info">シリアル化オブジェクト データを保有する StreamingContext</param>
        /// <param name="context">指定された serializationInfo に関する contextual 情報。</param>
        protected TordadexArgumentOutOfRangeException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context){}
        #endregion
        #region Public
        /// <summary>
        /// System.ArgumentOutOfRangeException クラスの新しいインスタンスを初期化します。
        /// </summary>
        public TordadexArgumentOutOfRangeException() { }
        /// <summary>
        /// 指定されたエラー メッセージを使用して System.ArgumentOutOfRangeException クラスの新しいインスタンスを初期化します。 
        /// </summary>
        /// <param name="message">表示するエラー メッセージ。</param>
        public TordadexArgumentOutOfRangeException(string message) : base(message, (Exception)null) { }

        /// <summary>
        /// 指定したエラー メッセージと、この例外の原因となった内部例外への参照を指定して、 
        /// System.ArgumentOutOfRangeException クラスの新しいインスタンスを初期化します。 
        /// </summary>
        /// <param name="message">例外の原因を示すエラーメッセージ。</param>
        /// <param name="innerException">現在の例外の原因となった例外。inner が null 参照 (Visual Basic の場合は Nothing) でない場合は、現在の例外を処理する catch ブロック内から内部例外を処理する必要があります。</param>
        public TordadexArgumentOutOfRangeException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// ArgumentOutOfRangeException クラスの新しいインスタンスを初期化します。 
        /// </summary>
        /// <param name="paramName">例外の原因となった引数の名前．</param>
        /// <param name="actualValue">引数の実際の値。</param>
        /// <param name="message">エラーの内容を説明するメッセージ。</param>
        public TordadexArgumentOutOfRangeException(string paramName, Object actualValue, string message) : base(paramName, actualValue, message) { }
        #endregion
        #endregion
    }
}
