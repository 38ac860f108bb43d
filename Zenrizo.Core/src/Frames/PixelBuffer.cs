/*
 * Wraps a pinned byte array so that managed code sees it as a Span or Memory and native code sees
 * it as a SafeHandle holding its fixed address.
 */
using System.Runtime.InteropServices;

namespace Zenrizo.Core.Frames;

internal sealed class PixelBuffer
{
    private readonly byte[] _bytes;

    internal PixelBuffer(int stride, int height)
    {
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(stride);
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(height);
        Stride = stride;
        Height = height;
        // Pinned so that the address in Handle stays valid. The checked product throws
        // OverflowException instead of allocating a wrapped size.
        _bytes = GC.AllocateArray<byte>(checked(stride * height), pinned: true);
        Handle = new PixelBufferHandle(_bytes);
    }

    internal int Stride { get; }
    internal int Height { get; }
    internal int Length => _bytes.Length;
    internal Span<byte> Span => _bytes;
    internal Memory<byte> Memory => _bytes;
    internal SafeHandle Handle { get; }

    /// <summary>
    /// Frees nothing. It only carries the array's address and keeps the array referenced while the
    /// handle is alive.
    /// </summary>
    private sealed class PixelBufferHandle : SafeHandle
    {
        private readonly byte[] _storage;
        internal PixelBufferHandle(byte[] storage) : base(IntPtr.Zero, ownsHandle: true)
        {
            _storage = storage;
            // The address of element 0 is the start of the pinned payload.
            SetHandle(Marshal.UnsafeAddrOfPinnedArrayElement(storage, 0));
        }
        public override bool IsInvalid => handle == IntPtr.Zero;
        protected override bool ReleaseHandle()
        {
            // Keeps the array reachable until release, then marks the handle invalid by zeroing
            // it.
            GC.KeepAlive(_storage);
            handle = IntPtr.Zero;
            return true;
        }
    }
}
