using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework.Axis
{
    /// <summary>
    /// IAxisConfigurationViewModel includes all of the axis configuration controls common to 
    /// all charts and to all axes used in the charts. 
    /// </summary>
    public abstract class AxisConfigurationViewModel : BaseViewModel
    {
        private readonly IList<IViewModelAttributeActionList> _attributeActionLists;

        /// <summary>
        /// Gets or sets the utilized axis range.
        /// </summary>
        public abstract NationalInstruments.Controls.Range<double> Range { get; set; }

        /// <summary>
        /// Gets a value formatter that can format a value based on the axis minimum, maximum, offset and units.
        /// </summary>
        public abstract NationalInstruments.Controls.GeneralValueFormatter AxisValueFormatter { get; }

        /// <summary>
        /// Creates specific IViewModelAttributes using the AxisConfiguration passed in.
        /// </summary>
        protected abstract void CreateCustomViewModelAttributes();

        /// <summary>
        /// Registers the custom notification list.
        /// </summary>
        protected abstract void RegisterCustomNotificationList();

        /// <summary>
        /// Unregisters the custom notification list.
        /// </summary>
        protected abstract void UnregisterCustomNotificationList();

        /// <summary>
        /// Constructor for the axis configuration view model.
        /// </summary>
        /// <param name="axisConfiguration">The AxisConfiguration associated with this view model.</param>
        /// <param name="instrumentViewModel">The IInstrumentViewModel this axis configuration is associated
        /// with. </param>
        protected AxisConfigurationViewModel(AxisConfiguration axisConfiguration, IInstrumentViewModel instrumentViewModel)
        {
            // These values must be set before the attributes are created, because creation reads
            // the Instrument and AxisConfiguration properties.
            AxisConfiguration = axisConfiguration;
            InstrumentViewModel = instrumentViewModel;
            Instrument = instrumentViewModel.Instrument;
            _attributeActionLists = new List<IViewModelAttributeActionList>();

            CreateViewModelAttributes();
            // Registration comes after creation because it builds action lists from the attributes
            // that creation produced.
            RegisterNotificationList();
        }

        /// <summary>
        /// The context in which the configuration controls appear for.
        /// <see cref="NationalInstruments.InstrumentFramework.Axis.AxisConfiguration.ConfigurationIndex"/> for more.
        /// </summary>
        public IIntegerViewModelAttribute ConfigurationIndex
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the label of an axis, which corresponds to the <see cref="AxisConfiguration.Label"/>. 
        /// </summary>
        public IStringViewModelAttribute Label
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Determines whether an axis will be arranged horizontally or vertically in the display, coresponds to 
        /// <see cref="AxisConfiguration.Orientation"/>.
        /// </summary>
        public IEnumViewModelAttribute Orientation
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the axis configuration associated with the view model.
        /// </summary>
        public AxisConfiguration AxisConfiguration
        {
            get;
        }

        /// <summary>
        /// Gets the instrument view model associated with this axis configuration view model.
        /// </summary>
        protected IInstrumentViewModel InstrumentViewModel
        {
            get;
        }
        /// <summary>
        /// Gets the instrument associated with this axis configuration view model.
        /// </summary>
        protected IInstrument Instrument
        {
            get;
        }

        /// <summary>
        /// Removes the notification list when the view is closed.
        /// </summary>
        public void FinalizeViewModel()
        {
            // Removes the action lists added at construction; calling it twice issues the removals
            // twice.
            UnregisterNotificationList();
        }
        
        private void CreateViewModelAttributes()
        {
            ConfigurationIndex = AxisConfiguration.ConfigurationIndex.CreateIntegerViewModelAttribute(
                Instrument,
                null,
                Strings.AxisConfigurationIndex);

            Label = AxisConfiguration.Label.CreateStringViewModelAttribute(
                Instrument,
                null,
                Strings.AxisLabel);

            Orientation = AxisConfiguration.Orientation.CreateEnumViewModelAttribute(
                Instrument,
                null,
                Strings.Orientation,
                controlType: EnumControlType.ComboBox);

            // Allow subclasses to create specific view model attributes.
            CreateCustomViewModelAttributes();
        }

        private void RegisterNotificationList()
        {
            // These action lists are kept so that FinalizeViewModel can remove exactly the same
            // lists later.
            _attributeActionLists.AddRange(ConfigurationIndex.CreateViewModelAttributeActionLists());
            _attributeActionLists.AddRange(Label.CreateViewModelAttributeActionLists());
            _attributeActionLists.AddRange(Orientation.CreateViewModelAttributeActionLists());

            foreach (var viewModelAttributeActionList in _attributeActionLists)
            {
                InstrumentViewModel.AddAttributeActionList(viewModelAttributeActionList);
            }

            RegisterCustomNotificationList();
        }

        private void UnregisterNotificationList()
        {
            foreach (var viewModelAttributeActionList in _attributeActionLists)
            {
                InstrumentViewModel.RemoveAttributeActionList(viewModelAttributeActionList);
            }

            UnregisterCustomNotificationList();
        }
    }
}
