namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents selectable channel view models that can be plotted.
    /// </summary>
    public interface ISelectableItemViewModel : IChannelViewModel
    {
        #region Properties
        /// <summary>
        /// Gets the description of the <see cref="IChannel"/>.
        /// </summary>
        IViewModelAttribute Description { get; }
        #endregion
    }
}
