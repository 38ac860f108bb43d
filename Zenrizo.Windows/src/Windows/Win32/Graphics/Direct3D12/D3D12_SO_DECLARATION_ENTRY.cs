/*
 * One stream-output element: its stream, its semantic as a pointer to a null-terminated ANSI
 * string plus index, its component range, and its output slot.
 */
using Windows.Win32.Foundation;
namespace Windows.Win32.Graphics.Direct3D12;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.346+88ef109726.RR")]
internal struct D3D12_SO_DECLARATION_ENTRY
{
	internal uint Stream;

	internal global::Windows.Win32.Foundation.PCSTR SemanticName;

	internal uint SemanticIndex;

	internal byte StartComponent;

	internal byte ComponentCount;

	internal byte OutputSlot;
}
