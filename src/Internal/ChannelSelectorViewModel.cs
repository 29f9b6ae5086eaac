/*
 * Backs a channel-selection dialog. It turns discovered devices and their sources into
 * device-module entries and per-module channel lists, offers a list of channel functions, and
 * SetResult turns the checked channels into channel specifications. The constructor sends each
 * live device through OnAddDevice, and the discovery callbacks later add, remove, rename or update
 * entries. Two dictionaries hold the shared state: channel lists keyed by each module's
 * KeyToChannels, and display lists keyed by function key. Reading Channels rebuilds the display
 * and filtered lists, and the check commands, AllChannelsAreChecked and
 * IsDisplayedChannelListEmpty read those lists, so their values follow the last Channels read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NationalInstruments.CommonModel;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Input;
using NationalInstruments.Controls;
using NationalInstruments.Core;
using System.Text.RegularExpressions;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class ChannelSelectorViewModel : BaseViewModel, IChannelSelectorViewModel, IDeviceDiscoveryObserver
    {
        /// <summary>
        /// The tooltip line for each checked channel is its SourceChannel value alone;
        /// UpdateSelectedChannelsNumber joins these lines per module.
        /// </summary>
        private const string SelectedChannelsNumberToolTipFormat = "{0}";

        // "Private" attributes:
        private readonly ObservableCollection<ChannelSelectorDeviceModuleViewModel> channelSelectorDeviceModuleViewModels = new ObservableCollection<ChannelSelectorDeviceModuleViewModel>();
        /// <summary>
        /// Maps a device module's KeyToChannels to the channels found under it.
        /// GetChannelSelectorDeviceModuleViewModelForDevice creates each entry, OnRenameDevice
        /// re-keys entries and OnRemoveDevice drops them.
        /// </summary>
        private readonly Dictionary<string, List<ChannelSelectorChannelViewModel>> channelSelectorChannelViewModels = new Dictionary<string, List<ChannelSelectorChannelViewModel>>();
        /// <summary>
        /// Function entries in the order AddAndGetSupportedFunctions appended them. Entries start
        /// disabled, and EnableSupportedFunctions turns on those that some channel supports;
        /// ChannelFunctions lists only the enabled ones.
        /// </summary>
        private readonly List<KeyedEnumValueInformation> orderedChannelFunctionsInformation = new List<KeyedEnumValueInformation>();
        /// <summary>
        /// One display list per function key. GetDisplayedOrderedChannelViewModels indexes it with
        /// SelectedChannelFunction, so a key must exist for whatever function is current, or the
        /// indexer throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, ObservableCollection<ChannelSelectorChannelViewModel>> displayedOrderedChannelViewModels = new Dictionary<string, ObservableCollection<ChannelSelectorChannelViewModel>>();
        /// <summary>
        /// Filled only by SetResult and exposed through CheckedChannels; it stays empty until
        /// SetResult runs.
        /// </summary>
        private readonly IList<IChannelSpecification> checkedChannels = new List<IChannelSpecification>();
        /// <summary>
        /// Names of compatible devices, fixed in the constructor; each new device module is marked
        /// compatible when its device name is in this set.
        /// </summary>
        private readonly IEnumerable<string> compatibleDevices;
        private int selectedFunctionIndex;
        private string propertyNameForChannelOrdering;
        private string channelType;
        private string channelsFilter;
        /// <summary>
        /// Last output of FilterChannels, written only by the Channels getter. It stays null until
        /// Channels is first read, so ChannelsSelectable and both check commands report nothing
        /// selectable before then.
        /// </summary>
        private ObservableCollection<ChannelSelectorChannelViewModel> displayedFilteredChannelViewModels;
        /// <summary>
        /// The first channel created while the parameter named channelEnabled was true in
        /// AddChannelToViewModel. Once set it is not replaced, and it drives the initial function,
        /// device and channel selection.
        /// </summary>
        private ChannelSelectorChannelViewModel firstReservedChannelViewModel;
        private bool doNotSynchronizeSelectedCheckValueOfSelectedChannels;
        /// <summary>
        /// True only while OnViewLoaded runs, so the selection changes it makes do not clear the
        /// channel selection through SelectedFunctionIndex or OnDeviceModuleSelectionHasChanged.
        /// </summary>
        private bool onViewLoadedIsActive;

        // Commands:
        private RelayCommandEx checkAllPhysicalChannelsCommand;
        private RelayCommandEx checkNonePhysicalChannelsCommand;

        /// <summary>
        /// Log base 10 of UInt64.MaxValue (about 1.8e19) is about 19.27, which truncates to 19. Any
        /// 19-digit number, at most 9,999,999,999,999,999,999, fits in a ulong, so
        /// TryParseNameAndNumber keeps at most 19 digits.
        /// </summary>
        private static readonly int MaxDigits = (int)Math.Log(UInt64.MaxValue, 10);

        /// <summary>
        /// The order of steps matters: compatibleDevices must be assigned before the OnAddDevice
        /// calls, because creating each device module reads it.
        /// </summary>
        internal ChannelSelectorViewModel(IInstrument instrument)
        {
            // Commands need to be initialized first:
            InitializeCommands();

            // Order channels in initial channel selector dialog by channel source first:
            SetChannelSorting("SourceChannel");

            // Gather source information:
            List<SourceIdentificationInformation> sourceIdInfos = new List<SourceIdentificationInformation>();
            // Collects the source identification of every hardware channel in the instrument's
            // memento, which the device manager uses to find compatible devices.
            foreach (IHardwareChannel hardwareChannel in instrument.Memento.HardwareChannels)
                sourceIdInfos.Add(hardwareChannel.SourceIdInfo);
            
            // Determine compatible devices:
            compatibleDevices = instrument.DeviceManager.GetAvailableCompatibleDevices(sourceIdInfos);

            // Replays each currently live device through the same path that discovery
            // notifications use, so the initial state matches the state built by later OnAddDevice
            // calls.
            instrument.DeviceManager.GetDeviceInformation(instrument.DeviceManager.LiveDeviceIdentificationInformations).ForEach(di =>
            {
                // Manual call to OnAddDevice call back function:
                this.OnAddDevice(instrument.DeviceManager, di);
            });

            // The type of channels to display:
            channelType = instrument.Memento.ChannelType;
        }

        // IChannelSelectorViewModel implementation:
        #region IChannelSelectorViewModel implementation

        public string Title
        {
            // Inserts the instrument's channel type into the localized title format.
            get { return string.Format(NationalInstruments.InstrumentFramework.Resources.Strings.ChannelSelectorDialogTitle, this.channelType); }
        }

        public bool ChannelFunctionIsAvailable
        {
            // ChannelFunctions builds a new list on each read, so this check rebuilds it.
            get { return this.ChannelFunctions != null && this.ChannelFunctions.Any(); }
        }

        public int SelectedFunctionIndex
        {
            get { return this.selectedFunctionIndex; }
            set
            {
                // Setting the same index again does nothing: no notifications, no filter reset and
                // no unchecking.
                if (value == selectedFunctionIndex)
                    return;

                selectedFunctionIndex = value;

                // Clears the highlighted channel row when the user changes the function, but not
                // during OnViewLoaded, which is setting up the initial highlight.
                if (!this.onViewLoadedIsActive)
                    this.ClearCurrentChannelSelection();

                // Raises the notifications before ResetChannelsFilter and
                // UpdateChannelsCheckStatus run, so the Channels list is rebuilt for the new
                // function first.
                this.NotifyPropertyChanged("SelectedFunctionIndex");
                this.NotifyPropertyChanged("Channels");
                this.NotifyPropertyChanged("HasDisplayedCheckableChannels");
                this.NotifyPropertyChanged("IsDisplayedChannelListEmpty");
                this.NotifyPropertyChanged("AreThereDisplayedChannels");
                this.NotifyPropertyChanged("AllChannelsAreChecked");

                // Reset filter when the channel function is changed:
                this.ResetChannelsFilter();

                // Update check state of channels:
                this.UpdateChannelsCheckStatus();
            }
        }
        /// <summary>
        /// The index into this list is SelectedFunctionIndex, and separators count as entries. For
        /// enabled groups [1, 1, 2] the list is A, B, separator, C, and C sits at index 3.
        /// </summary>
        public IEnumerable<ChoiceCommandParameterChoice> ChannelFunctions
        {
            get
            {
                List<ChoiceCommandParameterChoice> channelFunctions = new List<ChoiceCommandParameterChoice>();

                // The starting group is taken from the first entry whether or not it is enabled,
                // so a separator can appear before the first item when that entry is disabled and
                // sits in another group.
                int sortOrder = this.orderedChannelFunctionsInformation.Any() ? this.orderedChannelFunctionsInformation.First().Group : 0;
                var enabledOrderedChannelFunctionsInformation = this.orderedChannelFunctionsInformation.Where(pair => pair.Enabled);
                foreach (KeyedEnumValueInformation orderedChannelFunctionInformation in enabledOrderedChannelFunctionsInformation)
                {
                    // Adds a separator each time the group changes between consecutive enabled
                    // entries, which presumes entries of one group sit next to each other in
                    // orderedChannelFunctionsInformation.
                    if (sortOrder != orderedChannelFunctionInformation.Group)
                    {
                        sortOrder = orderedChannelFunctionInformation.Group;
                        channelFunctions.Add(ChoiceCommandParameterChoice.Separator);
                    }

                    channelFunctions.Add(new ChoiceCommandParameterChoice(
                        orderedChannelFunctionInformation.Key, // Key or value, i.e. "Temperature" or "temperature"
                        orderedChannelFunctionInformation.Icon, // Icon for key connected to value
                        orderedChannelFunctionInformation.ValueAsString, // Value or description connected to key, i.e. "Temperature support"
                        orderedChannelFunctionInformation.Enabled));
                }
                // The Value of each choice is the function key; SelectedChannelFunction and
                // InitializeSelectionOfChannelFunction read it back as a string.
                return channelFunctions;
            }
        }

        public string ChannelsFilter
        {
            get { return this.channelsFilter; }
            // Sets the filter and raises notifications without checking for an unchanged value;
            // the new filter takes effect when the view reads Channels again.
            set
            {
                this.channelsFilter = value;
                this.NotifyPropertyChanged("ChannelsFilter");
                this.NotifyPropertyChanged("Channels");
                this.NotifyPropertyChanged("HasDisplayedCheckableChannels");
            }
        }

        public ObservableCollection<ChannelSelectorDeviceModuleViewModel> Devices
        {
            get { return this.channelSelectorDeviceModuleViewModels; }
        }

        /// <summary>
        /// True when at least one device-module entry exists, including entries created for devices
        /// that have no sources.
        /// </summary>
        public bool HasDevicesModules
        {
            get { return this.channelSelectorDeviceModuleViewModels.Any(); }
        }

        public bool HasChannels
        {
            // Counts module keys, not channels: a device with no sources still adds a key with an
            // empty list, which makes this true.
            get { return this.channelSelectorChannelViewModels.Any(); }
        }

        /// <summary>
        /// Reads the display list built during the last Channels read, not the filtered list.
        /// </summary>
        public bool IsDisplayedChannelListEmpty
        {
            get
            {
                var orderedChannelViewModels = GetDisplayedOrderedChannelViewModels();
                // While a filter is active this is always false, even if nothing matches;
                // DisplayFilterInformation covers that case.
                return string.IsNullOrEmpty(this.ChannelsFilter) && !orderedChannelViewModels.Any(); // The right-side list is empty without no channel filter
            }
        }

        public bool AreThereDisplayedChannels
        {
            get { return !this.IsDisplayedChannelListEmpty; }
        }

        public bool HasDisplayedCheckableChannels
        {
            // Passes null because the command parameter is not used; the result depends only on
            // the last filtered list.
            get { return this.ChannelsSelectable(null); }
        }

        public bool HasCheckedChannels
        {
            get
            {
               // Looks at every channel of every module, not just the displayed ones, and counts
               // only channels that are both enabled and checked.
               return (from selectorDeviceModuleValue in this.channelSelectorChannelViewModels
                       from channel in selectorDeviceModuleValue.Value
                       where channel.IsEnabled && channel.IsChecked
                       select channel).Any();
            }
        }

        public string DevicesModulesInformation
        {
            get { return NationalInstruments.InstrumentFramework.Resources.Strings.ChannelSelectorDevicesModulesInformation; }
        }

        public string ChannelsInformation
        {
            get { return NationalInstruments.InstrumentFramework.Resources.Strings.ChannelSelectorChannelsInformation; }
        }

        public string ChannelsFilterInformation
        {
            get { return NationalInstruments.InstrumentFramework.Resources.Strings.ChannelSelectorChannelsFilterInformation; }
        }

        /// <summary>
        /// True only when a filter is set and the last filtered list exists but is empty, which is
        /// when the view should show the no-match hint.
        /// </summary>
        public bool DisplayFilterInformation
        {
            get
            {
                return !string.IsNullOrEmpty(this.ChannelsFilter) &&
                        this.displayedFilteredChannelViewModels != null &&
                        !this.displayedFilteredChannelViewModels.Any();
            }
        }

        /// <summary>
        /// Uses the tri-state result of GetCheckStatusOfItems on the current display list, so both
        /// a mixed state and a list with no enabled channel give false.
        /// </summary>
        public bool AllChannelsAreChecked
        {
            get
            {
                var orderedChannelViewModels = GetDisplayedOrderedChannelViewModels();
                var result = GetCheckStatusOfItems(orderedChannelViewModels);
                return result.HasValue && result.Value;
            }
        }

        /// <summary>
        /// The getter has side effects. It rebuilds the display list for the selected function in
        /// place and stores the filtered result, which other properties and both commands later
        /// read.
        /// </summary>
        public ObservableCollection<ChannelSelectorChannelViewModel> Channels
        {
            get
            {
                List<ChannelSelectorChannelViewModel> selectedDeviceModulesChannels = new List<ChannelSelectorChannelViewModel>();                
                // Collects channels from every selected module. When a function is chosen, it
                // keeps only channels whose SupportedFunctions contain that function's key.
                foreach (var selectedDeviceModule in this.GetSelectedDeviceModuleViewModels())
                {
                    var channelsForKey = GetChannelsForKey(selectedDeviceModule.KeyToChannels);
                    if (!string.IsNullOrEmpty(this.SelectedChannelFunction))
                    {
                        selectedDeviceModulesChannels.AddRange(channelsForKey.Where(channel => channel.SupportedFunctions.Contains(this.SelectedChannelFunction)));
                    }
                    else
                    {
                        selectedDeviceModulesChannels.AddRange(channelsForKey);
                    }
                }
                // Regroups the collected channels by module order and sorts each group by the
                // property set in SetChannelSorting, which the constructor sets to SourceChannel.
                IEnumerable<ChannelSelectorChannelViewModel> channelViewModels = OrderChannelViewModelsIfNecessary(selectedDeviceModulesChannels,
                                                                                                                   this.propertyNameForChannelOrdering);
                // The same collection instance is cleared and refilled, so views bound to this
                // function's list see the change without getting a new object.
                var orderedChannelViewModels = GetDisplayedOrderedChannelViewModels();
                orderedChannelViewModels.Clear();
                // Add the ordered channels to orderedChannelViewModels:
                orderedChannelViewModels.AddRange(channelViewModels);

                // Filter channels:
                this.displayedFilteredChannelViewModels = FilterChannels(orderedChannelViewModels);

                // Raised after displayedFilteredChannelViewModels is assigned, so these two
                // properties are read against the new lists.
                this.NotifyPropertyChanged("DisplayFilterInformation");
                this.NotifyPropertyChanged("IsDisplayedChannelListEmpty");

                return this.displayedFilteredChannelViewModels;
            }
        }

        public RelayCommandEx CheckAllPhysicalChannelsCommand
        {
            get { return this.checkAllPhysicalChannelsCommand; }
        }

        #endregion

        /// <summary>
        /// Holds the result of the last SetResult call; before that call it is empty.
        /// </summary>
        internal IEnumerable<IChannelSpecification> CheckedChannels
        {
            get { return this.checkedChannels; }
        }

        // Private properties:
        private string SelectedChannelFunction
        {
            get
            {
                // An index that is out of range, including an empty function list, gives an empty
                // key, and so does a choice whose Value is not a string.
                if (this.SelectedFunctionIndex < 0 || this.SelectedFunctionIndex >= this.ChannelFunctions.Count())
                    return string.Empty;

                return this.ChannelFunctions.ElementAt(this.SelectedFunctionIndex).Value as string ?? string.Empty;
            }
        }

        private string GroupDescription { get; set; }

        public string GetGroupDescription()
        {
            return this.GroupDescription;
        }

        /// <summary>
        /// Returns true when every enabled item is checked and false when every enabled item is
        /// unchecked. It returns null for a mix, and also when no enabled item exists. Disabled
        /// items and items that are not channel view models are ignored; for example, enabled
        /// [checked, unchecked] gives null.
        /// </summary>
        public bool? GetCheckStatusOfItems(IEnumerable<object> items)
        {
            // These locals only record whether any checked or any unchecked enabled channel was
            // seen; they are unrelated to the checkedChannels field.
            bool? checkedChannels = null;
            bool? uncheckedChannels = null;

            items.OfType<ChannelSelectorChannelViewModel>().ForEach(cvm =>
            {
                if (!cvm.IsEnabled)
                    return;

                if (cvm.IsChecked)
                    checkedChannels = true;

                if (!cvm.IsChecked)
                    uncheckedChannels = true;
            });

            if (checkedChannels.HasValue && uncheckedChannels.HasValue)
                return null;

            if (checkedChannels.HasValue)
                return true;

            if (uncheckedChannels.HasValue)
                return false;

            return null;
        }

        // Public methods:
        public void OnViewLoaded()
        {
            // The flag must cover both calls, so that any IsSelected change notification they
            // raise reaches handlers that skip ClearCurrentChannelSelection.
            this.onViewLoadedIsActive = true;

            this.SelectDeviceThatIsInUse();
            // Runs after the device is selected, because it searches the display list that is
            // filled when the view reads Channels for the newly selected module.
            this.SelectFirstSelectableChannel();

            this.onViewLoadedIsActive = false;
        }

        /// <summary>
        /// Rebuilds CheckedChannels from scratch and always returns true. Every checked channel is
        /// included whether it is enabled or not, and each is tagged with the currently selected
        /// function key.
        /// </summary>
        public bool SetResult()
        {
            checkedChannels.Clear();

            foreach (var selectorDeviceModuleValue in this.channelSelectorChannelViewModels)
            {
                // Checked channels of one module, in the order they were added to it.
                var checkedChannelViewModels = selectorDeviceModuleValue.Value.Where(channel => channel.IsChecked);

                // The join keeps the order of the display list. For example, with display order
                // [ai2, ai0] and checked [ai0, ai2, ai5], where ai5 is not displayed, this yields
                // ai2, ai0.
                var orderedCheckedChannelViewModels = from docvm in GetDisplayedOrderedChannelViewModels()
                                                      join ccvm in checkedChannelViewModels on docvm.Source equals ccvm.Source
                                                      select docvm;

                // Concat with any other previously checked channels that are no longer displayed
                var finalSortedChannels = from cvm in orderedCheckedChannelViewModels.Union(checkedChannelViewModels)
                                          select new ChannelSpecification(cvm.Source, this.SelectedChannelFunction, 0xFFFFF002, DevicePresence.Live);

                finalSortedChannels.ForEach(cs =>
                    {
                        checkedChannels.Add(cs);
                    });
            }

            return true;
        }

        /// <summary>
        /// Returns the two check commands in fixed order: check all, then check none.
        /// </summary>
        public IEnumerable<RelayCommandEx> GetRelevantPhysicalChannelsCommands()
        {
            return new RelayCommandEx[]
            {
                checkAllPhysicalChannelsCommand,
                checkNonePhysicalChannelsCommand,
            };
        }

        public IEnumerable<KeyBinding> GetRelevantKeyBindings()
        {
            // Ctrl+C runs check-all and Ctrl+N runs check-none; both act on the currently filtered
            // list.
            return new KeyBinding[]
            {
                new KeyBinding(checkAllPhysicalChannelsCommand, System.Windows.Input.Key.C, System.Windows.Input.ModifierKeys.Control),
                new KeyBinding(checkNonePhysicalChannelsCommand, System.Windows.Input.Key.N, System.Windows.Input.ModifierKeys.Control),
            };
        }

        // IDeviceDiscoveryObserver implementation:
        #region IDeviceDiscoveryObserver implementation

        IDeviceDiscoveryNotificationFilter IDeviceDiscoveryObserver.NotificationFilter
        {
            get
            {
                return DeviceDiscoveryNotificationFilter.AlwaysNotifyAlwaysClearAndUpdateThenResume;
            }
        }

        /// <summary>
        /// Called when a new device is discovered.
        /// </summary>
        /// <param name="deviceManager"></param>
        /// <param name="discoveredDeviceInformation"></param>
        public void OnAddDevice(IDeviceManager deviceManager, IDeviceInformation discoveredDeviceInformation)
        {
            // A device whose source list is null is ignored completely: no entry, no sorting and
            // no notifications.
            if (discoveredDeviceInformation.SourceInformation == null)
                return;

            // Stays false for every source, so AddChannelToViewModel always receives false as its
            // last argument from here.
            bool channelEnabled = false;

            if (discoveredDeviceInformation.SourceInformation.Any())
            {
                foreach (ISourceInformation sourceInformation in discoveredDeviceInformation.SourceInformation)
                {
                    // Null entries in the source list are skipped, and the remaining sources are
                    // still processed.
                    if (sourceInformation == null)
                        continue;

                    // A source with a non-empty ReferringAlias counts as reserved; the alias
                    // becomes the channel's name and ReferringFunction its function.
                    bool channelIsReserved = !string.IsNullOrEmpty(sourceInformation.ReferringAlias);
                    
                    // Add supported functions:
                    var supportedFunctions = this.AddAndGetSupportedFunctions(sourceInformation.SourceCapabilities, sourceInformation.SupportedFunctionInformationPairs);

                    // Arguments bind by position. The reserved flag fills the parameter named
                    // channelEnabled, and the local channelEnabled fills the parameter named
                    // channelIsReserved.
                    this.AddChannelToViewModel(discoveredDeviceInformation.DeviceCapabilities.ProductName,
                                                sourceInformation.Source,
                                                sourceInformation.ReferringAlias,
                                                sourceInformation.ReferringFunction,
                                                supportedFunctions,
                                                sourceInformation.SupportedFunctionInformationPairs,
                                                channelIsReserved,
                                                channelEnabled);
                }
            }
            else
            {
                // A device with an empty source list still gets a device-level entry with no
                // module name and an empty channel list, so it shows up on the left side.
                string emptyChannelSource = string.Empty;
                this.GetChannelSelectorDeviceModuleViewModelForDevice(discoveredDeviceInformation.Name,
                                                                      discoveredDeviceInformation.ProductName,
                                                                      emptyChannelSource);
            }

            // The order of these steps matters. Functions are enabled before
            // InitializeSelectionOfChannelFunction looks for the reserved function among the
            // enabled choices, and the group description is set after sorting so that blank module
            // names get the all-channels label.
            this.SortDeviceModuleViewModels();
            this.EnableSupportedFunctions();
            this.InitializeSelectionOfChannelFunction();
            this.SetGroupDescription();
            this.NotifyImportantPropertiesChanged();
        }

        /// <summary>
        /// Called when a device is removed.
        /// </summary>
        /// <param name="deviceManager"></param>
        /// <param name="removedDeviceInformation"></param>
        public void OnRemoveDevice(IDeviceManager deviceManager, IDeviceInformation removedDeviceInformation)
        {
            // Removes every entry whose device name matches, modules included, together with their
            // channel lists. ToList is needed because the loop removes from the collection it
            // queries.
            foreach (var deviceModuleViewModel in this.channelSelectorDeviceModuleViewModels.Where(dmvm => dmvm.DeviceName.CompareTo(removedDeviceInformation.Name) == 0).ToList())
            {
                this.channelSelectorDeviceModuleViewModels.Remove(deviceModuleViewModel);
                this.channelSelectorChannelViewModels.Remove(deviceModuleViewModel.KeyToChannels);
            }
            this.NotifyImportantPropertiesChanged();
        }

        /// <summary>
        /// Called when a device is renamed.
        /// </summary>
        public void OnRenameDevice(IDeviceManager deviceManager, IDeviceInformation renamedDeviceInformation, string oldName, string newName)
        {
            // Matches entries by renamedDeviceInformation.Name, and re-keys each one: the old key
            // must be removed before Rename, because KeyToChannels is read again afterwards as the
            // new key.
            foreach (var deviceModuleViewModel in this.channelSelectorDeviceModuleViewModels.Where(dmvm => dmvm.DeviceName.CompareTo(renamedDeviceInformation.Name) == 0).ToList())
            {
                // The indexer throws KeyNotFoundException if the entry's key has no channel list.
                var channels = this.channelSelectorChannelViewModels[deviceModuleViewModel.KeyToChannels];
                this.channelSelectorChannelViewModels.Remove(deviceModuleViewModel.KeyToChannels); 
                deviceModuleViewModel.Rename(newName);
                string newKey = deviceModuleViewModel.KeyToChannels;
                // Reassign keys in all associated channels
                channels.ForEach(channel => channel.KeyToChannel = newKey);
                this.channelSelectorChannelViewModels.Add(newKey, channels);
            }

            this.NotifyImportantPropertiesChanged();
        }

        /// <summary>
        /// Called when a device is updated.
        /// </summary>
        /// <param name="deviceManager"></param>
        /// <param name="updatedDeviceInformation"></param>
        public void OnUpdateDevice(IDeviceManager deviceManager, IDeviceInformation updatedDeviceInformation)
        {
            // An update is handled as a removal followed by a fresh add, so the device's module
            // and channel entries are rebuilt from the new information.
            this.OnRemoveDevice(deviceManager, updatedDeviceInformation);
            this.OnAddDevice(deviceManager, updatedDeviceInformation);
        }
        #endregion
        #region Class Methods

        /// <summary>
        /// Compares two device module view models by their device names.
        /// </summary>
        private static int CompareDeviceModuleViewModel(ChannelSelectorDeviceModuleViewModel deviceModuleViewModelLeft, ChannelSelectorDeviceModuleViewModel deviceModuleViewModelRight)
        {
            // Uses natural ordering, so Dev2 sorts before Dev10.
            return CompareNames(deviceModuleViewModelLeft.DeviceName, deviceModuleViewModelRight.DeviceName);
        }

        /// <summary>
        /// Adds the key with a count of 0 on first sight and then increments, so the first call
        /// leaves 1.
        /// </summary>
        private static void CountKey(Dictionary<String, Int32> typeCounters, String key)
        {
            if (!typeCounters.ContainsKey(key))
                typeCounters.Add(key, 0);
            Int32 counter = typeCounters[key];
            counter++;
            typeCounters[key] = counter;
        }

        /// <summary>
        /// Builds the command's unique id by prefixing the title with a fixed namespace string.
        /// </summary>
        private static string GetUniqueIdentifier(string title)
        {
            return "NI.InstrumentFramework.TaskDocumentCommands:" + title;
        }

        private List<ChannelSelectorChannelViewModel> GetChannelsForKey(string key)
        {
            // A missing key gives a new empty list that is not stored, so anything added to it is
            // lost; AddChannelToViewModel avoids this by creating the key first.
            if (!this.channelSelectorChannelViewModels.ContainsKey(key))
                return new List<ChannelSelectorChannelViewModel>();

            return this.channelSelectorChannelViewModels[key];
        }

        /// <summary>
        /// Any channel's check change refreshes the per-module counters and tooltips as well as the
        /// aggregate check properties; the changed channel itself is not used.
        /// </summary>
        private void ChannelIsCheckedHasChanged(ChannelSelectorChannelViewModel channelSelectorChannelViewModel)
        {
            this.NotifyPropertyChanged("AllChannelsAreChecked");
            this.UpdateSelectedChannelsNumber();
            this.NotifyPropertyChanged("HasCheckedChannels");
        }

        /// <summary>
        /// This method is used to create the group boxes in the left channel tree view.
        /// If the left channel tree view is empty no group box will be added because devices without modules will stay on the "root" level instead of 
        /// being under the "device name" group box.
        /// </summary>
        private void SetGroupDescription()
        {
            // Reset first, so the tree stays ungrouped unless at least one entry has a module.
            this.GroupDescription = null;
            
            if (this.channelSelectorDeviceModuleViewModels.Any(dmvm => dmvm.HasModule))
            {
                this.GroupDescription = "DeviceName";

                // Update device module name for device without modules (to be more user friendly):
                this.channelSelectorDeviceModuleViewModels.ForEach(dmvm =>
                {
                    // With grouping active, a device-level entry with no module name gets the
                    // all-channels text as its module name, so it shows up as a named child under
                    // its device.
                    if (string.IsNullOrEmpty(dmvm.ModuleName))
                        dmvm.ModuleName = NationalInstruments.InstrumentFramework.Resources.Strings.ChannelSelectorAllChannelsText;
                });
            }
        }

        /// <summary>
        /// Returns the existing entry or creates one. With an empty module name it matches the
        /// first entry for the device, whatever module that entry has; otherwise device and module
        /// must both match.
        /// </summary>
        private ChannelSelectorDeviceModuleViewModel GetChannelSelectorDeviceModuleViewModelForDevice(string deviceName, string productType, string moduleName)
        {
            ChannelSelectorDeviceModuleViewModel deviceModuleViewModel;
            if (string.IsNullOrEmpty(moduleName))
                deviceModuleViewModel = this.channelSelectorDeviceModuleViewModels.FirstOrDefault(dmvm => dmvm.DeviceName.CompareTo(deviceName) == 0);
            else
                deviceModuleViewModel = this.channelSelectorDeviceModuleViewModels.FirstOrDefault(dmvm => dmvm.DeviceName.CompareTo(deviceName) == 0 && dmvm.ModuleName.CompareTo(moduleName) == 0);

            if (deviceModuleViewModel == null)
            {
                // Compatibility is decided once, at creation, by exact device-name membership in
                // compatibleDevices.
                bool deviceIsCompatible = this.compatibleDevices.Contains(deviceName);
                deviceModuleViewModel = new ChannelSelectorDeviceModuleViewModel(deviceName, productType, moduleName, deviceIsCompatible);
                deviceModuleViewModel.PropertyChanged += OnDeviceModuleViewModelPropertyChanged;

                List<ChannelSelectorChannelViewModel> channelViewModels = new List<ChannelSelectorChannelViewModel>();
                this.channelSelectorDeviceModuleViewModels.Add(deviceModuleViewModel);
                // Registers an empty channel list under the new key. Dictionary.Add throws
                // ArgumentException if another entry already produced the same key.
                this.channelSelectorChannelViewModels.Add(deviceModuleViewModel.KeyToChannels, channelViewModels);
            }
            return deviceModuleViewModel;
        }

        /// <summary>
        /// Splits a source into its device name, module name and channel name.
        /// </summary>
        /// <param name="source">DeviceName + '/' + ChannelName or DeviceName + '/' + ModuleName + '/' + ChannelName.</param>
        /// <param name="deviceName">DeviceName.</param>
        /// <param name="moduleName">ModuleName, if available.</param>
        /// <param name="sourceDevice">DeviceName + '/' + ModuleName or DeviceName.</param>
        /// <param name="sourceName">ChannelName.</param>
        private static void GetSourceParts(string source, out string deviceName, out string moduleName, out string sourceDevice, out string sourceName)
        {
            // Init:
            deviceName = string.Empty;
            // All outputs start empty, so a source that cannot be split leaves every part as an
            // empty string.
            moduleName = string.Empty;
            sourceDevice = string.Empty;
            sourceName = string.Empty;

            // For example, "Dev1/ai0" gives device Dev1, no module, sourceDevice Dev1 and channel
            // ai0. "Dev1/Mod2/ai3" gives device Dev1, module Mod2, sourceDevice Dev1/Mod2 and
            // channel ai3.
            string[] parts = source.Split(new[] { '/' });
            int partsCount = parts.Count();

            // A source with fewer than two or more than three parts, such as "Dev1" or "a/b/c/d",
            // leaves every output empty.
            if ((2 > partsCount) || (3 < partsCount))
            {
                return;
            }

            // Get device name:
            deviceName = parts[0];
            if (3 == partsCount)
            {
                // Get module name:
                moduleName = parts[1];

                // Device name + module name:
                sourceDevice = deviceName + "/" + moduleName;

                // Get channel name
                sourceName = parts[2];
            }
            else // (2 == partsCount)
            {
                // Device name:
                sourceDevice = deviceName;

                // Get channel name
                sourceName = parts[1];
            }
        }

        /// <summary>
        /// Selects the function of the first reserved channel, if that function is among the
        /// entries in orderedChannelFunctionsInformation. Setting SelectedFunctionIndex runs its
        /// full setter, including the filter reset and the unchecking of unsupported channels.
        /// </summary>
        private void InitializeSelectionOfChannelFunction()
        {
            if (firstReservedChannelViewModel == null)
                return;

            string selectedFunction = firstReservedChannelViewModel.Function;
            var orderedChannelFunctionInformation = !string.IsNullOrEmpty(selectedFunction) ? this.orderedChannelFunctionsInformation.FirstOrDefault(cfi => cfi.Key == selectedFunction) : null;
            if (orderedChannelFunctionInformation != null)
            {
                List<ChoiceCommandParameterChoice> choiceCommandParameterChoices = this.ChannelFunctions.ToList();
                // The loop walks the list that ChannelFunctions builds, separators included, so
                // the index found lines up with SelectedFunctionIndex; choices whose Value is not
                // a string are skipped.
                for (int i = 0; i < choiceCommandParameterChoices.Count(); ++i)
                {
                    string key = choiceCommandParameterChoices[i].Value as string;
                    if (key == null)
                        continue;

                    if (key == selectedFunction)
                    {
                        this.SelectedFunctionIndex = i;
                        break;
                    }
                }
            }
        }

        private static string SeparateDeviceName(string deviceName)
        {
            // Returns its argument unchanged; the channel overload below calls it and compares
            // with its result.
            return deviceName;
        }

        private static string SeparateDeviceName(ChannelSelectorChannelViewModel cannelViewModel)
        {
            if (cannelViewModel == null)
                return null;

            // Takes the part of SourceDevice before the first slash, so "Dev1/Mod2" and "Dev1"
            // both give "Dev1".
            return SeparateDeviceName(cannelViewModel.SourceDevice.Split(new[] { '/' })[0]);
        }

        private static bool TryParseNameAndNumber(string name, out string prefix, out ulong suffix)
        {
            prefix = string.Empty;
            suffix = 0;

            // The lazy prefix and greedy digits split a name at its trailing run of digits:
            // "ai010" gives prefix "ai" and digits "010", and "Dev" does not match.
            Match match = Regex.Match( name, @"^(.*?)(\d+)$" );
            if (!match.Success)
                return false;
            
            prefix = match.Groups[1].Value.ToString();
            string digits = match.Groups[2].Value;
            // Keeps only the first 19 digits of a longer run, so ulong.Parse cannot overflow; "ai"
            // followed by 25 digits compares by its first 19 digits.
            digits = digits.Substring(0, Math.Min(MaxDigits, digits.Length)); // Avoid overflow in ulong.Parse
            suffix = ulong.Parse(digits);
            return true;
        }

        /// <summary>
        /// Specialized string compare for numbers that first compares the prefix, then the numbers. 
        /// This way Dev1, Dev2, Dev10 is sorted 1, 2, 10, not 1, 10, 2.
        /// </summary>
        /// <param name="name1"></param>
        /// <param name="name2"></param>
        /// <returns></returns>
        private static int CompareNames(string name1, string name2)
        {
            // Channel names may be numbers. E.g. ai0, ai1, ai10.  To prevent "Naturalization of Strings",
            // we want ai10 to show up after ai9, not after ai1.
            string prefix1;
            string prefix2;
            ulong suffix1;
            ulong suffix2;

            // If either name lacks trailing digits, the method falls back to a culture-sensitive
            // comparison of the whole strings.
            if (!TryParseNameAndNumber(name1, out prefix1, out suffix1) || !TryParseNameAndNumber(name2, out prefix2, out suffix2))
                return name1.CompareTo(name2);

            // The prefix comparison comes first, then the number. "ai9" versus "ai10" compares 9
            // with 10 and gives a negative result, and "ai01" versus "ai1" gives 0.
            int nameCompare = prefix1.CompareTo(prefix2);
            if (nameCompare == 0)
                nameCompare = suffix1.CompareTo(suffix2);

            return nameCompare;
        }

        private static int CompareChannelNames(ChannelSelectorChannelViewModel channelViewModel1, ChannelSelectorChannelViewModel channelViewModel2)
        {
            return CompareNames(channelViewModel1.Name, channelViewModel2.Name);
        }

        private static int CompareChannelSourceChannels(ChannelSelectorChannelViewModel channelViewModel1, ChannelSelectorChannelViewModel channelViewModel2)
        {
            return CompareNames(channelViewModel1.SourceChannel, channelViewModel2.SourceChannel);
        }

        /// <summary>
        /// Marks the module entry of the reserved channel's device as selected, which makes the
        /// selected-module filter in Channels show that device's channels.
        /// </summary>
        private void SelectDeviceThatIsInUse()
        {
            string nameOfTheDeviceThatIsInUse = SeparateDeviceName(this.firstReservedChannelViewModel);

            if (string.IsNullOrEmpty(nameOfTheDeviceThatIsInUse))
                return;

            // First throws InvalidOperationException when nothing matches; the matching entry was
            // created when the reserved channel was added, unless that device has since been
            // removed.
            var deviceModuleViewModel = channelSelectorDeviceModuleViewModels.First(dmvm => SeparateDeviceName(dmvm.DeviceName).CompareTo(nameOfTheDeviceThatIsInUse) == 0);
            deviceModuleViewModel.IsSelected = true;
        }

        private void SelectFirstSelectableChannel()
        {
            // This list holds whatever the last Channels read produced for the current function.
            var orderedChannelViewModels = GetDisplayedOrderedChannelViewModels();
            string nameOfTheDeviceThatIsInUse = SeparateDeviceName(this.firstReservedChannelViewModel);

            if (string.IsNullOrEmpty(nameOfTheDeviceThatIsInUse))
                return;

            // Picks the first enabled displayed channel of the reserved device, in display order;
            // it may differ from the reserved channel itself.
            var channelViewModel = orderedChannelViewModels.FirstOrDefault(cvm => cvm.IsEnabled && SeparateDeviceName(cvm).CompareTo(nameOfTheDeviceThatIsInUse) == 0);

            if (channelViewModel == null)
                return;

            // Show the channel that is in use:
            channelViewModel.IsSelected = true;
        }

        private void AddChannelToViewModel(string productName,
                                           string channelSource,
                                           string channelName,
                                           string function,
                                           IEnumerable<string> supportedFunctions,
                                           IReadOnlyDictionary<string, IEnumValueInformation> supportedFunctionInformationPairs,
                                           bool channelEnabled,
                                           bool channelIsReserved)
        {
            string deviceName;
            string moduleName;
            string sourceDevice;
            string sourceName;

            GetSourceParts(channelSource, out deviceName, out moduleName, out sourceDevice, out sourceName);

            ChannelSelectorDeviceModuleViewModel deviceModuleViewModel = GetChannelSelectorDeviceModuleViewModelForDevice(deviceName, productName, moduleName);

            // The channel view model receives the negation of the parameter named channelEnabled,
            // and its key matches the module entry it belongs to.
            ChannelSelectorChannelViewModel channelSelectorChannelViewModel = new ChannelSelectorChannelViewModel(channelSource, channelName, function, supportedFunctions, supportedFunctionInformationPairs, sourceDevice, sourceName, !channelEnabled, channelIsReserved, deviceModuleViewModel.KeyToChannels);

            // Each channel reports check and highlight changes through this handler, which is how
            // counters and aggregate properties stay current.
            channelSelectorChannelViewModel.PropertyChanged += OnChannelViewModelPropertyChanged;

            // The first reserved channel is needed to determine what to select first:
            if (channelEnabled && firstReservedChannelViewModel == null)
                firstReservedChannelViewModel = channelSelectorChannelViewModel;

            // The module key was just ensured, so GetChannelsForKey returns the stored list and
            // the channel is kept.
            this.GetChannelsForKey(deviceModuleViewModel.KeyToChannels).Add(channelSelectorChannelViewModel);
        }

        private void OnChannelViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ChannelSelectorChannelViewModel channelSelectorChannelViewModel = sender as ChannelSelectorChannelViewModel;
            if (channelSelectorChannelViewModel == null)
                return;

            string propertyName = e.PropertyName;
            // Only IsChecked and IsSelected matter; other property changes are ignored.
            switch (propertyName)
            {
                case "IsChecked":
                    this.ChannelIsCheckedHasChanged(channelSelectorChannelViewModel);
                    break;

                case "IsSelected":
                    this.OnChannelSelectionHasChanged();
                    break;

                default:
                    break;
            }
        }

        private void OnDeviceModuleViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is ChannelSelectorDeviceModuleViewModel)) return;

            string propertyName = e.PropertyName;

            // Only a selection change on a module entry matters, because it changes which channels
            // Channels returns.
            if (propertyName == "IsSelected")
                this.OnDeviceModuleSelectionHasChanged();
        }

        private IEnumerable<ChannelSelectorDeviceModuleViewModel> GetSelectedDeviceModuleViewModels()
        {
            return this.channelSelectorDeviceModuleViewModels.Where(dmvm => dmvm.IsSelected);
        }

        private IEnumerable<ChannelSelectorChannelViewModel> GetSelectedChannelViewModels()
        {
            // Gathers the highlighted channels of every module, following the enumeration order of
            // the dictionary and of each list.
            List<ChannelSelectorChannelViewModel> channelViewModels = new List<ChannelSelectorChannelViewModel>();
            foreach (var kvp in this.channelSelectorChannelViewModels.Values)
            {
                var selectedChannelViewModels = kvp.Where(cvm => cvm.IsSelected);
                channelViewModels.AddRange(selectedChannelViewModels);
            }
            return channelViewModels;
        }

        private void OnDeviceModuleSelectionHasChanged()
        {
            // A user-driven module change clears the highlighted channel; changes made during
            // OnViewLoaded keep it.
            if (!this.onViewLoadedIsActive)
                ClearCurrentChannelSelection();

            this.NotifyPropertyChanged("Channels");
            this.NotifyPropertyChanged("HasDisplayedCheckableChannels");
            this.NotifyPropertyChanged("HasCheckedChannels");
            this.NotifyPropertyChanged("IsDisplayedChannelListEmpty");
            this.NotifyPropertyChanged("AreThereDisplayedChannels");
            this.NotifyPropertyChanged("AllChannelsAreChecked");

            // Reset filter when the device module selection is changed:
            this.ResetChannelsFilter();
        }

        private void OnChannelSelectionHasChanged()
        {
            this.NotifyPropertyChanged("IsDisplayedChannelListEmpty");
            this.NotifyPropertyChanged("AreThereDisplayedChannels");
        }

        /// <summary>
        /// Adds an empty display list for the key only when none exists, so repeated calls for the
        /// same function are harmless.
        /// </summary>
        private void AddNewEntryToToDisplayedOrderedChannelViewModels(string key)
        {
            if (this.displayedOrderedChannelViewModels.ContainsKey(key))
                return;

            this.displayedOrderedChannelViewModels.Add(key, new ObservableCollection<ChannelSelectorChannelViewModel>());
        }

        private void AddSupportedFunctionToDisplayedOrderedChannelViewModels(string supportedFunction)
        {
            // Empty function keys get no display list here; EnableSupportedFunctions adds the
            // empty-key list when no function exists at all.
            if (string.IsNullOrEmpty(supportedFunction))
                return;

            this.AddNewEntryToToDisplayedOrderedChannelViewModels(supportedFunction);
        }

        private IEnumerable<string> AddAndGetSupportedFunctions(ISourceCapabilities sourceCapabilities, ReadOnlyDictionary<string, IEnumValueInformation> supportedFunctionInformationPairs)
        {
            // Missing capabilities or missing or empty information pairs give an empty list, and
            // no function entries are recorded for this source.
            if (sourceCapabilities == null || supportedFunctionInformationPairs == null || !supportedFunctionInformationPairs.Any())
                return new List<string>();

            if (sourceCapabilities.SupportedFunctions == null || !sourceCapabilities.SupportedFunctions.Any())
                return new List<string>();

            // Populate function comboBox in ascending order of the strings to be displayed:
            List<KeyValuePair<string, IEnumValueInformation>> sortedSupportedFunctionInformationPairs = supportedFunctionInformationPairs.ToList();
            // Sorts by the value objects' own CompareTo, so the function entries from this source
            // are appended in that order.
            sortedSupportedFunctionInformationPairs.Sort((x, y) => x.Value.CompareTo(y.Value));

            foreach (var pair in sortedSupportedFunctionInformationPairs)
            {
                var supportedFunction = pair.Key;

                // True when no supported function equals this key, so pairs for functions the
                // source lacks are skipped and only supported ones are recorded.
                bool functionIsSupported = sourceCapabilities.SupportedFunctions.All(function => function != supportedFunction);

                if (functionIsSupported)
                    continue;

                IEnumValueInformation enumValueInformation = pair.Value;

                // Add new channel function name and value into ordered list of available functions:
                this.orderedChannelFunctionsInformation.Add(new KeyedEnumValueInformation()
                {
                    Key = supportedFunction,
                    ValueAsString = enumValueInformation.ValueAsString,
                    Enabled = false, // Enable the function later, because not all channels that support the function may be reserved
                    Icon = enumValueInformation.Icon,
                    Group = enumValueInformation.Group
                });

                // Add command to channel list, that is displayed on the right side of the dialog, in case no 
                // enabled channel supports channelFunction:
                this.AddSupportedFunctionToDisplayedOrderedChannelViewModels(supportedFunction);
            }

            // Returns every supported function of the source, including ones with no information
            // pair, and the channel's SupportedFunctions are built from this list.
            return sourceCapabilities.SupportedFunctions.ToList();
        }

        private void EnableSupportedFunctions()
        {
            // With no function entries, SelectedChannelFunction is empty, so this creates the
            // display list under that key; without it, GetDisplayedOrderedChannelViewModels would
            // throw.
            if (!this.orderedChannelFunctionsInformation.Any()) // Assumes that no device has any functions and that the function has not been added yet...
            {
                this.AddNewEntryToToDisplayedOrderedChannelViewModels(this.SelectedChannelFunction);
                return;
            }
            
            // Once every entry is enabled, scanning the channels again cannot change anything.
            if (this.orderedChannelFunctionsInformation.All(cfi => cfi.Enabled)) // No need to loop through the rest of the channels if all supported functions already are identified.
                return;

            // Enables each entry whose key some channel supports. Since channels are only ever
            // added here, entries stay enabled once turned on.
            foreach (var channelViewModels in this.channelSelectorChannelViewModels)
            {
                foreach (var channelViewModel in channelViewModels.Value)
                {
                    foreach (var function in channelViewModel.SupportedFunctions)
                    {
                        // Functions whose key was never added to orderedChannelFunctionsInformation
                        // are skipped.
                        var functionInformation = this.orderedChannelFunctionsInformation.FirstOrDefault(cfi => cfi.Key == function);
                        // Every entry with a matching key is looked up by FirstOrDefault, so only
                        // the first such entry is enabled.
                        if (functionInformation != null)
                            functionInformation.Enabled = true;
                    }

                    // No need to loop through the rest of the channels if all supported functions already are identified:
                    if (this.orderedChannelFunctionsInformation.All(cfi => cfi.Enabled))
                        return;
                }
            }
        }

        /// <summary>
        /// Returns null when no module has the key.
        /// </summary>
        private ChannelSelectorDeviceModuleViewModel GetDeviceModuleViewModelForKeyToChannel(string keyToChannel)
        {
            return this.channelSelectorDeviceModuleViewModels.FirstOrDefault(dmvm => dmvm.KeyToChannels.CompareTo(keyToChannel) == 0);
        }

        /// <summary>
        /// Rebuilds the collection in natural device-name order and marks only the new first entry
        /// with IsFirst.
        /// </summary>
        private void SortDeviceModuleViewModels()
        {
            if (!this.channelSelectorDeviceModuleViewModels.Any())
                return;

            // Reset IsFirst:
            this.channelSelectorDeviceModuleViewModels.ForEach(dmvm => dmvm.IsFirst = false);

            // Sort according to device name:
            List<ChannelSelectorDeviceModuleViewModel> deviceModuleViewModels = this.channelSelectorDeviceModuleViewModels.ToList();
            deviceModuleViewModels.Sort(CompareDeviceModuleViewModel);
            this.channelSelectorDeviceModuleViewModels.Clear();
            this.channelSelectorDeviceModuleViewModels.AddRange(deviceModuleViewModels);

            this.channelSelectorDeviceModuleViewModels.First().IsFirst = true;
        }

        /// <summary>
        /// Recomputes the count and tooltip of every module from scratch, counting only channels
        /// that are enabled and checked. For example, two checked enabled channels with
        /// SourceChannel ai0 and ai1 under one key give a count of 2 and a tooltip of ai0 and ai1
        /// on separate lines.
        /// </summary>
        private void UpdateSelectedChannelsNumber()
        {
            // Reset counters:
            this.channelSelectorDeviceModuleViewModels.ForEach(dmvm => dmvm.SelectedChannelsNumber = 0);

            Dictionary<String, Int32> typeCounters = new Dictionary<String, Int32>();
            Dictionary<String, StringBuilder> typeToolTips = new Dictionary<String, StringBuilder>();
            foreach (var kvp in this.channelSelectorChannelViewModels)
            {
                foreach (var channelViewModel in kvp.Value) 
                {
                    if (channelViewModel.IsEnabled)
                        if (channelViewModel.IsChecked)
                        {
                            String key = channelViewModel.KeyToChannel;
                            CountKey(typeCounters, key);

                            if (!typeToolTips.ContainsKey(key))
                                typeToolTips.Add(key, new StringBuilder());
                            String toolTip = String.Format(SelectedChannelsNumberToolTipFormat, channelViewModel.SourceChannel);
                            // A line break is added only once the tooltip already holds more than
                            // one character.
                            if (typeToolTips[key].Length > 1)
                                typeToolTips[key].Append(Environment.NewLine);
                            typeToolTips[key].Append(toolTip);
                        }
                }
            }

            foreach (var counterKvp in typeCounters)
            {
                String key = counterKvp.Key;
                ChannelSelectorDeviceModuleViewModel dmvm = GetDeviceModuleViewModelForKeyToChannel(key);
                // The key of each counted channel is expected to belong to a module; a key with no
                // module gives null here.
                dmvm.SelectedChannelsNumber = counterKvp.Value;
                dmvm.SelectedChannelsNumberToolTip = typeToolTips[key].ToString();
            }
        }

        private void ClearCurrentChannelSelection()
        {
            // Clears the highlight of every channel in every module, including those not currently
            // displayed.
            foreach (var deviceModuleViewModel in this.channelSelectorChannelViewModels)
            {
                deviceModuleViewModel.Value.ForEach(cvm => cvm.IsSelected = false);
            }
        }

        private void ResetChannelsFilter()
        {
            // Goes through the ChannelsFilter setter, so the filter and channel notifications are
            // raised.
            this.ChannelsFilter = string.Empty;
        }

        /// <summary>
        /// Raised after any structural change from discovery, so every bound list and flag reads
        /// the new dictionaries.
        /// </summary>
        private void NotifyImportantPropertiesChanged()
        {
            this.NotifyPropertyChanged("ChannelFunctionIsAvailable");
            this.NotifyPropertyChanged("ChannelFunctions");
            this.NotifyPropertyChanged("SelectedFunctionIndex");
            this.NotifyPropertyChanged("Devices");
            this.NotifyPropertyChanged("Channels");
            this.NotifyPropertyChanged("HasDisplayedCheckableChannels");
            this.NotifyPropertyChanged("HasCheckedChannels");
            this.NotifyPropertyChanged("HasDevicesModules");
            this.NotifyPropertyChanged("HasChannels");
            this.NotifyPropertyChanged("IsDisplayedChannelListEmpty");
            this.NotifyPropertyChanged("AreThereDisplayedChannels");
            this.NotifyPropertyChanged("AllChannelsAreChecked");
        }

        private void InitializeCommands()
        {
            // Both commands share ChannelsSelectable as their can-execute check, so they are
            // enabled only while the filtered list holds at least one enabled channel.
            this.checkAllPhysicalChannelsCommand = new RelayCommandEx(
                this.CheckAllPhysicalChannels,
                this.ChannelsSelectable)
            {
                LabelTitle = NationalInstruments.InstrumentFramework.Resources.Strings.ChannelSelectorAllCommandLabel,
                UniqueId = GetUniqueIdentifier("ChannelSelectorAllCommandLabel")
            };
            this.checkNonePhysicalChannelsCommand = new RelayCommandEx(
                this.CheckNonePhysicalChannels,
                this.ChannelsSelectable)
            {
                LabelTitle = NationalInstruments.InstrumentFramework.Resources.Strings.ChannelSelectorNoneCommandLabel,
                UniqueId = GetUniqueIdentifier("ChannelSelectorNoneCommandLabel")
            };
        }

        /// <summary>
        /// Reads the list stored by the last Channels read; null before the first read means
        /// nothing can be checked.
        /// </summary>
        private bool ChannelsSelectable(object commandParameter)
        {
            if (this.displayedFilteredChannelViewModels == null)
                return false;

            return (displayedFilteredChannelViewModels.FirstOrDefault(cvm => cvm.IsEnabled) != null);
        }

        /// <summary>
        /// Sets the check state of the given channels, skipping disabled ones, and then refreshes
        /// counters and the all-checked flag.
        /// </summary>
        private void CheckUncheckChannels(IEnumerable<ChannelSelectorChannelViewModel> channelViewModels, bool checkValue)
        {
            if (channelViewModels == null)
                return;

            channelViewModels.ForEach(cvm =>
                {
                    // Do not check or uncheck disabled channels:
                    if (!cvm.IsEnabled)
                        return;

                    cvm.IsChecked = checkValue;
                });
            this.UpdateSelectedChannelsNumber();
            this.NotifyPropertyChanged("AllChannelsAreChecked");
        }

        /// <summary>
        /// Acts only on the channels left visible by the filter, not on the whole display list.
        /// </summary>
        private void CheckAllPhysicalChannels(object commandParameter)
        {
            CheckUncheckChannels(this.displayedFilteredChannelViewModels, true);
        }

        private void CheckNonePhysicalChannels(object commandParameter)
        {
            CheckUncheckChannels(this.displayedFilteredChannelViewModels, false);
        }

        /// <summary>
        /// Stores the ordering property used by OrderChannelViewModelsIfNecessary; only
        /// "SourceChannel" and "Name" change the order.
        /// </summary>
        private void SetChannelSorting(string propertyName)
        {
            propertyNameForChannelOrdering = propertyName;
            this.NotifyPropertyChanged("Channels");
            this.NotifyPropertyChanged("HasDisplayedCheckableChannels");
        }

        /// <summary>
        /// The join keeps the order of GetSelectedChannelViewModels and drops highlighted channels
        /// that are not in the current display list.
        /// </summary>
        private List<ChannelSelectorChannelViewModel> GetSortedSelectedChannelViewModel()
        {
            var orderedChannelViewModels = GetDisplayedOrderedChannelViewModels();
            
            // Sort list of checked:
            return (from scv in GetSelectedChannelViewModels()
                    join docvm in orderedChannelViewModels on scv equals docvm
                    select docvm).ToList();
        }

        private IEnumerable<ChannelSelectorChannelViewModel> OrderChannelViewModelsIfNecessary(IEnumerable<ChannelSelectorChannelViewModel> channelViewModels, string propertyNameForChannelOrdering)
        {
            // An empty property name returns the input unchanged, without grouping by module.
            if (string.IsNullOrEmpty(propertyNameForChannelOrdering))
                return channelViewModels;

            ObservableCollection<ChannelSelectorChannelViewModel> orderedChannelViewModels = new ObservableCollection<ChannelSelectorChannelViewModel>();
            // Walks modules in their collection order, which SortDeviceModuleViewModels keeps
            // sorted, so channels are grouped by module before being sorted within each group.
            foreach (var deviceModuleViewModel in this.channelSelectorDeviceModuleViewModels)
            {
                List<ChannelSelectorChannelViewModel> currentChannelViewModels = this.channelSelectorChannelViewModels[deviceModuleViewModel.KeyToChannels];
                List<ChannelSelectorChannelViewModel> displayedChannelViewModels = new List<ChannelSelectorChannelViewModel>();
                foreach (var cvm in currentChannelViewModels)
                {
                    // Contains does a linear search of the input, so this step costs the number of
                    // channels times the input size.
                    if (channelViewModels.Contains(cvm))
                    {
                        displayedChannelViewModels.Add(cvm);
                    }
                }

                // Any other property name keeps each module's insertion order.
                if (propertyNameForChannelOrdering == "SourceChannel")
                    displayedChannelViewModels.Sort(CompareChannelSourceChannels);
                if (propertyNameForChannelOrdering == "Name")
                    displayedChannelViewModels.Sort(CompareChannelNames);

                orderedChannelViewModels.AddRange(displayedChannelViewModels);
            }

            return orderedChannelViewModels;
        }

        /// <summary>
        /// Throws KeyNotFoundException when the current function key has no display list;
        /// AddAndGetSupportedFunctions and EnableSupportedFunctions create those lists.
        /// </summary>
        private ObservableCollection<ChannelSelectorChannelViewModel> GetDisplayedOrderedChannelViewModels()
        {
            return this.displayedOrderedChannelViewModels[this.SelectedChannelFunction];
        }

        private ObservableCollection<ChannelSelectorChannelViewModel> FilterChannels(ObservableCollection<ChannelSelectorChannelViewModel> channelViewModels)
        {
            // Raised before the caller stores the result; the Channels getter raises it again
            // afterwards so the hint reads the new list.
            this.NotifyPropertyChanged("DisplayFilterInformation");

            // With no filter, the input collection itself is returned, so the stored filtered list
            // and the display list are the same instance.
            if (string.IsNullOrEmpty(this.ChannelsFilter))
                return channelViewModels;

            ObservableCollection<ChannelSelectorChannelViewModel> filteredChannelViewModels = new ObservableCollection<ChannelSelectorChannelViewModel>();
            // The filtered result follows module order and each module's insertion order, not the
            // order of the input list.
            foreach (var deviceModuleViewModel in this.channelSelectorDeviceModuleViewModels)
            {
                foreach (var channelViewModel in this.channelSelectorChannelViewModels[deviceModuleViewModel.KeyToChannels])
                {
                    if (!channelViewModels.Contains(channelViewModel))
                        continue;

                    // Exclude channels that do not contain the filter string
                    if (channelViewModel.SourceChannel.IndexOf(this.ChannelsFilter, StringComparison.CurrentCulture) < 0)
                        continue;

                    filteredChannelViewModels.Add( channelViewModel);
                }
            }

            return filteredChannelViewModels;
        }

        /// <summary>
        /// Unchecks every checked channel whose SupportedFunctions lack the selected function key,
        /// so checked channels always fit the current function.
        /// </summary>
        private void UpdateChannelsCheckStatus()
        {
            List<ChannelSelectorChannelViewModel> uncheckChannelViewModels = new List<ChannelSelectorChannelViewModel>();

            foreach (var deviceModuleViewModel in this.channelSelectorDeviceModuleViewModels)
            {
                var channelsToBeUnchecked = this.channelSelectorChannelViewModels[deviceModuleViewModel.KeyToChannels].Where(channel => channel.IsChecked && !channel.SupportedFunctions.Contains(this.SelectedChannelFunction));
                uncheckChannelViewModels.AddRange(channelsToBeUnchecked);
            }

            // The flag is raised for the unchecks and then restored to its earlier value rather
            // than cleared, so a nested call leaves it as it found it.
            bool previousValueOfDoNotSynchronizeSelectedCheckValueOfSelectedChannels = this.doNotSynchronizeSelectedCheckValueOfSelectedChannels;

            this.doNotSynchronizeSelectedCheckValueOfSelectedChannels = true;
            uncheckChannelViewModels.ForEach(cvm =>
            {
                cvm.IsChecked = false;
            });
            this.doNotSynchronizeSelectedCheckValueOfSelectedChannels = previousValueOfDoNotSynchronizeSelectedCheckValueOfSelectedChannels;
        }
        #endregion
    }
}
