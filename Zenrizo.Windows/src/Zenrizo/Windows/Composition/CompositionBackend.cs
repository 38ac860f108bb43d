/*
 * Names the composition backends and the reasons a fallback between them may occur.
 */
using Zenrizo.Core.Composition;
using Zenrizo.Core.Frames;
using Zenrizo.Windows.Video;

namespace Zenrizo.Windows.Composition;

internal enum CompositionBackend { Cpu, Direct3D12 }

internal enum CompositionFallbackReason { None, DeviceUnavailable, RenderingFailed }
