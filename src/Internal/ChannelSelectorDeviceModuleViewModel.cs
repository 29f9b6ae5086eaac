/*
 * Holds the display state of one device in a channel selector, optionally paired with a module,
 * and builds the key its channels are grouped under. The key joins the device name with the module
 * name, or with a fresh random GUID when the module name is empty, and Rename rebuilds it.
 * Selection can only be turned on while enabled. The selected-channel count raises change notices
 * for itself and for its formatted display text.
 */
using System;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class ChannelSelectorDeviceModuleViewModel : BaseViewModel
    {
        internal const string DeviceNamePropertyName = "DeviceName";
        internal const string IsSelectedPropertyName = "IsSelected";

        /// <summary>
        /// Key layout is device name, underscore, module part; device "Dev1" with module "Mod2"
        /// gives "Dev1_Mod2".
        /// </summary>
        private const string KeyToChannelsFormatString = "{0}_{1}";
        /// <summary>
        /// Shared by the product type and channel count displays; product type "X" becomes "  (X)"
        /// and a count of 3 becomes "  (3)", each with two leading spaces.
        /// </summary>
        private const string FormatString = "  ({0})";

        private int selectedChannelsNumber;
        private string selectedChannelsNumberToolTip;
        private bool isSelected;
        private string deviceName;
        private string productTypeDisplay;

        internal ChannelSelectorDeviceModuleViewModel(string deviceName, string productType, string moduleName, bool isEnabled)
        {
            this.DeviceName = deviceName;
            this.ProductType = productType;
            this.ProductTypeDisplay = string.Format(FormatString, ProductType);
            this.ModuleName = moduleName;
            // ModuleName must be assigned before this line, since GetModuleKeyPart reads it to
            // build the key.
            this.KeyToChannels = string.Format(KeyToChannelsFormatString, DeviceName, GetModuleKeyPart());
            this.IsEnabled = isEnabled;
        }

        public string DeviceName
        {
            get
            {
                return this.deviceName;
            }

            private set
            {
                if (value == this.deviceName)
                {
                    return;
                }

                this.deviceName = value;
                this.NotifyPropertyChanged(ChannelSelectorDeviceModuleViewModel.DeviceNamePropertyName);
            }
        }

        public string ProductType { get; private set; }

        public string ProductTypeDisplay
        {
            get
            {
                return this.productTypeDisplay;
            }

            private set
            {
                if (value == this.productTypeDisplay)
                {
                    return;
                }

                this.productTypeDisplay = value;
                this.NotifyPropertyChanged("ProductTypeDisplay");
            }
        }

        public string ModuleName { get; internal set; }

        public bool HasModule
        {
            get
            {
                return !string.IsNullOrEmpty(this.ModuleName);
            }
        }

        public string SelectedChannelsNumberDisplay
        {
            get
            {
                // Zero or negative counts show nothing instead of a bracketed number.
                if (this.SelectedChannelsNumber <= 0)
                {
                    return string.Empty;
                }

                return string.Format(FormatString, this.SelectedChannelsNumber.ToString());
            }
        }

        public string SelectedChannelsNumberToolTip
        {
            get
            {
                return this.selectedChannelsNumberToolTip;
            }

            set
            {
                if (value == this.selectedChannelsNumberToolTip)
                {
                    return;
                }

                this.selectedChannelsNumberToolTip = value;
                this.NotifyPropertyChanged("SelectedChannelsNumberToolTip");
            }
        }

        public bool IsFirst { get; set; }

        public bool IsNotFirst
        {
            get
            {
                return !this.IsFirst;
            }
        }

        public bool IsEnabled { get; private set; }

        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                if (value == this.isSelected)
                {
                    return;
                }

                // Turning on is refused while disabled; since IsEnabled is set only in the
                // constructor, a module built disabled can never be selected, though setting false
                // is still accepted.
                if (value && !this.IsEnabled)
                {
                    return;
                }

                this.isSelected = value;
                this.NotifyPropertyChanged(ChannelSelectorDeviceModuleViewModel.IsSelectedPropertyName);
            }
        }

        internal string KeyToChannels { get; private set; }

        internal int SelectedChannelsNumber
        {
            get
            {
                return this.selectedChannelsNumber;
            }

            set
            {
                if (value == this.selectedChannelsNumber)
                {
                    return;
                }

                this.selectedChannelsNumber = value;
                this.NotifyPropertyChanged("SelectedChannelsNumber");
                this.NotifyPropertyChanged("SelectedChannelsNumberDisplay");
            }
        }

        /// <summary>
        /// The key is rebuilt after the name changes; when the module name is empty a new GUID is
        /// drawn, so the key differs from the previous one even for the same device name.
        /// </summary>
        internal void Rename(string newDeviceName)
        {
            this.DeviceName = newDeviceName;
            this.KeyToChannels = string.Format(KeyToChannelsFormatString, this.DeviceName, GetModuleKeyPart());
        }

        private string GetModuleKeyPart()
        {
            // Only an exactly empty module name triggers the GUID; a null module name is returned
            // as null, which string.Format turns into an empty part, giving "Dev1_".
            return this.ModuleName != string.Empty ? this.ModuleName : Guid.NewGuid().ToString();
        }
    }
}
