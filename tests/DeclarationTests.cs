/*
 * Checks that FFmpeg.AutoGen.size_t marshals to IntPtr.Size bytes, the pointer width of the
 * running process.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

public class DeclarationTests
{
    [Fact]
    public void Size_t_is_as_wide_as_the_native_size_t()
    {
        Assert.Equal(IntPtr.Size, Marshal.SizeOf<FFmpeg.AutoGen.size_t>());
    }
}
