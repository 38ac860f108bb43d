// Stand-in for the Vortice.MediaFoundation package, which this project does not reference: only the
// members Zenrizo calls, each handing its work to the Media Foundation bindings of DirectNAot (real on
// Windows; elsewhere Media Foundation is absent and the calls fail).
using System.Runtime.InteropServices.Marshalling;

namespace Vortice.MediaFoundation;

/// <summary>
/// Owns one reference to a Media Foundation object (released by Dispose) and reaches its methods
/// through a DirectN wrapper made on first use.
/// </summary>
public abstract class MediaObject : SharpGen.Runtime.ComObject
{
    private object? native;

    protected MediaObject(nint nativePointer) : base(nativePointer) { }

    internal unsafe T Native<T>() where T : class =>
        (T)(native ??= UniqueComInterfaceMarshaller<T>.ConvertToManaged((void*)NativePointer)!);

    /// <summary>Takes a DirectN result object over as a raw pointer and lets its wrapper go.</summary>
    internal static unsafe nint Take<T>(T wrapper) where T : class
    {
        nint pointer = (nint)UniqueComInterfaceMarshaller<T>.ConvertToUnmanaged(wrapper);
        ((System.Runtime.InteropServices.Marshalling.ComObject)(object)wrapper).FinalRelease();
        return pointer;
    }

    internal static SharpGen.Runtime.Result ToResult(DirectN.HRESULT hr) => new(hr.Value);

    internal static void Check(DirectN.HRESULT hr) => ToResult(hr).CheckError();

    protected override void DisposeCore(nint nativePointer, bool disposing)
    {
        if (disposing && native is System.Runtime.InteropServices.Marshalling.ComObject wrapper) wrapper.FinalRelease();
        native = null;
        base.DisposeCore(nativePointer, disposing);
    }
}
