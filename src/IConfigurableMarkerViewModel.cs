using System.Windows.Media;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents interface for configurable marker view model.
    /// </summary>
    public interface IConfigurableMarkerViewModel
    {
        /// <summary>
        /// Mode of the marker.
        /// </summary>
        IKeyedEnumViewModelAttribute Mode { get; }

        /// <summary>
        /// Source of the marker.
        /// </summary>
        IKeyedEnumViewModelAttribute Source { get; }

        /// <summary>
        /// Frequency of the marker.
        /// </summary>
        IDoubleViewModelAttribute Frequency { get; }

        /// <summary>
        /// Level of the marker.
        /// </summary>
        IDoubleViewModelAttribute Level { get; }

        /// <summary>
        /// Display color of the marker.
        /// </summary>
        SolidColorBrush DisplayColor { get; }

        /// <summary>
        /// Whether the marker is enabled or not.
        /// </summary>
        bool Enabled { get; }

        /// <summary>
        /// Index of the marker.
        /// </summary>
        uint Index { get; }

        /// <summary>
        /// Name of the marker.
        /// </summary>
        string Name { get; }
    }
}
