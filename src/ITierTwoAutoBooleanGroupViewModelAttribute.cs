namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents a tier-two group with a primary view model attribute and a boolean to control auto behavior for the primary.
    /// </summary>
    public interface ITierTwoAutoBooleanGroupViewModelAttribute :
        ITierTwoGroupViewModelAttribute
    {
        /// <summary>
        /// The primary view model attribute.
        /// </summary>
        IViewModelAttribute PrimaryViewModelAttribute { get; }

        /// <summary>
        /// A boolean to control the auto behavior.
        /// </summary>
        IBooleanViewModelAttribute AutoBooleanViewModelAttribute { get; }
    }
}
