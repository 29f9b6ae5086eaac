/*
 * Writes captured data items into a TDMS file, with one Visit method per item kind. Each method
 * places the item in a channel group named by its header annotation, or by a per-kind default, and
 * adds channels with data and string properties. Relative waveform and spectrum items are rebuilt
 * as analog waveforms with regular timing. Tabular, scalar and XY items are mapped from NIType
 * kinds to TDMS types, and unmapped types are logged and skipped. Every Visit call decrements the
 * item count given to the constructor, and the file is flushed and disposed when it reaches zero,
 * so an instance serves exactly one batch.
 */
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.InstrumentFramework.Resources;
using NationalInstruments.Tdms;
using System;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.DataCapture.Internal
{
    /// <summary>
    /// Visitor that saves the sampled data to a TDMS file.
    /// </summary>
    internal sealed class TdmsDataCaptureVisitor : IDataCaptureVisitor
    {
        private const string DescriptionKey = "Description";
        /// <summary>
        /// Value stored under the wf_xcolumns property on every XY group; the other constants here
        /// are the TDMS property names written by the helpers below.
        /// </summary>
        private const string TdmsPropertyValueWfXColumns = "multiple";
        private const string TdmsGroupTimeStamp = "NI_LV_DataItem_Group_Timestamp";
        private const string TdmsChannelUnit = "NI_UnitDescription";
        private const string TdmsChannelDescription = "NI_ChannelDescription";
        private const string TdmsPropertyWfXColumns = "wf_xcolumns";
        private const string TdmsXChannel = "xchannel";

        /// <summary>
        /// Opened in the constructor and disposed by FlushToFile once the counter reaches zero; no
        /// Visit call can write to it after that point.
        /// </summary>
        private readonly TdmsFile _tdmsFile;
        /// <summary>
        /// Items still to be visited; every Visit method decrements it exactly once, whether or not
        /// a channel was written, so a skipped item still counts toward the final flush.
        /// </summary>
        private int _numberOfDataItems;

        /// <summary>
        /// numberOfDataItems must equal the number of Accept calls that will reach this visitor;
        /// TdmsDataCaptureWorkProvider passes the size of its de-duplicated item set. With 3 items,
        /// the third visit brings the counter to 0 and closes the file; with fewer visits the file
        /// is not flushed or disposed here.
        /// </summary>
        public TdmsDataCaptureVisitor(string pathToSave, int numberOfDataItems)
        {
            _tdmsFile = new TdmsFile(pathToSave, new TdmsFileOptions(TdmsFileFormat.Version2018, TdmsFileAccess.Update));
            _numberOfDataItems = numberOfDataItems;
        }
        
        /// <summary>
        /// Visit Analog Waveform type dataItem.
        /// </summary>
        /// <param name="dataItem">The <see cref="AnalogWaveformDataItem" />.</param>
        public void VisitAnalogWaveformData(AnalogWaveformDataItem dataItem)
        {
            var channelGroup = FindOrCreateTdmsChannelGroupFromHeaderAnnotation(dataItem, Strings.AnalogWaveform);
            // The unit is read from the waveform's own extended properties under
            // NI_UnitDescription and falls back to an empty string when the stored value is null;
            // it goes both to AddChannel and to SetChannelUnit, which writes it only when
            // non-empty.
            var unit = (string)dataItem.WaveformData.ExtendedProperties[TdmsChannelUnit]! ?? string.Empty;
            var tdmsChannel = channelGroup.AddChannel(dataItem.Source, TdmsDataType.DoubleFloat, string.Empty, unit);
            SetChannelDescription(dataItem, tdmsChannel);
            SetChannelUnit(unit, tdmsChannel);
            SetGroupTimeStamp(channelGroup);
            // The waveform is appended with its own timing, unlike the relative and spectrum
            // cases, which rebuild timing from item fields.
            channelGroup.AppendAnalogWaveform(tdmsChannel, dataItem.WaveformData);
            _numberOfDataItems--;
            FlushToFile();
        }

        /// <summary>
        /// Visit Relative Waveform type dataItem.
        /// </summary>
        /// <param name="dataItem">The <see cref="RelativeWaveformDataItem" />.</param>
        public void VisitRelativeWaveformData(RelativeWaveformDataItem dataItem)
        {
            var channelGroup = FindOrCreateTdmsChannelGroupFromHeaderAnnotation(dataItem, Strings.RelativeWaveformData);
            var tdmsChannel = channelGroup.AddChannel(dataItem.Source, TdmsDataType.DoubleFloat);
            
            var relativeWaveform = dataItem.RelativeWaveformData;
            // Samples are copied into an array because CreateAnalogWaveformFromSamplesAndTiming
            // builds the waveform from a double[].
            var samples = relativeWaveform.GraphableWaveform.Samples.ToArray();
            SetGroupTimeStamp(channelGroup);
            // Rebuilds regular timing: sample i sits at StartTime + i * SampleInterval seconds, so
            // start 0.5 and interval 0.001 put the third sample (i = 2) at 0.502 s.
            var analogWaveform = CreateAnalogWaveformFromSamplesAndTiming(
                samples,
                relativeWaveform.SampleInterval,
                relativeWaveform.StartTime);

            channelGroup.AppendAnalogWaveform(tdmsChannel, analogWaveform);
            SetChannelDescription(dataItem, tdmsChannel);
            _numberOfDataItems--;
            FlushToFile();
        }

        /// <summary>
        /// Visit Spectrum data type dataItem.
        /// </summary>
        /// <param name="dataItem">The <see cref="SpectrumDataItem" />.</param>
        public void VisitSpectrumData(SpectrumDataItem dataItem)
        {
            var channelGroup = FindOrCreateTdmsChannelGroupFromHeaderAnnotation(dataItem, Strings.RelativeWaveformData);
            var tdmsChannel = channelGroup.AddChannel(dataItem.Source, TdmsDataType.DoubleFloat);
            var samples = dataItem.SpectrumData.Samples.ToArray();
            SetGroupTimeStamp(channelGroup);
            // RBW becomes the regular interval and StartFrequency the offset, so the spectrum is
            // stored as a waveform whose timing fields carry frequency; with StartFrequency 1000
            // and RBW 10, bin i is at 1000 + 10 * i.
            var analogWaveform = CreateAnalogWaveformFromSamplesAndTiming(
                samples,
                dataItem.RBW,
                dataItem.StartFrequency);

            channelGroup.AppendAnalogWaveform(tdmsChannel, analogWaveform);
            SetChannelDescription(dataItem, tdmsChannel);
            _numberOfDataItems--;
            FlushToFile();
        }
        
        /// <summary>
        /// Visit Tabular data type dataItem.
        /// </summary>
        /// <param name="dataItem">The <see cref="TabularDataItem" />.</param>
        public void VisitTabularData(TabularDataItem dataItem)
        {
            // Items that share a header annotation land in one group, so tabular columns end up as
            // sibling channels of that group.
            var channelGroup = FindOrCreateTdmsChannelGroupFromHeaderAnnotation(dataItem, Strings.TabularData);
            // If there are channel in a group and the source of the dataitem is header,
            // then header was already written with first channel, nothing needs to be written.
            if (!channelGroup.GetChannels().Any() || !dataItem.Source.Equals(Strings.Headers))
            {
                // Reached unless the group already has a channel and this item's source is the
                // header; a header-sourced item arriving first still creates a channel, while a
                // later one into the same non-empty group writes nothing but is still counted
                // below.
                SetGroupTimeStamp(channelGroup);
                // The channel type comes from the element type of the item's data array; an
                // unmapped type yields null, so no channel is added and only the counter changes.
                var type = GetTdmsDataTypeFromNIType(dataItem.Data.GetNIType().GetElementType());
                if (type.HasValue)
                {
                    var channel = channelGroup.AddChannel(dataItem.Source, type.Value);
                    // Data arrives as object[]; AppendDataToTdmsChannelByType unboxes it to the
                    // array type that matches the chosen TDMS type.
                    AppendDataToTdmsChannelByType(channel, type.Value, dataItem.Data);
                    SetChannelDescription(dataItem, channel);
                }
            }

            _numberOfDataItems--;
            FlushToFile();
        }

        /// <summary>
        /// Visit XY data type dataItem.
        /// </summary>
        /// <param name="dataItem">The <see cref="XYDataItem" />.</param>
        public void VisitXYData<TxData, TyData>(XYDataItem<TxData, TyData> dataItem)
        {
            var channelGroup = FindOrCreateTdmsChannelGroupFromHeaderAnnotation(dataItem, Strings.XYData);
            // Added on each XY visit, so every group that receives XY data carries it.
            channelGroup.AddProperty(TdmsPropertyWfXColumns, TdmsPropertyDataType.String, TdmsPropertyValueWfXColumns);
            SetGroupTimeStamp(channelGroup);
            var xVector = dataItem.XData;
            var xDataType = GetTdmsDataTypeFromNIType(xVector.Data.GetNIType().GetElementType());
            // If the x vector's element type has no TDMS mapping, no y vectors are written either,
            // since the y loop sits inside this branch.
            if (xDataType.HasValue)
            {
                var channel = channelGroup.AddChannel(
                    xVector.Name,
                    xDataType.Value,
                    string.Empty,
                    xVector.Unit);
                SetXChannelProperties(channel, xVector);
                channel.AppendData(xVector.Data);

                // Each y vector becomes its own channel that names the x channel through the
                // xchannel property; a y vector with an unmapped type is skipped without affecting
                // the others.
                foreach (var yVector in dataItem.YData)
                {
                    var yDataType = GetTdmsDataTypeFromNIType(yVector.Data.GetNIType().GetElementType());
                    if (yDataType.HasValue)
                    {
                        var tdmsChannelY = channelGroup.AddChannel(
                            yVector.Name,
                            yDataType.Value,
                            string.Empty,
                            yVector.Unit);
                        SetYChannelProperties(tdmsChannelY, yVector, xVector.Name);
                        tdmsChannelY.AppendData(yVector.Data);
                    }
                }
            }

            _numberOfDataItems--;
            FlushToFile();
        }
        
        /// <summary>
        /// Visit Scalar data type dataItem.
        /// </summary>
        /// <param name="dataItem">The <see cref="ScalarDataItem" />.</param>
        public void VisitScalarData<TData>(ScalarDataItem<TData> dataItem)
        {
            var channelGroup = FindOrCreateTdmsChannelGroupFromHeaderAnnotation(dataItem, Strings.TabularData);
            var data = dataItem.ScalarValue;
            // The scalar is boxed to read its own NIType, not an element type, because it is a
            // single value rather than an array.
            var type = GetTdmsDataTypeFromNIType(((object)data).GetNIType());

            if (type.HasValue)
            {
                // Unlike the tabular case, the group timestamp is set only when a channel is
                // actually created, and scalars get no description property.
                var channel = channelGroup.AddChannel(dataItem.Source, type.Value);
                SetGroupTimeStamp(channelGroup);
                channel.AppendData(data);
            }

            _numberOfDataItems--;
            FlushToFile();
        }
        
        /// <summary>
        /// Finds a group by name.  If it does not exist, it will create a new group.
        /// </summary>
        private TdmsChannelGroup FindOrCreateTdmsChannelGroupFromHeaderAnnotation(IDataItem dataItem, string defaultHeaderAnnotation)
        {
            // The header annotation picks the group name and falls back to the per-kind default;
            // an existing group with that name is reused, so items from several Visit calls can
            // share one group.
            var groupName = dataItem.GetAnnotation(AnnotationKey.Header, defaultHeaderAnnotation);
            return _tdmsFile.GetChannelGroup(groupName) ?? _tdmsFile.AddChannelGroup(groupName);
        }

        /// <summary>
        /// Gets the TdmsDataType from the NIType.
        /// </summary>
        /// <param name="type">The <see cref="NIType" /> to be converted.</param>
        private TdmsDataType? GetTdmsDataTypeFromNIType(NIType type)
        {
            // Timestamps are checked first because ConvertToTdmsDataType has no timestamp case and
            // would return null for them.
            if (type.IsTimestamp())
            {
                return TdmsDataType.Timestamp;
            }

            var valueType = ConvertToTdmsDataType(type.GetKind());
            if (!valueType.HasValue)
            {
                // The error is only logged; callers treat the null result as a reason to skip the
                // channel and still decrement the counter.
                Log.ReportErrorInternal($"Cannot convert NIType {type} to TdmsDataType.");
            }
            return valueType;
        }
        
        /// <summary>
        /// Appends data to channel by converting it to the insatnce of object type
        /// specific to the channel type.
        /// </summary>
        private void AppendDataToTdmsChannelByType(TdmsChannel channel, TdmsDataType type, object[] data)
        {
            // Each case uses Enumerable.Cast, which unboxes every element to exactly the target
            // type; an element boxed as another numeric type, such as an int in a U64 column,
            // throws InvalidCastException instead of converting.
            switch (type)
            {
                case TdmsDataType.I8:
                    channel.AppendData(data.Cast<sbyte>().ToArray());
                    break;
                case TdmsDataType.U8:
                    channel.AppendData(data.Cast<byte>().ToArray());
                    break;
                case TdmsDataType.I16:
                    channel.AppendData(data.Cast<short>().ToArray());
                    break;
                case TdmsDataType.U16:
                    channel.AppendData(data.Cast<ushort>().ToArray());
                    break;
                case TdmsDataType.I32:
                    channel.AppendData(data.Cast<int>().ToArray());
                    break;
                case TdmsDataType.U32:
                    channel.AppendData(data.Cast<uint>().ToArray());
                    break;
                case TdmsDataType.I64:
                    channel.AppendData(data.Cast<long>().ToArray());
                    break;
                case TdmsDataType.U64:
                    channel.AppendData(data.Cast<ulong>().ToArray());
                    break;
                case TdmsDataType.SingleFloat:
                    channel.AppendData(data.Cast<float>().ToArray());
                    break;
                case TdmsDataType.DoubleFloat:
                    channel.AppendData(data.Cast<double>().ToArray());
                    break;
                case TdmsDataType.String:
                    channel.AppendData(data.Cast<string>().ToArray());
                    break;
                case TdmsDataType.Boolean:
                    channel.AppendData(data.Cast<bool>().ToArray());
                    break;
                case TdmsDataType.Timestamp:
                    channel.AppendData(data.Cast<PrecisionDateTime>().ToArray());
                    break;
                case TdmsDataType.ComplexSingle:
                    channel.AppendData(data.Cast<ComplexSingle>().ToArray());
                    break;
                case TdmsDataType.ComplexDouble:
                    channel.AppendData(data.Cast<ComplexDouble>().ToArray());
                    break;
                // Taken for any TDMS type no case lists; the channel the caller already added
                // stays empty.
                default:
                    Log.ReportErrorInternal($"Cannot append data for unknown TdmsDataType {type}.");
                    break;
            }
        }

        /// <summary>
        /// Flush data to TDMS file when all dataitems have been written.
        /// </summary>
        private void FlushToFile()
        {
            // Runs on the visit that brings the counter from 1 to 0; because the file is disposed
            // here, this visitor cannot write afterwards.
            if (_numberOfDataItems == 0)
            {
                _tdmsFile.Flush();
                _tdmsFile.Dispose();
            }
        }

        /// <summary>
        /// Set the DataItem's description as a property of the channel
        /// </summary>
        /// <param name="dataItem">The <see cref="IDataItem" />.</param>
        /// <param name="channel">The <see cref="TdmsChannel" />.</param>
        private void SetChannelDescription(IDataItem dataItem, TdmsChannel channel)
        {
            // The null default means items without a description annotation get no property; an
            // empty description is skipped the same way.
            var tdmsChannelDescription = dataItem.GetAnnotation(AnnotationKey.Description, null);
            if (string.IsNullOrEmpty(tdmsChannelDescription))
            {
                return;
            }

            channel.AddProperty(DescriptionKey, TdmsPropertyDataType.String, tdmsChannelDescription);
        }
        // Add the unit as an additional property to be written if one is set for the waveform
        private void SetChannelUnit(string unit, TdmsChannel channel)
        {
            if (string.IsNullOrEmpty(unit))
            {
                return;
            }

            channel.AddProperty(TdmsChannelUnit, TdmsPropertyDataType.String, unit);
        }
        /// <summary>
        /// Sets a property called NI_LV_DataItem_Group_Timestamp in the program's local timezone.
        /// </summary>     
        private void SetGroupTimeStamp(TdmsChannelGroup channelGroup)
        {
            // The timestamp is written as a string via PrecisionDateTime.ToString rather than as a
            // TDMS timestamp, and it is set again on each visit that writes to the group.
            channelGroup.AddProperty(TdmsGroupTimeStamp, TdmsPropertyDataType.String, PrecisionDateTime.Now.ToString());
        }
        /// <summary>
        /// Sets the following common properties for x-type channels.
        /// NI_UnitDescription, NI_ChannelDescription, Additional Metadata
        /// </summary>
        private void SetXChannelProperties<TData>(TdmsChannel channel, XYDataVector<TData> xVector)
        {
            SetCommonChannelProperties(channel, xVector);
            SetMetaDataProperties(channel, xVector);
        }
        /// <summary>
        /// Sets the following common properties for y-type channels.
        /// NI_UnitDescription, NI_ChannelDescription, xChannel, Additional Metadata
        /// </summary>
        private void SetYChannelProperties<TData>(TdmsChannel channel, XYDataVector<TData> yVector, string xChannelIdentifier)
        {
            SetCommonChannelProperties(channel, yVector);
            // Links the y channel to its x channel by the x vector's name, which is also the name
            // that channel was created with.
            channel.AddProperty(TdmsXChannel, TdmsPropertyDataType.String, xChannelIdentifier);
            SetMetaDataProperties(channel, yVector);
        }
        /// <summary>
        /// Sets the following common properties for both X and Y channels.
        /// NI_UnitDescription, NI_ChannelDescription
        /// </summary>
        private void SetCommonChannelProperties<TData>(TdmsChannel channel, XYDataVector<TData> vector)
        {
            // Unit and description are added for XY vectors even when empty, unlike SetChannelUnit
            // and SetChannelDescription, which skip empty values.
            channel.AddProperty(TdmsChannelUnit, TdmsPropertyDataType.String, vector.Unit);
            channel.AddProperty(TdmsChannelDescription, TdmsPropertyDataType.String, vector.Description);
        }
        /// <summary>
        /// Sets Additional Metadata properties on the tdms channel.
        /// </summary>
        private void SetMetaDataProperties<TData>(TdmsChannel channel, XYDataVector<TData> vector)
        {
            // A null or empty property collection adds nothing; otherwise each key and value is
            // stored as a string property.
            if (vector.Properties == null || vector.Properties.Any() == false)
            {
                return;
            }

            foreach (var property in vector.Properties)
            {
                channel.AddProperty(property.Key, TdmsPropertyDataType.String, property.Value);
            }
        }
        /// <summary>
        /// Creates an AnalogWaveform instance from the data array, sample interval and time offset.
        /// </summary>
        private AnalogWaveform<double> CreateAnalogWaveformFromSamplesAndTiming(double[] samples, double sampleInterval, double timeOffset) {
            // Timing is attached after construction, and PrecisionTimeSpan.FromSeconds reads both
            // the interval and the offset as seconds.
            var analogWaveform = AnalogWaveform<double>.FromArray1D(samples);
            analogWaveform.PrecisionTiming = PrecisionWaveformTiming.CreateWithRegularInterval (
                PrecisionTimeSpan.FromSeconds(sampleInterval),
                PrecisionTimeSpan.FromSeconds(timeOffset));
            return analogWaveform;
        }

        /// <summary>
        /// Converts an <see cref="NITypeKind" /> to the matching TdmsDataType, or null if there is none.
        /// </summary>
        internal static TdmsDataType? ConvertToTdmsDataType(NITypeKind typeKind)
        {
            // Only numeric, string, boolean and complex kinds map; timestamps are handled by the
            // caller, and every other kind returns null.
            switch (typeKind)
            {
                case NITypeKind.Int8:
                    return TdmsDataType.I8;
                case NITypeKind.UInt8:
                    return TdmsDataType.U8;
                case NITypeKind.Int16:
                    return TdmsDataType.I16;
                case NITypeKind.UInt16:
                    return TdmsDataType.U16;
                case NITypeKind.Int32:
                    return TdmsDataType.I32;
                case NITypeKind.UInt32:
                    return TdmsDataType.U32;
                case NITypeKind.Int64:
                    return TdmsDataType.I64;
                case NITypeKind.UInt64:
                    return TdmsDataType.U64;
                case NITypeKind.Single:
                    return TdmsDataType.SingleFloat;
                case NITypeKind.Double:
                    return TdmsDataType.DoubleFloat;
                case NITypeKind.String:
                    return TdmsDataType.String;
                case NITypeKind.Boolean:
                    return TdmsDataType.Boolean;
                case NITypeKind.ComplexSingle:
                    return TdmsDataType.ComplexSingle;
                case NITypeKind.ComplexDouble:
                    return TdmsDataType.ComplexDouble;
                default:
                    return null;
            }
        }
    }
}
