/*
 * Bit flags that can be combined: Octal | Hexadecimal equals 6.
 */
using System;

namespace Tordadex.Text
{
    [Flags]
    public enum EscapeSequenceNotations : int
    {
        None = 0,
        Octal = 2,
        Hexadecimal = 4
    }
}
