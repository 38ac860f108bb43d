/*
 * Present and refresh counters plus two 64-bit timestamps, laid out to match the native struct.
 */
namespace Windows.Win32.Graphics.Dxgi;

internal struct DXGI_FRAME_STATISTICS
{
    internal uint PresentCount;

    internal uint PresentRefreshCount;

    internal uint SyncRefreshCount;

    internal long SyncQPCTime;

    internal long SyncGPUTime;
}
