/*
 * Keeps the entries of one section with unique keys, in the same way IniSectionCollection does for
 * sections. Add rejects null, a key already present or an entry that already belongs to a section,
 * and sets Owner to this section; Remove clears Owner so the entry can be added elsewhere. Keys
 * are matched by case-sensitive equality in a linear scan, and the string indexer throws
 * TordadexKeyNotFoundException when the key is missing.
 */
using System.Collections.Generic;
using Tordadex.Collections;

namespace Tordadex.IniHandler
{
    public class IniValueCollection : NativeEventDefinedList<IniValue>
    {
        IniValue _getIniValue(string name)
        {
            foreach (IniValue value in this)
            {
                if (value.Key == name)
                {
                    return value;
                }
            }
            throw new TordadexKeyNotFoundException("指定された値名 '" + name + "' の値はコレクションに含まれていません。");
        }

        void _setIniValue(string name, IniValue value)
        {
            // A null entry, or one owned elsewhere than under this key, is refused by Add before
            // the existing entry is removed or the new one renamed.
            if (value == null || value.Owner != null && !(ContainsName(name) && _getIniValue(name) == value)) { Add(value); }
            // Assigning values["k"] = v removes any entry keyed k, sets v.Key to k and adds v;
            // IniFile.SetValue relies on this to overwrite duplicate keys.
            if (ContainsName(name)) { Remove(name); }
            if (name != null) { value.Key = name; }
            Add(value);
        }

        public IniValue this[string name] { get { return _getIniValue(name); } set { _setIniValue(name, value); } }

        public bool ContainsName(string name)
        {
            foreach (IniValue value in this)
            {
                if (value.Key == name)
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsName(IniValue value)
        {
            return ContainsName(value.Key);
        }

        public override void Add(IniValue item)
        {
            if (item == null)
            {
                throw new TordadexArgumentNullException("コレクションに追加されるIniValueのインスタンスがnullです。");
            }
            if (ContainsName(item))
            {
                throw new TordadexArgumentException("コレクションに追加されようとした値 '" + item.Key + "' と同名の値がすでにコレクション内に存在します。");
            }
            if (item.Owner != null)
            {
                throw new TordadexArgumentException("コレクションに追加されようとした値 '" + item.Key + "' のインスタンスはすでに他のセクションに追加されています。IniValue.Clone()で複製してください。");
            }

            item.Owner = owner;

            base.Add(item);
        }

        public bool Remove(string name)
        {
            foreach (IniValue value in this)
            {
                if (value.Key == name)
                {
                    return Remove(value);
                }
            }
            return false;
        }

        public override bool Remove(IniValue item)
        {
            bool res = base.Remove(item);
            if (res) { item.Owner = null; }
            return res;
        }

        IniSection owner;
        /// <summary>
        /// Created by IniSection, which passes itself as the owner stored into every added entry.
        /// </summary>
        internal IniValueCollection(IniSection section)
        {
            owner = section;
        }
    }
}
