/*
 * Lets COM types expose their interface GUID as a static readonly reference.
 */
namespace Windows.Win32 {
    internal interface IComIID {
        internal static abstract ref readonly global::System.Guid Guid { get; }
    }
}
