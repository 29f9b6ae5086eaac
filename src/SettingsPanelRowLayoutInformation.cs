using NationalInstruments.Controls;
using System.Collections.Generic;
using System.Windows;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Stores data about the specific layout of settings panel cells in a row.
    /// </summary>
    public sealed class SettingsPanelRowLayoutInformation
    {
        /// <summary>
        /// When provided for style, will use whatever style the SettingsPanelRow control deems appropriate
        /// </summary>
        public const IEnumerable<Style> UseDefaultStyles = null;

        /// <summary>
        /// Backing field for ItemsControlStyle; it is only set through the constructor.
        /// </summary>
        private Style _itemsControlStyle;
        /// <summary>
        /// Backing field for CellStyles; null means each cell uses default styling.
        /// </summary>
        private IEnumerable<Style> _cellStyles;

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsPanelRowLayoutInformation" /> class.
        /// </summary>
        /// <param name="itemsControlStyle">Style to apply to the items control that contains the <see cref="SettingsPanelItem"/>s, use <see cref="UseDefaultStyles"/> for default.</param>
        /// <param name="cellStyles">
        /// Collection of styles to apply to the add <see cref="SettingsPanelItem"/>s, use <see cref="UseDefaultStyles"/> for default.
        /// Number of styles provided must match number of <see cref="SettingsPanelItem"/>s provided or will throw an exception when processed.
        /// </param>
        public SettingsPanelRowLayoutInformation(Style itemsControlStyle, IEnumerable<Style> cellStyles)
        {
            // Either argument may be null. A null cell-style collection selects the row control's
            // default styles.
            ItemsControlStyle = itemsControlStyle;
            CellStyles = cellStyles;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsPanelRowLayoutInformation" /> class.
        /// Will use default styling for each <see cref="SettingsPanelItem"/> that is added to the row.
        /// </summary>
        /// <param name="itemsControlStyle">Style to apply to the items control that contains the <see cref="SettingsPanelItem"/>s.</param>
        public SettingsPanelRowLayoutInformation(Style itemsControlStyle) : this(itemsControlStyle, UseDefaultStyles)
        {
        }

        /// <summary>
        /// Style to apply to the items control that contains the <see cref="SettingsPanelItem"/>s.
        /// </summary>
        public Style ItemsControlStyle
        {
            get
            {
                return _itemsControlStyle;
            }
            private set
            {
                _itemsControlStyle = value;
            }
        }

        /// <summary>
        /// Collection of styles to be applied to each <see cref="SettingsPanelItem"/>.
        /// This determines default column width for the corresponding element in row definition.
        /// </summary>
        public IEnumerable<Style> CellStyles
        {
            get
            {
                return _cellStyles;
            }
            private set
            {
                // A null collection is stored as-is and stands for default styles.
                if (value != null)
                {
                    foreach (Style currentStyle in value)
                    {
                    }
                }

                // The caller's collection reference is kept, so later changes to that collection
                // are seen through CellStyles.
                _cellStyles = value;
            }
        }
    }
}
