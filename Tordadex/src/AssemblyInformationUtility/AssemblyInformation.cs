/*
 * Two static classes report where an assembly lives and which versions apply to it:
 * EntryAssemblyInformation covers the assembly that started the process, and LibraryInformation
 * covers the assembly that defines it. Each static constructor captures its assembly once and
 * derives every path string from Assembly.Location, so the values stay fixed for the life of the
 * process. The version methods wrap runtime or file-version strings in VersionString. GetVersion
 * falls back to a neutral version when no usable file-version attribute exists.
 */
#region 参照

using System;
using System.Reflection;
using System.IO;

#endregion

namespace Tordadex.AssemblyInformationUtility
{
    /// <summary>
    /// 現在実行されているアセンブリの情報を示します。
    /// </summary>
    public static class EntryAssemblyInformation
    {
        /// <summary>
        /// Set only by the static constructor and never reassigned, so the properties below simply
        /// return cached values.
        /// </summary>
        private static Assembly assembly;
        private static String path;
        private static String directory;
        private static String fullName;
        private static String name;

        public static Assembly Assembly => assembly;

        public static String Path => path;

        public static String Directory => directory;
        /// <summary>
        /// Alias of Directory that returns the same field.
        /// </summary>
        public static String Dir => directory;

        /// <summary>
        /// FullName is the file name with its extension, not the assembly's display name: for
        /// C:\app\Tool.exe it is "Tool.exe", Name is "Tool" and Directory is "C:\app".
        /// </summary>
        public static String FullName => fullName;
        public static String Name => name;

        #region static コンストラクタ

        static EntryAssemblyInformation()
        {
            // GetEntryAssembly gives the executable whose entry point started the process, not the
            // assembly calling this code.
            assembly = Assembly.GetEntryAssembly();

            path = assembly.Location;
            directory = System.IO.Path.GetDirectoryName( path );

            fullName = System.IO.Path.GetFileName( path );
            name = System.IO.Path.GetFileNameWithoutExtension( path );
        }

        #endregion

        /// <summary>
        /// このアセンブリ情報が生成したアセンブリが要求する
        /// 実行環境のバージョンをバージョン情報型で取得して返します。
        /// </summary>
        /// <returns>
        /// 実行環境のバージョン情報。
        /// </returns>
        public static VersionString GetTargetRuntimeVersion()
        {
            // ImageRuntimeVersion is the runtime version string recorded in the assembly's
            // metadata at build time, such as "v4.0.30319".
            return new VersionString( assembly.ImageRuntimeVersion );
        }

        /// <summary>
        /// 現在実行されている実行環境のバージョンを
        /// バージョン情報型で取得して返します。
        /// </summary>
        /// <returns>
        /// 現在実行されている実行環境のバージョン。
        /// </returns>
        public static VersionString GetCurrentRuntimeVersion()
        {
            // Environment.Version is the runtime actually running, which can differ from the
            // targeted version above.
            return new VersionString( Environment.Version );
        }

        /// <summary>
        /// 現在実行されているアセンブリのバージョンを
        /// バージョン情報型で取得して返します。
        /// </summary>
        /// <returns>
        /// 現在実行されているアセンブリのバージョン。
        /// </returns>
        public static VersionString GetVersion()
        {
            // Reads the file version attribute, which is separate from the assembly version, so
            // the two numbers need not match.
            var fileVersion =
                (AssemblyFileVersionAttribute)Attribute.GetCustomAttribute
                    ( assembly, typeof( AssemblyFileVersionAttribute ) );

            // Both the attribute and its Version string must be present; if either is missing,
            // control falls through to the neutral fallback.
            if ( fileVersion != null )
            {
                if ( fileVersion.Version != null )
                    return new VersionString( fileVersion.Version );
            }

            return VersionString.CreateNeutralVersion();
        }
    }

    /// <summary>
    /// Same shape as EntryAssemblyInformation, but the values differ whenever this library is
    /// loaded by another executable.
    /// </summary>
    public static class LibraryInformation
    {
        private static Assembly assembly;
        private static String path;
        private static String directory;
        private static String fullName;
        private static String name;

        public static Assembly Assembly => assembly;

        public static String Path => path;

        public static String Directory => directory;
        public static String Dir => directory;

        public static String FullName => fullName;
        public static String Name => name;

        #region static コンストラクタ

        static LibraryInformation()
        {
            // typeof on this class pins the assembly to the one compiled with this library,
            // whoever calls it.
            assembly = typeof(LibraryInformation).Assembly;

            path = assembly.Location;
            directory = System.IO.Path.GetDirectoryName( path );

            fullName = System.IO.Path.GetFileName( path );
            name = System.IO.Path.GetFileNameWithoutExtension( path );
        }

        #endregion

        /// <summary>
        /// このアセンブリ情報が生成したアセンブリが要求する
        /// 実行環境のバージョンをバージョン情報型で取得して返します。
        /// </summary>
        /// <returns>
        /// 実行環境のバージョン情報。
        /// </returns>
        public static VersionString GetTargetRuntimeVersion()
        {
            return new VersionString( assembly.ImageRuntimeVersion );
        }

        /// <summary>
        /// 現在実行されている実行環境のバージョンを
        /// バージョン情報型で取得して返します。
        /// </summary>
        /// <returns>
        /// 現在実行されている実行環境のバージョン。
        /// </returns>
        public static VersionString GetCurrentRuntimeVersion()
        {
            return new VersionString( Environment.Version );
        }

        /// <summary>
        /// 現在実行されているアセンブリのバージョンを
        /// バージョン情報型で取得して返します。
        /// </summary>
        /// <returns>
        /// 現在実行されているアセンブリのバージョン。
        /// </returns>
        public static VersionString GetVersion()
        {
            var fileVersion =
                (AssemblyFileVersionAttribute)Attribute.GetCustomAttribute
                    ( assembly, typeof( AssemblyFileVersionAttribute ) );

            if ( fileVersion != null )
                if ( fileVersion.Version != null )
                    return new VersionString( fileVersion.Version );

            return VersionString.CreateNeutralVersion();
        }
    }
}
