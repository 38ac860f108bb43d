namespace Zenrizo.Core.Transport;

/// <summary>Producer lifecycle as the u32 at header offset 52; ShuttingDown is the highest valid value.</summary>
internal enum ProducerState : uint
{
    Stopped = 0,
    Starting = 1,
    Running = 2,
    ShuttingDown = 3
}
