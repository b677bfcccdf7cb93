/*
 * A list of sections that keeps names unique and tracks ownership. Add rejects null, a name
 * already present or a section that already has an Owner, and sets Owner to this collection's
 * file; Remove clears it. Lookups by name scan the list with case-sensitive string equality, and
 * the string indexer throws TordadexKeyNotFoundException on a miss instead of returning null.
 */
using System.Collections.Generic;
using Tordadex.Collections;

namespace Tordadex.IniHandler
{
    public sealed class IniSectionCollection : NativeEventDefinedList<IniSection>
    {
        IniSection _getIniSection(string name)
        {
            foreach (IniSection section in this)
            {
                if (section.Name == name)
                {
                    return section;
                }
            }
            throw new TordadexKeyNotFoundException("指定されたセクション名 '" + name + "' のセクションはコレクションに含まれていません。");
        }

        void _setIniSection(string name, IniSection value)
        {
            // A null section, or one owned elsewhere than under this name, is refused by Add
            // before the existing section is removed or the new one renamed.
            if (value == null || value.Owner != null && !(ContainsName(name) && _getIniSection(name) == value)) { Add(value); }
            // Assigning coll["B"] = s removes any section named B, renames s to B and adds it;
            // assigning a section to its own name removes and re-adds it.
            if (ContainsName(name)) { Remove(name); }
            if (name != null) { value.Name = name; }
            Add(value);
        }

        public IniSection this[string name] { get { return _getIniSection(name); } set { _setIniSection(name, value); } }

        public bool ContainsName(string name)
        {
            foreach (IniSection section in this)
            {
                if (section.Name == name)
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsName(IniSection section)
        {
            return ContainsName(section.Name);
        }

        public override void Add(IniSection item)
        {
            if (item == null)
            {
                throw new TordadexArgumentNullException("コレクションに追加されるIniSectionのインスタンスがnullです。");
            }
            if (ContainsName(item))
            {
                throw new TordadexArgumentException("コレクションに追加されようとしたセクション '" + item.Name + "' と同名のセクションがすでにコレクション内に存在します。");
            }
            if (item.Owner != null)
            {
                throw new TordadexArgumentException("コレクションに追加されようとしたセクション '" + item.Name + "' はすでに別のIniSectionコレクションあるいはIniFileに追加されています。");
            }

            item.Owner = ownerFile;

            base.Add(item);
        }

        /// <summary>
        /// Removes the first section with that name and returns false if none matches; returning
        /// right away avoids changing the list while enumerating it.
        /// </summary>
        public bool Remove(string name)
        {
            foreach (IniSection section in this)
            {
                if (section.Name == name)
                {
                    return Remove(section);
                }
            }
            return false;
        }

        public override bool Remove(IniSection item)
        {
            bool res = base.Remove(item);
            if (res) { item.Owner = null; }
            return res;
        }

        IniFile ownerFile;
        /// <summary>
        /// IniFile creates its own collection, and this owner is what Add stores into each section.
        /// </summary>
        internal IniSectionCollection(IniFile owner)
        {
            ownerFile = owner;
        }
    }
}
