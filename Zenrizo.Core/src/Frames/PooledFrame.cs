namespace Zenrizo.Core.Frames;

/// <summary>
/// Pool-bound lease base. A frame is bound to exactly one pool and is rented and returned
/// by index; nothing retires implicitly.
/// </summary>
internal abstract class PooledFrame<T>
    where T : PooledFrame<T>
{
    internal FramePool<T>? OwnerPool { get; private set; }

    internal int PoolIndex { get; private set; }

    internal void Bind(FramePool<T> pool, int index)
    {
        // Binding once prevents a factory from handing one instance to two pools or two slots.
        if (OwnerPool is not null)
            throw new ArgumentException("The factory returned an already owned frame.");

        OwnerPool = pool;
        PoolIndex = index;
    }

    /// <summary>
    /// An unbound frame, such as the blur placeholder, returns silently.
    /// </summary>
    internal void Return() => OwnerPool?.Return((T)this);
}
