namespace Windows.Win32.Graphics.Direct3D;

/// <summary>
/// The D3DCOMPILE_* flags of d3dcompiler.h for D3DCompile's Flags1 argument.
/// </summary>
[global::System.Flags]
internal enum D3DCOMPILE : uint
{
    D3DCOMPILE_OPTIMIZATION_LEVEL3 = 1 << 15,
}
