/*
 * Interop types for Direct3D shader work: an include-type enum, a macro struct of two ANSI string
 * pointers, and a COM blob interface that hands out a raw buffer pointer and its byte size.
 */
namespace Windows.Win32.Graphics.Direct3D
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
    internal enum D3D_INCLUDE_TYPE
    {
        D3D_INCLUDE_LOCAL = 0,

        D3D_INCLUDE_SYSTEM = 1,

        /// <summary>
        /// The D3D10 names reuse 0 and 1, so they alias the local and system members and compare
        /// equal to them.
        /// </summary>
        D3D10_INCLUDE_LOCAL = 0,

        D3D10_INCLUDE_SYSTEM = 1,
    }

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
    internal struct D3D_SHADER_MACRO
    {
        internal global::Windows.Win32.Foundation.PCSTR Name;

        internal global::Windows.Win32.Foundation.PCSTR Definition;
    }

    /// <summary>
    /// As an IUnknown-based ComImport interface, its methods map to vtable slots in declaration
    /// order, so GetBufferPointer must stay ahead of GetBufferSize.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.Guid("8BA5FB08-5195-40E2-AC58-0D989C3A0102")]
    [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
    internal interface ID3DBlob
    {
        /// <summary>
        /// PreserveSig returns the native value as is instead of treating it as an HRESULT to turn
        /// into an exception.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe void* GetBufferPointer();

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        nuint GetBufferSize();
    }
}
