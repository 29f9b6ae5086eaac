namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// This interface represents a group view model attribute containing the attribute that mainly controls the group along with the automatic checkbox. This view model
    /// attribute is created only with the specified instrument panels group layout style or the specified driver panel type "StandardControlPanelProvider" is used in the driver.
    /// Toggling (i.e. Enabling/Disabling) the boolean translates to changing the access mode between "Read/Write" and "ReadOnly" of the attributes corresponding to the primary view
    /// model attribute and the boolean view model attribute.
    /// </summary>
    public interface IAutoBooleanGroupViewModelAttribute : IInstrumentPanelsGroupViewModelAttribute
    {
        /// <summary>
        /// Gets the primary attribute that is mainly affected by the <see cref="AutoBooleanViewModelAttribute"/>.
        /// </summary>
        IViewModelAttribute PrimaryViewModelAttribute { get; }

        /// <summary>
        /// Gets the auto boolean view model attribute.
        /// </summary>
        IBooleanViewModelAttribute AutoBooleanViewModelAttribute { get; }
    }
}
