#pragma warning disable 214
using System.Runtime.InteropServices;
using FFmpeg.AutoGen;

namespace FFmpeg.AutoGen
{
    /// <summary>
    /// Sequential layout keeps this a single unsigned 32-bit field for native interop.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct size_t
    {
        public uint value;
    }
}
