/*
 * Holds a named panel group with a custom visual and the grid row height that visual gets.
 */
using NationalInstruments.InstrumentFramework.Shell;
using NationalInstruments.Shell;
using System.Windows;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal class TierTwoGroupViewModelAttribute : InstrumentPanelsGroupViewModelAttribute, ITierTwoGroupViewModelAttribute
    {
        /// <summary>
        /// Without an explicit height, the row takes one star, a proportional share of the
        /// remaining space.
        /// </summary>
        public TierTwoGroupViewModelAttribute(string name, VisualFactory customVisualFactory)
            : this(name, customVisualFactory, new GridLength(1, GridUnitType.Star))
        { }

        public TierTwoGroupViewModelAttribute(string name, VisualFactory customVisualFactory, GridLength customVisualRowHeight)
            : base(name, customVisualFactory)
        {
            CustomVisualRowHeight = customVisualRowHeight;
        }

        public GridLength CustomVisualRowHeight { get; }
    }
}
