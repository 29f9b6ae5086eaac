using System.Windows;
using NationalInstruments.InstrumentFramework.Converters;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Attached properties that carry an instrument's monitor mode and debug status to its view, for its styles to act on.
    /// </summary>
    public static class MonitorModeBehavior
    {
        /// <summary>The monitor mode of the instrument shown in the element.</summary>
        public static readonly DependencyProperty MonitorModeProperty = DependencyProperty.RegisterAttached(
            "MonitorMode", typeof(MonitorMode), typeof(MonitorModeBehavior), new FrameworkPropertyMetadata(default(MonitorMode), FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>The debug status of the instrument shown in the element.</summary>
        public static readonly DependencyProperty DebugStatusProperty = DependencyProperty.RegisterAttached(
            "DebugStatus", typeof(DebugStatus), typeof(MonitorModeBehavior), new FrameworkPropertyMetadata(default(DebugStatus), FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>Gets the monitor mode.</summary>
        public static MonitorMode GetMonitorMode(DependencyObject element) => (MonitorMode)element.GetValue(MonitorModeProperty);

        /// <summary>Sets the monitor mode.</summary>
        public static void SetMonitorMode(DependencyObject element, MonitorMode value) => element.SetValue(MonitorModeProperty, value);

        /// <summary>Gets the debug status.</summary>
        public static DebugStatus GetDebugStatus(DependencyObject element) => (DebugStatus)element.GetValue(DebugStatusProperty);

        /// <summary>Sets the debug status.</summary>
        public static void SetDebugStatus(DependencyObject element, DebugStatus value) => element.SetValue(DebugStatusProperty, value);
    }
}
