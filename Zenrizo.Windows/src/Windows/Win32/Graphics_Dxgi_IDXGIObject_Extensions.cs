/*
 * Adapts the four IDXGIObject methods to managed arguments. Spans and Guids are pinned for one
 * call, and GetParent turns the raw pointer it gets for type T into a managed object before
 * releasing that pointer.
 */
namespace Windows.Win32;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal static class Graphics_Dxgi_IDXGIObject_Extensions
{
    /// <summary>
    /// The span's length is the size sent; an empty span sends 0 with a null pointer.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static unsafe void SetPrivateData(this Windows.Win32.Graphics.Dxgi.IDXGIObject @this, in global::System.Guid Name, global::System.ReadOnlySpan<byte> pData)
    {
        fixed (byte* pData2 = &pData.GetPinnableReference())
        fixed (global::System.Guid* Name2 = &Name)
            @this.SetPrivateData(Name2, (uint)pData.Length, pData2);
    }

    internal static unsafe void SetPrivateDataInterface(this Windows.Win32.Graphics.Dxgi.IDXGIObject @this, in global::System.Guid Name, [global::System.Runtime.InteropServices.Optional] object pUnknown)
    {
        fixed (global::System.Guid* Name2 = &Name)
            @this.SetPrivateDataInterface(Name2, pUnknown);
    }

    /// <summary>
    /// pDataSize alone gives the callee the buffer size, so it should not exceed pData.Length.
    /// </summary>
    internal static unsafe void GetPrivateData(this Windows.Win32.Graphics.Dxgi.IDXGIObject @this, in global::System.Guid Name, ref uint pDataSize, global::System.Span<byte> pData)
    {
        fixed (byte* pData2 = &pData.GetPinnableReference())
        fixed (global::System.Guid* Name2 = &Name)
            @this.GetPrivateData(Name2, ref pDataSize, pData2);
    }

    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static unsafe void GetParent<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)] T>(this Windows.Win32.Graphics.Dxgi.IDXGIObject @this, out T ppParent) where T : class
    {
        void* ppParent__ = default;
        try
        {
            var riid = ComOrWinRTObjectMarshaller.GetIID<T>();
            @this.GetParent(&riid, out ppParent__);
            ppParent = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)ppParent__);
        }
        finally
        {
            // Releases the raw parent pointer whether the conversion succeeded or threw; a null
            // pointer is skipped.
            if ((nint)ppParent__ != 0)
            {
                _ = global::System.Runtime.InteropServices.Marshal.Release((nint)ppParent__);
            }
        }
    }
}
