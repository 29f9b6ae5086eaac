/*
 * Holds the display state of one channel row in a channel selector: its identifying strings, its
 * current and supported functions, and its enabled, reserved, checked and selected flags. The
 * checked and selected flags act as one state, set through a single shared setter. That setter
 * refuses to turn them on while the row is disabled and raises change notices for both on every
 * accepted set. A lookup table passed in at construction turns the function key into display text.
 */
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class ChannelSelectorChannelViewModel : BaseViewModel
    {
        internal const string SourceDevicePropertyName = "SourceDevice";
        internal const string SourceChannelPropertyName = "SourceChannel";
        internal const string NamePropertyName = "Name";
        internal const string IsCheckedPropertyName = "IsChecked";
        internal const string IsSelectedPropertyName = "IsSelected";

        private bool isChecked;
        private bool isSelected;
        private IReadOnlyDictionary<string, IEnumValueInformation> supportedFunctionInformationPairs;

        internal ChannelSelectorChannelViewModel(
            string source,
            string name,
            string function,
            IEnumerable<string> supportedFunctions,
            IReadOnlyDictionary<string, IEnumValueInformation> supportedFunctionInformationPairs,
            string sourceDevice,
            string sourceChannel,
            bool isEnabled,
            bool isReserved,
            string keyToChannel)
        {
            this.Source = source;
            this.Name = name;
            this.Function = function;
            // Copies the supported functions into a new list, so later changes to the caller's
            // sequence do not show through SupportedFunctions.
            var supportedFunctionReadOnlyCollection = new List<string>();
            supportedFunctionReadOnlyCollection.AddRange(supportedFunctions);
            this.SupportedFunctions = supportedFunctionReadOnlyCollection;
            this.supportedFunctionInformationPairs = supportedFunctionInformationPairs;
            this.SourceDevice = sourceDevice;
            this.SourceChannel = sourceChannel;
            this.IsEnabled = isEnabled;
            this.IsReserved = isReserved;
            this.KeyToChannel = keyToChannel;
        }

        public string Source { get; private set; }

        public string Name { get; private set; }

        public string Function { get; private set; }

        public string LocalizedFunction
        {
            get
            {
                string function = this.Function;
                // A function with no entry in the table yields an empty string rather than an
                // exception; for example Function "X" with no key "X" shows as empty.
                if (!this.supportedFunctionInformationPairs.ContainsKey(function))
                {
                    return string.Empty;
                }

                return this.supportedFunctionInformationPairs[function].ValueAsString;
            }
        }

        public IEnumerable<string> SupportedFunctions { get; private set; }

        public string SourceDevice { get; private set; }

        public string SourceChannel { get; private set; }

        public bool IsEnabled { get; set; }

        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }

            set
            {
                this.SetIsSelectedAndIsChecked(value);
            }
        }

        public bool IsReserved { get; set; }

        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                this.SetIsSelectedAndIsChecked(value);
            }
        }

        internal string KeyToChannel { get; set; }

        /// <summary>
        /// Backs both IsChecked and IsSelected, so after any accepted set the two hold the same
        /// value. Setting true on a disabled row is dropped silently, while setting false always
        /// goes through. Both notifications fire even when the value did not change.
        /// </summary>
        private void SetIsSelectedAndIsChecked(bool value)
        {
            if (value && !this.IsEnabled)
            {
                return;
            }

            this.isSelected = value;
            this.NotifyPropertyChanged(ChannelSelectorChannelViewModel.IsSelectedPropertyName);
            this.isChecked = value;
            this.NotifyPropertyChanged(ChannelSelectorChannelViewModel.IsCheckedPropertyName);
        }
    }
}
