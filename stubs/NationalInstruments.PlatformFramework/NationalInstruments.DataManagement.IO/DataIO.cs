// Stand-in for the data-IO provider, session and DataIOHelper of the maker's NationalInstruments.DataManagement.IO assembly: writes through the TDMS stand-in.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using NationalInstruments.DataTypes;
using NationalInstruments.DataValues;
using NationalInstruments.SourceModel;
using NationalInstruments.Tdms;

namespace NationalInstruments.DataManagement.IO
{
    /// <summary>
    /// An open data file.
    /// </summary>
    public interface IDataIOSession : IDisposable
    {
        /// <summary>Gets or sets whether each data item is written as a channel named after it.</summary>
        bool TreatDataNamesAsChannelNames { get; set; }
    }

    /// <summary>
    /// Writes named data items and their properties into groups of a data file.
    /// </summary>
    public interface IDataIOProvider
    {
        /// <summary>Opens a session on the file at the path.</summary>
        IDataIOSession NewSession(string path, FileOpenMode mode);

        /// <summary>Writes a data item into the group.</summary>
        void WriteData(IDataIOSession session, string groupName, string dataName, NIType dataType, object data);

        /// <summary>Gets the names of the data items in the group.</summary>
        IEnumerable<string> GetDataItems(IDataIOSession session, string groupName);

        /// <summary>Sets properties of the group.</summary>
        void SetProperties(IDataIOSession session, string groupName, string[] propertyNames, object[] propertyValues);

        /// <summary>Sets properties of a data item of the group.</summary>
        void SetProperties(IDataIOSession session, string groupName, string dataName, string[] propertyNames, object[] propertyValues);
    }

    /// <summary>
    /// Gives the default data-IO provider.
    /// </summary>
    [Export]
    public sealed class DataIOHelper
    {
        /// <summary>Gets the provider that writes TDMS files.</summary>
        public IDataIOProvider DefaultIOProvider { get; } = new TdmsDataIOProvider();
    }

    /// <summary>
    /// Writes data items as TDMS channels: a waveform's samples and an array's values become the channel's values, a
    /// cluster's other values its properties.
    /// </summary>
    internal sealed class TdmsDataIOProvider : IDataIOProvider
    {
        public IDataIOSession NewSession(string path, FileOpenMode mode)
        {
            // CreateOrReplace, the only mode: an existing file is replaced.
            File.Delete(path);
            return new Session(new TdmsFile(path, new TdmsFileOptions(TdmsFileFormat.Version2018, TdmsFileAccess.Update)));
        }

        public void WriteData(IDataIOSession session, string groupName, string dataName, NIType dataType, object data)
        {
            var channel = GetChannel(session, groupName, dataName);
            if (data is AnalogWaveform<double> waveform)
            {
                ((Session)session).File.GetChannelGroup(groupName).AppendAnalogWaveform(channel, waveform);
                return;
            }
            var elements = data is DynamicCluster cluster ? cluster.Names.Zip(cluster.Values) : new[] { (string.Empty, data) };
            foreach (var (name, value) in elements)
            {
                if (value is Array array)
                {
                    channel.AppendData(array.Cast<object>().ToArray());
                }
                else if (name.Length == 0)
                {
                    channel.AppendData(value);
                }
                else
                {
                    channel.AddProperty(name, TdmsPropertyDataType.String, value);
                }
            }
        }

        public IEnumerable<string> GetDataItems(IDataIOSession session, string groupName)
        {
            return ((Session)session).File.GetChannelGroup(groupName)?.GetChannels().Select(c => c.Name) ?? Enumerable.Empty<string>();
        }

        public void SetProperties(IDataIOSession session, string groupName, string[] propertyNames, object[] propertyValues)
        {
            var file = ((Session)session).File;
            var group = file.GetChannelGroup(groupName) ?? file.AddChannelGroup(groupName);
            for (int i = 0; i < propertyNames.Length; i++)
            {
                group.AddProperty(propertyNames[i], TdmsPropertyDataType.String, propertyValues[i]);
            }
        }

        public void SetProperties(IDataIOSession session, string groupName, string dataName, string[] propertyNames, object[] propertyValues)
        {
            var channel = GetChannel(session, groupName, dataName);
            for (int i = 0; i < propertyNames.Length; i++)
            {
                channel.AddProperty(propertyNames[i], TdmsPropertyDataType.String, propertyValues[i]);
            }
        }

        private static TdmsChannel GetChannel(IDataIOSession session, string groupName, string dataName)
        {
            var file = ((Session)session).File;
            var group = file.GetChannelGroup(groupName) ?? file.AddChannelGroup(groupName);
            return group.AddChannel(dataName, TdmsDataType.String);
        }

        private sealed class Session : IDataIOSession
        {
            public Session(TdmsFile file)
            {
                File = file;
            }

            public TdmsFile File { get; }

            public bool TreatDataNamesAsChannelNames { get; set; }

            public void Dispose()
            {
                File.Dispose();
            }
        }
    }
}
