/*
 * Loads INI text from a stream or file into sections of key/value entries, lets callers read and
 * set entries, and writes them back out. Every constructor ends up in the section-list
 * constructor, which creates the section collection, the comment-marker list and a
 * FunctionProcessor. The stream and path constructors then call _loadFrom, which parses line by
 * line, buffers comment lines until the next section header and stores entries through SetValue.
 * GetValue returns either the stored raw text or that text expanded by the file's
 * FunctionProcessor, whose Ini_RefValue function looks up other entries of the same file. Save
 * writes sections, their pre-comments and raw values in collection order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Tordadex.Collections;
using Tordadex.Text.Scripting;
using Tordadex.AssemblyInformationUtility;

namespace Tordadex.IniHandler
{
    public class IniFile
    {
        /// <summary>
        /// Every section added through this collection gets this file as Owner, which is how
        /// IniValue finds the FunctionProcessor.
        /// </summary>
        IniSectionCollection sections;
        Encoding defaultEncoding;
        /// <summary>
        /// Expands raw values on read; the constructors that do not take one replace it after the
        /// base constructor, so that its Ini_RefValue function is bound to this instance.
        /// </summary>
        FunctionProcessor functionProcessor;
        /// <summary>
        /// Markers that start a comment line, tried in list order; the defaults are "#", ";" and
        /// "//", and the first one prefixes pre-comments on save unless a header is set.
        /// </summary>
        NativeEventDefinedList<string> commentOutSigns;
        /// <summary>
        /// Checked by the list's ItemAdded and ItemRemoved handlers, which throw
        /// InvalidOperationException while it is false; it is true only while a constructor fills
        /// the list.
        /// </summary>
        bool allowCommentOutSignsEdit;

        public IniSectionCollection Sections
        {
            get { return sections; }
        }

        public Encoding DefaultEncoding
        {
            get { return defaultEncoding; }
            set { defaultEncoding = value; }
        }

        public FunctionProcessor FunctionProcessor
        {
            get { return functionProcessor; }
        }

        public ICollection<string> CommentOutSigns
        {
            get { return commentOutSigns; }
        }

        /// <summary>
        /// Used by the constructors that take no encoding; it becomes DefaultEncoding, which both
        /// _loadFrom and Save use.
        /// </summary>
        public static Encoding IniDefaultEncoding
        {
            get { return Encoding.GetEncoding("Shift_JIS"); }
        }

        #region コンストラクタ関連

        /// <summary>
        /// Replaces the default markers with the given ones before parsing, so only those markers
        /// start comments; the edit flag is opened just for the copy and closed again.
        /// </summary>
        public IniFile(Stream stream, Encoding encoding, ICollection<string> commentOutSigns)
            : this(new IniSection[] { }, encoding)
        {
            allowCommentOutSignsEdit = true;
            this.commentOutSigns.Clear();
            foreach (string item in commentOutSigns)
            {
                this.commentOutSigns.Add(item);
            }
            allowCommentOutSignsEdit = false;
            _loadFrom(stream);
        }

        /// <summary>
        /// Keeps the processor made by the section-list constructor, so Ini_Path is empty for files
        /// read from a stream.
        /// </summary>
        public IniFile(Stream stream, Encoding encoding)
            : this(new IniSection[] { }, encoding)
        {
            _loadFrom(stream);
        }

        public IniFile(Stream stream)
            : this(stream, IniDefaultEncoding)
        {
        }

        /// <summary>
        /// Builds a processor with Ini_Path set to the given path before reading; the file is
        /// opened read-only with FileShare.Read and closed even when parsing throws.
        /// </summary>
        public IniFile(string path, Encoding encoding)
            : this(new IniSection[] { }, encoding)
        {
            functionProcessor = GetDefaultFunctionProcessor(path, this);

            var f = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            try
            {
                _loadFrom(f);
            }
            finally
            {
                f.Close();
            }
        }

        public IniFile(string path)
            : this(path, IniDefaultEncoding)
        {
        }

        /// <summary>
        /// The given sections go through IniSectionCollection.Add, so a null entry, a duplicate
        /// name or a section already owned elsewhere throws. Callers of this constructor keep the
        /// processor they pass; the other constructors replace it.
        /// </summary>
        public IniFile(ICollection<IniSection> sections, Encoding encoding, FunctionProcessor functionProcessor)
        {
            this.sections = new IniSectionCollection(this);

            this.defaultEncoding = encoding;
            this.functionProcessor = functionProcessor;
            foreach (var item in sections)
            {
                this.sections.Add(item);
            }

            allowCommentOutSignsEdit = true;
            commentOutSigns = new NativeEventDefinedList<string>();
            // Both handlers throw once allowCommentOutSignsEdit is false, so the marker list stays
            // fixed after construction.
            commentOutSigns.ItemAdded += (sender, e) =>
            {
                if (!allowCommentOutSignsEdit) { throw new InvalidOperationException("コメントアウトの一覧を編集することが許可されていません。"); }
            };
            commentOutSigns.ItemRemoved += (sender, e) =>
            {
                if (!allowCommentOutSignsEdit) { throw new InvalidOperationException("コメントアウトの一覧を編集することが許可されていません。"); }
            };
            commentOutSigns.Add("#");
            commentOutSigns.Add(";");
            commentOutSigns.Add("//");
            allowCommentOutSignsEdit = false;
        }

        /// <summary>
        /// The base call cannot pass this, so it first gets a processor without a file; the body
        /// then swaps in one whose Ini_RefValue reads from this instance.
        /// </summary>
        public IniFile(ICollection<IniSection> sections, Encoding encoding)
            : this(sections, encoding, GetDefaultFunctionProcessor("", null))
        {
            functionProcessor = GetDefaultFunctionProcessor("", this);
        }

        public IniFile(ICollection<IniSection> sections)
            : this(sections, IniDefaultEncoding)
        {
        }

        public IniFile()
            : this(new IniSection[] { })
        {
        }

        #endregion

        /// <summary>
        /// Parses the stream line by line: blank lines are counted, comment lines are buffered,
        /// headers open or reuse a section, and any other line must be key=value. The reader is not
        /// disposed, so a caller's stream is left open.
        /// </summary>
        void _loadFrom(Stream s)
        {
            var reader = new StreamReader(s, defaultEncoding);
            // Entries that appear before any header are written to a section named "unknown",
            // which is created like any other section.
            string currentSection = "unknown";
            var commentBuffer = new List<string>();
            // Blank lines since the last comment line or header, since a comment resets it; stored
            // as the next section's PreCommentsPostLine. For example, "#note", a blank, a blank,
            // then "[A]" gives 2.
            int preCommentsPostLine = 0;
            // Zero-based counter; read errors report lineIndex + 1, the editor's line number.
            int lineIndex = 0;
            while (!reader.EndOfStream)
            {
                // Only spaces are trimmed, so a tab-indented line is neither blank nor a match for
                // a marker or a bracket.
                string line = reader.ReadLine().Trim(' ');
                if (line == "")
                {
                    //空行
                    preCommentsPostLine++;
                }
                else
                {
                    #region コメントアウト行かどうかの判定
                    bool isCommentOut = false;
                    // Markers are tried in list order and the first match wins.
                    for (int i = 0; i < commentOutSigns.Count; i++)
                    {
                        string sign = commentOutSigns[i];
                        // A line shorter than a marker, e.g. "x" tested against "//", is compared
                        // whole.
                        string lineHead = line.Substring(0, Math.Min(sign.Length, line.Length));
                        if (sign == lineHead)
                        {
                            isCommentOut = true;
                            // Keeps the text after the marker, spaces included: "# hello" buffers
                            // " hello", which Save writes back as "#" + " hello"; a "//x" line
                            // comes back as "#x" under default options.
                            commentBuffer.Add(line.Substring(sign.Length));
                            preCommentsPostLine = 0;
                            break;
                        }
                    }
                    #endregion

                    if (!isCommentOut)
                    {
                        //コメントアウトでない
                        if (line[0] == '[')
                        {
                            //セクションの良し
                            if (line[line.Length - 1] != ']')
                            {
                                throw new TordadexIniHandlerReadException(string.Format("INIファイルの {0} 行目でセクション名の閉じ括弧が正しく記述されていません。", lineIndex + 1));
                            }
                            // The name is taken between the brackets without trimming, so "[ Main
                            // ]" names the section " Main "; names compare case-sensitively.
                            currentSection = line.Substring(1, line.Length - 2);

                            //セクションが存在しない場合は新規登録
                            if (!sections.ContainsName(currentSection))
                            {
                                sections.Add(new IniSection(currentSection));
                            }

                            //移行のコメントをセクションの前コメントへ登録
                            foreach (var cs in commentBuffer)
                            {
                                sections[currentSection].PreComments.Add(cs);
                            }
                            sections[currentSection].PreCommentsPostLine = preCommentsPostLine;

                            commentBuffer = new List<string>();
                            preCommentsPostLine = 0;
                        }
                        else
                        {
                            //値の良し
                            var key_value = new List<string>(line.Split('='));
                            if (key_value.Count <= 1)
                            {
                                throw new TordadexIniHandlerReadException(string.Format("INIファイルの {0} 行目でキーと値が正しく記述されていません。", lineIndex + 1));
                            }

                            string key = key_value[0].Trim(' ');

                            key_value.RemoveAt(0);
                            string value = string.Join("=", key_value.ToArray()).Trim(' '); //value値に=が含まれてる場合は削らない

                            // SetValue replaces an existing key, so the last duplicate in a
                            // section wins.
                            SetValue(currentSection, key, value);
                        }
                    }
                }
                lineIndex++;
            }
        }

        /// <summary>
        /// 指定されたセクションに、指定された値を格納します。セクションが存在しない場合、作成されます。
        /// </summary>
        /// <param name="section">セクション名</param>
        /// <param name="key">値名</param>
        /// <param name="value">値（Rawの値で格納されます）</param>
        public void SetValue(string section, string key, string value)
        {
            // Section and key matching are exact, case-sensitive comparisons; the Values indexer
            // setter removes any entry with this key and adds the new one with Owner set to the
            // section.
            if (!sections.ContainsName(section)) { sections.Add(new IniSection(section)); }
            sections[section].Values[key] = new IniValue(key, value);
        }

        /// <summary>
        /// 指定されたセクションから、指定された値を取得します。
        /// </summary>
        /// <param name="section">セクション名</param>
        /// <param name="key">値名</param>
        /// <returns>格納された値</returns>
        public string GetValue(string section, string key)
        {
            return GetValue(section, key, false);
        }

        /// <summary>
        /// 指定されたセクションから、指定された値を取得します。
        /// </summary>
        /// <param name="section">セクション名</param>
        /// <param name="key">値名</param>
        /// <param name="raw">Rawの値かどうか</param>
        /// <returns>格納された値</returns>
        public string GetValue(string section, string key, bool raw)
        {
            if (raw)
            {
                // Missing sections or keys throw TordadexKeyNotFoundException instead of
                // returning null.
                return sections[section].Values[key].RawValue;
            }
            else
            {
                // Value runs the raw text through the owning file's FunctionProcessor on every
                // read, so variables such as Ini_Path and calls to Ini_RefValue are expanded each
                // time.
                return sections[section].Values[key].Value;
            }
        }

        /// <summary>
        /// Checks the section and key first, so a miss returns false with null instead of throwing;
        /// on a hit the result is the expanded value, not the raw one.
        /// </summary>
        public bool TryGetValue(string section, string key, out string result)
        {
            if (sections.ContainsName(section) && sections[section].Values.ContainsName(key))
            {
                result = GetValue(section, key);
                return true;
            }
            else
            {
                result = null;
                return false;
            }
        }

        /// <summary>
        /// Same lookup; on a miss result is defaultValue, but the return value still reports false.
        /// </summary>
        public bool TryGetValue(string section, string key, out string result, string defaultValue)
        {
            string res;
            if (TryGetValue(section, key, out res))
            {
                result = res;
                return true;
            }
            else
            {
                result = defaultValue;
                return false;
            }
        }

        /// <summary>
        /// Writes sections in collection order; each one except the first gets PresectionLine blank
        /// lines, then its pre-comments and their gap unless ThroughPresectionComment is set, then
        /// the header and one key=RawValue line per entry. With defaults, section A with
        /// pre-comment " x", gap 1 and entry k=v, followed by B, gives "# x", "", "[A]", "k=v", "",
        /// "[B]".
        /// </summary>
        public void Save(Stream s, IniFileSaveOption option)
        {
            // The writer is flushed but not closed, so the caller's stream stays open.
            var writer = new StreamWriter(s, defaultEncoding);
            for (var it = 0; it < sections.Count; it++)
            {
                IniSection sect = sections[it];
                if (it != 0)
                {
                    for (var l = 0; l < option.PresectionLine; l++)
                    {
                        writer.WriteLine();
                    }
                }
                if (!option.ThroughPresectionComment)
                {
                    foreach (var precs in sect.PreComments)
                    {
                        if (option.PresectionCommentHeader == null || option.PresectionCommentHeader == "")
                        {
                            writer.WriteLine(commentOutSigns[0] + precs);
                        }
                        else
                        {
                            writer.WriteLine(option.PresectionCommentHeader + precs);
                        }
                    }

                    // The gap is written only after at least one comment, so a section without
                    // pre-comments gets no extra blank lines from PreCommentsPostLine.
                    if (sect.PreComments.Count >= 1)
                    {
                        for (int l = 0; l < sect.PreCommentsPostLine; l++)
                        {
                            writer.WriteLine();
                        }
                    }
                }
                writer.WriteLine("[" + sect.Name + "]");
                foreach (IniValue value in sect.Values)
                {
                    // Raw values are written, so expressions survive a save and load unexpanded.
                    writer.WriteLine(value.Key + "=" + value.RawValue);
                }
            }
            writer.Flush();
        }

        public void Save(Stream s)
        {
            Save(s, new IniFileSaveOption());
        }

        public void Save(string path)
        {
            // FileMode.Create overwrites an existing file.
            var fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None);
            Save(fs);
            fs.Close();
        }

        public string Save()
        {
            var ms = new MemoryStream();
            Save(ms);
            // Decoded with the same encoding used for writing; StreamReader drops any preamble
            // that StreamWriter emitted.
            ms.Position = 0;
            return new StreamReader(ms, defaultEncoding).ReadToEnd();
        }

        /// <summary>
        /// Builds a processor that exposes the INI path and the entry assembly's path, directory
        /// and version as variables, plus Ini_RefValue. With a file, Ini_RefValue(section, key)
        /// returns the expanded value of that entry in the captured instance, so references can
        /// chain through other entries; with null it only writes a notice to DebugOut and returns
        /// an empty string.
        /// </summary>
        public static FunctionProcessor GetDefaultFunctionProcessor(string iniPath, IniFile iniFile)
        {
            var p = new FunctionProcessor();
            p.Variables.Add("Ini_Path", iniPath);
            p.Variables.Add("Ini_AssemblyPath", EntryAssemblyInformation.Path);
            p.Variables.Add("Ini_AssemblyDirectory", EntryAssemblyInformation.Dir);
            p.Variables.Add("Ini_AssemblyVersion", EntryAssemblyInformation.GetVersion().ToString());

            if (iniFile != null)
            {
                p.Functions.Add(new ScriptingFunction("Ini_RefValue", (sender, e) =>
                {
                    e.DebugOut.WriteLine("INI関数: {0}", sender.Name);
                    var success = true;
                    Exception exception = null;
                    string value = "";
                    try
                    {
                        string[] args = e.Arguments;
                        // Fewer than two arguments throw into the catch below, so the call ends
                        // with Success false.
                        if (args.Length <= 1)
                        {
                            throw new TordadexArgumentException("INI関数 '" + sender.Name + "' 実行時に指定された引数の数が足りません。セクション名と値名を設定してください。");
                        }
                        // Reads through the indexers, so a missing section or key raises
                        // TordadexKeyNotFoundException and is reported the same way.
                        value = iniFile.sections[args[0]].Values[args[1]].Value;
                    }
                    catch (Exception ex)
                    {
                        e.DebugOut.WriteLine("INI関数: {0} で実行エラーが発生しました", sender.Name);
                        e.DebugOut.WriteLine("# {0}", ex.Message);
                        success = false;
                        exception = ex;
                    }
                    // Failures are reported through Result, and the function never throws;
                    // FunctionProcessor then throws them.
                    e.Result.Success = success;
                    e.Result.Exception = exception;
                    e.Result.Value = value;
                }));
            }
            else
            {
                p.Functions.Add(new ScriptingFunction("Ini_RefValue", (sender, e) =>
                {
                    e.DebugOut.WriteLine("INI関数: {0} (無効)", sender.Name);
                    e.DebugOut.WriteLine("このFunctionProcessorはIniFileのインスタンスを指定しないまま作成されたため、{0}を使用できません。", sender.Name);
                    e.Result.Value = "";
                }));
            }

            return p;
        }
    }

    /// <summary>
    /// Options for IniFile.Save; a new instance keeps pre-comments, prefixes them with the file's
    /// first comment marker and puts one blank line between sections.
    /// </summary>
    public class IniFileSaveOption
    {
        private bool throughPresectionComment;
        private string presectionCommentHeader;
        /// <summary>
        /// Blank lines written before each section except the first; zero or a negative count
        /// writes none.
        /// </summary>
        private int presectionLine;

        /// <summary>
        /// 前コメントを削るかどうか
        /// true: 前行を削る（前コメント表示処理もしない）
        /// false: 前行を削らない（前コメント表示を行う）
        /// </summary>
        public bool ThroughPresectionComment
        {
            get { return throughPresectionComment; }
            set { throughPresectionComment = value; }
        }

        /// <summary>
        /// 前行の種別名
        /// null / 空白文字列の時、最初のコメント文字を使用します
        /// </summary>
        public string PresectionCommentHeader
        {
            get { return presectionCommentHeader; }
            set { presectionCommentHeader = value; }
        }

        /// <summary>
        /// 前行の空白行の数
        /// </summary>
        public int PresectionLine
        {
            get { return presectionLine; }
            set { presectionLine = value; }
        }

        public IniFileSaveOption()
        {
            throughPresectionComment = false;
            presectionCommentHeader = null;
            presectionLine = 1;
        }
    }
}
