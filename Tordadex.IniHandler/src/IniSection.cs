/*
 * Holds one INI section: its name, its entries in an IniValueCollection bound to this section, the
 * comment lines written above its header and the number of blank lines after them.
 * IniSectionCollection sets Owner when the section is added and clears it on removal.
 */
using System.Collections.Generic;
using Tordadex.Collections;

namespace Tordadex.IniHandler
{
    public class IniSection
    {
        string name;
        IniValueCollection values;
        IniFile ownerFile;
        List<string> preComments;
        int preCommentsPostLine;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public IniValueCollection Values
        {
            get { return values; }
        }

        public IniFile Owner
        {
            get { return ownerFile; }
            internal set { ownerFile = value; }
        }

        public ICollection<string> PreComments
        {
            get { return preComments; }
        }

        public int PreCommentsPostLine
        {
            get { return preCommentsPostLine; }
            set { preCommentsPostLine = value; }
        }

        #region コンストラクタ

        /// <summary>
        /// Entries are added one by one through IniValueCollection.Add, so a null entry, a
        /// duplicate key or an entry owned by another section throws; the pre-comments are copied
        /// into a new list.
        /// </summary>
        public IniSection(string name, ICollection<IniValue> values, ICollection<string> preComments, int preCommentsPostLine)
        {
            this.name = name;
            this.values = new IniValueCollection(this);
            foreach (IniValue value in values)
            {
                this.values.Add(value);
            }
            this.preComments = new List<string>();
            foreach (string value in preComments)
            {
                this.preComments.Add(value);
            }
            this.preCommentsPostLine = preCommentsPostLine;
        }

        /// <summary>
        /// A section built without a count gets one blank line after its pre-comments.
        /// </summary>
        public IniSection(string name, ICollection<IniValue> values, ICollection<string> preComments)
            : this(name, values, preComments, 1)
        {
        }

        public IniSection(string name, ICollection<IniValue> values)
            : this(name, values, new string[] { })
        {
        }

        public IniSection(string name)
            : this(name, new IniValue[] { })
        {
        }

        #endregion
    }
}
