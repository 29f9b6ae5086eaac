namespace NationalInstruments.InstrumentFramework
{
    using NationalInstruments.InstrumentFramework.Timing;

    /// <summary>
    /// Defines the interface for specifying constraint information for auto managed acquisition or generation.
    /// </summary>
    public interface IAutoManageTimingConstraints
    {
        /// <summary>
        /// Gets the timing mode supported for use with the algorithms provided by the framework.
        /// The auto-managed methods identified in <see cref="IHardwareFeatureContent.IsAutoManagedTimingSupported"/> must use this mode.
        /// If this value is null, this indicates the instrument driver has not identified timing algorithm support.
        /// </summary>
        TimingMode? RequiredTimingMode { get; }

        /// <summary>
        /// Gets the required sample count supported for use with the algorithms provided by the framework.
        /// The auto-managed methods identified in <see cref="IHardwareFeatureContent.IsAutoManagedTimingSupported"/> must use this sample chunk size.
        /// If this value is null, this indicates the instrument driver has not identified timing algorithm support.
        /// </summary>
        long? RequiredSampleCount { get; }

        /// <summary>
        /// Gets the root timing type supported for use with the algorithms provided by the framework.
        /// The auto-managed methods identified in <see cref="IHardwareFeatureContent.IsAutoManagedTimingSupported"/> must use this timing type.
        /// If this value is null, this indicates the instrument driver has not identified timing algorithm support.
        /// </summary>
        TimingType? RequiredTimingType { get; }
    }
}
