/*
 * Turns an exception into display text: a short type name, and one line per stack frame giving the
 * method, file name and line number.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.IO;

namespace Tordadex.ExElements
{
    public static class ExceptionUtility
    {
        public static string GetName(Exception ex)
        {
            // Name leaves out the namespace, so a System.InvalidOperationException gives
            // "InvalidOperationException".
            return ex.GetType().Name;
        }

        public static string[] GetStacks(Exception ex)
        {
            // Passing true asks for file and line data, which exists only when debug symbols are
            // present; without them the file name is null and the line is 0.
            StackTrace st = new StackTrace(ex, true);
            string[] strings = new string[st.FrameCount];
            StackFrame[] stackFrames = st.GetFrames();
            for (int i = 0; i < st.FrameCount; i++)
            {
                //StackFrameを１つ取得する
                StackFrame sf = stackFrames[i];

                //メソッド名を取得する
                // Mono's runtime wrapper frames have no method or no declaring type.
                MethodBase method = sf.GetMethod();
                string methodName = method == null ? "?" : method.Name;
                // For method Run on type App.Worker this gives "App.Worker.Run".
                string methodFullName = (method == null || method.DeclaringType == null) ? methodName : method.DeclaringType.FullName + "." + methodName;

                //ファイル名,行番号を取得する
                string filename = Path.GetFileName(sf.GetFileName());
                int line = sf.GetFileLineNumber();

                // For example "場所 App.Worker.Run / Worker.cs 42行目"; a null filename is
                // concatenated as empty text.
                strings[i] = "場所 " + methodFullName + " / " + filename + " " + line + "行目";
            }
            return strings;
        }
    }
}
