/*
 * Protected resource session flags, declared with no named bits to combine.
 */
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.Flags]
internal enum D3D12_PROTECTED_RESOURCE_SESSION_FLAGS : int
{
}
