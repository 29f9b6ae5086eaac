namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// An attribute that takes part in its own synchronization from the driver, such as one that buffers data.
    /// </summary>
    internal interface ISynchronizedAttributeHooks
    {
        /// <summary>
        /// Called before the model takes the driver attribute's value.
        /// </summary>
        void BeginSynchronizeAttribute();

        /// <summary>
        /// Called after the model took the driver attribute's value.
        /// </summary>
        void EndSynchronizeAttribute();
    }
}
