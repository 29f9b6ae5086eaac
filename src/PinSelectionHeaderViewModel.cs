using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Shell;

namespace NationalInstruments.InstrumentFramework;

/// <summary>
/// ViewModel for header portion of the pin selection view.
/// </summary>
public class PinSelectionHeaderViewModel : BaseViewModel
{
    private readonly BaseInstrumentPanelsInstrumentViewModel _instrumentViewModel;

    /// <summary>
    /// Constructs the PinSelectionHeaderViewModel.
    /// </summary>
    /// <param name="instrumentViewModel">The instrument ViewModel.</param>
    public PinSelectionHeaderViewModel(BaseInstrumentPanelsInstrumentViewModel instrumentViewModel)
    {
        _instrumentViewModel = instrumentViewModel;
        // First() throws if the instrument offers no pin map service, so this view model requires
        // one.
        PinMapService = _instrumentViewModel.Instrument.QueryService<IPinMapService>().First();
        ShowPinSelectionDialogCommand = new ShellRelayCommand(ShowPinSelectionDialogAsync);
    }

    /// <summary>
    /// Determines if the Pin selection should be visible.
    /// </summary>
    public bool IsVisible => PinMapService.FileIsValid && _instrumentViewModel.SupportsPinSelection;

    /// <summary>
    /// Updates the ViewModel for Pin awareness.
    /// </summary>
    public void UpdateForPinAware()
    {
        // Both properties are computed on read, so callers must invoke this after the pin map or
        // the chosen site changes.
        NotifyPropertyChanged(nameof(IsVisible));
        NotifyPropertyChanged(nameof(AnyMappedPins));
    }

    /// <summary>
    /// Command to show the Pin Selection Dialog.
    /// </summary>
    public ICommandEx ShowPinSelectionDialogCommand { get; }

    /// <summary>
    /// Bool to determine if channels are mapped to pins in the currently selected site.
    /// </summary>
    public bool AnyMappedPins => GetChannelsMappedToPins().Any();

    private IPinMapService PinMapService { get; }

    private static bool IsChannelMappedToPinInSelectedSite(IChannel channel)
    {
        // A channel counts only with a concrete PinSiteConfiguration, a non-empty pin, and a site
        // that matches the chosen site, is the system site, or is chosen as all sites.
        return channel.PinSiteConfiguration is PinSiteConfiguration pinSiteConfiguration &&
               !string.IsNullOrEmpty(pinSiteConfiguration.Pin.CurrentValue) &&
               pinSiteConfiguration.MappedToCurrentlySelectedSite;
    }

    /// <summary>
    /// Lazy iterator; each enumeration walks PinAwareChannels again, so AnyMappedPins always
    /// reflects current state.
    /// </summary>
    private IEnumerable<IChannel> GetChannelsMappedToPins()
    {
        foreach (var ch in _instrumentViewModel.PinAwareChannels)
        {
            if (IsChannelMappedToPinInSelectedSite(ch))
            {
                yield return ch;
            }
        }
    }

    /// <summary>
    /// async void because it is a command handler; exceptions after the await are not returned to
    /// the caller.
    /// </summary>
    private async void ShowPinSelectionDialogAsync(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
    {
        // Only channels mapped in the chosen site are offered, so channels outside it keep their
        // selection untouched.
        var dialogViewModel = new PinSelectionDialogViewModel(site, GetChannelsMappedToPins(), _instrumentViewModel.HeaderTitle);

        if (await dialogViewModel.ShowDialogAndUpdateItemsInModelAsync())
        {
            // Make hardware selections to match the user's dialog selections.
            var updateAction = new UpdateAction(
                () =>
                {
                    foreach (var c in dialogViewModel.SelectedChannels)
                    {
                        // Only channels whose state actually differs are notified, which avoids
                        // redundant hardware updates.
                        if (!c.PinSiteConfiguration.IsPinSelected.CurrentValue)
                        {
                            c.OnIsPinSelectedChanged(true);
                        }
                    }

                    foreach (var c in dialogViewModel.DeselectedChannels)
                    {
                        if (c.PinSiteConfiguration.IsPinSelected.CurrentValue)
                        {
                            c.OnIsPinSelectedChanged(false);
                        }
                    }
                },
                UpdateBehavior.UpdateImmediately);
            // Both loops run in one update action, so selections and deselections reach the
            // hardware together.
            _instrumentViewModel.Instrument.UpdateHardwareWithAction(updateAction);
        }
    }
}
