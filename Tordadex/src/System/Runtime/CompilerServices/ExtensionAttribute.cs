namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// 拡張メソッドを使用可能にするための属性です。
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Method)]
    public sealed class ExtensionAttribute : Attribute
    {
        /// <summary>
        /// 既定のインスタンスを初期化します。
        /// </summary>
        public ExtensionAttribute()
        {
        }
    }
}
