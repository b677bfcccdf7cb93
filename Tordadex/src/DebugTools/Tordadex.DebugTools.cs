using System.Threading;
using System.Windows.Forms;
using Tordadex.IO;

namespace Tordadex.DebugTools
{
    /// <summary>
    /// A background thread that calls Application.DoEvents every Distance seconds, so that queued
    /// window messages keep being processed while the program is busy.
    /// </summary>
    public static class Undeadlocker
    {
        private static Thread thread;
        private static ThreadStart loop;
        private static DebugConsoleHelper helper;
        private static bool alert;
        private static int distance;

        public static DebugConsoleHelper ConsoleHelper
        {
            get
            {
                return helper;
            }
            // Assigning null throws NullReferenceException here, because the name is set on the
            // new value. Logging stays off only while the helper is the null it starts as.
            set
            {
                (helper = value).FunctionName = "UDL";
            }
        }

        public static bool Alert
        {
            get
            {
                return alert;
            }
            set
            {
                alert = value;
            }
        }

        public static int Distance
        {
            get
            {
                return distance;
            }
            set
            {
                distance = value;
            }
        }

        static Undeadlocker()
        {
            // The thread is created when the class is first used. A Thread can be started only
            // once, so after Stop aborts it, Start runs the same loop on a new thread.
            thread = new Thread
            (loop = new ThreadStart(delegate
            {
                while (true)
                {
                    // Distance is read at the start of each wait, so a change takes effect on the
                    // next cycle. A value of 0 or less turns this into a busy loop with no pause.
                    for (int i = 0; i < distance; i++)
                    {
                        Thread.Sleep(1000);
                    }
                    Application.DoEvents();
                    if (alert)
                        _write("DoEventsが実行されました。");
                }
            }));
            // A background thread, so a program that never calls Stop can still exit.
            thread.IsBackground = true;
            helper = null;
            alert = false;
            distance = 5;
        }

        private static void _write(string message)
        {
            if (helper == null)
                return;
            helper.WriteLine(message);
        }

        public static void Start()
        {
            _write("UndeadLockerを開始します。");
            // Calling Start twice is harmless because a running thread only causes a log line.
            if(thread.IsAlive)
            {
                _write("UndeadLockerはすでに開始されています。");
                return;
            }
            if ((thread.ThreadState & ThreadState.Unstarted) == 0)
            {
                thread = new Thread(loop) { IsBackground = true };
            }
            thread.Start();
        }

        public static void Stop()
        {
            _write("UndeadLockerを停止します。");
            thread.Abort();
            // Waits for the abort, so a Start right after Stop finds the thread ended.
            if (thread.IsAlive)
                thread.Join();
        }
    }
}
