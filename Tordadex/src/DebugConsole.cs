/*
 * Formats debug messages and writes them to every TextWriter in DebugConsole.OutputWriters, a list
 * that starts with Console.Out. Each Push method passes its text through _arrangeMessage, which
 * adds a time stamp and an optional session name and wraps lines to LineWidth. _writeToAllStreams
 * then writes and flushes every writer while holding two locks. DebugConsoleHelper keeps a session
 * name for repeated calls and offers a StreamWriter whose written text is routed back into
 * WriteLine. PushInitializeMessage builds a banner from TordadexUtility's settings and from
 * assembly, argument, system and memory details, so those settings need to be stored before it
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Tordadex
{
    /// <summary>
    /// 目的別の振る舞いをするデバッグ出力ユーティリティです。
    /// </summary>
    public class DebugConsoleHelper
    {
        //プロパティ
        #region Property

        /// <summary>
        /// 機能セッション名(半角３文字で指定が推奨される)を取得・設定します。
        /// </summary>
        public string FunctionName
        {
            get
            {
                return functionName;
            }
            set
            {
                // The value must be all half-width in Shift_JIS; its length is not checked.
                if (value.IsHalfWidth() == false)
                {
                    throw new DebugConsoleFunctionNameException("機能セッション名は半角文字列３文字で指定することが推奨されています。");
                }

                functionName = value;
            }
        }

        /// <summary>
        /// リダイレクト出力用ストリームを取得します。
        /// </summary>
        public StreamWriter Out
        {
            get
            {
                return output;
            }
        }

        #endregion

        //フィールド
        private string functionName;
        private StreamWriter output;

        //コンストラクタ
        /// <summary>
        /// 既定のインスタンスを初期化します。
        /// </summary>
        public DebugConsoleHelper()
        {
            // Null means messages are written without a session column.
            functionName = null;

            Encoding enc = Encoding.UTF8;

            //デバッグリダイレクト用ストリーム
            output = new StreamWriter(new IO.StringEventStream(enc), enc);
            // AutoFlush passes text to the StringEventStream after every Write call instead of
            // holding it in the writer's buffer.
            output.AutoFlush = true;
            ((IO.StringEventStream)output.BaseStream).Wrote += (sender, e) =>
            {
                // Each chunk the stream reports becomes one WriteLine call, so text written
                // through Out is logged under this helper's session name.
                string text = e.Text;

                //改行コードなし...デバッグ出力関数に任せる。
                this.WriteLine(text);
            };
        }

        /// <summary>
        /// 機能セッション名を指定してインスタンスを初期化します。
        /// </summary>
        /// <param name="funcName">機能セッション名</param>
        public DebugConsoleHelper(string funcName)
            : this()
        {
            // Assigned directly, so the FunctionName setter's check is skipped.
            // DebugConsole.Push(name, str) still rejects a full-width name when WriteLine runs.
            functionName = funcName;
        }

        /// <summary>
        /// 指定された文字列をデバッグコンソールに出力します。改行文字が含まれる場合はバックログ上の複数行にわたって出力されます。
        /// </summary>
        /// <param name="str">出力文字列</param>
        public void WriteLine(string str)
        {
            // Passes an empty array so String.Format is skipped, and braces in str are written
            // literally.
            WriteLine(str, new object[0]);
        }

        /// <summary>
        /// 指定された文字列をデバッグコンソールに出力します。改行文字が含まれる場合はバックログ上の複数行にわたって出力されます。
        /// </summary>
        /// <param name="str">出力文字列</param>
        /// <param name="datas">枠組み指定詞に対応するデータ</param>
        public void WriteLine(string str, params object[] datas)
        {
            // With arguments, str is a composite format string; for example, ("{0} of {1}", 3, 5)
            // logs "3 of 5".
            if (datas.Length != 0)
            {
                //枠組み指定詞で示された要素を挿入してフォーマット化
                str = String.Format(str, datas);
            }

            //名前が指定されているならバックログ出力
            if (functionName == null)
            {
                DebugConsole.Push(str);
            }
            else
            {
                DebugConsole.Push(functionName, str);
            }
        }

        /// <summary>
        /// 文字列をデバッグコンソール上の中央に記録します。
        /// </summary>
        /// <param name="str">記録する文字列</param>
        public void WriteCenter(string str)
        {
            // Without a name the overload without a function session is used, as in WriteLine.
            if (functionName == null)
            {
                DebugConsole.PushCenter(str);
            }
            else
            {
                DebugConsole.PushCenter(functionName, str);
            }
        }
    }

    /// <summary>
    /// DebugConsoleの内部ロックとして使用するオブジェクトです。
    /// </summary>
    public class DebugConsoleLocker
    {
        /// <summary>
        /// 既定のインスタンスを初期化します。
        /// </summary>
        public DebugConsoleLocker()
        {
            dummy = 0;
        }

        private int dummy;

        /// <summary>
        /// ダミーメソッドです。ここに定義したメソッドは実行しても無意味です。
        /// </summary>
        public int DummyMethod()
        {
            dummy++;
            return dummy;
        }
    }

    /// <summary>
    /// 共通クラスライブラリにおけるデバッグ出力機能を提供する静的クラスです。
    /// </summary>
    public static class DebugConsole
    {
        #region プロパティ宣言
        #region 第一検査領域
        //第一検査領域
        /// <summary>
        /// 出力ストリームのリストを取得します。 デバッグリダイレクトなどはここに入れます。
        /// </summary>
        public static List<TextWriter> OutputWriters
        {
            get
            {
                // Returns the live list, so a writer added here receives every later message.
                return outputWriters;
            }
        }

        /// <summary>
        /// バックログ出力する一行の行幅(改行を含まない)の文字数を取得又は設定します。
        /// </summary>
        public static int LineWidth
        {
            get
            {
                return lineWidth;
            }
            set
            {
                // The value is not validated. _arrangeMessage subtracts the header width from it,
                // and the alignment helpers subtract fixed margins.
                lineWidth = value;
            }
        }

        /// <summary>
        /// バックログの改行コードを取得または設定します。
        /// </summary>
        public static string NewLine
        {
            get
            {
                return newLine;
            }
            set
            {
                newLine = value;
            }
        }

        /// <summary>
        /// ロック用のオブジェクトを取得します。
        /// </summary>
        public static DebugConsoleLocker Locker
        {
            get
            {
                // Exposed so callers can lock the same object _writeToAllStreams takes, for
                // example to keep a group of messages together.
                return locker;
            }
        }

        #endregion
        #endregion

        #region 静的メンバ宣言
        static DebugConsole()
        {
            //デフォルトのStandardoutをストリームに追加しておく
            outputWriters = new List<TextWriter>();
            // Console output is on by default; it stops only if Console.Out is removed from
            // OutputWriters.
            outputWriters.Add(Console.Out);

            //一行の行幅(文字数)をデフォルト値で初期化
            lineWidth = 79;

            //ロック用のオブジェクトを生成
            locker = new DebugConsoleLocker();

            //改行コードの設定
            newLine = "\r\n";
        }

        /// <summary>
        /// Takes the shared locker first, then the list. Monitor locks are reentrant, so a caller
        /// already holding Locker can write several messages while other threads wait. Each writer
        /// is flushed after every message.
        /// </summary>
        private static void _writeToAllStreams(string str)
        {
            lock (locker)
            {
                lock (outputWriters)
                {
                    //登録された全てのストリームに書き込みを行う
                    foreach (TextWriter tw in outputWriters)
                    {
                        tw.Write(str);
                        tw.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// Prefixes each wrapped segment with the header and wraps so the text fits LineWidth; a
        /// full-width character counts as two columns. Example with LineWidth 79 and head "EXH":
        /// the header "12:34:56 | EXH | " is 17 characters, so enableWidth is 62. A line breaks
        /// when the count plus 2 exceeds 62, that is, after 61 half-width characters.
        /// </summary>
        private static string _arrangeMessage(string head, string message, bool addHeader)
        {
            //ヘッダ文字列の生成
            string headerStr = "";

            if (addHeader)
            {
                // "HH" gives a 24-hour clock, so 01:00 and 13:00 print differently.
                headerStr += DateTime.Now.ToString("HH:mm:ss") + " | ";

                if (head != null && head != "")
                {
                    headerStr += head + " | ";
                }
            }

            //ヘッダ文字列を除いた文字配置可能数
            int enableWidth = lineWidth - headerStr.Length;

            // Splits only on '\n'. A '\r' from CRLF input stays in the text and counts as one
            // column.
            string[] ls = message.Split(new char[] { '\n' });
            string builderStr = "";

            for (int i = 0; i < ls.Length; i++)
            {
                string lineStr = ls[i];
                string lineBuildStr = "";
                int widthCounter = 0;

                //行の文字数分ループ
                for (int j = 0; j < lineStr.Length; j++)
                {
                    // The header is repeated at the start of every wrapped segment, not only the
                    // first.
                    if (widthCounter == 0)
                    {
                        lineBuildStr += headerStr;
                    }

                    char chr = lineStr[j];

                    lineBuildStr += chr.ToString();

                    if (chr.IsHalfWidth())
                    {
                        widthCounter++;
                    }
                    else
                    {
                        widthCounter += 2;
                    }

                    //有効文字数を超えていたら改行
                    if (widthCounter + 2 > enableWidth)
                    {
                        // After a wrap the counter restarts at 0, so the next character begins a
                        // new segment with the header.
                        lineBuildStr += NewLine;
                        widthCounter = 0;
                    }
                }

                bool enable = true;

                //余分な改行を除去
                if (widthCounter == 0)
                {
                    if (lineBuildStr.Length != 0)
                    {
                        // Removes the NewLine added by a wrap at the very end of the line.
                        lineBuildStr = lineBuildStr.Substring(0, lineBuildStr.Length - NewLine.Length);
                    }
                    else
                    {
                        // An empty source line produces nothing, so blank lines and a trailing
                        // '\n' are dropped. Callers use " " to keep a spacer line, as
                        // ExceptionHandler does.
                        enable = false;
                    }
                }

                if (enable)
                {
                    builderStr += lineBuildStr;
                    // Every kept line ends with newLine, so any non-empty result ends with a line
                    // break.
                    builderStr += newLine;
                }
            }

            return builderStr;
        }

        /// <summary>
        /// Pads both sides with patChar to place message in the middle of enableWidth columns,
        /// where columns are Shift_JIS bytes. Example: enableWidth 68 and a 24-column message give
        /// ret = 34 - 12 = 22. That means 21 fill characters on each side and a 66-column result.
        /// </summary>
        private static string _centeringMessage(string message, int enableWidth, char patChar)
        {
            if (patChar.IsFullWidth())
            {
                throw new DebugConsoleException("文字列のセンタリングに失敗しました。センタリング時に使用する文字(patChar)は、半角でなければなりません。");
            }

            // Counts Shift_JIS bytes, so each full-width character takes two columns.
            int bc = message.GetByteCharCount();
            if (enableWidth < bc)
            {
                throw new DebugConsoleException("文字列のセンタリングに失敗しました。指定された文字列は有効幅には入りきらない文字数です。");
            }

            int ret = enableWidth / 2 - (bc + 1) / 2;

            // A message wider than about enableWidth - 2 gets no fill instead of a negative count.
            string patternStr = new string(patChar, Math.Max(ret - 1, 0));

            //センタリングした文字列を生成
            string ret_s = patternStr + message + patternStr;
            // An odd character count gets one extra patChar appended on the right.
            if (message.Length % 2 != 0)
            {
                ret_s += patChar.ToString();
            }

            return ret_s;
        }

        /// <summary>
        /// Left-pads with patChar so the message ends three columns before enableWidth. Example:
        /// width 79 and " Explorers of the Binary World" (30 columns) leave a gap of 49, filled
        /// with 46 spaces.
        /// </summary>
        private static string _rightAligningMessage(string message, int enableWidth, char patChar)
        {
            if (patChar.IsFullWidth())
            {
                throw new DebugConsoleException("文字列のセンタリングに失敗しました。センタリング時に使用する文字(patChar)は、半角でなければなりません。");
            }

            int bc = message.GetByteCharCount();
            if (enableWidth < bc)
            {
                throw new DebugConsoleException("文字列のセンタリングに失敗しました。指定された文字列は有効幅には入りきらない文字数です。");
            }

            int ret = enableWidth - bc;

            // Three columns fewer than the gap; a gap under 3 gets no fill.
            string patternStr = new string(patChar, Math.Max(ret - 3, 0));

            //右詰めした文字列を生成
            string ret_s = patternStr + message;

            return ret_s;
        }

        /// <summary>
        /// Builds the startup banner. appendLine adds a line as given, and appendInfo indents it by
        /// one space. Reads TordadexUtility's title, URL and meta file path, so the banner shows
        /// whatever Initialize stored before calling PushInitializeMessage.
        /// </summary>
        private static string _getInitializeMessage()
        {
            string result = "";

            Action<string> appendLine = (str) => 
                {
                    result += str + newLine;
                };

            Action<string> appendInfo = (str) =>
                {
                    result += " " + str + newLine;
                };

            appendLine(_centeringMessage(" Tordadex Debug Console ", lineWidth, '*'));
            appendLine(_rightAligningMessage(" Explorers of the Binary World", lineWidth, ' '));
            appendLine(" このデバッグログは、共通クラスライブラリTordadexLibraryより出力されたものです。特定の操作で致命的なエラー(Fatal Exception Throw)が発生する場合は、デバッグモードを使用し起動からエラー発生までのデバッグログのメインストリームをこのファイルに記録してください。");
            appendLine(" このデバッグログには、実行時のディレクトリや例外発生時の関連ファイルのパスを記録する都合上、お使いのコンピュータのユーザ名などが含まれる場合がございます。不用意に不特定多数の人物が閲覧できる状態にしないことを強く推奨致します。");
            appendLine(_rightAligningMessage("lorsavan", lineWidth, ' '));
            // A rule one column shorter than LineWidth.
            appendLine(new string('*', lineWidth - 1));

            appendInfo("[Software Information]");
            appendInfo("Product    = " + TordadexUtility.SoftwareTitle);
            appendInfo("SupportURL = {");
            appendInfo(TordadexUtility.SoftwareSupportUrl);
            appendInfo("}");
            appendInfo("MetaFile   = {");
            // Null when Initialize received no ApplicationMetaData, or when that data was built
            // from values instead of loaded from a file.
            if (TordadexUtility.ApplicationMetaFilePath == null)
            {
                appendInfo("invalid");
            }
            else
            {
                appendInfo(TordadexUtility.ApplicationMetaFilePath);
            }
            appendInfo("}");
            appendInfo("");

            appendInfo("[Assembly Information]");
            appendInfo("Assembly   = " + AssemblyInformationUtility.EntryAssemblyInformation.FullName);
            appendInfo("Version    = " + AssemblyInformationUtility.EntryAssemblyInformation.GetVersion().ToStringWithNeutralInfo(" (Disabled)"));
            appendInfo("TargetCLR  = " + AssemblyInformationUtility.EntryAssemblyInformation.GetTargetRuntimeVersion().ToString());
            appendInfo("CurrentCLR = " + AssemblyInformationUtility.EntryAssemblyInformation.GetCurrentRuntimeVersion().ToString());
            appendInfo("Path       = {");
            appendInfo(AssemblyInformationUtility.EntryAssemblyInformation.Path);
            appendInfo("}");
            appendInfo("Com Line   = {");
            appendInfo(System.Environment.CommandLine);
            appendInfo("}");
            appendInfo("");

            appendInfo("[Arguments]");
            string[] args = System.Environment.GetCommandLineArgs();
            // Element 0 is the program itself, so only the later elements are parsed as arguments.
            if (args.Length >= 2)
            {
                string[] enableargs = new string[args.Length - 1];
                for (int i = 0; i < enableargs.Length; i++)
                {
                    enableargs[i] = args[i + 1];
                }
                Dictionary<string, string> argdic = ArgumentService.Convert(enableargs);

                foreach (var pair in argdic)
                {
                    string key = pair.Key;
                    string value = pair.Value;

                    string kvLine = "";

                    //keyが10文字を超える場合は先頭7文字以外を切り捨てて「...」表記
                    if (key.Length > 10)
                    {
                        // Keeps 7 characters plus "...", so "outputfolder" becomes "outputf...";
                        // PadRight then aligns shorter keys to 10 columns.
                        key = key.Substring(0, 7) + "...";
                    }
                    key = key.PadRight(10);

                    kvLine = key + " = ";

                    //valueが余りに長い場合は複数行にわたって表記
                    if (value.Length > (lineWidth - 14))
                    {
                        // Values longer than lineWidth - 14 (65 at the default 79) go on their own
                        // line between braces.
                        kvLine += "{" + newLine +
                            " " + value + newLine +
                            " }";
                    }
                    else
                    {
                        kvLine += value;
                    }

                    appendInfo(kvLine);
                }

                // True for "/debug" or "-debug" with or without a ":value", because
                // ArgumentService strips the prefix and splits off the value.
                appendInfo("--DebugOpt = " + argdic.ContainsKey("debug").ToString());
            }
            else
            {
                appendInfo("Not detected.");
            }
            appendInfo("");

            appendInfo("[Tordadex Library Information]");
            appendInfo("Assembly   = " + AssemblyInformationUtility.LibraryInformation.FullName);
            appendInfo("Version    = " + AssemblyInformationUtility.LibraryInformation.GetVersion().ToStringWithNeutralInfo(" (Disabled)"));
            appendInfo("TargetCLR  = " + AssemblyInformationUtility.LibraryInformation.GetTargetRuntimeVersion().ToString());
            appendInfo("CurrentCLR = " + AssemblyInformationUtility.LibraryInformation.GetCurrentRuntimeVersion().ToString());
            appendInfo("Path       = {");
            appendInfo(AssemblyInformationUtility.LibraryInformation.Path);
            appendInfo("}");
            appendInfo("");

            appendInfo("[Operating System]");
            System.OperatingSystem os = System.Environment.OSVersion;
            appendInfo("System     = " + os.ToString());
            appendInfo("Product    = " + SystemInformation.OperationSystemInformationService.GetSystemName(os));
            appendInfo("Platform   = " + os.Platform.ToString());
            appendInfo("Version    = " + new VersionString(os.Version).ToString());
            appendInfo("");

            appendInfo("[Computer Information]");
            System.Drawing.Size disp = SystemInformation.ComputerInformationService.GetDisplaySize();
            SystemInformation.ComputerInformationService.MemoryInformation meminfo =
                SystemInformation.ComputerInformationService.GetMemoryInformation();
            
            appendInfo("Display-W  = " + disp.Width);
            appendInfo("Display-H  = " + disp.Height);
            // Each value is shown in bytes and in whole megabytes, using integer division by
            // 1,048,576. The '#' pattern prints nothing for a value of zero.
            appendInfo("Memory(PT) = " + meminfo.TotalPhysicalMemory.ToString("###,###,###,###,###,###,###") + " bytes (" + (meminfo.TotalPhysicalMemory / (1024 * 1024)).ToString("###,###,###,###,###,###,###") + " MB)");
            appendInfo("Memory(PA) = " + meminfo.AvailablePhysicalMemory.ToString("###,###,###,###,###,###,###") + " bytes (" + (meminfo.AvailablePhysicalMemory / (1024 * 1024)).ToString("###,###,###,###,###,###,###") + " MB)");
            appendInfo("Memory(TT) = " + meminfo.TotalMemory.ToString("###,###,###,###,###,###,###") + " bytes (" + (meminfo.TotalMemory / (1024 * 1024)).ToString("###,###,###,###,###,###,###") + " MB)");
            appendInfo("Memory(TA) = " + meminfo.TotalAvailableMemory.ToString("###,###,###,###,###,###,###") + " bytes (" + (meminfo.TotalAvailableMemory / (1024 * 1024)).ToString("###,###,###,###,###,###,###") + " MB)");

            appendInfo("");

            return result;
        }
        #endregion

        #region フィールド宣言
        //フィールド
        private static List<TextWriter> outputWriters;
        private static int lineWidth;
        private static string newLine;
        private static DebugConsoleLocker locker;
        #endregion
        #region メソッド宣言
        #region Public
        /// <summary>
        /// 初期化用のメッセージを出力します。
        /// </summary>
        public static void PushInitializeMessage()
        {
            // Printed without a header so the banner keeps its own layout, but it is still wrapped
            // to LineWidth.
            _writeToAllStreams(_arrangeMessage(
                null, 
                _getInitializeMessage(),
                false));
        }
        #region 通常メッセージ
        /// <summary>
        /// デバッグコンソールに通常のデバッグメッセージを放流します。
        /// </summary>
        /// <param name="message">デバック出力するメッセージ</param>
        public static void Push(string message)
        {
            _writeToAllStreams(_arrangeMessage(
                null, 
                message, 
                true));
        }

        /// <summary>
        /// 機能セッションに対してデバッグコンソールに通常のデバッグメッセージを放流します。
        /// </summary>
        /// <param name="functionName">機能セッション名(この文字列は半角でなければならない)</param>
        /// <param name="message">デバック出力するメッセージ</param>
        public static void Push(string functionName, string message)
        {
            // Unlike the FunctionName setter, this check runs on every call; an invalid name
            // throws before anything is written.
            if (!functionName.IsHalfWidth())
            {
                throw new DebugConsoleFunctionNameException("機能セッション名は半角で指定してください。");
            }

            _writeToAllStreams(_arrangeMessage(
                functionName, 
                message, 
                true));
        }
        #endregion

        #region 特化メッセージ
        /// <summary>
        /// 機能セッション名を付随しないエラー/警告/情報(No Header)を放流します。
        /// </summary>
        /// <param name="message">デバック出力するメッセージ</param>
        public static void PushWithOutHeader(string message)
        {
            _writeToAllStreams(_arrangeMessage(
                null, 
                message, 
                false));
        }

        /// <summary>
        /// 中央合わせのメッセージを放流します。
        /// </summary>
        /// <param name="message">デバック出力するメッセージ</param>
        public static void PushCenter(string message)
        {
            // The 11 subtracted columns leave room for the "HH:mm:ss | " time stamp that
            // _arrangeMessage adds.
            _writeToAllStreams(_arrangeMessage(
                null, 
                _centeringMessage(" " + message + " ", lineWidth - 11, '-'), 
                true));
        }

        /// <summary>
        /// 機能セッションに対して中央合わせのメッセージを放流します。
        /// </summary>
        /// <param name="functionName">機能セッション名(この文字列は半角でなければならない)</param>
        /// <param name="message">デバック出力するメッセージ</param>
        public static void PushCenter(string functionName, string message)
        {
            // 13 plus the name length covers the time stamp, the separators and the name; for
            // example, "EXH" leaves 79 - 16 = 63 columns.
            _writeToAllStreams(_arrangeMessage(
                functionName,
                _centeringMessage(" " + message + " ", lineWidth - (13 + functionName.Length), '-'), 
                true));
        }

        /// <summary>
        /// 右詰めのメッセージを放流します。
        /// </summary>
        /// <param name="message">デバック出力するメッセージ</param>
        /// <param name="patChar">右詰めのパターンを形成する文字(この文字は半角でなければならない)</param>
        public static void PushRight(string message, char patChar)
        {
            // The message gets one leading space and is aligned within lineWidth - 10 columns
            // before the time stamp header is added.
            _writeToAllStreams(_arrangeMessage(
                null, 
                _rightAligningMessage(" " + message, 
                    lineWidth - 10, 
                    patChar), 
                true));
        }
        #endregion
        #endregion
        #endregion
    }

    /// <summary>
    /// DebugConsoleクラスのメソッドが共通クラスライブラリに対する不正な操作により 例外を発生させる場合にスローされる例外を表します。
    /// </summary>
    public class DebugConsoleException : Exception, ITordadexException, ITordadexCriticalException
    {
        /// <summary>
        /// 既定のインスタンスを初期化します。
        /// </summary>
        public DebugConsoleException() { }

        /// <summary>
        /// 例外の原因を説明する文字列を指定してインスタンスを初期化します。
        /// </summary>
        /// <param name="message">説明メッセージ</param>
        public DebugConsoleException(string message) : base(message) { }

        /// <summary>
        /// 例外の原因を説明する文字列と、この例外の原因となる内部例外を指定してインスタンスを初期化します。
        /// </summary>
        /// <param name="message">説明メッセージ</param>
        /// <param name="innerException">内部例外</param>
        public DebugConsoleException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// DebugConsoleクラスのメソッドが不適切な機能セッション名により 例外を発生させる場合にスローされる例外を表します。
    /// </summary>     
    public class DebugConsoleFunctionNameException : DebugConsoleException, ITordadexException
    {
        /// <summary>
        /// 既定のインスタンスを初期化します。
        /// </summary>
        public DebugConsoleFunctionNameException() { }

        /// <summary>
        /// 例外の原因を説明する文字列を指定してインスタンスを初期化します。
        /// </summary>
        /// <param name="message">説明メッセージ</param>
        public DebugConsoleFunctionNameException(string message) : base(message) { }

        /// <summary>
        /// 例外の原因を説明する文字列と、この例外の原因となる内部例外を指定してインスタンスを初期化します。
        /// </summary>
        /// <param name="message">説明メッセージ</param>
        /// <param name="innerException">内部例外</param>
        public DebugConsoleFunctionNameException(string message, Exception innerException) : base(message, innerException) { }
    }
}
