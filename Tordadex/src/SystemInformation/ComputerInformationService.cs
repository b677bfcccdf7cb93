/*
 * Reads the primary screen size and the machine's memory figures. GetMemoryInformation first asks
 * OperationSystemInformationService for a system name and goes on only when its first word is
 * "Windows". It then calls GlobalMemoryStatusEx through P/Invoke into a sequential struct and
 * copies four of its counts into a MemoryInformation. A failed call throws
 * SystemInformationException, and a name check that fails throws TordadexNotImplementedException.
 * MemoryInformation keeps the four byte counts and derives the sums from them.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;

namespace Tordadex.SystemInformation
{
    /// <summary>
    /// コンピュータに関する情報を取得するクラスです。
    /// </summary>
    public static class ComputerInformationService
    {
        /// <summary>
        /// The call fills the struct passed by reference and returns false on failure; SetLastError
        /// keeps the Win32 error code readable through Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool GlobalMemoryStatusEx(ref MEMORYSTATUSEX theMemoryStatus);

        /// <summary>
        /// ディスプレイの最大解像度を取得します。
        /// </summary>
        /// <returns>ディスプレイの最大解像度</returns>
        public static Size GetDisplaySize()
        {
            // The result is the size of the primary screen's current bounds in pixels; other
            // monitors are not counted.
            return new Size()
            {
                Width = Screen.PrimaryScreen.Bounds.Width,
                Height = Screen.PrimaryScreen.Bounds.Height
            };
        }


        /// <summary>
        /// 仮想メモリおよび物理メモリの情報を取得します
        /// </summary>
        public static MemoryInformation GetMemoryInformation()
        {
            // Only the first word of the name is checked. A Windows version that GetSystemName
            // does not list gives "Unknown" and reaches the exception below, as do other
            // platforms.
            if (OperationSystemInformationService.GetSystemName(Environment.OSVersion).Split(' ')[0] == "Windows")
            {
                MEMORYSTATUSEX memoryStatus = new MEMORYSTATUSEX();
                // GlobalMemoryStatusEx needs dwLength set to the struct size before the call.
                // Marshal.SizeOf gives the marshalled size of the layout declared below.
                memoryStatus.dwLength = Marshal.SizeOf(memoryStatus);

                if (GlobalMemoryStatusEx(ref memoryStatus))
                {
                    // Only the total and available physical and virtual counts go into the result;
                    // the load, page file and extended values are dropped.
                    return new MemoryInformation(memoryStatus.dwTotalPhys, memoryStatus.dwAvailPhys, memoryStatus.dwTotalVirtual, memoryStatus.dwAvailVirtual);
                }
                else
                {
                    throw new SystemInformationException("メモリ情報の取得に失敗しました。");
                }


            }
            else
            {
                throw new TordadexNotImplementedException("現在実行中のOSがWindowsであることが確認できませんでした。メモリ情報の取得はWindows以外のOSでは行えません。");
            }
        }

        /// <summary>
        /// Sequential layout keeps the fields in declaration order so they line up with the native
        /// structure. Their order and widths (32-bit length and load, then 64-bit counts) must stay
        /// as they are.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct MEMORYSTATUSEX
        {
            public int dwLength;
            public int dwLoad;
            public long dwTotalPhys;
            public long dwAvailPhys;
            public long dwTotalPageFile;
            public long dwAvailPageFile;
            public long dwTotalVirtual;
            public long dwAvailVirtual;
            public long dwAvailExtended;
        }

        /// <summary>
        /// メモリ情報を保存するクラスです。
        /// </summary>
        public class MemoryInformation
        {
            private long totalPhysicalMemory;
            private long availablePhysicalMemory;
            private long totalVirtualMemory;
            private long availableVirtualMemory;

            /// <summary>
            /// 総物理メモリ(B)を取得します
            /// </summary>
            public long TotalPhysicalMemory
            {
                get { return totalPhysicalMemory; }
            }

            /// <summary>
            /// 空き物理メモリ(B)を取得します
            /// </summary>
            public long AvailablePhysicalMemory
            {
                get { return availablePhysicalMemory; }
            }

            /// <summary>
            /// 総仮想メモリ(B)を取得します
            /// </summary>
            public long TotalVirtualMemory
            {
                get { return totalVirtualMemory; }
            }

            /// <summary>
            /// 空き仮想メモリ(B)を取得します
            /// </summary>
            public long AvailableVirtualMemory
            {
                get { return availableVirtualMemory; }
            }

            /// <summary>
            /// 総メモリ(B)を取得します
            /// </summary>
            public long TotalMemory
            {
                // This is a plain sum of the two totals: 8 GiB physical and 2 GiB virtual give 10
                // GiB. TotalAvailableMemory adds the two available counts the same way.
                get { return totalPhysicalMemory + totalVirtualMemory; }
            }

            /// <summary>
            /// 総空きメモリ(B)を取得します
            /// </summary>
            public long TotalAvailableMemory
            {
                get { return availablePhysicalMemory + availableVirtualMemory; }
            }

            /// <summary>
            /// MemoryInformation型の新しいインスタンスを初期化します
            /// </summary>
            /// <param name="totalPhysicalMemory">総物理メモリ</param>
            /// <param name="availablePhysicalMemory">空物理メモリ</param>
            /// <param name="totalVirtualMemory">総仮想メモリ</param>
            /// <param name="availableVirtualMemory">空仮想メモリ</param>
            public MemoryInformation(long totalPhysicalMemory, long availablePhysicalMemory, long totalVirtualMemory, long availableVirtualMemory)
            {
                this.totalPhysicalMemory = totalPhysicalMemory;
                this.availablePhysicalMemory = availablePhysicalMemory;
                this.totalVirtualMemory = totalVirtualMemory;
                this.availableVirtualMemory = availableVirtualMemory;
            }
        }
    }
}
