#pragma warning disable 214
using System;
using System.Runtime.InteropServices;
using FFmpeg.AutoGen;

namespace FFmpeg.AutoGen
{
    /// <summary>
    /// Sequential layout keeps this a single unsigned pointer-sized field, as native size_t is.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct size_t
    {
        public UIntPtr value;
    }
}
