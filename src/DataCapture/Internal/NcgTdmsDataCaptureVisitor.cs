/*
 * Writes captured data items into one TDMS file, with one visit method per item kind, through an
 * IO provider and a session opened in the constructor. Each visit picks a group name from the
 * item's Header annotation or a per-kind default, stamps the group with the current time, writes
 * the item's data as one or more channels, adds descriptions or other properties, and then
 * decrements the remaining-item count. The session is disposed when that count reaches zero, so
 * the count given to the constructor must equal the number of visits made.
 */
using NationalInstruments.DataManagement.IO;
using NationalInstruments.InstrumentFramework.Resources;
using NationalInstruments.DataTypes;
using NationalInstruments.DataValues;
using NationalInstruments.SourceModel;
using System;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.DataCapture.Internal
{
    /// <summary>
    /// Visitor that processes <see cref="IDataItem"/> received over a session within the application lifecycle.
    /// </summary>
    internal sealed class NcgTdmsDataCaptureVisitor : IDataCaptureVisitor
    {
        // Keys to identify meta-data in the TDMS file
        private const string DescriptionKey = "Description";
        /// <summary>
        /// TDMS property names and the fixed wf_xcolumns value. DescriptionKey is used for non-XY
        /// channels, while XY vectors get their description under NI_ChannelDescription instead.
        /// </summary>
        private const string TdmsPropertyValueWfXColumns = "multiple";
        private const string TdmsGroupTimeStamp = "NI_LV_DataItem_Group_Timestamp";
        private const string TdmsChannelUnit = "NI_UnitDescription";
        private const string TdmsChannelDescription = "NI_ChannelDescription";
        private const string TdmsPropertyWfXColumns = "wf_xcolumns";
        private const string TdmsXChannel = "xchannel";

        // The data IO provider that enables writing to the TDMS file nicely.
        private IDataIOProvider _dataIOProvider;

        // The data IO session that maintains file status as we write to it.
        private IDataIOSession _dataIOSession;

        // Number of data items remaining to be written to the TDMS file.
        private int _numberOfDataItems;

        /// <summary>
        /// Initializes an instance of <see cref="NcgTdmsDataCaptureVisitor"/>.
        /// </summary>
        public NcgTdmsDataCaptureVisitor(Composition.ICompositionHost host, string pathToSave, int numberOfDataItems)
        {
            // This is the exact number of visits expected. FlushToFile closes the session when the
            // count falls to zero, so no visit may follow the last counted one.
            _numberOfDataItems = numberOfDataItems;
            // The provider comes from the host's shared DataIOHelper export, so every write goes
            // through its default IO provider.
            _dataIOProvider = host.GetSharedExportedValue<DataIOHelper>().DefaultIOProvider;
            // CreateOrReplace replaces any existing file at pathToSave. The session stays open
            // across all visits until FlushToFile disposes it.
            _dataIOSession = _dataIOProvider.NewSession(pathToSave, FileOpenMode.CreateOrReplace);
        }

        /// <inheritdoc />
        public void VisitAnalogWaveformData(AnalogWaveformDataItem dataItem)
        {
            // All visits share this session flag, so each visit sets it explicitly. Only
            // VisitXYData sets it to true.
            _dataIOSession.TreatDataNamesAsChannelNames = false;
            // The group name is the item's Header annotation, or a per-kind default when there is
            // none. Items with the same header are written into the same group.
            var groupName = dataItem.GetAnnotation(AnnotationKey.Header, Strings.AnalogWaveform);
            SetGroupTimeStamp(groupName);

            // The waveform is written as a single channel named by dataItem.Source and typed from
            // its own NI type.
            _dataIOProvider.WriteData(_dataIOSession, groupName, dataItem.Source, dataItem.WaveformData.GetNIType(), dataItem.WaveformData);
            SetChannelDescription(dataItem, groupName);
            // Decrementing before FlushToFile lets the zero check succeed right after the final
            // item is written.
            _numberOfDataItems--;
            FlushToFile();
        }

        /// <inheritdoc />
        public void VisitRelativeWaveformData(RelativeWaveformDataItem dataItem)
        {
            _dataIOSession.TreatDataNamesAsChannelNames = false;
            var relativeWaveformData = dataItem.RelativeWaveformData;

            var groupName = dataItem.GetAnnotation(AnnotationKey.Header, Strings.RelativeWaveformData);

            // A relative waveform is stored as one cluster holding start time, sample interval and
            // the samples copied into an array, so all three go into the single channel named by
            // dataItem.Source.
            var dynamicCluster = new DynamicCluster(
                new[] { Strings.StartTime, Strings.SampleInterval, Strings.SamplesLabel },
                new object[]
                {
                    relativeWaveformData.StartTime,
                    relativeWaveformData.SampleInterval,
                    relativeWaveformData.GraphableWaveform.Samples.ToArray()
                });
            SetGroupTimeStamp(groupName);
            _dataIOProvider.WriteData(_dataIOSession, groupName, dataItem.Source, dynamicCluster.GetNIType(),
                dynamicCluster);
            SetChannelDescription(dataItem, groupName);
            _numberOfDataItems--;
            FlushToFile();
        }

        /// <inheritdoc />
        public void VisitSpectrumData(SpectrumDataItem dataItem)
        {
            _dataIOSession.TreatDataNamesAsChannelNames = false;
            var groupName = dataItem.GetAnnotation(AnnotationKey.Header, Strings.RelativeWaveformData);

            // Spectrum data is packed the same way, with start frequency and RBW in place of start
            // time and sample interval. Its default group name is the same one used for relative
            // waveforms.
            var dynamicCluster = new DynamicCluster(
                new[] { Strings.StartFrequency, Strings.RBW, Strings.SamplesLabel },
                new object[]
                {
                    dataItem.StartFrequency,
                    dataItem.RBW,
                    dataItem.SpectrumData.Samples.ToArray()
                });
            SetGroupTimeStamp(groupName);
            _dataIOProvider.WriteData(_dataIOSession, groupName, dataItem.Source, dynamicCluster.GetNIType(),
                dynamicCluster);
            SetChannelDescription(dataItem, groupName);
            _numberOfDataItems--;
            FlushToFile();
        }

        /// <inheritdoc />
        public void VisitTabularData(TabularDataItem dataItem)
        {
            _dataIOSession.TreatDataNamesAsChannelNames = false;
            var groupName = dataItem.GetAnnotation(AnnotationKey.Header, Strings.TabularData);

            // A Headers item is written only into a group that has no data items yet; any other
            // source is always written. Example: headers, then a row, then headers again in one
            // group writes the first two and skips the third.
            if (!_dataIOProvider.GetDataItems(_dataIOSession, groupName).Any() || !dataItem.Source.Equals(Strings.Headers))
            {
                SetGroupTimeStamp(groupName);
                _dataIOProvider.WriteData(_dataIOSession, groupName, dataItem.Source, dataItem.Data.GetNIType(), dataItem.Data);
                SetChannelDescription(dataItem, groupName);
            }


            // The count drops even when a Headers item was skipped, because the work provider
            // counted it as one item.
            _numberOfDataItems--;
            FlushToFile();
        }

        /// <inheritdoc />
        public void VisitXYData<TxData, TyData>(XYDataItem<TxData, TyData> dataItem)
        {
            // True here because each XY vector's Name is written as its channel name.
            _dataIOSession.TreatDataNamesAsChannelNames = true;
            var groupName = dataItem.GetAnnotation(AnnotationKey.Header, Strings.XYData);

            // Set the relevant global waveform attributes
            _dataIOProvider.SetProperties(
                _dataIOSession,
                groupName,
                propertyNames: new[]
                {
                    TdmsPropertyWfXColumns
                },
                propertyValues: new object[]
                {
                    TdmsPropertyValueWfXColumns
                });

            SetGroupTimeStamp(groupName);

            // Set the software waveform x-data
            var xVector = dataItem.XData;
            // The x channel's properties and data are written before any y channel, so each y
            // channel can refer to it by xVector.Name.
            SetXChannelProperties(groupName, xVector);
            _dataIOProvider.WriteData(_dataIOSession, groupName, xVector.Name, xVector.Data.GetNIType(),
                xVector.Data);

            // Set the software waveform y-data
            foreach (var yVector in dataItem.YData)
            {
                // Each y channel gets the xchannel property set to the x vector's name, which
                // links it to its independent data. An empty YData writes only the x channel.
                SetYChannelProperties(groupName, yVector, xVector.Name);
                _dataIOProvider.WriteData(_dataIOSession, groupName, yVector.Name, yVector.Data.GetNIType(),
                    yVector.Data);
            }

            // The whole XY item counts once, however many channels it produced.
            _numberOfDataItems--;
            FlushToFile();
        }

        /// <inheritdoc />
        public void VisitScalarData<TData>(ScalarDataItem<TData> dataItem)
        {
            _dataIOSession.TreatDataNamesAsChannelNames = false;
            var scalarValue = dataItem.ScalarValue;
            // Scalars share the tabular default group name. Unlike the other non-XY visits, they
            // get no channel description.
            var groupName = dataItem.GetAnnotation(AnnotationKey.Header, Strings.TabularData);
            SetGroupTimeStamp(groupName);
            // The scalar is written as a channel named by dataItem.Source with its own NI type.
            _dataIOProvider.WriteData(_dataIOSession, groupName, dataItem.Source, scalarValue.GetNIType(), scalarValue);
            _numberOfDataItems--;
            FlushToFile();
        }

        /// <summary>
        /// Writes the contents out to file and closes the TDMS file when there are no data items left to be saved.
        /// </summary>
        private void FlushToFile()
        {
            // Once the count gets to zero, save (close) the file.
            if (_numberOfDataItems == 0)
            {
                // This is the only place the session is disposed, and disposing it completes and
                // closes the file.
                _dataIOSession.Dispose();
            }
        }

        /// <summary>
        /// Sets the channel description for the item if description is available.
        /// </summary>
        private void SetChannelDescription(IDataItem dataItem, string groupName)
        {
            var description = dataItem.GetAnnotation(AnnotationKey.Description);
            if (string.IsNullOrEmpty(description))
            {
                return; // Nothing to set so return
            }

            // The channel is addressed by groupName and dataItem.Source, the same pair used when
            // its data was written.
            _dataIOProvider.SetProperties(
                _dataIOSession,
                groupName,
                dataItem.Source,
                propertyNames: new[]
                {
                    DescriptionKey
                },
                propertyValues: new object[]
                {
                    description
                });
        }

        /// <summary>
        /// Sets the group level time stamp when the capture completed
        /// </summary>
        /// <param name="groupName"></param>
        private void SetGroupTimeStamp(string groupName)
        {
            // This runs on every visit, so a group written by several items gets this property
            // once per item, each time set to the time of that call as text.
            _dataIOProvider.SetProperties(
                _dataIOSession,
                groupName,
                propertyNames: new[]
                {
                    TdmsGroupTimeStamp
                },
                propertyValues: new object[]
                {
                        PrecisionDateTime.Now.ToString()
                });
        }

        /// <summary>
        /// Method to set TDMS properties for independent channel
        /// </summary>
        /// <param name="groupName"></param>
        /// <param name="xVector"></param>
        /// <typeparam name="TData"></typeparam>
        private void SetXChannelProperties<TData>(string groupName, XYDataVector<TData> xVector)
        {
            // Unit and description are set first and the vector's own metadata second, so a
            // metadata key with the same name is set after them.
            SetCommonChannelProperties(groupName, xVector);
            SetMetaDataProperties(groupName, xVector);
        }

        /// <summary>
        /// Method to set TDMS properties for dependent channels
        /// </summary>
        /// <param name="groupName"></param>
        /// <param name="yVector"></param>
        /// <param name="xChannelIdentifier"></param>
        /// <typeparam name="TData"></typeparam>
        private void SetYChannelProperties<TData>(string groupName, XYDataVector<TData> yVector,
            string xChannelIdentifier)
        {
            // For a y channel the order is: unit and description, then the xchannel link, then the
            // vector's own metadata.
            SetCommonChannelProperties(groupName, yVector);
            _dataIOProvider.SetProperties(
                _dataIOSession,
                groupName,
                yVector.Name,
                propertyNames: new[]
                {
                    TdmsXChannel
                },
                propertyValues: new object[]
                {
                    xChannelIdentifier
                });
            SetMetaDataProperties(groupName, yVector);
        }

        /// <summary>
        /// Writes unit and NI_ChannelDescription together for one channel, passing the vector's
        /// values as they are.
        /// </summary>
        private void SetCommonChannelProperties<TData>(string groupName, XYDataVector<TData> vector)
        {
            _dataIOProvider.SetProperties(
                _dataIOSession,
                groupName,
                vector.Name,
                propertyNames: new[]
                {
                    TdmsChannelUnit,
                    TdmsChannelDescription
                },
                propertyValues: new object[]
                {
                    vector.Unit,
                    vector.Description
                });
        }

        /// <summary>
        /// Set all metadata properties in the XYDataVector
        /// </summary>
        /// <param name="groupName"></param>
        /// <param name="vector"></param>
        /// <typeparam name="TData"></typeparam>
        private void SetMetaDataProperties<TData>(string groupName, XYDataVector<TData> vector)
        {
            // Null or empty Properties means there is nothing to write, so SetProperties is never
            // called with empty arrays.
            if (vector.Properties == null || !vector.Properties.Any())
            {
                return;
            }

            // Keys and Values are enumerated separately. Each name lines up with its value only if
            // both come out in matching order, as they do for a Dictionary.
            var keys = vector.Properties.Keys.ToArray();
            var values = vector.Properties.Values.ToArray();

            _dataIOProvider.SetProperties(
                _dataIOSession,
                groupName,
                vector.Name,
                propertyNames: keys,
                propertyValues: values);
        }
    }
}
