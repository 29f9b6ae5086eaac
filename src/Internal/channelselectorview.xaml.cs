/*
 * Dialog that shows device modules and their channels, kept in step with device discovery, and
 * hands the user's choice back through its view model. Each add, remove, rename or update callback
 * is forwarded to the view model, and the list is then regrouped. When the window loads, it sets
 * up grouping, runs the view model's load step, scrolls the selected items into view and installs
 * the view model's key bindings. The OK button sets DialogResult to true only when the view
 * model's SetResult succeeds.
 */
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.Internal;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
namespace NationalInstruments.InstrumentFramework.Internal;

internal partial class ChannelSelectorView : BaseWindow, IDeviceDiscoveryObserver
{
    /// <summary>
    /// The getter returns the same fixed filter on every read, whatever the window's state.
    /// </summary>
    IDeviceDiscoveryNotificationFilter IDeviceDiscoveryObserver.NotificationFilter
    {
        get
        {
            return DeviceDiscoveryNotificationFilter.AlwaysNotifyAlwaysClearAndUpdateThenResume;
        }
    }

    /// <summary>
    /// Must be assigned before the window loads, because the load, grouping, OK and checkbox paths
    /// use it without a null check. Only the four device callbacks accept null, and they then
    /// return without doing anything.
    /// </summary>
    internal IChannelSelectorViewModel ChannelSelectorViewModel { get; set; }

    public ChannelSelectorView()
    {
        InitializeComponent();
        // Grouping, the view model's load step and the key bindings are deferred to Loaded, so the
        // view model can be assigned after construction.
        Loaded += OnLoaded;
    }

    /// <summary>
    /// Each device callback follows the same order: the view model updates its data first, then
    /// CreateGroup reapplies grouping to the module list.
    /// </summary>
    public void OnAddDevice(IDeviceManager deviceManager, IDeviceInformation discoveredDeviceInformation)
    {
        if (ChannelSelectorViewModel == null)
        {
            return;
        }
        ChannelSelectorViewModel.OnAddDevice(deviceManager, discoveredDeviceInformation);
        CreateGroup();
    }

    public void OnRemoveDevice(IDeviceManager deviceManager, IDeviceInformation removedDeviceInformation)
    {
        if (ChannelSelectorViewModel == null)
        {
            return;
        }
        ChannelSelectorViewModel.OnRemoveDevice(deviceManager, removedDeviceInformation);
        CreateGroup();
    }

    public void OnRenameDevice(IDeviceManager deviceManager, IDeviceInformation renamedDeviceInformation,
                               string oldName, string newName)
    {
        if (ChannelSelectorViewModel == null)
        {
            return;
        }
        ChannelSelectorViewModel.OnRenameDevice(deviceManager, renamedDeviceInformation, oldName, newName);
        CreateGroup();
    }

    public void OnUpdateDevice(IDeviceManager deviceManager, IDeviceInformation updatedDeviceInformation)
    {
        if (ChannelSelectorViewModel == null)
        {
            return;
        }
        ChannelSelectorViewModel.OnUpdateDevice(deviceManager, updatedDeviceInformation);
        CreateGroup();
    }

    /// <summary>
    /// The bool picks which command runs, for example true runs trueCommand. The chosen command is
    /// executed with a null parameter.
    /// </summary>
    private static void CallCommandForValue(bool value,
                                            RelayCommandEx trueCommand,
                                            RelayCommandEx falseCommand)
    {
        var relayCommandEx = value ? trueCommand : falseCommand;
        relayCommandEx.Execute(null);
    }

    /// <summary>
    /// Prefers the first entry in SelectedItems and falls back to SelectedItem. If nothing is
    /// selected, it returns without scrolling.
    /// </summary>
    private void ScrollSelectedItemIntoView(ListView listView)
    {
        object obj = null;
        if (listView.SelectedItems.Count > 0)
        {
            obj = listView.SelectedItems[0];
        }
        if (obj == null)
        {
            obj = listView.SelectedItem;
        }
        if (obj == null)
        {
            return;
        }
        listView.ScrollIntoView(obj);
    }

    private void OnClickOk(object sender, RoutedEventArgs e)
    {
        // A false result from SetResult leaves the dialog open and DialogResult unchanged.
        var flag = !ChannelSelectorViewModel.SetResult();
        if (flag)
        {
            return;
        }
        DialogResult = true;
    }

    private void CreateGroup()
    {
        var groupDescription = ChannelSelectorViewModel.GetGroupDescription();
        // A null or empty description leaves any grouping from an earlier call in place rather
        // than clearing it.
        if (string.IsNullOrEmpty(groupDescription))
        {
            return;
        }
        // CreateGroup runs on load and after every device event, and each call clears the existing
        // group descriptions before adding one PropertyGroupDescription, so the default view keeps
        // a single grouping.
        var collectionViewSource = CollectionViewSource.GetDefaultView(DeviceModuleListView.ItemsSource)!;
        var propertyGroupDescription = new PropertyGroupDescription(groupDescription);
        collectionViewSource.GroupDescriptions.Clear();
        collectionViewSource.GroupDescriptions.Add(propertyGroupDescription);
    }

    private void OnPhysicalChannelsCheckBoxClick(object sender, RoutedEventArgs e)
    {
        var checkBox = (CheckBox)sender;
        // An indeterminate (null) IsChecked counts as unchecked.
        var checkboxStatus = checkBox.IsChecked.HasValue && checkBox.IsChecked!.Value;
        var commands = ChannelSelectorViewModel.GetRelevantPhysicalChannelsCommands();
        // Expects at least two commands from the view model, the first for checked and the second
        // for unchecked. With fewer, ElementAt throws.
        CallCommandForValue(checkboxStatus, commands.ElementAt(0), commands.ElementAt(1));
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        CreateGroup();
        OnViewLoaded();
        SetKeyBindings();
    }

    private void OnViewLoaded()
    {
        ChannelSelectorViewModel.OnViewLoaded();
        // Scrolling runs after the view model's load step, so it scrolls to any selection made
        // during that step.
        ScrollSelectedItemIntoView(DeviceModuleListView);
        ScrollSelectedItemIntoView(ChannelsListView);
    }

    private void SetKeyBindings()
    {
        var relevantKeyBindings = ChannelSelectorViewModel.GetRelevantKeyBindings();
        // Each binding is added to the window's own InputBindings, so it applies wherever focus is
        // inside this window.
        relevantKeyBindings.ForEach(kb => { InputBindings.Add(kb); });
    }
}
