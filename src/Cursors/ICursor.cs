using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Cursors
{
    /// <summary>
    /// A set of attributes which represent a cursor.
    /// </summary>
    public interface ICursor : IConfigurationExchange
    {
        /// <summary>
        /// XValue
        /// </summary>
        IDoubleAttribute XValue { get; }

        /// <summary>
        /// YValue
        /// </summary>
        IDoubleAttribute YValue { get; }

        /// <summary>
        /// Source
        /// </summary>
        IEnumAttribute<string> Source { get; }

        /// <summary>
        /// SourceMeasurementAtX
        /// </summary>
        IDoubleAttribute SourceMeasurementAtX { get; }

        /// <summary>
        /// HorizontalPosition
        /// </summary>
        IDoubleAttribute HorizontalPosition { get; }

        /// <summary>
        /// VerticalPosition
        /// </summary>
        IDoubleAttribute VerticalPosition { get; }

        /// <summary>
        /// VerticalPositionOfSourceMeasurementAtX
        /// </summary>
        IDoubleAttribute VerticalPositionOfSourceMeasurementAtX { get; }

        /// <summary>
        /// Color
        /// </summary>
        string Color { get; }

        /// <summary>
        /// DefaultPosition
        /// </summary>
        double DefaultPosition { get; }

        /// <summary>
        /// This method updates Cursor parameters using XValue, Source, HorizontalPosition from the Driver.
        /// </summary>
        void UpdateReadbackValues();

        /// <summary>
        /// This method configures 'XValue', 'Source', and 'HorizontalPosition' to its default value.
        /// </summary>
        void ConfigureDefaults();

        /// <summary>
        /// This method disables corresponding cursor mode (source or horizontal position or position) when moving represented cursor
        /// to another position on graph.
        /// </summary>
        /// <param name="newEnabled">new Enabled attributes value</param>
        /// <param name="newMode">new Mode attributes value</param>
        void OnEnabledOrModeChanged(bool newEnabled, Mode newMode);

        /// <summary>
        /// This method collects a list of Attributes that are related to this instance.
        /// </summary>
        /// <returns>List of Attributes</returns>
        IEnumerable<IAttribute> CollectSynchronizedAttributes();
    }

    /// <summary>
    /// A cursor whose x-value is a time.
    /// </summary>
    public interface ITimeDomainCursor : ICursor
    {
        /// <summary>
        /// This method updates Cursor parameters using XValue, Source, HorizontalPosition given by TimingInformation
        /// </summary>
        void Update(TimingInformation timingInformation);
    }

    /// <summary>
    /// This represents a group of cursors.
    /// </summary>
    public interface ICursorCollection : IConfigurationExchange
    {
        /// <summary>
        /// Cursors' enabled flag.
        /// </summary>
        IBooleanAttribute Enabled { get; }

        /// <summary>
        /// Cursors' mode.
        /// </summary>
        IEnumAttribute<Mode> Mode { get; }

        /// <summary>
        /// Cursor one.
        /// </summary>
        ICursor CursorOne { get; }

        /// <summary>
        /// Cursor two.
        /// </summary>
        ICursor CursorTwo { get; }

        /// <summary>
        /// Time delta between cursor two and cursor one. The formula is: CursorTwo.XValue - CursorOne.XValue
        /// </summary>
        IDoubleAttribute DeltaX { get; }

        /// <summary>
        /// Signal value delta between cursor two and cursor one. The formula is: CursorTwo.YValue - CursorOne.YValue
        /// </summary>
        IDoubleAttribute DeltaY { get; }

        /// <summary>
        /// Inverse of DeltaX.
        /// </summary>
        IDoubleAttribute InverseOfDeltaX { get; }

        /// <summary>
        /// Called by the view model when channels are added.
        /// </summary>
        void OnChannelsAdded(IEnumerable<IChannel> addedChannelList);

        /// <summary>
        /// Called by the view model when channels are removed.
        /// </summary>
        void OnChannelsRemoved(IEnumerable<IChannel> removedChannelList);

        /// <summary>
        /// Called by the view model after it has queried its channels.  Please note that OnChannelsAdded and OnChannelsRemoved are
        /// called after channels are added and removed, but that OnChannelsQueried is called after, not directly after, the channels are queried.
        /// It can also be called during the driver session point in which FetchWaveformData is called.
        /// </summary>
        void OnChannelsQueried();

        /// <summary>
        /// Called when a new waveform has been fetched.
        /// This method is called when the state of the session is "Acquired Waveform Data" or "Acquired Calibration Step Data".
        /// This will happen in the "FetchWaveform" phase when executing a measurement or in the "FetchCalibrationStepData" phase
        /// when executing a calibration step acquisition, but not a calibration offstep.
        /// </summary>
        void OnNewFetchCompleted();

        /// <summary>
        /// This method configures attributes that belong to the cursor collection to their default value. For example:
        /// Mode to MovesOnX.
        /// </summary>
        void ConfigureDefaults();

        /// <summary>
        /// Collects a list of attributes that are related to this instance.
        /// </summary>
        IEnumerable<IAttribute> CollectSynchronizedAttributes();
    }

    /// <summary>
    /// This represents a group of time-domain cursors.
    /// </summary>
    public interface ITimeDomainCursorCollection : ICursorCollection
    {
        /// <summary>
        /// Cursor one.
        /// </summary>
        new ITimeDomainCursor CursorOne { get; }

        /// <summary>
        /// Cursor two.
        /// </summary>
        new ITimeDomainCursor CursorTwo { get; }

        /// <summary>
        /// This method gives TimingInformation for updating Cursors parameters when Cursor's XValue, Source, and
        /// Horizontal Position attributes changed.
        /// </summary>
        /// <param name="timingInformation">timingInformation</param>
        void Update(TimingInformation timingInformation);
    }
}
