using System.Collections.Generic;
namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents a collection of channel view models.
    /// </summary>
    public interface IChannelViewModelCollection
    {
        #region Properties

        /// <summary>
        /// 	Gets the collection of channel view models.
        /// </summary>
        IEnumerable<IChannelViewModel> ChannelViewModels { get; }
        #endregion
    }
}
