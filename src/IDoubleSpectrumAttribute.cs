namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Interface for double spectrum attributes.
    /// </summary>
    public interface IDoubleSpectrumAttribute : IAttribute
    {
        /// <summary>
        /// Returns the <see cref="Spectrum{Double}"/> of the double spectrum attribute.
        /// </summary>
        Spectrum<double> CurrentValue { get; }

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
        /// Returns the name of the spectrum attribute.
        /// </summary>
        string Name { get; }
        
        /// <summary>
        /// Updates the waveform value and updates the view model for the double spectrum attribute.
        /// </summary>
        /// <param name="newValue">The new value to display in the double spectrum attribute</param>
        void UpdateSpectrum(Spectrum<double> newValue);

        /// <summary>
        /// Updates the waveform and updates the view model for the double spectrum attribute.
        /// </summary>
        /// <param name="spectrum">The value to be displayed and stored in the double spectrum attribute</param>
        /// <param name="minimum">double representing lowest possible valid value</param>
        /// <param name="maximum">double representing highest possible valid value</param>
        /// <param name="units">the units the attribute should be valid in terms of</param>
        /// <param name="name">a display name of the spectrum attribute</param>
        void UpdateSpectrum(Spectrum<double> spectrum, double minimum, double maximum, IUnits units, string name);

        /// <summary>
        /// Clears the data in the double waveform attribute.
        /// </summary>
        void ClearWaveform();

        /// <summary>
        /// Duplicate the double spectrum attribute.
        /// </summary>
        /// <returns>Duplicated double spectrum attribute</returns>
        IDoubleSpectrumAttribute Duplicate();
    }
}
