using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// A set of attributes which represent a TimeDomainCursor.
    /// </summary>
    public interface ITimeDomainCursor : IConfigurationExchange
    {
        /// <summary>
        /// Time
        /// </summary>
        IDoubleAttribute Time { get; }

        /// <summary>
        /// YValue
        /// </summary>
        IDoubleAttribute YValue { get; }

        /// <summary>
        /// Source
        /// </summary>
        IEnumAttribute<string> Source { get; }

        /// <summary>
        /// SourceMeasurementAtTime
        /// </summary>
        IDoubleAttribute SourceMeasurementAtTime { get; }

        /// <summary>
        /// HorizontalPosition
        /// </summary>
        IDoubleAttribute HorizontalPosition { get; }

        /// <summary>
        /// VerticalPosition
        /// </summary>
        IDoubleAttribute VerticalPosition { get; }

        /// <summary>
        /// VerticalPositionOfSourceMeasurementAtTime
        /// </summary>
        IDoubleAttribute VerticalPositionOfSourceMeasurementAtTime { get; }

        /// <summary>
        /// Color
        /// </summary>
        string Color { get; }

        /// <summary>
        /// DefaultPosition
        /// </summary>
        double DefaultPosition { get; }

        /// <summary>
        /// This method updates Cursor parameters using Time, Source, HorizontalPosition given by TimingInformation
        /// </summary>
        void Update(TimingInformation timingInformation);

        /// <summary>
        /// This method updates Cursor parameters using Time, Source, HorizontalPosition from the Driver.
        /// </summary>
        void UpdateReadbackValues();

        /// <summary>
        /// This method configures 'Time', 'Source', and 'HorizontalPosition' to its default value.
        /// </summary>
        void ConfigureDefaults();

        /// <summary>
        /// This method disables corresponding cursor type (source or horizontal position or position) when moving represented cursor
        /// to another position on graph.
        /// </summary>
        /// <param name="newEnabled">new Enabled attributes value</param>
        /// <param name="newCursorType">new Cursor attributes value</param>
        void OnEnabledOrTypeChanged(bool newEnabled, CursorType newCursorType);

        /// <summary>
        /// This method collects a list of Attributes that are related to this instance.
        /// </summary>
        /// <returns>List of Attributes</returns>
        IEnumerable<IAttribute> CollectSynchronizedAttributes();
    }

    /// <summary>
    /// This represents a group of time-domain cursors.
    /// </summary>
    public interface ITimeDomainCursorCollection : IConfigurationExchange
    {
        /// <summary>
        /// Cursors' enabled flag.
        /// </summary>
        IBooleanAttribute Enabled { get; }

        /// <summary>
        /// Cursors' type.
        /// </summary>
        IEnumAttribute<CursorType> CursorType { get; }

        /// <summary>
        /// Cursor one.
        /// </summary>
        ITimeDomainCursor CursorOne { get; }

        /// <summary>
        /// Cursor two.
        /// </summary>
        ITimeDomainCursor CursorTwo { get; }

        /// <summary>
        /// Time delta between cursor two and cursor one. The formula is: CursorTwo.Time - CursorOne.Time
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
        /// CursorType to MovesOnX.
        /// </summary>
        void ConfigureDefaults();

        /// <summary>
        /// This method gives TimingInformation for updating Cursors parameters when Cursor's Time, Source, and
        /// Horizontal Position attributes changed.
        /// </summary>
        /// <param name="timingInformation">timingInformation</param>
        void Update(TimingInformation timingInformation);

        /// <summary>
        /// Collects a list of attributes that are related to this instance.
        /// </summary>
        IEnumerable<IAttribute> CollectSynchronizedAttributes();
    }
}
