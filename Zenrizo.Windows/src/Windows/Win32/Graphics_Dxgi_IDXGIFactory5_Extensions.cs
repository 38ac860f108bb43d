/*
 * Adapts the pointer-based IDXGIFactory5 interface methods to signatures that take spans, Guids
 * and structs by in or out reference, SafeHandles and generic interface types. Each wrapper
 * prepares its arguments, makes one call to the same-named method on @this, and returns when that
 * call finishes. The wrappers share no state and need no call order. Spans and references are
 * pinned with fixed only for the length of the call. SafeHandles are reference-counted around it.
 * The generic T methods turn a returned raw interface pointer into a managed object and then drop
 * the raw reference.
 */
namespace Windows.Win32;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal static class Graphics_Dxgi_IDXGIFactory5_Extensions
{
    /// <summary>
    /// Priority 1 makes the compiler pick this span overload over an equally applicable one of the
    /// same name. An empty pData pins to a null pointer, so the callee gets size 0 and a null data
    /// pointer; a 16-byte span sends size 16 and its first byte's address.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static unsafe void SetPrivateData(this Windows.Win32.Graphics.Dxgi.IDXGIFactory5 @this, in global::System.Guid Name, global::System.ReadOnlySpan<byte> pData)
    {
        fixed (byte* pData2 = &pData.GetPinnableReference())
        fixed (global::System.Guid* Name2 = &Name)
            @this.SetPrivateData(Name2, (uint)pData.Length, pData2);
    }

    /// <summary>
    /// Only the Guid is pinned; pUnknown is handed on as an object without any conversion here.
    /// </summary>
    internal static unsafe void SetPrivateDataInterface(this Windows.Win32.Graphics.Dxgi.IDXGIFactory5 @this, in global::System.Guid Name, [global::System.Runtime.InteropServices.Optional] object pUnknown)
    {
        fixed (global::System.Guid* Name2 = &Name)
            @this.SetPrivateDataInterface(Name2, pUnknown);
    }

    /// <summary>
    /// The callee sees the buffer size only through pDataSize, because pData.Length is never
    /// passed, so pDataSize should be at most the span's length before the call. The callee may
    /// rewrite pDataSize through the reference.
    /// </summary>
    internal static unsafe void GetPrivateData(this Windows.Win32.Graphics.Dxgi.IDXGIFactory5 @this, in global::System.Guid Name, ref uint pDataSize, global::System.Span<byte> pData)
    {
        fixed (byte* pData2 = &pData.GetPinnableReference())
        fixed (global::System.Guid* Name2 = &Name)
            @this.GetPrivateData(Name2, ref pDataSize, pData2);
    }

    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static unsafe void GetParent<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)] T>(this Windows.Win32.Graphics.Dxgi.IDXGIFactory5 @this, out T ppParent) where T : class
    {
        // Starts as null so the finally block can tell whether the native call wrote a pointer; if
        // the call throws before writing it, nothing is released.
        void* ppParent__ = default;
        try
        {
            // The interface identifier sent to the callee comes from T, so T decides which
            // interface the returned pointer stands for.
            var riid = ComOrWinRTObjectMarshaller.GetIID<T>();
            @this.GetParent(&riid, out ppParent__);
            // If the converted object is not a T, the cast throws InvalidCastException; the
            // finally block still runs and releases the raw pointer.
            ppParent = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)ppParent__);
        }
        finally
        {
            // Drops the reference carried by the raw out pointer, whether conversion succeeded or
            // threw, so only the managed object from the conversion reaches the caller.
            if ((nint)ppParent__ != 0)
            {
                _ = global::System.Runtime.InteropServices.Marshal.Release((nint)ppParent__);
            }
        }
    }

    internal static unsafe void GetWindowAssociation(this Windows.Win32.Graphics.Dxgi.IDXGIFactory5 @this, out Windows.Win32.Foundation.HWND pWindowHandle)
    {
        fixed (Windows.Win32.Foundation.HWND* pWindowHandle2 = &pWindowHandle)
            @this.GetWindowAssociation(pWindowHandle2);
    }

    /// <summary>
    /// This wrapper returns the interface method's HRESULT unchanged instead of returning nothing,
    /// so the caller must inspect that value.
    /// </summary>
    internal static unsafe Windows.Win32.Foundation.HRESULT CreateSwapChain(this Windows.Win32.Graphics.Dxgi.IDXGIFactory5 @this, object pDevice, in Windows.Win32.Graphics.Dxgi.DXGI_SWAP_CHAIN_DESC pDesc, out Windows.Win32.Graphics.Dxgi.IDXGISwapChain ppSwapChain)
    {
        fixed (Windows.Win32.Graphics.Dxgi.DXGI_SWAP_CHAIN_DESC* pDesc2 = &pDesc)
            return @this.CreateSwapChain(pDevice, pDesc2, out ppSwapChain);
    }

    internal static void CreateSoftwareAdapter(this Windows.Win32.Graphics.Dxgi.IDXGIFactory5 @this, global::System.Runtime.InteropServices.SafeHandle Module, out Windows.Win32.Graphics.Dxgi.IDXGIAdapter ppAdapter)
    {
        // Becomes true only if DangerousAddRef succeeds, so the finally block releases exactly the
        // reference taken here. A null Module throws before any AddRef, the flag stays false, and
        // nothing is released.
        bool ModuleAddRef = false;
        try
        {
#pragma warning disable SYSLIB1054
            Windows.Win32.Foundation.HMODULE Module2;
            if (Module is object)
            {
                // The added reference keeps the SafeHandle from being closed by another thread
                // while its raw value is passed to the native call.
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

    /// <summary>
    /// pDevice and pWindow are passed as objects; only the description struct is pinned, and
    /// pRestrictToOutput may be left out.
    /// </summary>
    internal static unsafe void CreateSwapChainForCoreWindow(this Windows.Win32.Graphics.Dxgi.IDXGIFactory5 @this, object pDevice, object pWindow, in Windows.Win32.Graphics.Dxgi.DXGI_SWAP_CHAIN_DESC1 pDesc, [global::System.Runtime.InteropServices.Optional] Windows.Win32.Graphics.Dxgi.IDXGIOutput pRestrictToOutput, out Windows.Win32.Graphics.Dxgi.IDXGISwapChain1 ppSwapChain)
    {
        fixed (Windows.Win32.Graphics.Dxgi.DXGI_SWAP_CHAIN_DESC1* pDesc2 = &pDesc)
            @this.CreateSwapChainForCoreWindow(pDevice, pWindow, pDesc2, pRestrictToOutput, out ppSwapChain);
    }

    /// <summary>
    /// pLuid is pinned first and the handle reference is taken inside that pinned scope. The
    /// finally block sits outside both, so the reference is released even when the null check or
    /// the native call throws.
    /// </summary>
    internal static unsafe void GetSharedResourceAdapterLuid(this Windows.Win32.Graphics.Dxgi.IDXGIFactory5 @this, global::System.Runtime.InteropServices.SafeHandle hResource, out Windows.Win32.Foundation.LUID pLuid)
    {
        bool hResourceAddRef = false;
        try
        {
            fixed (Windows.Win32.Foundation.LUID* pLuid2 = &pLuid)
            {
#pragma warning disable SYSLIB1054
                Windows.Win32.Foundation.HANDLE hResource2;
                if (hResource is object)
                {
                    hResource.DangerousAddRef(ref hResourceAddRef);
                    hResource2 = (Windows.Win32.Foundation.HANDLE)hResource.DangerousGetHandle();
                }
                else
                    throw new global::System.ArgumentNullException(nameof(hResource));
#pragma warning restore SYSLIB1054
                @this.GetSharedResourceAdapterLuid(hResource2, pLuid2);
            }
        }
        finally
        {
            if (hResourceAddRef)
                hResource.DangerousRelease();
        }
    }

    /// <summary>
    /// Follows the same add-reference, call, release pattern as CreateSoftwareAdapter for an event
    /// handle; pdwCookie is filled by the callee through the out parameter.
    /// </summary>
    internal static void RegisterStereoStatusEvent(this Windows.Win32.Graphics.Dxgi.IDXGIFactory5 @this, global::System.Runtime.InteropServices.SafeHandle hEvent, out uint pdwCookie)
    {
        bool hEventAddRef = false;
        try
        {
#pragma warning disable SYSLIB1054
            Windows.Win32.Foundation.HANDLE hEvent2;
            if (hEvent is object)
            {
                hEvent.DangerousAddRef(ref hEventAddRef);
                hEvent2 = (Windows.Win32.Foundation.HANDLE)hEvent.DangerousGetHandle();
            }
            else
                throw new global::System.ArgumentNullException(nameof(hEvent));
#pragma warning restore SYSLIB1054
            @this.RegisterStereoStatusEvent(hEvent2, out pdwCookie);
        }
        finally
        {
            if (hEventAddRef)
                hEvent.DangerousRelease();
        }
    }

    /// <summary>
    /// Same reference-counted handle pattern as RegisterStereoStatusEvent, forwarding to the
    /// occlusion registration method.
    /// </summary>
    internal static void RegisterOcclusionStatusEvent(this Windows.Win32.Graphics.Dxgi.IDXGIFactory5 @this, global::System.Runtime.InteropServices.SafeHandle hEvent, out uint pdwCookie)
    {
        bool hEventAddRef = false;
        try
        {
#pragma warning disable SYSLIB1054
            Windows.Win32.Foundation.HANDLE hEvent2;
            if (hEvent is object)
            {
                hEvent.DangerousAddRef(ref hEventAddRef);
                hEvent2 = (Windows.Win32.Foundation.HANDLE)hEvent.DangerousGetHandle();
            }
            else
                throw new global::System.ArgumentNullException(nameof(hEvent));
#pragma warning restore SYSLIB1054
            @this.RegisterOcclusionStatusEvent(hEvent2, out pdwCookie);
        }
        finally
        {
            if (hEventAddRef)
                hEvent.DangerousRelease();
        }
    }

    /// <summary>
    /// Same as CreateSwapChainForCoreWindow but with no window argument; only the description
    /// struct is pinned.
    /// </summary>
    internal static unsafe void CreateSwapChainForComposition(this Windows.Win32.Graphics.Dxgi.IDXGIFactory5 @this, object pDevice, in Windows.Win32.Graphics.Dxgi.DXGI_SWAP_CHAIN_DESC1 pDesc, [global::System.Runtime.InteropServices.Optional] Windows.Win32.Graphics.Dxgi.IDXGIOutput pRestrictToOutput, out Windows.Win32.Graphics.Dxgi.IDXGISwapChain1 ppSwapChain)
    {
        fixed (Windows.Win32.Graphics.Dxgi.DXGI_SWAP_CHAIN_DESC1* pDesc2 = &pDesc)
            @this.CreateSwapChainForComposition(pDevice, pDesc2, pRestrictToOutput, out ppSwapChain);
    }

    /// <summary>
    /// Same request-by-T pattern as GetParent, with AdapterLuid passed by value ahead of the
    /// interface identifier.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static unsafe void EnumAdapterByLuid<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)] T>(this Windows.Win32.Graphics.Dxgi.IDXGIFactory5 @this, Windows.Win32.Foundation.LUID AdapterLuid, out T ppvAdapter) where T : class
    {
        void* ppvAdapter__ = default;
        try
        {
            var riid = ComOrWinRTObjectMarshaller.GetIID<T>();
            // The identifier's address is taken from the local riid, which stays on the stack for
            // the whole call, so no fixed block is needed.
            @this.EnumAdapterByLuid(AdapterLuid, &riid, out ppvAdapter__);
            ppvAdapter = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)ppvAdapter__);
        }
        finally
        {
            if ((nint)ppvAdapter__ != 0)
            {
                _ = global::System.Runtime.InteropServices.Marshal.Release((nint)ppvAdapter__);
            }
        }
    }

    /// <summary>
    /// Same request-by-T pattern with no input other than T; the raw pointer is released in finally
    /// once converted.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static unsafe void EnumWarpAdapter<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)] T>(this Windows.Win32.Graphics.Dxgi.IDXGIFactory5 @this, out T ppvAdapter) where T : class
    {
        void* ppvAdapter__ = default;
        try
        {
            var riid = ComOrWinRTObjectMarshaller.GetIID<T>();
            @this.EnumWarpAdapter(&riid, out ppvAdapter__);
            ppvAdapter = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)ppvAdapter__);
        }
        finally
        {
            if ((nint)ppvAdapter__ != 0)
            {
                _ = global::System.Runtime.InteropServices.Marshal.Release((nint)ppvAdapter__);
            }
        }
    }

    /// <summary>
    /// The span's length becomes the size argument, so the span must be sized for the structure
    /// that matches Feature. An 8-byte span passes size 8; an empty span passes a null pointer and
    /// size 0.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static unsafe void CheckFeatureSupport(this Windows.Win32.Graphics.Dxgi.IDXGIFactory5 @this, Windows.Win32.Graphics.Dxgi.DXGI_FEATURE Feature, global::System.Span<byte> pFeatureSupportData)
    {
        fixed (byte* pFeatureSupportData2 = &pFeatureSupportData.GetPinnableReference())
            @this.CheckFeatureSupport(Feature, pFeatureSupportData2, (uint)pFeatureSupportData.Length);
    }
}
