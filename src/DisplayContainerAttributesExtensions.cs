using NationalInstruments.InstrumentFramework.Controls;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Extension class of <see cref="DisplayContainerAttributes"/>.
    /// </summary>
    public static class DisplayContainerAttributesExtensions
    {
        /// <summary>
        /// Gets the display container minimum height based on the <see cref="DisplayContainerAttributes.IsContentCollapsed"/>.
        /// </summary>
        /// <param name="displayContainerAttributes">The display container attributes.</param>
        /// <param name="minimumExpandedHeight">The display container minimum height as defined by Scroll Viewer.</param>
        public static double GetMinimumHeight(this DisplayContainerAttributes displayContainerAttributes,
            double minimumExpandedHeight)
        {
            // Uses the model value, not the view model value.
            return GetMinimumHeight(displayContainerAttributes.IsContentCollapsed.CurrentValue, minimumExpandedHeight);
        }

        /// <summary>
        /// Gets the display container minimum height based on the <see cref="DisplayContainerViewModelAttributes.IsContentCollapsed"/>.
        /// </summary>
        /// <param name="displayContainerViewModelAttributes">The display container attributes view model.</param>
        /// <param name="minimumExpandedHeight">The display container minimum height as defined by Scroll Viewer.</param>
        public static double GetMinimumHeight(this DisplayContainerViewModelAttributes displayContainerViewModelAttributes, 
            double minimumExpandedHeight)
        {
            // .Value throws if the view model's collapse state has no value.
            return GetMinimumHeight(displayContainerViewModelAttributes.IsContentCollapsed.CurrentValue.Value, minimumExpandedHeight);
        }

        private static double GetMinimumHeight(bool isContentCollapsed,
            double minimumExpandedHeight)
        {
            if (!isContentCollapsed)
            {
                return minimumExpandedHeight;
            }

            // Collapsed containers use the fixed collapsed height, whatever the expanded minimum
            // is.
            return Constants.InstrumentPanels.DisplayContainerCollapsedHeight;
        }
    }
}
