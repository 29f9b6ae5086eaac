// Stand-in for NationalInstruments.FeatureToggles.IFConvertersFeatureToggles of the maker's feature toggle assembly: plain settable toggles, all off.
namespace NationalInstruments.FeatureToggles
{
    /// <summary>
    /// The feature toggles that the instrument framework reads. Each is off unless set.
    /// </summary>
    public static class IFConvertersFeatureToggles
    {
        /// <summary>Experimental devices may be used.</summary>
        public static bool IsAllowExperimentalDevicesEnabled { get; set; }

        /// <summary>Export to TestStand is offered even when it is not installed.</summary>
        public static bool IsAllowExportToTestStandWithoutInstallationEnabled { get; set; }

        /// <summary>A failed minimum driver version check is reported as a warning instead of an error.</summary>
        public static bool IsDisableDriverVersionChecksEnabled { get; set; }

        /// <summary>The poll timer does not wait for its last tick when it shuts down.</summary>
        public static bool IsDisablePollTimerShutdownSynchronousWaitEnabled { get; set; }

        /// <summary>A demo device is always created.</summary>
        public static bool IsForceDemoModeEnabled { get; set; }

        /// <summary>Driver sessions are opened with high priority.</summary>
        public static bool IsOpenHighPrioritySessionsEnabled { get; set; }

        /// <summary>The pin-centric TestStand export is offered.</summary>
        public static bool IsPinCentricTestStandExportEnabled { get; set; }

        /// <summary>Remote hardware that no plug-in supports is shown.</summary>
        public static bool IsShowUnsupportedRemoteHardwareEnabled { get; set; }

        /// <summary>Simulated devices are treated as real ones.</summary>
        public static bool IsTreatSimulatedDevicesAsRealDevicesEnabled { get; set; }
    }
}
