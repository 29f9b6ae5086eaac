using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Provides system model content object information.
    /// <para>
    /// Introduced in version 14.0
    /// </para>
    /// </summary>
    public interface ISystemModelContentOperations
    {
        /// <summary>
        /// Gets the alias provided by the system designer that's set by the user.
        /// <para>
        /// Introduced in version 14.0
        /// </para>
        /// </summary>
        /// <param name="device">Entity on the design diagram.</param>
        /// <returns>User alias.</returns>
        string GetUserAlias(ISystemModelContent device);

        /// <summary>
        /// Validates if a design target is also a live one.
        /// <para>
        /// Introduced in version 2.0
        /// </para>
        /// </summary>
        /// <param name="device">Entity on the design diagram.</param>
        /// <returns>Whether the device represents a live device on the target.</returns>
        bool IsMatchedToLive(ISystemModelContent device);

        /// <summary>
        /// Gets the device's presence information, based on whether or not it was mapped to a Discovery entry.
        /// <para>
        /// Introduced in version 14.0
        /// </para>
        /// </summary>
        /// <param name="device">Entity on the design diagram.</param>
        /// <param name="connectionMode">Describes whether the device is a live target.</param>
        /// <returns>The device presence.</returns>
        DevicePresence GetDevicePresence(ISystemModelContent device, DeviceConnectionMode connectionMode);
    }

    /// <summary>
    /// Describes whether a device target panel should be presented on the project or not.
    /// <para>
    /// Introduced in version 14.0
    /// </para>
    /// </summary>
    public enum InstrumentPanelsPresentation
    {
        /// <summary>
        /// No panels are presented.
        /// </summary>
        None,

        /// <summary>
        /// Presents both the configuration and designer panels.
        /// </summary>
        ConfigurationWithVisualization,

        /// <summary>
        /// Presents only the configuration panel.
        /// </summary>
        ConfigurationOnly
    }
}
