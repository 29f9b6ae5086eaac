namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// The direction in which the model and driver mementos are synchronized.
    /// </summary>
    internal enum SynchronizationOperation
    {
        /// <summary>
        /// The user's changes of the model go to the driver.
        /// </summary>
        UpdateDriverFromModel,

        /// <summary>
        /// The driver's changes go to the model, except where the user changed the model too.
        /// </summary>
        UpdateModelFromDriver,

        /// <summary>
        /// The same as <see cref="UpdateModelFromDriver"/>, named for the user's changes it keeps.
        /// </summary>
        UpdateModelFromDriverWithUserOverride = UpdateModelFromDriver,

        /// <summary>
        /// The driver's changes go to the model, over the user's changes.
        /// </summary>
        UpdateModelFromDriverAbsolute
    }
}
