using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Interface for view models used with <see cref="TableViewModel"/>.
    /// </summary>
    public interface ITableRowViewModel : IChannelViewModel
    {
        /// <summary>
        /// The collection of view model attributes beloning to the associated channel.
        /// </summary>
        IEnumerable<IViewModelAttribute> ChannelSpecificAttributeCollection { get; }
    }
}
