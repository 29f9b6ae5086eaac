using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// An observer interface for <see cref="NationalInstruments.InstrumentFramework.IChannelViewModel"/> collections.
    /// </summary>
    public interface IChannelViewModelObserver
    {
        #region Methods

        /// <summary>
        /// Called when channel viewmodels are selected.
        /// </summary>
        /// <param name="channelCollection">The channel viewmodel container.</param>
        void OnSelectChannels(IChannelViewModelCollection channelCollection);

        /// <summary>
        /// Called when channel viewmodels are added.
        /// </summary>
        /// <param name="channelCollection">The channel viewmodel container.</param>
        /// <param name="added">The added channels.</param>
        void OnAddChannels(IChannelViewModelCollection channelCollection, IEnumerable<IChannelViewModel> added);
        
        /// <summary>
        /// Called when channel viewmodels are removed.
        /// </summary>
        /// <param name="channelCollection">The channel viewmodel container.</param>
        /// <param name="removed">The removed channels.</param>
        void OnRemoveChannels(IChannelViewModelCollection channelCollection, IEnumerable<IChannelViewModel> removed);
        
        /// <summary>
        /// Called when channel viewmodels are refreshed.
        /// </summary>
        /// <param name="channelCollection">The channel viewmodel container.</param>
        /// <param name="refreshed">The refreshed channels.</param>
        void OnRefreshChannels(IChannelViewModelCollection channelCollection, IEnumerable<IChannelViewModel> refreshed);
        #endregion
    }
}
