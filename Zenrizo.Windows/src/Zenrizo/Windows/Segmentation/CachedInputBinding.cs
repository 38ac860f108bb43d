/*
 * Binds one fixed OrtValue to one named session input by calling ONNX Runtime's internal native
 * bind function directly, located once through reflection. The constructor refuses any ONNX
 * Runtime assembly other than 1.24.4. It then checks the shapes of the native bind delegate, the
 * status check method and the value handle property before caching them together with the UTF-8
 * input name. Bind only passes the cached handles to the native call, hands the returned status to
 * the status check, and keeps the binding, value and session reachable across the call.
 */
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.ML.OnnxRuntime;

namespace Zenrizo.Windows.Segmentation;

/// <summary>Process-local cached input binding for one validated ORT version.</summary>
internal sealed class CachedInputBinding
{
    private readonly InferenceSession session;
    private readonly OrtIoBinding binding;
    private readonly OrtValue value;
    /// <summary>
    /// UTF-8 bytes with a trailing NUL, since the native call receives the name as a
    /// null-terminated byte string.
    /// </summary>
    private readonly byte[] name;
    /// <summary>
    /// Read once in the constructor, so value must stay undisposed for as long as Bind can be
    /// called.
    /// </summary>
    private readonly nint valueHandle;
    private readonly Func<nint, byte[], nint, nint> bind;
    private readonly Action<nint> verify;

    /// <summary>Resolves exact top-level ORT functions without public-wrapper copies.</summary>
    internal CachedInputBinding(InferenceSession session, OrtIoBinding binding,
        OrtValue value, string inputName)
    {
        this.session = session;
        this.binding = binding;
        this.value = value;
        var assembly = typeof(InferenceSession).Assembly;
        var version = assembly.GetName().Version;
        // Only an exact match passes; a different build number alone throws NotSupportedException.
        if (version is null || version.Major != 1 || version.Minor != 24 ||
            version.Build != 4)
        {
            throw new NotSupportedException(
                "Cached ORT binding requires validated version 1.24.4.");
        }
        var nativeType = assembly.GetType(
            "Microsoft.ML.OnnxRuntime.NativeMethods", true)!;
        var field = nativeType.GetField(
            "OrtBindInput", BindingFlags.Static | BindingFlags.Public)
            ?? throw new MissingFieldException(nativeType.FullName, "OrtBindInput");
        var native = (Delegate)(field.GetValue(null)
            ?? throw new InvalidOperationException("ORT binding API is unavailable."));
        var invoke = native.GetType().GetMethod("Invoke")!;
        var parameters = invoke.GetParameters();
        // Any mismatch in return or parameter types throws here, before the expression below is
        // built around the delegate.
        if (invoke.ReturnType != typeof(nint) || parameters.Length != 3 ||
            parameters[0].ParameterType != typeof(nint) ||
            parameters[1].ParameterType != typeof(byte[]) ||
            parameters[2].ParameterType != typeof(nint))
        {
            throw new NotSupportedException(
                "ORT binding delegate signature changed.");
        }
        var handle = Expression.Parameter(typeof(nint));
        var utf8Name = Expression.Parameter(typeof(byte[]));
        var valuePointer = Expression.Parameter(typeof(nint));
        // Wrapping the delegate in a compiled lambda gives a typed Func, so each Bind avoids the
        // object array and boxing of DynamicInvoke.
        bind = Expression.Lambda<Func<nint, byte[], nint, nint>>(
            Expression.Invoke(Expression.Constant(native), handle, utf8Name, valuePointer),
            handle, utf8Name, valuePointer).Compile();
        var statusType = assembly.GetType(
            "Microsoft.ML.OnnxRuntime.NativeApiStatus", true)!;
        var verifyMethod = statusType.GetMethod("VerifySuccess",
            BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic,
            [typeof(nint)]) ?? throw new MissingMethodException(
                statusType.FullName, "VerifySuccess");
        if (verifyMethod.ReturnType != typeof(void))
        {
            throw new NotSupportedException("ORT status signature changed.");
        }
        verify = verifyMethod.CreateDelegate<Action<nint>>();
        var prop = typeof(OrtValue).GetProperty(
            "Handle", BindingFlags.Instance | BindingFlags.NonPublic)
            ?? throw new MissingMemberException("OrtValue.Handle");
        if (prop.PropertyType != typeof(nint))
        {
            throw new NotSupportedException("ORT value handle signature changed.");
        }
        valueHandle = (nint)prop.GetValue(value)!;
        this.name = Encoding.UTF8.GetBytes(inputName + "\0");
    }

    /// <summary>Binds the value without awaiting or allocating per call.</summary>
    internal void Bind()
    {
        var added = false;
        try
        {
            // AddRef stops the binding's native handle from being released while its raw pointer
            // is in use; added records whether the matching release is owed.
            binding.DangerousAddRef(ref added);
            var status = bind(((SafeHandle)binding).DangerousGetHandle(),
                name, valueHandle);
            verify(status);
        }
        finally
        {
            if (added) binding.DangerousRelease();
            // valueHandle and the binding pointer are raw values the GC does not track, so these
            // calls keep the owning objects reachable until the native call has returned.
            GC.KeepAlive(value);
            GC.KeepAlive(session);
        }
    }
}
