/*
 * Extension methods that let managed callers invoke raw Direct3D12 COM interface methods (command
 * queue, command signature, descriptor heap) with safe argument types. They accept in-Guid
 * references, spans, strings, arrays and generic type parameters, turn each into the pinned
 * pointer, element count or interface ID the raw method takes, and forward the call. The three
 * classes repeat the same private-data, naming and device-lookup helpers; the queue class adds
 * tile mapping, command-list submission, markers, events and its descriptor, and the descriptor
 * heap class adds its descriptor and heap-start handles. Empty spans reach the native side as null
 * pointers with a zero count.
 */
namespace Windows.Win32
{
    /// <summary>
    /// Convenience overloads for ID3D12CommandQueue; each one pins or converts its arguments and
    /// then calls the interface's pointer-based method of the same name.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
    internal static class Graphics_Direct3D12_ID3D12CommandQueue_Extensions
    {
        /// <summary>
        /// The Guid and the output buffer stay pinned for the whole native call, and pDataSize
        /// travels by reference so the native side can read the caller's value and write one back.
        /// An empty span has no first element, so GetPinnableReference yields a null reference and
        /// the native method receives a null data pointer while the size is still passed.
        /// </summary>
        internal unsafe static void GetPrivateData(this Windows.Win32.Graphics.Direct3D12.ID3D12CommandQueue @this, in global::System.Guid guid, ref uint pDataSize, [global::System.Runtime.InteropServices.Optional] global::System.Span<byte> pData)
        {
            // Pinning the caller's in-Guid gives a stable address without copying it, which the
            // raw method needs because it takes a Guid pointer.
            fixed (global::System.Guid* pGuid = &guid)
            fixed (void* _pData = &pData.GetPinnableReference())
            {
                @this.GetPrivateData(pGuid, ref pDataSize, _pData);
            }
        }

        /// <summary>
        /// The size argument comes from the span itself, so caller and count cannot disagree: a
        /// 16-byte span sends size 16, and an empty span sends size 0 with a null pointer.
        /// OverloadResolutionPriority(1) makes the compiler prefer this overload when another
        /// applicable one also matches.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe static void SetPrivateData(this Windows.Win32.Graphics.Direct3D12.ID3D12CommandQueue @this, in global::System.Guid guid, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<byte> pData)
        {
            fixed (global::System.Guid* pGuid = &guid)
            fixed (void* _pData = &pData.GetPinnableReference())
            {
                @this.SetPrivateData(pGuid, (uint)pData.Length, _pData);
            }
        }

        /// <summary>
        /// Only the Guid needs pinning here; the object goes straight to the interface method,
        /// which marshals it, and a null object is passed through as given.
        /// </summary>
        internal unsafe static void SetPrivateDataInterface(this Windows.Win32.Graphics.Direct3D12.ID3D12CommandQueue @this, in global::System.Guid guid, [global::System.Runtime.InteropServices.Optional] object pData)
        {
            fixed (global::System.Guid* pGuid = &guid)
            {
                @this.SetPrivateDataInterface(pGuid, pData);
            }
        }

        /// <summary>
        /// Fixing a string yields a pointer to its characters, which .NET keeps null-terminated, so
        /// the PCWSTR reads a complete wide string; a null string fixes to a null pointer. The
        /// pointer is valid only inside the fixed block, so the native call must happen there.
        /// </summary>
        internal unsafe static void SetName(this Windows.Win32.Graphics.Direct3D12.ID3D12CommandQueue @this, string Name)
        {
            fixed (char* pName = Name)
            {
                @this.SetName((Windows.Win32.Foundation.PCWSTR)pName);
            }
        }

        /// <summary>
        /// The interface ID requested from the device lookup comes from T, so asking for a given
        /// device interface type queries for that interface. The raw pointer returned by the native
        /// call is converted into a managed object of type T, and the cast throws if the converted
        /// object is not a T.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe static void GetDevice<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)] T>(this Windows.Win32.Graphics.Direct3D12.ID3D12CommandQueue @this, out T ppvDevice) where T : class
        {
            void* ppvDevice_local = default;
            try
            {
                global::System.Guid _guid_ppvDevice = ComOrWinRTObjectMarshaller.GetIID<T>();
                @this.GetDevice(&_guid_ppvDevice, out ppvDevice_local);
                ppvDevice = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)ppvDevice_local);
            }
            finally
            {
                // The reference returned by the native call is released exactly once, on both the
                // success and exception paths; the null check skips the release when the call
                // wrote no pointer.
                if (ppvDevice_local != null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)ppvDevice_local);
                }
            }
        }

        /// <summary>
        /// Pins all five optional arrays, checks that paired arrays agree in length, and derives
        /// the region and range counts from whichever arrays were supplied, so callers never pass
        /// counts by hand. Empty spans become null pointers.
        /// </summary>
        internal unsafe static void UpdateTileMappings(this Windows.Win32.Graphics.Direct3D12.ID3D12CommandQueue @this, Windows.Win32.Graphics.Direct3D12.ID3D12Resource pResource, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<Windows.Win32.Graphics.Direct3D12.D3D12_TILED_RESOURCE_COORDINATE> pResourceRegionStartCoordinates, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<Windows.Win32.Graphics.Direct3D12.D3D12_TILE_REGION_SIZE> pResourceRegionSizes, [global::System.Runtime.InteropServices.Optional] Windows.Win32.Graphics.Direct3D12.ID3D12Heap pHeap, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<Windows.Win32.Graphics.Direct3D12.D3D12_TILE_RANGE_FLAGS> pRangeFlags, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<uint> pHeapRangeStartOffsets, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<uint> pRangeTileCounts, Windows.Win32.Graphics.Direct3D12.D3D12_TILE_MAPPING_FLAGS Flags)
        {
            fixed (Windows.Win32.Graphics.Direct3D12.D3D12_TILED_RESOURCE_COORDINATE* ___pResourceRegionStartCoordinates = &pResourceRegionStartCoordinates.GetPinnableReference())
            fixed (Windows.Win32.Graphics.Direct3D12.D3D12_TILE_REGION_SIZE* ___pResourceRegionSizes = &pResourceRegionSizes.GetPinnableReference())
            fixed (Windows.Win32.Graphics.Direct3D12.D3D12_TILE_RANGE_FLAGS* ___pRangeFlags = &pRangeFlags.GetPinnableReference())
            fixed (uint* ___pHeapRangeStartOffsets = &pHeapRangeStartOffsets.GetPinnableReference())
            fixed (uint* ___pRangeTileCounts = &pRangeTileCounts.GetPinnableReference())
            {
                // Lengths are compared only when both spans are non-empty, so an omitted array
                // never triggers the check. Example: three start coordinates with two region sizes
                // throws ArgumentException, while three coordinates with no sizes passes.
                if (!pResourceRegionStartCoordinates.IsEmpty && !pResourceRegionSizes.IsEmpty && pResourceRegionStartCoordinates.Length != pResourceRegionSizes.Length)
                {
                    throw new global::System.ArgumentException();
                }

                // Range flags and heap start offsets must match when both are given; two flags
                // with three offsets throws.
                if (!pRangeFlags.IsEmpty && !pHeapRangeStartOffsets.IsEmpty && pRangeFlags.Length != pHeapRangeStartOffsets.Length)
                {
                    throw new global::System.ArgumentException();
                }

                // Range flags and tile counts are held to the same rule; the offset and tile-count
                // spans are not compared with each other here.
                if (!pRangeFlags.IsEmpty && !pRangeTileCounts.IsEmpty && pRangeFlags.Length != pRangeTileCounts.Length)
                {
                    throw new global::System.ArgumentException();
                }

                // Region count is the sizes length, or the coordinates length when no sizes are
                // given: three coordinates and no sizes gives 3. Range count prefers tile counts,
                // then heap offsets, then flags: two flags, two offsets and no counts gives 2.
                @this.UpdateTileMappings(
                    pResource,
                    (uint)(pResourceRegionSizes.IsEmpty ? pResourceRegionStartCoordinates.Length : pResourceRegionSizes.Length),
                    ___pResourceRegionStartCoordinates,
                    ___pResourceRegionSizes,
                    pHeap,
                    (uint)(pRangeTileCounts.IsEmpty ? pHeapRangeStartOffsets.IsEmpty ? pRangeFlags.Length : pHeapRangeStartOffsets.Length : pRangeTileCounts.Length),
                    ___pRangeFlags,
                    ___pHeapRangeStartOffsets,
                    ___pRangeTileCounts,
                    Flags);
            }
        }

        /// <summary>
        /// Each single coordinate and the region size are taken by in-reference and pinned, so the
        /// raw method gets pointers to the caller's values; no counts are involved because exactly
        /// one region is copied.
        /// </summary>
        internal unsafe static void CopyTileMappings(this Windows.Win32.Graphics.Direct3D12.ID3D12CommandQueue @this, Windows.Win32.Graphics.Direct3D12.ID3D12Resource pDstResource, in Windows.Win32.Graphics.Direct3D12.D3D12_TILED_RESOURCE_COORDINATE pDstRegionStartCoordinate, Windows.Win32.Graphics.Direct3D12.ID3D12Resource pSrcResource, in Windows.Win32.Graphics.Direct3D12.D3D12_TILED_RESOURCE_COORDINATE pSrcRegionStartCoordinate, in Windows.Win32.Graphics.Direct3D12.D3D12_TILE_REGION_SIZE pRegionSize, Windows.Win32.Graphics.Direct3D12.D3D12_TILE_MAPPING_FLAGS Flags)
        {
            fixed (Windows.Win32.Graphics.Direct3D12.D3D12_TILE_REGION_SIZE* _pRegionSize = &pRegionSize)
            fixed (Windows.Win32.Graphics.Direct3D12.D3D12_TILED_RESOURCE_COORDINATE* _pSrcRegionStartCoordinate = &pSrcRegionStartCoordinate)
            fixed (Windows.Win32.Graphics.Direct3D12.D3D12_TILED_RESOURCE_COORDINATE* _pDstRegionStartCoordinate = &pDstRegionStartCoordinate)
            {
                @this.CopyTileMappings(pDstResource, _pDstRegionStartCoordinate, pSrcResource, _pSrcRegionStartCoordinate, _pRegionSize, Flags);
            }
        }

        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static void ExecuteCommandLists(this Windows.Win32.Graphics.Direct3D12.ID3D12CommandQueue @this, Windows.Win32.Graphics.Direct3D12.ID3D12CommandList[] ppCommandLists)
        {
            // A null array is sent with a count of 0 instead of failing on Length; otherwise the
            // count is the array length, so every element is submitted.
            @this.ExecuteCommandLists((uint)(ppCommandLists is object ? ppCommandLists.Length : 0), ppCommandLists);
        }

        /// <summary>
        /// The payload pointer and its byte length both come from one span, so an empty span sends
        /// a null pointer with length 0.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe static void SetMarker(this Windows.Win32.Graphics.Direct3D12.ID3D12CommandQueue @this, uint Metadata, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<byte> pData)
        {
            fixed (void* _pData = &pData.GetPinnableReference())
            {
                @this.SetMarker(Metadata, _pData, (uint)pData.Length);
            }
        }

        /// <summary>
        /// Same pointer-and-length derivation as SetMarker: a 12-byte span sends length 12, and an
        /// empty span sends null and 0.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe static void BeginEvent(this Windows.Win32.Graphics.Direct3D12.ID3D12CommandQueue @this, uint Metadata, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<byte> pData)
        {
            fixed (void* _pData = &pData.GetPinnableReference())
            {
                @this.BeginEvent(Metadata, _pData, (uint)pData.Length);
            }
        }

        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe static Windows.Win32.Graphics.Direct3D12.D3D12_COMMAND_QUEUE_DESC GetDesc(this Windows.Win32.Graphics.Direct3D12.ID3D12CommandQueue @this)
        {
            // The raw method writes the descriptor into caller-provided storage and returns a
            // pointer to it; this local is that storage.
            Windows.Win32.Graphics.Direct3D12.D3D12_COMMAND_QUEUE_DESC __result = default;
            // Dereferencing copies the filled struct out before the local goes out of scope, so
            // the caller receives a value rather than a pointer into this frame.
            return *@this.GetDesc_StructReturn(&__result);
        }
    }

    /// <summary>
    /// Overloads for ID3D12CommandSignature, following the same pinning and forwarding rules as the
    /// command queue helpers.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
    internal static class Graphics_Direct3D12_ID3D12CommandSignature_Extensions
    {
        /// <summary>
        /// Pins the Guid and buffer and passes pDataSize by reference, with an empty span sending a
        /// null data pointer.
        /// </summary>
        internal unsafe static void GetPrivateData(this Windows.Win32.Graphics.Direct3D12.ID3D12CommandSignature @this, in global::System.Guid guid, ref uint pDataSize, [global::System.Runtime.InteropServices.Optional] global::System.Span<byte> pData)
        {
            fixed (global::System.Guid* pGuid = &guid)
            fixed (void* _pData = &pData.GetPinnableReference())
            {
                @this.GetPrivateData(pGuid, ref pDataSize, _pData);
            }
        }

        /// <summary>
        /// The size argument is the span length, with 0 and a null pointer for an empty span.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe static void SetPrivateData(this Windows.Win32.Graphics.Direct3D12.ID3D12CommandSignature @this, in global::System.Guid guid, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<byte> pData)
        {
            fixed (global::System.Guid* pGuid = &guid)
            fixed (void* _pData = &pData.GetPinnableReference())
            {
                @this.SetPrivateData(pGuid, (uint)pData.Length, _pData);
            }
        }

        internal unsafe static void SetPrivateDataInterface(this Windows.Win32.Graphics.Direct3D12.ID3D12CommandSignature @this, in global::System.Guid guid, [global::System.Runtime.InteropServices.Optional] object pData)
        {
            fixed (global::System.Guid* pGuid = &guid)
            {
                @this.SetPrivateDataInterface(pGuid, pData);
            }
        }

        /// <summary>
        /// The fixed string gives a null-terminated wide string pointer, or null for a null string.
        /// </summary>
        internal unsafe static void SetName(this Windows.Win32.Graphics.Direct3D12.ID3D12CommandSignature @this, string Name)
        {
            fixed (char* pName = Name)
            {
                @this.SetName((Windows.Win32.Foundation.PCWSTR)pName);
            }
        }

        /// <summary>
        /// Converts the interface pointer returned for T's interface ID into a managed T, releasing
        /// the raw reference in finally.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe static void GetDevice<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)] T>(this Windows.Win32.Graphics.Direct3D12.ID3D12CommandSignature @this, out T ppvDevice) where T : class
        {
            void* ppvDevice_local = default;
            try
            {
                global::System.Guid _guid_ppvDevice = ComOrWinRTObjectMarshaller.GetIID<T>();
                @this.GetDevice(&_guid_ppvDevice, out ppvDevice_local);
                ppvDevice = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)ppvDevice_local);
            }
            finally
            {
                if (ppvDevice_local != null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)ppvDevice_local);
                }
            }
        }
    }

    /// <summary>
    /// Overloads for ID3D12DescriptorHeap; besides the shared helpers, it returns its descriptor
    /// and both heap-start handles by value.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
    internal static class Graphics_Direct3D12_ID3D12DescriptorHeap_Extensions
    {
        /// <summary>
        /// Same pinned Guid, by-reference size and nullable buffer pointer as the other
        /// GetPrivateData overloads.
        /// </summary>
        internal unsafe static void GetPrivateData(this Windows.Win32.Graphics.Direct3D12.ID3D12DescriptorHeap @this, in global::System.Guid guid, ref uint pDataSize, [global::System.Runtime.InteropServices.Optional] global::System.Span<byte> pData)
        {
            fixed (global::System.Guid* pGuid = &guid)
            fixed (void* _pData = &pData.GetPinnableReference())
            {
                @this.GetPrivateData(pGuid, ref pDataSize, _pData);
            }
        }

        /// <summary>
        /// The byte count comes from the span length, so it always matches the pinned data.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe static void SetPrivateData(this Windows.Win32.Graphics.Direct3D12.ID3D12DescriptorHeap @this, in global::System.Guid guid, [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<byte> pData)
        {
            fixed (global::System.Guid* pGuid = &guid)
            fixed (void* _pData = &pData.GetPinnableReference())
            {
                @this.SetPrivateData(pGuid, (uint)pData.Length, _pData);
            }
        }

        internal unsafe static void SetPrivateDataInterface(this Windows.Win32.Graphics.Direct3D12.ID3D12DescriptorHeap @this, in global::System.Guid guid, [global::System.Runtime.InteropServices.Optional] object pData)
        {
            fixed (global::System.Guid* pGuid = &guid)
            {
                @this.SetPrivateDataInterface(pGuid, pData);
            }
        }

        /// <summary>
        /// The name is pinned for the duration of the call and passed as a null-terminated wide
        /// string.
        /// </summary>
        internal unsafe static void SetName(this Windows.Win32.Graphics.Direct3D12.ID3D12DescriptorHeap @this, string Name)
        {
            fixed (char* pName = Name)
            {
                @this.SetName((Windows.Win32.Foundation.PCWSTR)pName);
            }
        }

        /// <summary>
        /// The same lookup as the queue's GetDevice: the interface ID comes from T, and the native
        /// reference is released once after conversion or on failure.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe static void GetDevice<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields)] T>(this Windows.Win32.Graphics.Direct3D12.ID3D12DescriptorHeap @this, out T ppvDevice) where T : class
        {
            void* ppvDevice_local = default;
            try
            {
                global::System.Guid _guid_ppvDevice = ComOrWinRTObjectMarshaller.GetIID<T>();
                @this.GetDevice(&_guid_ppvDevice, out ppvDevice_local);
                ppvDevice = (T)ComOrWinRTObjectMarshaller.ConvertToManaged((nint)ppvDevice_local);
            }
            finally
            {
                if (ppvDevice_local != null)
                {
                    global::System.Runtime.InteropServices.Marshal.Release((nint)ppvDevice_local);
                }
            }
        }

        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe static Windows.Win32.Graphics.Direct3D12.D3D12_DESCRIPTOR_HEAP_DESC GetDesc(this Windows.Win32.Graphics.Direct3D12.ID3D12DescriptorHeap @this)
        {
            // Caller-provided storage that the raw method fills and returns a pointer to.
            Windows.Win32.Graphics.Direct3D12.D3D12_DESCRIPTOR_HEAP_DESC __result = default;
            return *@this.GetDesc_StructReturn(&__result);
        }

        /// <summary>
        /// Uses the same struct-return pattern as GetDesc: a local receives the CPU handle, and the
        /// returned pointer is dereferenced to copy it out.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe static Windows.Win32.Graphics.Direct3D12.D3D12_CPU_DESCRIPTOR_HANDLE GetCPUDescriptorHandleForHeapStart(this Windows.Win32.Graphics.Direct3D12.ID3D12DescriptorHeap @this)
        {
            Windows.Win32.Graphics.Direct3D12.D3D12_CPU_DESCRIPTOR_HANDLE __result = default;
            return *@this.GetCPUDescriptorHandleForHeapStart_StructReturn(&__result);
        }

        /// <summary>
        /// The GPU-side counterpart, returned by value through the same local-buffer and
        /// dereference steps.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe static Windows.Win32.Graphics.Direct3D12.D3D12_GPU_DESCRIPTOR_HANDLE GetGPUDescriptorHandleForHeapStart(this Windows.Win32.Graphics.Direct3D12.ID3D12DescriptorHeap @this)
        {
            Windows.Win32.Graphics.Direct3D12.D3D12_GPU_DESCRIPTOR_HANDLE __result = default;
            return *@this.GetGPUDescriptorHandleForHeapStart_StructReturn(&__result);
        }
    }
}
