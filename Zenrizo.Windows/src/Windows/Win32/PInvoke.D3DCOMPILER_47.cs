using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Direct3D;

namespace Windows.Win32;

internal static unsafe partial class PInvoke
{
    [DllImport("D3DCOMPILER_47.dll", ExactSpelling = true)]
    internal static extern HRESULT D3DCompile(void* pSrcData, nuint SrcDataSize, [Optional] PCSTR pSourceName, [Optional] D3D_SHADER_MACRO* pDefines, [Optional] ID3DInclude* pInclude, [Optional] PCSTR pEntrypoint, PCSTR pTarget, uint Flags1, uint Flags2, out ID3DBlob ppCode, out ID3DBlob ppErrorMsgs);

    /// <summary>
    /// Compiles the source bytes, passing the names as NUL-terminated ANSI strings. A null
    /// pSourceName or pDefines reaches the compiler as a null pointer.
    /// </summary>
    internal static HRESULT D3DCompile(ReadOnlySpan<byte> pSrcData, string? pSourceName, D3D_SHADER_MACRO? pDefines, ID3DInclude* pInclude, string pEntrypoint, string pTarget, uint Flags1, uint Flags2, out ID3DBlob ppCode, out ID3DBlob ppErrorMsgs)
    {
        nint sourceName = 0, entrypoint = 0, target = 0;
        try
        {
            sourceName = Marshal.StringToHGlobalAnsi(pSourceName);
            entrypoint = Marshal.StringToHGlobalAnsi(pEntrypoint);
            target = Marshal.StringToHGlobalAnsi(pTarget);
            D3D_SHADER_MACRO defines = pDefines.GetValueOrDefault();
            fixed (byte* pSrcDataLocal = pSrcData)
            {
                return D3DCompile(pSrcDataLocal, (nuint)pSrcData.Length, (byte*)sourceName, pDefines.HasValue ? &defines : null, pInclude, (byte*)entrypoint, (byte*)target, Flags1, Flags2, out ppCode, out ppErrorMsgs);
            }
        }
        finally
        {
            // FreeHGlobal ignores zero, so a string never allocated is skipped.
            Marshal.FreeHGlobal(sourceName);
            Marshal.FreeHGlobal(entrypoint);
            Marshal.FreeHGlobal(target);
        }
    }
}
