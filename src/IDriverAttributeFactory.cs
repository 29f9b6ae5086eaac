using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents the factory capable of creating driver attributes with either delayed channel or driver dependencies
    /// </summary>
    public interface IDriverAttributeFactory
    {
        /// <summary>
        /// Returns an enumerable containing only attributes without a channel dependency
        /// </summary>
        IEnumerable<IDriverAttribute> CreateDriverChannelAttributes();

        /// <summary>
        /// Returns an enumerable containing attributes with either channel dependencies or driver dependencies
        /// </summary>
        /// <remarks>Such attributes with either channel or driver dependencies can not be created until the driver exists or a channel is created</remarks>
        IEnumerable<IDriverAttribute> CreateDelayedDriverChannelAttributes();
    }
}
