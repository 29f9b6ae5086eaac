/*
 * Builds the tree for the pin selection dialog from a snapshot of channels. Channels that are not
 * switched get one parent node per site. Switched channels, if there are any, go under a single
 * parent node added after all site nodes. Each leaf holds its channel and starts checked or
 * unchecked from the channel's IsPinSelected value. Once the dialog has run, SelectedChannels
 * returns the checked leaves and DeselectedChannels returns every other channel in the snapshot.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Controls.Shell;
using NationalInstruments.DataManagement;
using NationalInstruments.InstrumentFramework.Resources;
using NationalInstruments.Shell;

namespace NationalInstruments.InstrumentFramework;

/// <summary>This is the ViewModel used by the Pin selection pin dialog.</summary>
public class PinSelectionDialogViewModel : FilteredTreeViewDialogViewModel<IChannel>
{
    /// <summary>
    /// Snapshot taken in the constructor; DeselectedChannels is computed against this list, not
    /// against the enumerable the caller passed in.
    /// </summary>
    private readonly IReadOnlyList<IChannel> _channels;

    /// <summary>
    /// Constructs the PinSelectionDialogViewModel.
    /// </summary>
    /// <param name="site">The document edit site.</param>
    /// <param name="channels">The channels used for the Pin table.</param>
    /// <param name="instrumentName">The name of the instrument.</param>
    public PinSelectionDialogViewModel(DocumentEditSite site, IEnumerable<IChannel> channels, string instrumentName) :
        base(site)
    {
        // ToList evaluates the caller's enumerable once, so a lazy source such as an iterator is
        // not re-run by each query in GetDialogItemsAsync.
        _channels = channels.ToList();
        DialogTitle = string.Format(CultureInfo.CurrentCulture, Strings.PinSelectionDialogTitleFormatString, instrumentName);
    }

    /// <inheritdoc />
    public override string DialogTitle { get; }

    /// <summary>
    /// Returns the selected channels.
    /// </summary>
    public IReadOnlyList<IChannel> SelectedChannels => SelectedLeafItems;

    /// <summary>
    /// Returns the deselected channels.
    /// </summary>
    public IEnumerable<IChannel> DeselectedChannels => _channels.Except(SelectedLeafItems);

    /// <inheritdoc />
    protected override void Initialize(FilteredTreeViewDialog dialog)
    {
        base.Initialize(dialog);
        dialog.FilteredTreeView.DisplayInitiallySelectedItems = false;
    }

    /// <inheritdoc />
    protected override Task<IEnumerable<IFilteredTreeViewDataItem<IChannel>>> GetDialogItemsAsync()
    {
        var dialogItems = new List<IFilteredTreeViewDataItem<IChannel>>();

        // Site -1 is sorted with key int.MaxValue so it comes last; for example, sites 2, -1 and 0
        // appear in the order 0, 2, -1.
        foreach (var channelsBySite in _channels.Where(ch=> !ch.PinSiteConfiguration.IsSwitchedChannel).GroupBy(ch => ch.PinSiteConfiguration.Site.CurrentValue).OrderBy(group => group.Key == -1 ? int.MaxValue : group.Key))
        {
            AddSiteItem(dialogItems, channelsBySite);
        }

        // This query is deferred; AddSwitchedChannelsItem enumerates it twice, once for Any and
        // once for the loop.
        var switchedChannels = _channels.Where(ch=>ch.PinSiteConfiguration.IsSwitchedChannel);
        AddSwitchedChannelsItem(dialogItems, switchedChannels);

        // All work is done synchronously, so the finished list is wrapped in an already completed
        // task.
        return Task.FromResult(dialogItems.AsEnumerable());
    }

    private void AddSiteItem(List<IFilteredTreeViewDataItem<IChannel>> items, IGrouping<long, IChannel> channelsBySite)
    {
        // Site -1 is labelled with the system pins text; any other site gets the formatted site
        // number.
        var siteName = channelsBySite.Key == -1
            ? Strings.SystemPinsSiteFilterValue
            : string.Format(CultureInfo.CurrentCulture, Strings.SiteFormatStringForPinSelectionDialog, channelsBySite.Key);

        // The parent node holds no channel, only the label; leaves are the nodes built with a
        // channel and true.
        var siteItem = new FilteredTreeViewDataItem<IChannel>(siteName, null, null, false);
        items.Add(siteItem);

        foreach (var channel in channelsBySite)
        {
            var pinItem = CreatePinItem(siteName, channel);
            siteItem.AddChild(pinItem);
        }
    }

    private FilteredTreeViewDataItem<IChannel> CreatePinItem(string siteName, IChannel channel)
    {
        var pinSiteConfiguration = channel.PinSiteConfiguration;

        // The leaf shows the pin name, and its second argument is the parent's label wrapped in
        // double quotes.
        return new FilteredTreeViewDataItem<IChannel>(pinSiteConfiguration.Pin.CurrentValue, "\"" + siteName + "\"", channel, true)
        {
            IsSelectedByDefault = pinSiteConfiguration.IsPinSelected.CurrentValue
        };
    }

    private void AddSwitchedChannelsItem(List<IFilteredTreeViewDataItem<IChannel>> items, IEnumerable<IChannel> switchedChannels)
    {
        // With no switched channels, no switched-channels parent node is added at all.
        if (!switchedChannels.Any())
        {
            return;
        }

        var switchedChannelsLabelText = Strings.SwitchedChannelsLabel;

        var siteItem = new FilteredTreeViewDataItem<IChannel>(switchedChannelsLabelText, null, null, false);
        items.Add(siteItem);

        foreach (var switchedChannel in switchedChannels)
        {
            // Switched leaves are labelled with PinSiteName, which for a switched channel returns
            // the channel's full source string.
            var switchedChannelItem = new FilteredTreeViewDataItem<IChannel>(switchedChannel.PinSiteConfiguration.PinSiteName, "\"" + switchedChannelsLabelText + "\"", switchedChannel, true)
            {
                IsSelectedByDefault = switchedChannel.PinSiteConfiguration.IsPinSelected.CurrentValue
            };
            siteItem.AddChild(switchedChannelItem);
        }
    }
}
