/*
 * Checks two diagnostics paths. Counters and latency samples recorded in PipelineMetrics must
 * appear as space-delimited key=value pairs in the snapshot's log line. ErrorCatalog must build
 * user messages with or without a file name.
 */
using Xunit;
using Zenrizo.Core.Diagnostics;
using Zenrizo.Core.Pipeline;

namespace Zenrizo.Tests;

public sealed class DiagnosticsTests
{
    [Fact]
    public void RecordedDropsAndLatenciesReachTheLogLine()
    {
        PipelineMetrics metrics = new();
        metrics.RecordDrop(PipelineStage.Capture, PipelineDropCause.CaptureDecimated);
        metrics.RecordDrop(PipelineStage.Compose, PipelineDropCause.CompositedPoolExhausted);
        metrics.RecordLatency(PipelineStage.Segment, TimeSpan.FromMilliseconds(2));
        metrics.RecordLatency(PipelineStage.Segment, TimeSpan.FromMilliseconds(4));

        // The snapshot is taken after every record call, so the line reflects all four samples.
        string line = metrics.Snapshot().ToLogLine();

        Assert.Contains(" drops.capture=1 ", line);
        Assert.Contains(" drops.compose=1 ", line);
        Assert.Contains(" capture.decimated=1 ", line);
        Assert.Contains(" session.composited_pool_exhausted=1", line);
        // With the two Segment samples of 2 ms and 4 ms, the median must come out as the lower
        // sample and the 95th percentile as the higher one, each formatted to two decimals.
        Assert.Contains(" segment.p50_ms=2.00 segment.p95_ms=4.00 ", line);
    }

    [Fact]
    public void CatalogNamesTheFileOnlyWhenGivenOne()
    {
        ZenrizoError named = ErrorCatalog.Create(ErrorCode.MediaNotFound, "FileNotFound", "beach.jpg");
        // The collection expression passes an argument array holding one null, so the catalog gets
        // a null file name rather than no arguments at all.
        ZenrizoError unnamed = ErrorCatalog.Create(ErrorCode.MediaNotFound, null, [null]);

        Assert.Contains("beach.jpg", named.UserMessage);
        Assert.Equal("FileNotFound", named.TechnicalDetail);
        // Without a name, the user message falls back to the entry's UnnamedMessage text exactly.
        Assert.Equal(ErrorCatalog.Get(ErrorCode.MediaNotFound).UnnamedMessage, unnamed.UserMessage);
        Assert.Equal(ErrorCategory.Media, unnamed.Category);
    }
}
