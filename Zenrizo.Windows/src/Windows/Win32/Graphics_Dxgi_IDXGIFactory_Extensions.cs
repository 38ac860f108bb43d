/*
 * Adapts the base IDXGIFactory interface methods and the object-level methods it exposes to
 * managed signatures. Private-data spans and Guids are pinned for one call each, generic T
 * requests return a converted managed object after releasing the raw pointer, and the
 * software-adapter module handle is reference-counted around its call. The wrappers keep no state
 * and have no required order.
 */
namespace Windows.Win32;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal static class Graphics_Dxgi_IDXGIFactory_Extensions
{
    /// <summary>
    /// Overload priority 1 makes this span form win over an equally applicable overload. An empty
    /// span pins to null with size 0; a 32-byte span sends size 32.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static unsafe void SetPrivateData(this Windows.Win32.Graphics.Dxgi.IDXGIFactory @this, in global::System.Guid Name, global::System.ReadOnlySpan<byte> pData)
    {
        fixed (byte* pData2 = &pData.GetPinnableReference())
        fixed (global::System.Guid* Name2 = &Name)
            @this.SetPrivateData(Name2, (uint)pData.Length, pData2);
    }

    internal static unsafe void SetPrivateDataInterface(this Windows.Win32.Graphics.Dxgi.IDXGIFactory @this, in global::System.Guid Name, [global::System.Runtime.InteropServices.Optional] object pUnknown)
    {
        fixed (global::System.Guid* Name2 = &Name)
            @this.SetPrivateDataInterface(Name2, pUnknown);
    }

    /// <summary>
    /// Only pDataSize tells the callee how large pData is, since the span's length is not passed,
    /// so set it no higher than pData.Length.
    /// </summary>
    internal static unsafe void GetPrivateData(this Windows.Win32.Graphics.Dxgi.IDXGIFactory @this, in global::System.Guid Name, ref uint pDataSize, global::System.Span<byte> pData)
    {
        fixed (byte* pData2 = &pData.GetPinnableReference())
        fixed (global::System.Guid* Name2 = &Name)
            @this.GetPrivateData(Name2, ref pDataSize, pData2);
    }

    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static unsafe void GetParent<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)] T>(this Windows.Win32.Graphics.Dxgi.IDXGIFactory @this, out T ppParent) where T : class
    {
        // A null start lets the finally block skip Release when no pointer was returned.
        void* ppParent__ = default;
        try
        {
            var riid = ComOrWinRTObjectMarshaller.GetIID<T>();
            @this.GetParent(&riid, out ppParent__);
            ppParent = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)ppParent__);
        }
        finally
        {
            // The reference held by the raw pointer is dropped on every path after the native call
            // has written a non-null value.
            if ((nint)ppParent__ != 0)
            {
                _ = global::System.Runtime.InteropServices.Marshal.Release((nint)ppParent__);
            }
        }
    }

    internal static unsafe void GetWindowAssociation(this Windows.Win32.Graphics.Dxgi.IDXGIFactory @this, out Windows.Win32.Foundation.HWND pWindowHandle)
    {
        fixed (Windows.Win32.Foundation.HWND* pWindowHandle2 = &pWindowHandle)
            @this.GetWindowAssociation(pWindowHandle2);
    }

    /// <summary>
    /// The HRESULT is returned unchanged, so the caller must check it.
    /// </summary>
    internal static unsafe Windows.Win32.Foundation.HRESULT CreateSwapChain(this Windows.Win32.Graphics.Dxgi.IDXGIFactory @this, object pDevice, in Windows.Win32.Graphics.Dxgi.DXGI_SWAP_CHAIN_DESC pDesc, out Windows.Win32.Graphics.Dxgi.IDXGISwapChain ppSwapChain)
    {
        fixed (Windows.Win32.Graphics.Dxgi.DXGI_SWAP_CHAIN_DESC* pDesc2 = &pDesc)
            return @this.CreateSwapChain(pDevice, pDesc2, out ppSwapChain);
    }

    internal static void CreateSoftwareAdapter(this Windows.Win32.Graphics.Dxgi.IDXGIFactory @this, global::System.Runtime.InteropServices.SafeHandle Module, out Windows.Win32.Graphics.Dxgi.IDXGIAdapter ppAdapter)
    {
        // True only after a successful DangerousAddRef. A null Module throws with the flag false,
        // so nothing is released.
        bool ModuleAddRef = false;
        try
        {
#pragma warning disable SYSLIB1054
            Windows.Win32.Foundation.HMODULE Module2;
            if (Module is object)
            {
                Module.DangerousAddRef(ref ModuleAddRef);
                Module2 = (Windows.Win32.Foundation.HMODULE)Module.DangerousGetHandle();
            }
            else
                throw new global::System.ArgumentNullException(nameof(Module));
#pragma warning restore SYSLIB1054
            @this.CreateSoftwareAdapter(Module2, out ppAdapter);
        }
        finally
        {
            if (ModuleAddRef)
                Module.DangerousRelease();
        }
    }
}
