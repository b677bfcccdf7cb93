/*
 * Holds one entry's key and raw text and produces its expanded Value on each read through the
 * FunctionProcessor of the file that owns its section. An entry not in a section, or in a section
 * with no file, gets a fresh processor without a file, so variables still expand but Ini_RefValue
 * yields an empty string.
 */
using System;
using Tordadex.Text.Scripting;
using System.Xml.Serialization;

namespace Tordadex.IniHandler
{
    public class IniValue : ICloneable
    {
        string key;
        string value;
        IniSection ownerSection;

        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        public string Value
        {
            get
            {
                return _getValue();
            }
        }

        public string RawValue
        {
            get { return value; }
            set { this.value = value; }
        }
        
        /// <summary>
        /// Owner is left out of XML serialization.
        /// </summary>
        [XmlIgnore]
        public IniSection Owner
        {
            get { return ownerSection; }
            internal set { ownerSection = value; }
        }

        public IniValue(string key, string value)
        {
            this.key = key;
            this.value = value;
        }

        string _getValue()
        {
            return _getDefaultProcessor().DoProcessing(value);
        }

        /// <summary>
        /// The clone shares key and raw text but has no Owner, which is what IniValueCollection.Add
        /// requires.
        /// </summary>
        IniValue _createClone()
        {
            var res = (IniValue)this.MemberwiseClone();
            res.ownerSection = null;
            return res;
        }

        FunctionProcessor _getDefaultProcessor()
        {
            if (ownerSection != null && ownerSection.Owner != null)
            {
                return ownerSection.Owner.FunctionProcessor;
            }
            else
            {
                return IniFile.GetDefaultFunctionProcessor("", null);
            }
        }

        public IniValue Clone()
        {
            return _createClone();
        }

        #region ICloneable

        object ICloneable.Clone()
        {
            return _createClone();
        }

        #endregion
    }
}
