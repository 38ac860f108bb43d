namespace Zenrizo.Core.Frames;

/// <summary>
/// Output buffer layout: the row stride and the total byte length of one frame.
/// </summary>
internal readonly record struct OutputFormatLayout(int Stride, int ByteLength);
