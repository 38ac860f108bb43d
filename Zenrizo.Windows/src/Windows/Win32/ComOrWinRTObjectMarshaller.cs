using System.Runtime.InteropServices;

namespace Windows.Win32;

/// <summary>
/// Bridges raw interface pointers returned through <c>out void*</c> slots to the classic
/// [ComImport] interfaces declared in this folder.
/// </summary>
internal static class ComOrWinRTObjectMarshaller
{
    /// <summary>
    /// The IID to request for T: the [Guid] of its interface declaration.
    /// </summary>
    internal static Guid GetIID<T>() => typeof(T).GUID;

    /// <summary>
    /// Wraps the pointer in the runtime-callable wrapper for its object, which casts (by
    /// QueryInterface) to any [ComImport] interface the object implements. The wrapper takes its own
    /// reference, so the caller still releases the one it was handed. Null gives null.
    /// </summary>
    internal static object? ConvertToManaged(nint pointer) =>
        pointer == 0 ? null : Marshal.GetObjectForIUnknown(pointer);
}
