/*
 * Expands single-line templates in which each {ident:content} placeholder is replaced by a
 * variable value (var), an environment variable (env) or the result of a named function (func).
 * FunctionProcessor.DoProcessing splits the text at '{', resolves the placeholders in order, and
 * passes the literal text after each placeholder through its EscapeSequenceProcessor. Functions
 * live in a FunctionCollection and are looked up by name. Each ScriptingFunction runs its handlers
 * with a DoFunctionEventArgs that carries the parsed arguments, a result object and the
 * processor's debug writer. Handlers report failure through the result, and DoProcessing turns a
 * failed result into an exception. Debug text written by either class is forwarded to its
 * DebugConsoleHelper when one is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Tordadex.Collections;
using Tordadex.IO;

namespace Tordadex.Text.Scripting
{
    /// <summary>
    /// A list of functions found by Name with a linear scan, kept in the order they were added; Add
    /// refuses a function whose name is already present.
    /// </summary>
    public class FunctionCollection : NativeEventDefinedList<ScriptingFunction>
    {
        /// <summary>
        /// Reading a missing name throws TordadexKeyNotFoundException. Assigning removes any
        /// function with the given name and then adds value under its own Name, so the key used
        /// here and value.Name need not match.
        /// </summary>
        public ScriptingFunction this[string name]
        {
            get
            {
                return _getScriptingFunction(name);
            }
            set
            {
                _setScriptingFunction(name, value);
            }
        }
        
        private ScriptingFunction _getScriptingFunction(string name)
        {
            foreach (ScriptingFunction function in this)
            {
                if(function.Name == name)
                {
                    return function;
                }
            }
            throw new TordadexKeyNotFoundException("FunctionCollection内に関数名 '" + name + "' という関数は存在しません。");
        }

        private void _setScriptingFunction(string name, ScriptingFunction value)
        {
            if(ContainsName(name))
            {
                Remove(name);
            }
            Add(value);
        }

        /// <summary>
        /// Duplicate names are refused with TordadexArgumentException before anything is stored;
        /// the collection initializer in GetStandardFunctions goes through this check too.
        /// </summary>
        public override void Add(ScriptingFunction function)
        {
            if(ContainsName(function))
            {
                throw new TordadexArgumentException("同じキーを持つ要素が、コレクション内に既に存在します。");
            }
            base.Add(function);
        }

        /// <summary>
        /// Returns true when at least one function with the given name was found and passed to the
        /// base Remove.
        /// </summary>
        public bool Remove(string name)
        {
            bool result = false;

            foreach (ScriptingFunction function in this)
            {
                if (function.Name == name)
                {
                    this.Remove(function);
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Uses ordinal, case-sensitive string equality, so "datetime" does not find "DateTime".
        /// </summary>
        public bool ContainsName(string name)
        {
            foreach (ScriptingFunction function in this)
            {
                if (function.Name == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Compares by Name, not by reference, so a different object with the same name counts as
        /// contained.
        /// </summary>
        public bool ContainsName(ScriptingFunction function)
        {
            return ContainsName(function.Name);
        }

        /// <summary>
        /// DateTime takes an optional .NET format (default "F", e.g. "{func:DateTime,yyyy}").
        /// GetLine takes a file path and a 0-based line number. ModulePath returns the entry
        /// assembly path. Errors are reported through Result rather than thrown, and
        /// FunctionProcessor then throws them.
        /// </summary>
        public static FunctionCollection GetStandardFunctions()
        {
            return new FunctionCollection()
            {
                new ScriptingFunction("DateTime", delegate(ScriptingFunction sender, ScriptingFunction.DoFunctionEventArgs e)
                {
                    e.DebugOut.WriteLine("標準関数: {0}", sender.Name);
                    // With no arguments the full date/time pattern "F" is used; any arguments
                    // after the first are ignored.
                    string format = "F";
                    if(e.Arguments.Length >= 1)
                    {
                        format = e.Arguments[0];
                    }
                    bool success = true;
                    Exception exResult = null;
                    string result = "";
                    // An invalid format string makes ToString throw FormatException, which is
                    // caught and reported through Result instead of propagating.
                    try
                    {
                        result = DateTime.Now.ToString(format);
                    }
                    catch (Exception ex)
                    {
                        e.DebugOut.WriteLine("標準関数: {0} で実行エラーが発生しました", sender.Name);
                        e.DebugOut.WriteLine("# {0}", ex.Message);
                        success = false;
                        exResult = ex;
                    }

                    // All three fields are set on every path, so a failed call leaves Value as an
                    // empty string and Exception holding the cause.
                    e.Result.Success = success;
                    e.Result.Exception = exResult;
                    e.Result.Value = result;
                }),

                new ScriptingFunction("GetLine", delegate(ScriptingFunction sender, ScriptingFunction.DoFunctionEventArgs e)
                {
                    e.DebugOut.WriteLine("標準関数: {0}", sender.Name);

                    bool success = true;
                    Exception exResult = null;
                    string result = "";

                    try
                    {
                        string[] args = e.Arguments;

                        // A path and a line number are both required; arguments after the second
                        // are ignored.
                        if(args.Length <= 1)
                        {
                            throw new TordadexArgumentException("標準関数 '" + sender.Name + "' 実行時に指定された引数の数が足りません。ファイル名と行数(0から始まる数値)を設定してください。");
                        }
                        string filename = args[0];
                        if(!File.Exists(filename))
                        {
                            throw new TordadexArgumentException("標準関数 '" + sender.Name + "' 実行時に指定された引数が不正です。第1引数 'ファイル名' で指定されたパスのファイルが見つかりません。");
                        }
                        int line = 0;
                        // The line number must parse as an int; for example "3" selects the fourth
                        // line of the file.
                        if(!int.TryParse(args[1], out line))
                        {
                            throw new TordadexArgumentException("標準関数 '" + sender.Name + "' 実行時に指定された引数が不正です。第2引数 '行数' は 0 から始まる数値で指定する必要があります。");
                        }
                        // The whole file is read on each call, and the bound check compares
                        // against its line count, so a 3-line file accepts 0, 1 or 2.
                        string[] lines = File.ReadAllLines(filename);
                        if(line >= lines.Length)
                        {
                            throw new TordadexArgumentException("標準関数 '" + sender.Name + "' 実行時に指定された引数が不正です。第2引数 '行数' が有効範囲外の値です。0 から始まる数値で指定する必要があります。");
                        }
                        result = lines[line];
                    }
                    catch (Exception ex)
                    {
                        // Every exception from the try block ends up here with Success false,
                        // including the argument checks above and I/O errors from ReadAllLines.
                        e.DebugOut.WriteLine("標準関数: {0} で実行エラーが発生しました", sender.Name);
                        e.DebugOut.WriteLine("# {0}", ex.Message);
                        success = false;
                        exResult = ex;
                    }

                    e.Result.Success = success;
                    e.Result.Exception = exResult;
                    e.Result.Value = result;
                }),

                new ScriptingFunction("ModulePath", delegate(ScriptingFunction sender, ScriptingFunction.DoFunctionEventArgs e)
                {
                    e.DebugOut.WriteLine("標準関数: {0}", sender.Name);

                    // Only Value is set, so Success keeps its default of true; an exception from
                    // the property lookup is not caught here and propagates to the caller.
                    e.Result.Value = AssemblyInformationUtility.EntryAssemblyInformation.Path;
                }),
            };
        }
    }

    /// <summary>
    /// A named function whose body is the DoFunction event. Every subscribed handler runs on
    /// ExecFunction, and all of them share one DoFunctionEventArgs, so a later handler sees the
    /// result of an earlier one and can overwrite it.
    /// </summary>
    public class ScriptingFunction
    {
        public delegate void DoFunctionEventHandler(ScriptingFunction sender, DoFunctionEventArgs e);

        /// <summary>
        /// Carries the input (Arguments), the output (Result) and a debug writer to the handlers;
        /// only the constructors set them.
        /// </summary>
        public class DoFunctionEventArgs : EventArgs
        {
            private string[] arguments;
            private StreamWriter debugOut;
            private DoFunctionEventResult result;

            public string[] Arguments
            {
                get
                {
                    return arguments;
                }
            }

            public DoFunctionEventResult Result
            {
                get
                {
                    return result;
                }
            }

            public StreamWriter DebugOut
            {
                get
                {
                    return debugOut;
                }
            }

            /// <summary>
            /// This form leaves Arguments and DebugOut null. The standard functions read
            /// Arguments.Length and write to DebugOut, so they need the three-argument form.
            /// </summary>
            public DoFunctionEventArgs()
                : base()
            {
                arguments = null;
                result = new DoFunctionEventResult();
            }

            public DoFunctionEventArgs(string[] arguments, StreamWriter debugOut, DoFunctionEventResult result)
                : this()
            {
                this.arguments = arguments;
                this.debugOut = debugOut;
                this.result = result;
            }
        }

        /// <summary>
        /// The mutable outcome of one call. Handlers fill it in, and FunctionProcessor checks
        /// Success and reads Value afterwards.
        /// </summary>
        public class DoFunctionEventResult
        {
            bool success;
            Exception exception;
            string value;

            public bool Success
            {
                get
                {
                    return success;
                }
                set
                {
                    success = value;
                }
            }

            public Exception Exception
            {
                get
                {
                    return exception;
                }
                set
                {
                    exception = value;
                }
            }

            public string Value
            {
                get
                {
                    return value;
                }
                set
                {
                    this.value = value;
                }
            }

            public DoFunctionEventResult()
            {
                success = true; // 特に何もなければ成功しているとみなす
                exception = null;
                value = null;
            }
        }

        private string name;
        private DebugConsoleHelper consoleHelper;
        private StreamWriter Out;

        public string Name
        {
            get
            {
                return name;
            }
        }

        public DebugConsoleHelper ConsoleHelper
        {
            get
            {
                return consoleHelper;
            }
            set
            {
                consoleHelper = value;
            }
        }

        public event DoFunctionEventHandler DoFunction;

        public ScriptingFunction(string name, DoFunctionEventHandler func)
        {
            this.name = name;
            consoleHelper = null;
            // Starting with an empty handler keeps DoFunction non-null, so ExecFunction can invoke
            // it without a null check even when func is null.
            DoFunction = delegate(ScriptingFunction sender, DoFunctionEventArgs e) { };
            DoFunction += func;

            _initDebugStreamWriter();
        }

        /// <summary>
        /// Builds a writer whose text is raised as Wrote events and forwarded to ConsoleHelper.Out
        /// when a helper is set; with no helper the text is dropped. AutoFlush makes each write
        /// reach the stream at once.
        /// </summary>
        private void _initDebugStreamWriter()
        {
            StringEventStream stream = new StringEventStream(Encoding.UTF8);
            Out = new StreamWriter(stream) { AutoFlush = true };
            stream.Wrote += delegate(StringEventStream sender, StringEventStream.WroteEventArgs e)
            {
                if (consoleHelper == null)
                    return;
                consoleHelper.Out.WriteLine(e.Text);
            };
        }

        /// <summary>
        /// Runs the handlers synchronously on the caller's thread; an exception a handler does not
        /// catch propagates to the caller.
        /// </summary>
        public void ExecFunction(DoFunctionEventArgs e)
        {
            DoFunction(this, e);
        }
    }

    /// <summary>
    /// Variables and Functions are the live collections passed in, so changes made to them affect
    /// later DoProcessing calls.
    /// </summary>
    public class FunctionProcessor
    {
        private VariableCollection variables;
        private FunctionCollection functions;
        private EscapeSequenceProcessor esProcessor;
        private DebugConsoleHelper consoleHelper;
        private StreamWriter Out;

        public VariableCollection Variables
        {
            get
            {
                return variables;
            }
        }

        public FunctionCollection Functions
        {
            get
            {
                return functions;
            }
        }

        public EscapeSequenceProcessor EscapeSequenceProcessor
        {
            get
            {
                return esProcessor;
            }
        }

        public DebugConsoleHelper ConsoleHelper
        {
            get
            {
                return consoleHelper;
            }
            set
            {
                consoleHelper = value;
            }
        }

        /// <summary>
        /// Defaults to an empty variable set and a fresh copy of the standard functions DateTime,
        /// GetLine and ModulePath.
        /// </summary>
        public FunctionProcessor()
            : this(new VariableCollection(), FunctionCollection.GetStandardFunctions())
        {
            
        }

        public FunctionProcessor(VariableCollection variables, FunctionCollection functions)
        {
            this.variables = variables;
            this.functions = functions;
            // Uses the default escape sequences; the text after each placeholder is run through
            // this processor.
            esProcessor = new EscapeSequenceProcessor();
            consoleHelper = null;

            _initDebugStreamWriter();
        }

        /// <summary>
        /// This writer is passed to every function call as DebugOut, so a function's debug output
        /// appears on the processor's ConsoleHelper, not on the function's own.
        /// </summary>
        private void _initDebugStreamWriter()
        {
            StringEventStream stream = new StringEventStream(Encoding.UTF8);
            Out = new StreamWriter(stream) { AutoFlush = true };
            stream.Wrote += delegate(StringEventStream sender, StringEventStream.WroteEventArgs e)
            {
                if (consoleHelper == null)
                    return;
                consoleHelper.Out.WriteLine(e.Text);
            };

        }

        /// <summary>
        /// Example: with the variable name = "Bob", Hi {var:name}!\n becomes "Hi Bob!" followed by
        /// a newline. The text before the first '{' is copied as it is, and a line with no '{' is
        /// returned unchanged, with no escape processing.
        /// </summary>
        public string DoProcessing(string source)
        {
            // Any '\n' rejects the input, including a trailing one; a lone '\r' passes.
            if (source.Split('\n').Length >= 2)
            {
                throw new TordadexArgumentException("FunctionProcessorでは一回のDoProcessing()で２行以上の文字列を処理することは出来ません。");
            }

            List<string> buff = new List<string>();
            List<string> idents = new List<string>();
            List<string> contents = new List<string>();
            // After the split, buff[0] is the literal prefix and each later piece starts with a
            // placeholder body.
            buff.AddRange(source.Split('{'));

            // 書式の中にエスケープ文字'{'を使用した場合の対策
            for (int i = 0; i < buff.Count; i++)
            {
                // Rejoins pieces split at an escaped "{", e.g. "a\\{b{var:x}" keeps "a\\{b" in the
                // first piece.
                if(buff[i].EndsWith("\\"))
                {
                    // A backslash at the end of the last piece has no following piece to join, so
                    // the whole call fails.
                    if(i + 1 == buff.Count)
                    {
                        throw new TordadexArgumentException("末尾に \\ 記号が使用されているため、FunctionProcessorは処理を行えませんでした。");
                    }
                    buff[i] =  buff[i] + "{" + buff[i + 1];
                    buff.RemoveAt(i+1);
                    // Stepping back re-checks the merged piece, which handles several escaped
                    // braces in a row.
                    i--;
                }
            }

            // Each piece from index 1 on is cut at its first '}' that has no backslash before it.
            // The part before it is the declaration, and the rest is the literal text that
            // follows.
            for (int i = 1; i < buff.Count; i++)
            {
                string buffStr = buff[i];
                string declareStr = "";

                // declareStrにバッファ文字列の'}'より前の文字列を取得する
                for (int j = 0; j < buffStr.Length; j++)
                {
                    // A '}' with a backslash before it stays in the declaration, together with the
                    // backslash.
                    if(buffStr[j] == '}' && buffStr[j-1] != '\\')
                    {
                        break;
                    }
                    declareStr += buffStr[j];
                }
                // バッファ文字列から先ほど取得した文字列分を削除
                buffStr = buffStr.Substring(declareStr.Length+1);
                // The Substring above skips the closing '}' with its +1. If a piece has no closing
                // '}', declareStr is the whole piece and that Substring throws
                // ArgumentOutOfRangeException.
                buff[i] = buffStr;

                // 宣言内のプロセッサ名と文字列を分離する
                string ident = declareStr.Substring(0, declareStr.IndexOf(':'));
                // ident is everything before the first ':' and content everything after it, so
                // "func:DateTime,yyyy" gives "func" and "DateTime,yyyy". A declaration without ':'
                // makes IndexOf return -1, and the Substring above then throws.
                string content = declareStr.Substring(ident.Length+1, declareStr.Length - ident.Length-1);

                idents.Add(ident);
                contents.Add(content);
            }

            // The prefix becomes the start of the output. Once it is removed, buff[i] holds the
            // literal text that follows placeholder i.
            source = buff[0];
            buff.RemoveAt(0);

            for (int i = 0; i < idents.Count; i++)
            {
                string result = "";
                if (idents[i] == "var")
                {
                    // Only spaces are trimmed from the name; a missing variable makes the
                    // Dictionary indexer throw KeyNotFoundException.
                    result = variables[contents[i].Trim(' ')];
                }
                else if (idents[i] == "env")
                {
                    // An undefined environment variable gives null, which appends nothing to the
                    // output.
                    result = System.Environment.GetEnvironmentVariable(contents[i].Trim(' '));
                }
                else if (idents[i] == "func")
                {
                    // contentをデリミタで区切る。
                    List<string> functionContents = new List<string>(contents[i].Split(','));
                    // Rejoins pieces that were split at commas inside a quoted argument. For
                    // example {func:DateTime,"yyyy, MM"} yields the single argument "yyyy, MM",
                    // with its quotes kept, because quotes are not removed here.
                    for (int j = 0; j < functionContents.Count; j++)
                    {
                        functionContents[j] = functionContents[j].Trim(' ');
                        // An empty piece, such as the one a trailing comma leaves, makes the [0]
                        // index throw IndexOutOfRangeException.
                        if (functionContents[j][0] == '"' && functionContents[j][functionContents[j].Length - 1] != '"')
                        {
                            if (j + 1 == functionContents.Count)
                            {
                                throw new TordadexArgumentException("クォーテーションの開始と終了のペアを正しく検知できませんでした。");
                            }
                            functionContents[j] = functionContents[j] + "," + functionContents[j + 1];
                            functionContents.RemoveAt(j + 1);
                            j--;
                        }
                    }
                    // The first piece names the function and the rest become its arguments, so
                    // "GetLine,a.txt,2" calls GetLine with ["a.txt", "2"].
                    string functionName = functionContents[0];
                    functionContents.RemoveAt(0);
                    string[] functionArgs = functionContents.ToArray();

                    // An unknown name throws TordadexKeyNotFoundException from the collection
                    // indexer.
                    ScriptingFunction func = functions[functionName];
                    ScriptingFunction.DoFunctionEventArgs e = new ScriptingFunction.DoFunctionEventArgs(functionArgs, Out, new ScriptingFunction.DoFunctionEventResult());
                    func.ExecFunction(e);
                    // A failed result is rethrown as TordadexArgumentException, with the
                    // function's own exception as the inner exception.
                    if (!e.Result.Success)
                    {
                        throw new TordadexArgumentException("関数 '" + functionName + "' の実行に失敗しました。", e.Result.Exception);
                    }
                    result = e.Result.Value;
                }
                else
                {
                    throw new TordadexArgumentException("ProcessorIdentifier '" + idents[i] + "' は対応していません。");
                }

                // The output is built in placeholder order: the resolved value, then the
                // escape-processed literal that followed it.
                source += result;
                if(i < buff.Count)
                {
                    source += esProcessor.DoProcessingSequences(buff[i]);
                }
            }

            return source;
        }
    }

    public class VariableCollection : Dictionary<string, string>
    {
        // NOTE: Dictionaryクラスでの処理で充分なのでオーバーライドは特にしない。
    }
}
