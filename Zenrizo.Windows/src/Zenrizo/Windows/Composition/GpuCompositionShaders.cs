/*
 * Holds the HLSL compute source for GPU composition and compiles each of its four entry points to
 * cs_5_0 bytecode. Horizontal and Vertical run a separable weighted blur over a reduced-size
 * image. Blend mixes the foreground, by the per-pixel mask, over either that blurred image
 * enlarged to full size or a ready background. Upscale writes the enlarged image alone.
 */
using System.Runtime.InteropServices;
using global::Windows.Win32;
using global::Windows.Win32.Graphics.Direct3D;

namespace Zenrizo.Windows.Composition;

/// <summary>
/// Inside Source, each pixel is one 32-bit word with three 8-bit channels in its low bytes, and
/// pack always sets the top byte to 0xff. Blur taps read Weights at Strength * 64 + k + Radius, so
/// the taps for one strength stay inside its 64-float row only while 2 * Radius + 1 is at most 64.
/// Temporary carries 12-byte float3 sums from Horizontal to Vertical, and reducedIndex clamps
/// coordinates so taps past an edge repeat the edge pixel.
/// </summary>
internal static class GpuCompositionShaders
{
    /// <summary>
    /// The enlarged function samples bilinearly with pixel centres aligned. With Width 1280 and
    /// ReducedWidth 320, x = 0 maps to -0.375, so first.x is -1 and both clamped columns are 0.
    /// Blend reads the mask as four bytes per word, so pixel 6 is byte 2 of word 1. It computes
    /// (f*m + b*(255-m) + 127) / 255, which gives f exactly at m = 255 and b at m = 0. Mirror
    /// stores column x at Width - 1 - x, and OutputStride counts bytes per row.
    /// </summary>
    internal const string Source = """
        cbuffer Settings : register(b0) {
            uint Width, Height, ReducedWidth, ReducedHeight;
            uint Radius, Strength, Mirror, Blur;
            uint OutputStride;
        };
        ByteAddressBuffer Foreground : register(t0);
        ByteAddressBuffer Mask : register(t1);
        ByteAddressBuffer Background : register(t2);
        ByteAddressBuffer ReducedInput : register(t3);
        ByteAddressBuffer Weights : register(t4);
        RWByteAddressBuffer Temporary : register(u0);
        RWByteAddressBuffer Reduced : register(u1);
        RWByteAddressBuffer Output : register(u2);
        uint3 unpack(uint p) { return uint3(p & 255, (p >> 8) & 255, (p >> 16) & 255); }
        uint pack(uint3 c) { return c.x | (c.y << 8) | (c.z << 16) | 0xff000000; }
        float weight(uint i) { return asfloat(Weights.Load((Strength * 64 + i) * 4)); }
        uint reducedIndex(int x, int y) {
            return uint(clamp(y, 0, int(ReducedHeight) - 1)) * ReducedWidth + uint(clamp(x, 0, int(ReducedWidth) - 1));
        }
        [numthreads(16, 8, 1)]
        void Horizontal(uint3 id : SV_DispatchThreadID) {
            if (id.x >= ReducedWidth || id.y >= ReducedHeight) return;
            float3 sum = 0;
            for (int k = -int(Radius); k <= int(Radius); ++k)
                sum += float3(unpack(ReducedInput.Load(reducedIndex(int(id.x) + k, id.y) * 4))) * weight(k + Radius);
            Temporary.Store3((id.y * ReducedWidth + id.x) * 12, asuint(sum));
        }
        [numthreads(16, 8, 1)]
        void Vertical(uint3 id : SV_DispatchThreadID) {
            if (id.x >= ReducedWidth || id.y >= ReducedHeight) return;
            float3 sum = 0;
            for (int k = -int(Radius); k <= int(Radius); ++k)
                sum += asfloat(Temporary.Load3(reducedIndex(id.x, int(id.y) + k) * 12)) * weight(k + Radius);
            Reduced.Store((id.y * ReducedWidth + id.x) * 4, pack(uint3(clamp(floor(sum + 0.5), 0, 255))));
        }
        uint3 enlarged(uint x, uint y) {
            float2 position = (float2(x, y) + 0.5) * float2(ReducedWidth, ReducedHeight) / float2(Width, Height) - 0.5;
            int2 first = int2(floor(position)); float2 fraction = position - first;
            float3 a = unpack(Reduced.Load(reducedIndex(first.x, first.y) * 4));
            float3 b = unpack(Reduced.Load(reducedIndex(first.x + 1, first.y) * 4));
            float3 c = unpack(Reduced.Load(reducedIndex(first.x, first.y + 1) * 4));
            float3 d = unpack(Reduced.Load(reducedIndex(first.x + 1, first.y + 1) * 4));
            return uint3(clamp(floor(lerp(lerp(a,b,fraction.x), lerp(c,d,fraction.x), fraction.y) + 0.5), 0, 255));
        }
        [numthreads(16, 8, 1)]
        void Blend(uint3 id : SV_DispatchThreadID) {
            if (id.x >= Width || id.y >= Height) return;
            uint i = id.y * Width + id.x;
            uint m = (Mask.Load((i >> 2) * 4) >> ((i & 3) * 8)) & 255;
            uint3 f = unpack(Foreground.Load(i * 4));
            uint3 b;
            [branch] if (Blur != 0) b = enlarged(id.x, id.y); else b = unpack(Background.Load(i * 4));
            uint3 c = (f * m + b * (255 - m) + 127) / 255;
            uint x = Mirror != 0 ? Width - 1 - id.x : id.x;
            Output.Store(id.y * OutputStride + x * 4, pack(c));
        }
        [numthreads(16, 8, 1)]
        void Upscale(uint3 id : SV_DispatchThreadID) {
            if (id.x >= Width || id.y >= Height) return;
            Output.Store(id.y * OutputStride + id.x * 4, pack(enlarged(id.x, id.y)));
        }
        """;

    /// <summary>
    /// The array order, Horizontal, Vertical, Blend, Upscale, fixes which index holds which entry
    /// point; any single failure aborts the whole set.
    /// </summary>
    internal static byte[][] Compile()
    {
        var sourceBytes = System.Text.Encoding.UTF8.GetBytes(Source);
        return new[]
        {
            CompileEntry(sourceBytes, "Horizontal"),
            CompileEntry(sourceBytes, "Vertical"),
            CompileEntry(sourceBytes, "Blend"),
            CompileEntry(sourceBytes, "Upscale")
        };
    }

    private static unsafe byte[] CompileEntry(byte[] source, string entry)
    {
        ID3DBlob? blob = null, errors = null;
        try
        {
            var result = PInvoke.D3DCompile(
                source, null, default(D3D_SHADER_MACRO?), null, entry,
                "cs_5_0", (uint)D3DCOMPILE.D3DCOMPILE_OPTIMIZATION_LEVEL3,
                0, out blob, out errors);
            // A failure surfaces as NotSupportedException, carrying the compiler's message text
            // when an error blob exists.
            if (result.Failed)
                throw new NotSupportedException(errors is null
                    ? "GPU shader compilation failed."
                    : Marshal.PtrToStringAnsi((nint)errors.GetBufferPointer()));
            // The bytes are copied out before finally releases the blob; the checked cast throws
            // OverflowException rather than truncating a size above int.MaxValue.
            var bytes = new ReadOnlySpan<byte>((void*)blob.GetBufferPointer(), checked((int)blob.GetBufferSize()));
            return bytes.ToArray();
        }
        finally
        {
            D3D12CompositionContext.Release(ref blob);
            D3D12CompositionContext.Release(ref errors);
        }
    }
}
