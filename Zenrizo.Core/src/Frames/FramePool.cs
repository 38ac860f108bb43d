/*
 * Holds a fixed set of frames built once by the factory, each bound to this pool and its array
 * index, and tracks leases in a parallel flag array under one lock. Rent takes the lowest free
 * slot, or counts an exhaustion and returns null rather than waiting for a return. Return uses the
 * frame's stored index, refusing frames owned by another pool and frames already returned.
 */
using System.Diagnostics.CodeAnalysis;

namespace Zenrizo.Core.Frames;

/// <summary>
/// Fixed-capacity <see cref="PooledFrame{T}"/> lease pool — one instance per pipeline
/// stage that rents exclusively from it (capture pool for produced frames, output pool for
/// scaled output). Never waits and never allocates after construction.
/// </summary>
internal sealed class FramePool<T>
    where T : PooledFrame<T>
{
    private readonly T[] _items;
    private readonly bool[] _rented;
    private readonly object _gate = new();
    private long _exhaustionCount;

    internal FramePool(int capacity, Func<T> factory)
    {
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(capacity);
        ArgumentNullException.ThrowIfNull(factory);

        _items = new T[capacity];
        _rented = new bool[capacity];

        for (var index = 0; index < capacity; index++)
        {
            var item = factory() ?? throw new ArgumentException("The factory returned null.", nameof(factory));
            // Bind throws if the factory returns a frame another pool already owns, so one
            // instance can't fill two slots.
            item.Bind(this, index);
            _items[index] = item;
        }
    }

    internal int Capacity => _items.Length;

    /// <summary>
    /// The count only rises inside the lock, but this read happens outside it, so Interlocked.Read
    /// returns a whole 64-bit value.
    /// </summary>
    internal long ExhaustionCount => Interlocked.Read(ref _exhaustionCount);

    internal T? Rent()
    {
        lock (_gate)
        {
            // With capacity 3 and only slot 0 returned, the next Rent yields slot 0 again.
            for (var index = 0; index < _items.Length; index++)
            {
                if (_rented[index])
                    continue;

                _rented[index] = true;
                return _items[index];
            }

            Interlocked.Increment(ref _exhaustionCount);
            return null;
        }
    }

    internal bool TryRent([NotNullWhen(true)] out T? frame)
    {
        frame = Rent();
        return frame is not null;
    }

    internal void Return(T frame)
    {
        ArgumentNullException.ThrowIfNull(frame);

        lock (_gate)
        {
            if (!ReferenceEquals(frame.OwnerPool, this))
                throw new ArgumentException("The frame belongs to another pool.", nameof(frame));

            var index = frame.PoolIndex;
            if (!_rented[index])
                throw new InvalidOperationException("The frame has already been returned.");

            _rented[index] = false;
        }
    }
}
