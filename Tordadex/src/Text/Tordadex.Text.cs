/*
 * Turns backslash escape sequences in a single line of text into their interpretation text.
 * EscapeSequenceCollection is a list-backed dictionary from a symbol (the text after the
 * backslash) to an EscapeSequence, with linear lookups and with Add refusing duplicate symbols.
 * EscapeSequence stores its interpretation as bytes in a chosen encoding.
 * EscapeSequenceProcessor.DoProcessingSequences tries the collection's symbols in order, cuts the
 * text at each backslash-plus-symbol match, and rejoins the pieces with the matching
 * interpretations. It can also first strip a surrounding pair of double quotes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Tordadex.Collections;

namespace Tordadex.Text
{
    /// <summary>
    /// Keyed by each EscapeSequence's Symbol. Lookups scan the backing list in insertion order
    /// through the public enumerator, which yields KeyValuePair structs built from that list.
    /// </summary>
    public class EscapeSequenceCollection : IEnumerableESCollection, IEnumerable<EscapeSequenceCollection.KeyValuePair>, ICollection<EscapeSequence>, IDictionary<string, EscapeSequence>
    {
        private NativeEventDefinedList<EscapeSequence> escapeList;

        /// <summary>
        /// The string indexer reads and writes the interpretation text, while the explicit
        /// IDictionary indexer works with whole EscapeSequence objects. Reading a missing key
        /// throws TordadexKeyNotFoundException.
        /// </summary>
        public string this[string symbol]
        {
            get
            {
                return _getInterpretation(symbol);
            }
            set
            {
                _setInterpretation(symbol, value);
            }
        }

        /// <summary>
        /// Positional access in insertion order; EscapeSequenceProcessor uses it to try the symbols
        /// in that order.
        /// </summary>
        public EscapeSequence this[int index]
        {
            get
            {
                return escapeList[index];
            }
        }

        /// <summary>
        /// Keys and Values build a new list on every read, so editing the returned collection does
        /// not change this one.
        /// </summary>
        public ICollection<string> Keys
        {
            get
            {
                return _createKeyCollection();
            }
        }

        public ICollection<EscapeSequence> Values
        {
            get
            {
                return _createValueCollection();
            }
        }

        EscapeSequence IDictionary<string, EscapeSequence>.this[string symbol]
        {
            get
            {
                return _getEscapeSequence(symbol);
            }
            // Stores value under symbol by overwriting value.Symbol in place, replacing any entry
            // that already has that symbol.
            set
            {
                _setEscapeSequence(symbol, value);
            }
        }

        public IEnumerableESCollection Enumerable
        {
            get
            {
                return this;
            }
        }

        public int Count
        {
            get
            {
                return escapeList.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Key is read live from Value.Symbol, so it follows later renames of the sequence. A
        /// default instance has a null Value, and reading its Key throws NullReferenceException.
        /// </summary>
        public struct KeyValuePair
        {
            public EscapeSequence Value { get; set; }

            public string Key
            {
                get
                {
                    return Value.Symbol;
                }
            }

            public KeyValuePair(EscapeSequence escapeSequence)
                : this()
            {
                Value = escapeSequence;
            }
        }

        public EscapeSequenceCollection()
        {
            escapeList = new NativeEventDefinedList<EscapeSequence>();
        }

        private TordadexKeyNotFoundException _createKeyNotFoundException(string symbol)
        {
            return new TordadexKeyNotFoundException("指定したキー '" + symbol + "' がコレクション内に存在しません。");
        }

        /// <summary>
        /// Returns the first match's text, decoded with that sequence's own encoding.
        /// </summary>
        private string _getInterpretation(string symbol)
        {
            foreach (EscapeSequenceCollection.KeyValuePair val in _getIEnumerableESCollection())
            {
                if (val.Key == symbol)
                {
                    return val.Value.InterpretationText;
                }
            }
            throw _createKeyNotFoundException(symbol);
        }

        /// <summary>
        /// Replacing creates a new EscapeSequence with the default UTF-8 encoding rather than
        /// reusing the old object.
        /// </summary>
        private void _setInterpretation(string symbol, string value)
        {
            if (ContainsKey(symbol))
            {
                Remove(symbol);
            }
            Add(symbol, value);
        }

        private EscapeSequence _getEscapeSequence(string symbol)
        {
            EscapeSequence result = null;

            if (!TryGetValue(symbol, out result))
            {
                throw _createKeyNotFoundException(symbol);
            }
            return result;
        }

        private void _setEscapeSequence(string symbol, EscapeSequence value)
        {
            if (ContainsKey(symbol))
            {
                Remove(symbol);
            }
            value.Symbol = symbol;
            Add(value);
        }

        private IEnumerableESCollection _getIEnumerableESCollection()
        {
            return this;
        }

        private NativeEventDefinedList<string> _createKeyCollection()
        {
            NativeEventDefinedList<string> result = new NativeEventDefinedList<string>();
            foreach (EscapeSequenceCollection.KeyValuePair kvPair in _getIEnumerableESCollection())
            {
                result.Add(kvPair.Key);
            }
            return result;
        }

        private NativeEventDefinedList<EscapeSequence> _createValueCollection()
        {
            NativeEventDefinedList<EscapeSequence> result = new NativeEventDefinedList<EscapeSequence>();
            foreach (EscapeSequenceCollection.KeyValuePair kvPair in _getIEnumerableESCollection())
            {
                result.Add(kvPair.Value);
            }
            return result;
        }

        private IList<EscapeSequence> GetList()
        {
            return escapeList;
        }

        /// <summary>
        /// Matches by reference, not by symbol or content.
        /// </summary>
        public bool Contains(EscapeSequence es)
        {
            foreach (EscapeSequenceCollection.KeyValuePair kvPair in _getIEnumerableESCollection())
            {
                if (kvPair.Value == es)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses an ordinal, case-sensitive comparison, so "N" does not match "n".
        /// </summary>
        public bool ContainsKey(string symbol)
        {
            foreach (EscapeSequenceCollection.KeyValuePair kvPair in _getIEnumerableESCollection())
            {
                if (kvPair.Key == symbol)
                {
                    return true;
                }
            }
            return false;
        }

        public void Add(string symbol, string ipText)
        {
            Add(new EscapeSequence(symbol, ipText));
        }

        /// <summary>
        /// Every Add overload and both indexer setters shown here end in this method, which refuses
        /// a symbol that is already present.
        /// </summary>
        public void Add(EscapeSequence escapeSequence)
        {
            if (ContainsKey(escapeSequence.Symbol))
            {
                throw new TordadexArgumentException("同じキーを持つ要素が、コレクション内に既に存在します。");
            }
            escapeList.Add(escapeSequence);
        }

        /// <summary>
        /// A null symbol keeps the sequence's own Symbol; otherwise the object is renamed in place
        /// before the duplicate check.
        /// </summary>
        public void Add(string symbol, EscapeSequence escapeSequence)
        {
            if (symbol != null)
            {
                escapeSequence.Symbol = symbol;
            }
            Add(escapeSequence);
        }

        /// <summary>
        /// Removes only the first entry with that symbol and reports whether one was found.
        /// </summary>
        public bool Remove(string symbol)
        {
            for (int i = 0; i < escapeList.Count; i++)
            {
                if (escapeList[i].Symbol == symbol)
                {
                    escapeList.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        public bool Remove(EscapeSequence sequence)
        {
            for (int i = 0; i < escapeList.Count; i++)
            {
                if (escapeList[i] == sequence)
                {
                    escapeList.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        public void Clear()
        {
            escapeList.Clear();
        }

        public bool TryGetValue(string symbol, out EscapeSequence escapeSequence)
        {
            foreach (EscapeSequenceCollection.KeyValuePair kvPair in _getIEnumerableESCollection())
            {
                if (kvPair.Key == symbol)
                {
                    escapeSequence = kvPair.Value;
                    return true;
                }
            }
            escapeSequence = null;
            return false;
        }

        /// <summary>
        /// Returns the decoded text instead of the object; interpretation is null when the symbol
        /// is absent.
        /// </summary>
        public bool TryGetValue(string symbol, out string interpretation)
        {
            EscapeSequence result = null;

            if (TryGetValue(symbol, out result))
            {
                interpretation = result.InterpretationText;
                return true;
            }
            interpretation = null;
            return false;
        }

        /// <summary>
        /// Copies the sequences in insertion order; any bounds check beyond these two is left to
        /// the list's own CopyTo.
        /// </summary>
        public void CopyTo(EscapeSequence[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new TordadexArgumentNullException("array は nullです。");
            }
            if (arrayIndex < 0)
            {
                throw new TordadexArgumentOutOfRangeException("arrayIndex", arrayIndex, "arrayIndex が 0 未満です。");
            }
            escapeList.CopyTo(array, arrayIndex);
        }

        public IEnumerator<EscapeSequenceCollection.KeyValuePair> GetEnumerator()
        {
            return new Enumerator(this);
        }

        IEnumerator<EscapeSequence> IEnumerable<EscapeSequence>.GetEnumerator()
        {
            yield break;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            yield break;
        }

        void ICollection<KeyValuePair<string,EscapeSequence>>.Add(KeyValuePair<string, EscapeSequence> item)
        {
            Add(item.Key, item.Value);
        }

        /// <summary>
        /// The key must equal the value's Symbol or the call throws; membership is then tested by
        /// reference.
        /// </summary>
        bool ICollection<KeyValuePair<string,EscapeSequence>>.Contains(KeyValuePair<string, EscapeSequence> item)
        {
            if (item.Key != item.Value.Symbol)
            {
                throw new TordadexArgumentException("指定されたキーとEscapeSequenceのシンボル名が一致しません。");
            }
            return Contains(item.Value);
        }

        /// <summary>
        /// Copies each entry as a (Symbol, sequence) pair. The loop does no capacity check, so an
        /// array shorter than arrayIndex + Count fails with IndexOutOfRangeException on the write.
        /// </summary>
        void ICollection<KeyValuePair<string, EscapeSequence>>.CopyTo(KeyValuePair<string, EscapeSequence>[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new TordadexArgumentNullException("array は nullです。");
            }
            if (arrayIndex < 0)
            {
                throw new TordadexArgumentOutOfRangeException("arrayIndex", arrayIndex, "arrayIndex が 0 未満です。");
            }
            for (int i = 0; i < escapeList.Count; i++)
            {
                array[i + arrayIndex] = new KeyValuePair<string, EscapeSequence>(escapeList[i].Symbol, escapeList[i]);
            }
        }

        /// <summary>
        /// The key must equal the value's Symbol or the call throws; removal is then by reference.
        /// </summary>
        bool ICollection<KeyValuePair<string, EscapeSequence>>.Remove(KeyValuePair<string, EscapeSequence> item)
        {
            if (item.Key != item.Value.Symbol)
            {
                throw new TordadexArgumentException("指定されたキーとEscapeSequenceのシンボル名が一致しません。");
            }
            return Remove(item.Value);
        }

        IEnumerator<KeyValuePair<string, EscapeSequence>> IEnumerable<KeyValuePair<string, EscapeSequence>>.GetEnumerator()
        {
            yield break;
        }

        /// <summary>
        /// Returns a new collection on each call, so one processor's edits do not reach another.
        /// </summary>
        public static EscapeSequenceCollection GetDefaultEscapeSequences()
        {
            EscapeSequenceCollection result = new EscapeSequenceCollection();

            // The backslash comes first, so "\\\\n" is read as an escaped backslash and then "n".
            result.Add(new EscapeSequence("\\", "\\"));
            result.Add(new EscapeSequence("r", "\r"));
            result.Add(new EscapeSequence("n", "\n"));
            result.Add(new EscapeSequence("t", "\t"));
            result.Add(new EscapeSequence("v", "\v"));
            result.Add(new EscapeSequence("0", "\0"));

            return result;
        }

        /// <summary>
        /// Walks the backing list by index with no change tracking, so adding or removing entries
        /// during a loop shifts what is visited instead of throwing.
        /// </summary>
        public class Enumerator : IEnumerator<EscapeSequenceCollection.KeyValuePair>
        {
            private EscapeSequenceCollection parent;
            private IList<EscapeSequence> list;
            private int currentIndex;

            public EscapeSequenceCollection.KeyValuePair Current
            {
                get
                {
                    return _getCurrent();
                }
            }

            object IEnumerator.Current
            {
                get 
                {
                    return Current;
                }
            }

            public Enumerator(EscapeSequenceCollection parent)
            {
                this.parent = parent;
                this.list = parent.GetList();
                this.currentIndex = -1;
            }

            /// <summary>
            /// Before the first MoveNext, and after Reset, Current is a default pair with a null
            /// Value.
            /// </summary>
            private KeyValuePair _getCurrent()
            {
                KeyValuePair current = new KeyValuePair();
                if (currentIndex != -1)
                    current = new KeyValuePair(list[currentIndex]);
                return current;
            }

            /// <summary>
            /// Stops once the next index would reach Count. At the end currentIndex stays on the
            /// last item, so Current keeps returning it.
            /// </summary>
            public bool MoveNext()
            {
                if (currentIndex + 1 >= list.Count)
                {
                    return false;
                }
                else
                {
                    currentIndex++;
                    return true;
                }
            }

            public void Reset()
            {
                currentIndex = -1;
            }

            public void Dispose()
            {
                // 特になにもしません
            }
        }
    }

    /// <summary>
    /// Maps a symbol to interpretation bytes; InterpretationText encodes and decodes through
    /// Encoding.
    /// </summary>
    public class EscapeSequence
    {
        private string symbol;
        private byte[] interpretation;
        private Encoding encoding;

        public string Symbol
        {
            get
            {
                return symbol;
            }
            set
            {
                symbol = value;
            }
        }
        public byte[] Interpretation
        {
            get
            {
                return interpretation;
            }
            set
            {
                interpretation = value;
            }
        }
        public string InterpretationText
        {
            get
            {
                return _getInterpretationText();
            }
            set
            {
                _setInterpretationText(value);
            }
        }
        /// <summary>
        /// Setting Encoding directly keeps the stored bytes, so the same bytes are read back under
        /// the new encoding. ChangeEncoding keeps the text and re-encodes it instead.
        /// </summary>
        public Encoding Encoding
        {
            get
            {
                return encoding;
            }
            set
            {
                encoding = value;
            }
        }

        /// <summary>
        /// Sets the defaults for the public constructor, so ipText there is encoded with UTF-8. A
        /// null ipText makes GetBytes throw ArgumentNullException.
        /// </summary>
        private EscapeSequence()
        {
            encoding = Encoding.UTF8; // UTF-8 に設定
            symbol = null;
            interpretation = new byte[0];
        }

        public EscapeSequence(string symbol, string ipText)
            : this()
        {
            this.symbol = symbol;
            _setInterpretationText(ipText);
        }

        private string _getInterpretationText()
        {
            return encoding.GetString(interpretation);
        }

        private void _setInterpretationText(string text)
        {
            interpretation = encoding.GetBytes(text);
        }

        /// <summary>
        /// Example: "é" is 2 bytes in UTF-8 and 1 byte after changing to Latin-1 (ISO-8859-1),
        /// while InterpretationText stays "é".
        /// </summary>
        public void ChangeEncoding(Encoding encoding)
        {
            string ipText = _getInterpretationText();
            this.encoding = encoding;
            _setInterpretationText(ipText);
        }
    }

    public class EscapeSequenceProcessor
    {
        private EscapeSequenceCollection escapeSequences;
        private EscapeSequenceNotations targetNotations;

        public EscapeSequenceCollection EscapeSequences
        {
            get
            {
                return escapeSequences;
            }
        }

        public EscapeSequenceNotations TargetNotations
        {
            get
            {
                return targetNotations;
            }
            set
            {
                targetNotations = value;
            }
        }

        /// <summary>
        /// Chains to the default escape sequences and to the Octal | Hexadecimal notation flags.
        /// </summary>
        public EscapeSequenceProcessor()
            : this(EscapeSequenceCollection.GetDefaultEscapeSequences())
        {
            // 特になにもしません
        }

        public EscapeSequenceProcessor(EscapeSequenceCollection escapeSequences)
            :this(escapeSequences, EscapeSequenceNotations.Octal | EscapeSequenceNotations.Hexadecimal)
        {
            // 特になにもしません
        }

        public EscapeSequenceProcessor(EscapeSequenceCollection escapeSequences, EscapeSequenceNotations targetNotations)
        {
            this.escapeSequences = escapeSequences;
            this.targetNotations = targetNotations;
        }

        public string DoProcessingSequences(string source)
        {
            return DoProcessingSequences(source, false);
        }

        /// <summary>
        /// Requires a line without '\n', because '\n' is used below to mark the places where a
        /// symbol was found.
        /// </summary>
        public string DoProcessingSequences(string source, bool checkDoubleQuotation)
        {
            if (source.Split('\n').Length != 1)
            {
                throw new TordadexArgumentException("DoProcessingSequencesで処理できるのは１行の文字列です。");
            }

            // When the line has at least two double quotes, only spaces may appear outside the
            // outer pair. The quote characters are then dropped and the inner parts joined, so
            // "ab"   gives ab and "a"b" gives ab. A line with fewer than two quotes is left
            // unchanged.
            if (checkDoubleQuotation)
            {
                string[] buff = source.Split('"');
                if (buff.Length >= 3)
                {
                    if (buff[0].Replace(" ", "") != "")
                    {
                        throw new TordadexArgumentException("文字列リテラルの処理でエラーが発生しました。ダブルクオーテーション記号が含まれますが、先頭位置に使用されていません。");
                    }
                    if(buff[buff.Length-1].Replace(" ", "") != "")
                    {
                        throw new TordadexArgumentException("文字列リテラルの処理でエラーが発生しました。ダブルクオーテーション記号が含まれますが、末端位置で使用されていません。");
                    }
                    source = "";
                    for (int i = 1; i < buff.Length - 1; i++)
                    {
                        source += buff[i];
                    }
                }
            }

            // buffer holds the literal pieces, and escapeSequences[k] is the sequence found
            // between buffer[k] and buffer[k + 1], so buffer always holds one item more than
            // escapeSequences.
            List<string> buffer = new List<string>();
            buffer.Add(source);

            List<EscapeSequence> escapeSequences = new List<EscapeSequence>();

            // Example with the default set: the text a\tb\nc is first split at \n into a\tb and c,
            // then at \t into a and b. Inserting at index i + k keeps the order, so the pieces a,
            // b, c end up with t and n between them.
            for (int i = 0; i < buffer.Count; i++)
            {
                for (int j = 0; j < this.escapeSequences.Count; j++)
                {
                    // Symbols are tried in collection order across the whole text, so an earlier
                    // symbol can consume a backslash meant for a later one. The default collection
                    // therefore lists the backslash first.
                    string[] lines = buffer[i]
                        .Replace("\\" + this.escapeSequences[j].Symbol, "\n").Split('\n');

                    if (lines.Length >= 2)
                    {
                        // The piece is replaced by its parts in place. The j loop then continues
                        // on the first part, and the later parts are reached as later values of i
                        // and checked against every symbol.
                        buffer.RemoveAt(i);
                        for (int k = 0; k < lines.Length; k++)
                        {
                            buffer.Insert(i + k, lines[k]);
                            if (k + 1 < lines.Length)
                            {
                                escapeSequences.Insert(i + k, this.escapeSequences[j]);
                            }
                        }
                    }
                }
            }

            // Rebuilds the text as piece, interpretation, piece and so on, ending with the last
            // piece; with no matches this is just the original text.
            source = "";
            for (int i = 0; i < escapeSequences.Count; i++)
            {
                source += buffer[i] + escapeSequences[i].InterpretationText;
            }
            source += buffer[buffer.Count-1];


            return source;
        }
    }
}
