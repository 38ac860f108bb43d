namespace Zenrizo.Windows.Segmentation;

/// <summary>The models the program knows; the model files sit beside the program.</summary>
internal static class ModelCatalog
{
    /// <summary>
    /// The default person-segmentation model: 256×256 RGB in [0, 1], NCHW, one logit channel out.
    /// </summary>
    internal static ModelDescriptor Bundled { get; } = new(
        FileName: "person-segmentation.onnx",
        InputName: "input",
        OutputName: "output",
        InputWidth: 256,
        InputHeight: 256,
        OutputWidth: 256,
        OutputHeight: 256,
        OutputChannels: 1,
        ForegroundChannel: 0,
        InputShape: [1, 3, 256, 256],
        OutputShape: [1, 1, 256, 256],
        InputLayout: ModelTensorLayout.Nchw,
        OutputLayout: ModelTensorLayout.Nchw,
        Channels: ModelChannelOrder.Rgb,
        Scale: 1f / 255f,
        Mean: 0f,
        Interpretation: OutputInterpretation.Logits);

    /// <summary>The path of the descriptor's model file in the program's directory.</summary>
    internal static string Resolve(ModelDescriptor descriptor) =>
        Path.Combine(AppContext.BaseDirectory, descriptor.FileName);
}
