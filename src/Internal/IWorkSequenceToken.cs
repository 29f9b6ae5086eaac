namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// A handle on a scheduled sequence of work items.
    /// </summary>
    public interface IWorkSequenceToken
    {
        /// <summary>
        /// Cancels the work of the sequence that has not run yet.
        /// </summary>
        void CancelWork();

        /// <summary>
        /// Blocks until every task of the sequence has ended.
        /// </summary>
        void WaitForCompletion();
    }
}
