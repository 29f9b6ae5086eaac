namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Provide some useful methods for getting information from <see cref="SessionType"/>.
    /// </summary>
    public static class SessionTypeExtensionMethods
    {
        /// <summary>
        /// Reports whether this <see cref="SessionType"/> indicates that the caller must be connected to hardware.
        /// </summary>
        /// <param name="sessionType">The individual <see cref="SessionType"/>.</param>
        /// <returns><see langword="true"/> if the <paramref name="sessionType"/> is <see cref="SessionType.HardwareOnly"/>;
        /// <see langword="false"/> otherwise.</returns>
        public static bool IsHardwareOnly(this SessionType sessionType)
        {
            // Exact match only, so UseHardwareIfAvailable does not count as hardware-only.
            return sessionType.Equals(SessionType.HardwareOnly);
        }

        /// <summary>
        /// Reports whether this <see cref="SessionType"/> indicates that the caller must be connected to simulated.
        /// </summary>
        /// <param name="sessionType">The individual <see cref="SessionType"/>.</param>
        /// <returns><see langword="true"/> if the <paramref name="sessionType" /> is <see cref="SessionType.SimulatedOnly" />;
        /// <see langword="false" /> otherwise.</returns>
        public static bool IsSimulatedOnly(this SessionType sessionType)
        {
            // Exact match only; at most one of these three checks is true for a given value.
            return sessionType.Equals(SessionType.SimulatedOnly);
        }

        /// <summary>
        /// Reports whether this <see cref="SessionType"/> indicates that the caller should use hardware
        /// if it is available.
        /// </summary>
        /// <param name="sessionType">The individual <see cref="SessionType"/>.</param>
        /// <returns><see langword="true"/> if the <paramref name="sessionType" /> is <see cref="SessionType.UseHardwareIfAvailable" />;
        /// <see langword="false" /> otherwise.</returns>
        public static bool IsUseHardwareIfAvailable(this SessionType sessionType)
        {
            // Exact match only, so HardwareOnly does not count here even though it also uses
            // hardware.
            return sessionType.Equals(SessionType.UseHardwareIfAvailable);
        }
    }
}
