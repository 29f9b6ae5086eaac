namespace NationalInstruments.InstrumentFramework
{
    using System.ComponentModel;
    using System.Windows.Input;

    /// <summary>
    /// This interface represents the averaging control view model.
    /// </summary>
    public interface IAveragingControlViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the reset command for averaging control.
        /// </summary>
        ICommand ResetNumberOfAveragesCommand { get; }

        /// <summary>
        /// Gets the <see cref="IIntegerViewModelAttribute"/> for number of averaged waveform attribute view model.
        /// </summary>
        IIntegerViewModelAttribute NumberOfAveragedWaveformsViewModelAttribute { get; }

        /// <summary>
        /// Gets a string representation of zero used for padding the number of averaged waveforms during the formating.
        /// </summary>
        string NumberOfAveragedWaveformsPaddingZeroes { get; }

        /// <summary>
        /// Gets the number of averaged waveform attribute view model label.
        /// </summary>
        string NumberOfAveragedWaveformsLabel { get; }

        /// <summary>
        /// Removes any action list that were registered in the averaging control.
        /// </summary>
        void UnregisterAttributeActionLists();
    }
}
