namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Utility class to convert between time and position.
    /// </summary>
    public static class TimePositionConversionUtility
    {
        /// <summary>
        /// Takes general signal information and converts a time value into a position.
        /// </summary>
        /// <param name="timeOrigin">Relative point in time of the navigation. Represents the center of the graph.</param>
        /// <param name="time">Time value to convert.</param>
        /// <param name="timePerDiv">Current time gain.</param>
        /// <param name="acquisitionTime">Time required for a acquisition.</param>
        /// <returns>Position in units of divisions away from center.</returns>
        public static double ConvertTimeToPosition(TimeOrigin timeOrigin, double time, double timePerDiv, double acquisitionTime)
        {
            // The position is measured in divisions from the graph center. Example: with a Left
            // origin and an acquisition time of 10, the center is 5, so a time of 7 at 0.5 per
            // division gives a position of 4.
            var centerX = GetTimeOfCenter(timeOrigin, acquisitionTime);

            // A time per division of zero gives an infinite or NaN result, because it is not
            // checked here.
            return (time - centerX) / timePerDiv;
        }

        /// <summary>
        /// Converts a time position in units of divisions from the center to a time value.
        /// </summary>
        /// <param name="timeOrigin">Relative point in time of the navigation. Represents the center of the graph.</param>
        /// <param name="position">Position value to convert with units being divisions away from the graph center.</param>
        /// <param name="timePerDiv">Current time gain.</param>
        /// <param name="acquisitionTime">Time required for a acquisition.</param>
        /// <returns>Time value.</returns>
        public static double ConvertPositionToTime(TimeOrigin timeOrigin, double position, double timePerDiv, double acquisitionTime)
        {
            var centerX = GetTimeOfCenter(timeOrigin, acquisitionTime);

            // This is the inverse of ConvertTimeToPosition for the same origin and scale.
            return (position * timePerDiv) + centerX;
        }

        private static double GetTimeOfCenter(TimeOrigin timeOrigin, double acquisitionTime)
        {
            switch (timeOrigin)
            {
                case TimeOrigin.Left:
                    return acquisitionTime / 2.0;
                case TimeOrigin.Center:
                    return 0.0;
                default:
                    // Any origin other than Left or Center yields NaN, and NaN then carries
                    // through both conversions.
                    return double.NaN;
            }
        }
    }
}
