/*
 * Flag set for buffer shader resource views; zero means none, and RAW is the only bit.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.FlagsAttribute]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal enum D3D12_BUFFER_SRV_FLAGS : int
{
    D3D12_BUFFER_SRV_FLAG_NONE = 0,

    D3D12_BUFFER_SRV_FLAG_RAW = 1,
}
