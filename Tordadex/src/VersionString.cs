/*
 * Holds a four-part version number. It can be parsed from text such as "App v1.2.3", copied from
 * System.Version, or created with the neutral flag set. Parsing fills the parts from left to right
 * and leaves missing parts at zero. ToString prints all four parts, and the neutral flag affects
 * only ToStringWithNeutralInfo.
 */
using System;
using System.Windows.Forms;

namespace Tordadex
{
    public class VersionString
    {
        private int major;
        private int minor;
        private int build;
        private int revision;
        /// <summary>
        /// Set to true only by CreateNeutralVersion among the shown members; derived classes can
        /// also set it because it is protected.
        /// </summary>
        protected bool isNeutral;

        public int Major
        {
            get
            {
                return major;
            }
            set
            {
                major = value;
            }
        }

        public int Minor
        {
            get
            {
                return minor;
            }
            set
            {
                minor = value;
            }
        }

        public int Build
        {
            get
            {
                return build;
            }
            set
            {
                build = value;
            }
        }

        public int Revision
        {
            get
            {
                return revision;
            }
            set
            {
                revision = value;
            }
        }

        public bool IsNeutral
        {
            get
            {
                return isNeutral;
            }
        }

        public VersionString()
        {
            major = 0;
            minor = 0;
            build = 0;
            revision = 0;
            isNeutral = false;
        }

        /// <summary>
        /// Example: "App v1.2" takes the last space-separated token "v1.2", drops the leading 'v',
        /// and sets Major 1, Minor 2, Build 0 and Revision 0. Null or empty input leaves every part
        /// at 0, and parts after the fourth are ignored.
        /// </summary>
        public VersionString(string str)
            : this()
        {
            if (str == null || str == "")
                return;
            string[] sp = str.Split(' ');
            if (sp.Length >= 1)
            {
                str = sp[sp.Length - 1];
            }
            if (str[0] == 'v')
                str = str.Substring(1);
            sp = str.Split('.');
            // A part that fails to parse throws VersionStringException with the offending text;
            // parts parsed before it stay set.
            if (!int.TryParse(sp[0], out major))
                throw new VersionStringException("対応していないバージョン書式です。" + str);
            if (sp.Length == 1)
                return;
            if (!int.TryParse(sp[1], out minor))
                throw new VersionStringException("マイナーバージョンの取得に失敗しました。" + sp[1]);
            if (sp.Length == 2)
                return;
            if (!int.TryParse(sp[2], out build))
                throw new VersionStringException("ビルド番号の取得に失敗しました。" + sp[2]);
            if (sp.Length == 3)
                return;
            if (!int.TryParse(sp[3], out revision))
                throw new VersionStringException("リビジョンの取得に失敗しました。" + sp[3]);
        }

        /// <summary>
        /// Copies the four parts without running the parameterless constructor; isNeutral keeps its
        /// default of false.
        /// </summary>
        public VersionString(System.Version ver)
        {
            major = ver.Major;
            minor = ver.Minor;
            build = ver.Build;
            revision = ver.Revision;
        }

        public override string ToString()
        {
            return major.ToString() + "."
                 + minor.ToString() + "."
                 + build.ToString() + "."
                 + revision.ToString();
        }

        public string ToStringWithNeutralInfo(string message)
        {
            string result = ToString();
            if (isNeutral)
            {
                result += message;
            }
            return result;
        }

        public static VersionString CreateNeutralVersion()
        {
            return new VersionString()
            {
                isNeutral = true
            };
        }
    }

    public class VersionStringException : Exception, ITordadexException
    {
        public VersionStringException() : base() { }
        public VersionStringException(string message) : base(message) { }
        public VersionStringException(string message, Exception innerException) : base(message, innerException) { }
    }
}
