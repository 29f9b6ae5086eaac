using NationalInstruments.InstrumentFramework.Internal;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents a factory for <see cref="ISelectableItemViewModel"/>.
    /// </summary>
    public static class SelectableItemViewModelFactory
    {
        /// <summary>
        /// Creates <see cref="ISelectableItemViewModel"/>.
        /// </summary>
        /// <param name="channel">The channel <see cref="IChannel"/>.</param>
        /// <param name="name">The name <see cref="IStringViewModelAttribute"/>.</param>
        /// <param name="value">The value <see cref="IViewModelAttribute"/>.</param>
        /// <param name="description">The description <see cref="IViewModelAttribute"/>.</param>
        /// <param name="source">The source <see cref="IEnumViewModelAttribute"/>.</param>
        /// <param name="plotColor">The plot color <see cref="IStringViewModelAttribute"/>.</param>
        /// <param name="plotThickness">The plot thickness <see cref="IPlotThicknessViewModelAttribute"/>.</param>
        /// <param name="plotVisible">The plot visible <see cref="IBooleanViewModelAttribute"/>.</param>
        /// <param name="minimum">The minimum <see cref="IDoubleViewModelAttribute"/>.</param>
        /// <param name="maximum">The maximum <see cref="IDoubleViewModelAttribute"/>.</param>
        /// <param name="selected">The selected value whether it is selected.</param>
        /// <returns>A <see cref="ISelectableItemViewModel"/>.</returns>
        public static ISelectableItemViewModel CreateSelectableItemViewModel(
            IChannel channel,
            IStringViewModelAttribute name,
            IViewModelAttribute value,
            IViewModelAttribute description,
            IEnumViewModelAttribute source,
            IStringViewModelAttribute plotColor = null,
            IPlotThicknessViewModelAttribute plotThickness = null,
            IBooleanViewModelAttribute plotVisible = null,
            IDoubleViewModelAttribute minimum = null,
            IDoubleViewModelAttribute maximum = null,
            bool selected = false)
        {
            // Passes every argument through unchanged in the same order.
            return new SelectableItemViewModel(
                channel,
                name,
                value,
                description,
                source,
                plotColor,
                plotThickness,
                plotVisible,
                minimum,
                maximum,
                selected);
        }
    }
}
