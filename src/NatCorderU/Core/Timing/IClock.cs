namespace NatCorderU.Core.Timing
{
    /// <summary>
    /// Media timestamp clock
    /// </summary>
    public interface IClock
    {
        /// <summary>
        /// Current timestamp in nanoseconds
        /// </summary>
        long CurrentTimestamp { get; }
    }
}
