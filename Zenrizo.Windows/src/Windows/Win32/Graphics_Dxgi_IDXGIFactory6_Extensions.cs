/*
 * Adapts the pointer-based IDXGIFactory6 interface methods to managed signatures. It has the same
 * wrapper set as the IDXGIFactory5 extensions, plus an adapter lookup by GPU preference. Each
 * wrapper pins or converts its arguments, calls the same-named method on @this once, and returns.
 * No state is kept between calls, and the wrappers can be called in any order. Pinning lasts only
 * for the call, SafeHandle references are taken before the call and released in finally, and
 * generic T results come back as managed objects after the raw interface pointer is released.
 */
namespace Windows.Win32;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal static class Graphics_Dxgi_IDXGIFactory6_Extensions
{
    /// <summary>
    /// Overload priority 1 favours this span form over an equally applicable overload of the same
    /// name. The span's length becomes the size argument: a 4-byte span sends 4, and an empty span
    /// sends 0 with a null pointer.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static unsafe void SetPrivateData(this Windows.Win32.Graphics.Dxgi.IDXGIFactory6 @this, in global::System.Guid Name, global::System.ReadOnlySpan<byte> pData)
    {
        fixed (byte* pData2 = &pData.GetPinnableReference())
        fixed (global::System.Guid* Name2 = &Name)
            @this.SetPrivateData(Name2, (uint)pData.Length, pData2);
    }

    /// <summary>
    /// The Guid is pinned for the call; pUnknown goes through as an object and may be omitted.
    /// </summary>
    internal static unsafe void SetPrivateDataInterface(this Windows.Win32.Graphics.Dxgi.IDXGIFactory6 @this, in global::System.Guid Name, [global::System.Runtime.InteropServices.Optional] object pUnknown)
    {
        fixed (global::System.Guid* Name2 = &Name)
            @this.SetPrivateDataInterface(Name2, pUnknown);
    }

    /// <summary>
    /// The buffer length the callee uses comes from pDataSize alone, not from pData.Length, so keep
    /// pDataSize no larger than the span. The callee can change pDataSize through the reference.
    /// </summary>
    internal static unsafe void GetPrivateData(this Windows.Win32.Graphics.Dxgi.IDXGIFactory6 @this, in global::System.Guid Name, ref uint pDataSize, global::System.Span<byte> pData)
    {
        fixed (byte* pData2 = &pData.GetPinnableReference())
        fixed (global::System.Guid* Name2 = &Name)
            @this.GetPrivateData(Name2, ref pDataSize, pData2);
    }

    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static unsafe void GetParent<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)] T>(this Windows.Win32.Graphics.Dxgi.IDXGIFactory6 @this, out T ppParent) where T : class
    {
        // Left null until the native call writes it, so the finally check skips Release when the
        // call failed before producing a pointer.
        void* ppParent__ = default;
        try
        {
            // The identifier requested is the one obtained for T, tying the kind of returned
            // interface to the type argument.
            var riid = ComOrWinRTObjectMarshaller.GetIID<T>();
            @this.GetParent(&riid, out ppParent__);
            // The cast to T throws if the converted object is of another type; the raw pointer is
            // still released below.
            ppParent = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)ppParent__);
        }
        finally
        {
            // The raw pointer's reference is released on every path once a pointer exists,
            // including when conversion or the cast throws.
            if ((nint)ppParent__ != 0)
            {
                _ = global::System.Runtime.InteropServices.Marshal.Release((nint)ppParent__);
            }
        }
    }

    internal static unsafe void GetWindowAssociation(this Windows.Win32.Graphics.Dxgi.IDXGIFactory6 @this, out Windows.Win32.Foundation.HWND pWindowHandle)
    {
        fixed (Windows.Win32.Foundation.HWND* pWindowHandle2 = &pWindowHandle)
            @this.GetWindowAssociation(pWindowHandle2);
    }

    /// <summary>
    /// Returns the HRESULT from the interface call as is, rather than nothing, so the caller must
    /// check it.
    /// </summary>
    internal static unsafe Windows.Win32.Foundation.HRESULT CreateSwapChain(this Windows.Win32.Graphics.Dxgi.IDXGIFactory6 @this, object pDevice, in Windows.Win32.Graphics.Dxgi.DXGI_SWAP_CHAIN_DESC pDesc, out Windows.Win32.Graphics.Dxgi.IDXGISwapChain ppSwapChain)
    {
        fixed (Windows.Win32.Graphics.Dxgi.DXGI_SWAP_CHAIN_DESC* pDesc2 = &pDesc)
            return @this.CreateSwapChain(pDevice, pDesc2, out ppSwapChain);
    }

    internal static void CreateSoftwareAdapter(this Windows.Win32.Graphics.Dxgi.IDXGIFactory6 @this, global::System.Runtime.InteropServices.SafeHandle Module, out Windows.Win32.Graphics.Dxgi.IDXGIAdapter ppAdapter)
    {
        // Tracks whether DangerousAddRef succeeded, so DangerousRelease is called only for a
        // reference actually taken. On a null Module the exception is thrown with the flag still
        // false.
        bool ModuleAddRef = false;
        try
        {
#pragma warning disable SYSLIB1054
            Windows.Win32.Foundation.HMODULE Module2;
            if (Module is object)
            {
                // Holding a reference stops the SafeHandle from being released on another thread
                // while the raw HMODULE is in use.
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
    /// Only the description struct needs pinning; the device and window objects and the optional
    /// output are passed as they are.
    /// </summary>
    internal static unsafe void CreateSwapChainForCoreWindow(this Windows.Win32.Graphics.Dxgi.IDXGIFactory6 @this, object pDevice, object pWindow, in Windows.Win32.Graphics.Dxgi.DXGI_SWAP_CHAIN_DESC1 pDesc, [global::System.Runtime.InteropServices.Optional] Windows.Win32.Graphics.Dxgi.IDXGIOutput pRestrictToOutput, out Windows.Win32.Graphics.Dxgi.IDXGISwapChain1 ppSwapChain)
    {
        fixed (Windows.Win32.Graphics.Dxgi.DXGI_SWAP_CHAIN_DESC1* pDesc2 = &pDesc)
            @this.CreateSwapChainForCoreWindow(pDevice, pWindow, pDesc2, pRestrictToOutput, out ppSwapChain);
    }

    /// <summary>
    /// The LUID output is pinned around the whole handle step, and the finally block outside it
    /// releases the handle reference even when the call throws.
    /// </summary>
    internal static unsafe void GetSharedResourceAdapterLuid(this Windows.Win32.Graphics.Dxgi.IDXGIFactory6 @this, global::System.Runtime.InteropServices.SafeHandle hResource, out Windows.Win32.Foundation.LUID pLuid)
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
                    // The reference taken here keeps the resource handle valid until the finally
                    // block releases it.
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
    /// Takes a reference on the event handle before passing its raw value and releases it
    /// afterwards; pdwCookie is written by the callee.
    /// </summary>
    internal static void RegisterStereoStatusEvent(this Windows.Win32.Graphics.Dxgi.IDXGIFactory6 @this, global::System.Runtime.InteropServices.SafeHandle hEvent, out uint pdwCookie)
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
    /// Same pattern as RegisterStereoStatusEvent, calling the occlusion registration method
    /// instead.
    /// </summary>
    internal static void RegisterOcclusionStatusEvent(this Windows.Win32.Graphics.Dxgi.IDXGIFactory6 @this, global::System.Runtime.InteropServices.SafeHandle hEvent, out uint pdwCookie)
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
    /// Like CreateSwapChainForCoreWindow without the window object; the description is pinned only
    /// during the call.
    /// </summary>
    internal static unsafe void CreateSwapChainForComposition(this Windows.Win32.Graphics.Dxgi.IDXGIFactory6 @this, object pDevice, in Windows.Win32.Graphics.Dxgi.DXGI_SWAP_CHAIN_DESC1 pDesc, [global::System.Runtime.InteropServices.Optional] Windows.Win32.Graphics.Dxgi.IDXGIOutput pRestrictToOutput, out Windows.Win32.Graphics.Dxgi.IDXGISwapChain1 ppSwapChain)
    {
        fixed (Windows.Win32.Graphics.Dxgi.DXGI_SWAP_CHAIN_DESC1* pDesc2 = &pDesc)
            @this.CreateSwapChainForComposition(pDevice, pDesc2, pRestrictToOutput, out ppSwapChain);
    }

    /// <summary>
    /// Same request-by-T pattern as GetParent; AdapterLuid is passed by value before the
    /// identifier.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static unsafe void EnumAdapterByLuid<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)] T>(this Windows.Win32.Graphics.Dxgi.IDXGIFactory6 @this, Windows.Win32.Foundation.LUID AdapterLuid, out T ppvAdapter) where T : class
    {
        void* ppvAdapter__ = default;
        try
        {
            var riid = ComOrWinRTObjectMarshaller.GetIID<T>();
            // riid is a stack local, so its address stays valid for the call without a fixed
            // block.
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
    /// Same request-by-T pattern with no argument besides T.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static unsafe void EnumWarpAdapter<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)] T>(this Windows.Win32.Graphics.Dxgi.IDXGIFactory6 @this, out T ppvAdapter) where T : class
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
    /// pFeatureSupportData.Length is passed as the size, so the span must match the structure for
    /// Feature. A 12-byte span sends size 12; an empty span sends a null pointer and size 0.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static unsafe void CheckFeatureSupport(this Windows.Win32.Graphics.Dxgi.IDXGIFactory6 @this, Windows.Win32.Graphics.Dxgi.DXGI_FEATURE Feature, global::System.Span<byte> pFeatureSupportData)
    {
        fixed (byte* pFeatureSupportData2 = &pFeatureSupportData.GetPinnableReference())
            @this.CheckFeatureSupport(Feature, pFeatureSupportData2, (uint)pFeatureSupportData.Length);
    }

    /// <summary>
    /// Adds the GPU preference to the request-by-T pattern. Adapter is an index and GpuPreference
    /// picks the ordering; both are passed by value before the identifier for T.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static unsafe void EnumAdapterByGpuPreference<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)] T>(this Windows.Win32.Graphics.Dxgi.IDXGIFactory6 @this, uint Adapter, Windows.Win32.Graphics.Dxgi.DXGI_GPU_PREFERENCE GpuPreference, out T ppvAdapter) where T : class
    {
        void* ppvAdapter__ = default;
        try
        {
            var riid = ComOrWinRTObjectMarshaller.GetIID<T>();
            @this.EnumAdapterByGpuPreference(Adapter, GpuPreference, &riid, out ppvAdapter__);
            ppvAdapter = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)ppvAdapter__);
        }
        finally
        {
            // Releases the raw adapter pointer once a non-null value was written, whether
            // conversion succeeded or threw.
            if ((nint)ppvAdapter__ != 0)
            {
                _ = global::System.Runtime.InteropServices.Marshal.Release((nint)ppvAdapter__);
            }
        }
    }
}
