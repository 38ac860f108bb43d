/*
 * Describes a segmentation model's tensor layout, its input channel order, and whether its output
 * holds probabilities or logits.
 */
using Microsoft.ML.OnnxRuntime;
using Microsoft.ML.OnnxRuntime.Tensors;
using Zenrizo.Core.Composition;
using Zenrizo.Core.Frames;
using Zenrizo.Core.Segmentation;

namespace Zenrizo.Windows.Segmentation;

internal enum ModelTensorLayout { Nhwc, Nchw }
internal enum ModelChannelOrder { Rgb, Bgr }
internal enum OutputInterpretation { Probability, Logits }
