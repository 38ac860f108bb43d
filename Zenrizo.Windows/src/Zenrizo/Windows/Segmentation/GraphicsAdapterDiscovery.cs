/*
 * Creates a DXGI factory and asks it for adapters at index 0, 1, 2 and onward until
 * DXGI_ERROR_NOT_FOUND. For each adapter it records the name, vendor and device ids, dedicated
 * memory, software flag and packed LUID. Each adapter and the factory are released in finally
 * blocks, so an exception partway through still releases them.
 */
using System.Runtime.InteropServices;
using Windows.Win32;
using Windows.Win32.Graphics.Dxgi;

namespace Zenrizo.Windows.Segmentation;

/// <summary>Lists the DXGI adapters in DXGI's enumeration order.</summary>
internal static class GraphicsAdapterDiscovery
{
    /// <summary>DXGI_ERROR_NOT_FOUND: EnumAdapters1 past the last adapter.</summary>
    private const int NotFound = unchecked((int)0x887A0002);

    internal static IReadOnlyList<GraphicsAdapter> Enumerate()
    {
        var adapters = new List<GraphicsAdapter>();
        // A failure here throws before the try, when there is no factory yet to release.
        PInvoke.CreateDXGIFactory1<IDXGIFactory1>(out var factory).ThrowOnFailure();
        try
        {
            for (uint index = 0; ; index++)
            {
                var result = factory.EnumAdapters1(index, out var adapter);
                // This check must come before ThrowOnFailure. Otherwise the normal end of the list
                // would throw.
                if (result.Value == NotFound) break;
                result.ThrowOnFailure();
                try
                {
                    DXGI_ADAPTER_DESC1 description = adapter.GetDesc1();
                    adapters.Add(new GraphicsAdapter(
                        (int)index,
                        description.Description.ToString(),
                        description.VendorId,
                        description.DeviceId,
                        (ulong)description.DedicatedVideoMemory,
                        (description.Flags & DXGI_ADAPTER_FLAG.DXGI_ADAPTER_FLAG_SOFTWARE) != 0,
                        // Packed high:low as D3D12CompositionContext packs it.
                        ((long)description.AdapterLuid.HighPart << 32) | description.AdapterLuid.LowPart));
                }
                finally { Marshal.ReleaseComObject(adapter); }
            }
        }
        finally { Marshal.ReleaseComObject(factory); }
        return adapters;
    }
}
