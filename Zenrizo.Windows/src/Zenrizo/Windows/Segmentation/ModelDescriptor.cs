namespace Zenrizo.Windows.Segmentation;

/// <summary>
/// A segmentation model's file and tensors: InputShape and OutputShape are the ONNX dimensions
/// (checked against the session), the input is filled from BGRA as x·Scale−Mean in channel order
/// Channels, and ForegroundChannel of the output holds the person confidence.
/// </summary>
internal sealed record ModelDescriptor(
    string FileName,
    string InputName,
    string OutputName,
    int InputWidth,
    int InputHeight,
    int OutputWidth,
    int OutputHeight,
    int OutputChannels,
    int ForegroundChannel,
    long[] InputShape,
    long[] OutputShape,
    ModelTensorLayout InputLayout,
    ModelTensorLayout OutputLayout,
    ModelChannelOrder Channels,
    float Scale,
    float Mean,
    OutputInterpretation Interpretation);
