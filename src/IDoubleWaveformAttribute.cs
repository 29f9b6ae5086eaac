namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Interface for double waveform attributes.
    /// </summary>
    public interface IDoubleWaveformAttribute : IAttribute
    {
        /// <summary>
        /// Gets the waveform of the double waveform attribute.
        /// </summary>
        AnalogWaveform<double> CurrentValue { get; }
        
        /// <summary>
        /// Returns the minimum the attribute is in units of double.
        /// </summary>
        double Minimum { get; }

        /// <summary>
        /// Returns the maximum the attribute is in units of double.
        /// </summary>
        double Maximum { get; }

        /// <summary>
        /// Returns the <see cref="IUnits"/> of the attributes in string form.
        /// </summary>
        IUnits Units { get; }

        /// <summary>
        /// Returns the name of the waveform attribute.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Updates the waveform and updates the view model for double waveform attribute
        /// </summary>
        /// <param name="startTime">The <see cref="PrecisionDateTime"/> reflecting the start time of the waveform to be used to compare against the incoming data</param>
        /// <param name="sampleInterval">the deltaT that is reflective of the period between samples</param>
        /// <param name="samples">the values to be displayed and stored in the double waveform attribute</param>
        /// <param name="minimum">double representing lowest possible valid value</param>
        /// <param name="maximum">double representing highest possible valid value</param>
        /// <param name="units">the units the attribute should be valid in terms of</param>
        /// <param name="name">a display name of the waveform attribute</param>
        void UpdateWaveform(PrecisionDateTime startTime, PrecisionTimeSpan sampleInterval, double[] samples, double minimum, double maximum, IUnits units, string name);

        /// <summary>
        /// Updates the waveform value and updates the view model for double waveform attribute
        /// </summary>
        /// <param name="newValue">the new value to display in the double waveform attribute</param>
        /// <param name="minimum">double representing lowest possible valid value</param>
        /// <param name="maximum">double representing highest possible valid value</param>
        /// <param name="units">the units the attribute should be valid in terms of</param>
        /// <param name="name">a display name of the waveform attribute</param>
        void UpdateWaveform(AnalogWaveform<double> newValue, double minimum, double maximum, IUnits units, string name);

        /// <summary>
        /// Appends the waveform and updates the view model for double waveform attribute
        /// </summary>
        /// <param name="startTime">The <see cref="PrecisionDateTime"/> of the appending waveform.</param>
        /// <param name="sampleInterval">the deltaT that is reflective of the period between samples</param>
        /// <param name="samples">the values to be displayed and stored in the double waveform attribute</param>
        /// <param name="minimum">double representing lowest possible valid value</param>
        /// <param name="maximum">double representing highest possible valid value</param>
        /// <param name="units">the units the attribute should be valid in terms of</param>
        /// <param name="name">a display name of the waveform attribute</param>
        void AppendWaveform(PrecisionDateTime startTime, PrecisionTimeSpan sampleInterval, double[] samples, double minimum, double maximum, IUnits units, string name);

        /// <summary>
        /// Clears the data in the double waveform attribute
        /// </summary>
        void ClearWaveform();

        /// <summary>
        /// Duplicate the double waveform attribute
        /// </summary>
        /// <returns>Duplciated double waveform attribute</returns>
        IDoubleWaveformAttribute Duplicate();
    }
}
