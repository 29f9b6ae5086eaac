namespace NationalInstruments.InstrumentFramework
{
    #region Using Directives

    using Newtonsoft.Json.Linq;
    using NationalInstruments.Shell;
using System.Collections.Generic;
using System.Windows;
    using NationalInstruments.InstrumentFramework.Controls;
    using NationalInstruments.InstrumentFramework.Resources;

    #endregion

    /// <summary>
    /// Settings for anything around display of traces, such as persistence.
    /// </summary>
    public sealed class GraphDisplaySettings : IGraphDisplaySettings, IConfigurationExchange
    {
        /// <summary>
        /// A driver value converter that converts <see cref="PersistenceMode" />s into values that the lower-layer driver
        /// expects. It follows the convention that the session performs any necessary unit-conversions and manages
        /// coercion/coercion notifications before the values are handed over to the driver in session.
        /// </summary>
        public static readonly IDriverValueConverter<PersistenceMode, int> PersistenceModeConverter = DriverValueConverterFactory.Create(
            new Dictionary<PersistenceMode, int>
                {
                    { PersistenceMode.Disabled, -1 },
                    { PersistenceMode.TwoHundredFiftyMilliseconds, 250 },
                    { PersistenceMode.FiveHundredMilliseconds, 500 },
                    { PersistenceMode.OneSecond, 1000 },
                    { PersistenceMode.TwoSeconds, 2000 },
                    { PersistenceMode.FiveSeconds, 5000 },
                    { PersistenceMode.TenSeconds, 10000 },
                    { PersistenceMode.Infinite, 0 }
                });

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphDisplaySettings"/> class.
        /// </summary>
        public GraphDisplaySettings()
        {
            // Persistence starts Disabled and is read-only in monitor mode.
            this.DisplayPersistenceMode = this.CreatePersistenceModeAttribute();
            // Clearing is signalled by flipping this flag rather than by its value. Either true or
            // false means clear, so every toggle is a distinct change the session can see.
            this.ClearPersistenceFlag = AttributeFactory.CreateBooleanAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("GraphDisplaySettings.ClearPersistenceFlag"),
                false);
        }

        /// <summary> Display setting that is used to control the persistence of the traces.</summary>
        public IEnumAttribute<PersistenceMode> DisplayPersistenceMode { get; }

        /// <summary>
        /// This is a special attribute that we use to coordinate clearing persistence - which is more of a display
        /// concern than anything else. I.e. this is not a concern of the driver and will likely be effectless on
        /// actual hardware. We use a boolean attribute so that we have an unambiguous way to communicate between UI and
        /// session.
        /// </summary>
        public IBooleanAttribute ClearPersistenceFlag { get; }

        /// <summary>
        /// Exchanges the configuration information of this object with the specified
        /// <see cref="T:NationalInstruments.InstrumentFramework.IConfigurationLexicon"/>.
        /// </summary>
        /// <param name="lexicon">The lexicon that manages the buckets in the container.</param>
        /// <param name="container">The container to be read from or written to.</param>
        /// <param name="export">If set to <c>true</c>, the configuration information from this object should be exported to
        /// the container; otherwise, the container should be imported into this object.</param>
        public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            var baseLexicon = (BaseConfigurationLexicon) lexicon;
            // Only the persistence mode is saved with a configuration. The clear flag is transient
            // and never stored.
            lexicon.ExchangeConfiguration(container, baseLexicon.PersistenceMode, this.DisplayPersistenceMode, export);
        }

        /// <summary>
        /// The attributes this settings object puts into a set of synchronization for the purpose of querying and
        /// serializing.
        /// </summary>
        /// <returns> An enumerable of attributes that this settings object contains. </returns>
        public IEnumerable<IAttribute> CollectSynchronizedAttributes()
        {
            // The clear flag is synchronized along with the mode, so UI toggles reach the session.
            return new List<IAttribute>() { this.DisplayPersistenceMode, this.ClearPersistenceFlag };
        }

        /// <summary>
        /// Utility method to toggle the clear persistence flag, which is usually used in conjunction with the UI
        /// <see cref="ViewModelAttributeListCreatorDelegate" />. See that for more discussion.
        /// </summary>
        public void ToggleClearPersistenceFlag()
        {
            // Toggling, rather than setting true, makes every request a change even when no one
            // reset the flag.
            this.ClearPersistenceFlag.CurrentValue = !this.ClearPersistenceFlag.CurrentValue;
        }

        /// <summary>
        /// Create a <see cref="ViewModelAttributeListCreatorDelegate"/> that can be used in a top-level instrument to
        /// enable graph display settings. Includes controls for persistence, and generic clear display. 
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        /// <param name="clearDisplayButton">
        /// A user-specified element that will be shown on the UI and should be used to clear
        /// the data shown. WARNING: This is specified as a framework element to create a self-contained binding.
        /// See how this impacts your code before blindly sharing visuals across viewmodel attributes.
        /// </param>
        /// <param name="clearPersistenceButton">
        /// A user-specified element that will be shown on the UI and should be used to clear
        /// the currently persisted data and start accumulating new persisted data. WARNING: This is specified as a
        /// framework element to create a self-contained binding. See how this impacts your code before blindly sharing
        /// visuals across viewmodel attributes.
        /// </param>
        /// <returns>A <see cref="ViewModelAttributeListCreatorDelegate" /> that can be used to add the graph display settings to a tier two's top-level instrument.</returns>
        public ViewModelAttributeListCreatorDelegate CreateAttributeListCreatorDelegateForGraphDisplaySettings(IInstrument instrument, FrameworkElement clearDisplayButton, FrameworkElement clearPersistenceButton)
        {
            // Each factory returns the same element instance every time it runs, so that element
            // can appear in only one visual tree at a time.
            return this.CreateAttributeListCreatorDelegateForGraphDisplaySettings(
                instrument,
                new NationalInstruments.InstrumentFramework.Controls.CustomVisualFactory(() => { return clearDisplayButton; }),
                new NationalInstruments.InstrumentFramework.Controls.CustomVisualFactory(() => { return clearPersistenceButton; }));
        }

        /// <summary>
        /// Create a <see cref="ViewModelAttributeListCreatorDelegate"/> that can be used in a top-level instrument to
        /// enable graph display settings. Includes controls for persistence, and generic clear display. 
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        /// <param name="clearDisplayButtonFactory">
        /// Specifies a visual factory that, when executed, specifies that will be shown on the UI and should be used to
        /// clear the data shown.
        /// </param>
        /// <param name="clearPersistenceButtonFactory">
        /// Specifies a visual factory that, when executed, specifies that will be shown on the UI and should be used to
        /// clear the data shown to clear the currently persisted data and start accumulating new persisted data.
        /// </param>
        /// <returns>
        /// A <see cref="ViewModelAttributeListCreatorDelegate"/> that can be used to add the graph display settings to
        /// a tier two's top-level instrument.
        /// </returns>
        public ViewModelAttributeListCreatorDelegate CreateAttributeListCreatorDelegateForGraphDisplaySettings(IInstrument instrument, VisualFactory clearDisplayButtonFactory, VisualFactory clearPersistenceButtonFactory)
        {
            return () =>
                {
                    // A fresh builder is made on every call of the delegate, so each call returns
                    // a new list.
                    TierTwoViewModelAttributeBuilder builder = new TierTwoViewModelAttributeBuilder(instrument);
                    builder.AddCustomItem(clearDisplayButtonFactory);
                    // Disposing the group scope closes the group. Only the clear-persistence
                    // button and the mode combo box belong to Persistence, while the clear-display
                    // button sits outside it.
                    using (builder.AddGroup(Strings.Persistence))
                    {
                        builder.AddCustomItem(clearPersistenceButtonFactory);
                        builder.AddItem(this.DisplayPersistenceMode.CreateEnumViewModelAttribute(instrument, null, Strings.PersistenceMode, EnumControlType.ComboBox));
                    }

                    return builder.ViewModelAttributes;
                };
        }

        /// <summary>
        /// The display strings cover every PersistenceMode that the driver converter maps, so both
        /// lists need to stay in step.
        /// </summary>
        private IEnumAttribute<PersistenceMode> CreatePersistenceModeAttribute()
        {
            Dictionary<PersistenceMode, string> valueDisplayStringPair = new Dictionary<PersistenceMode, string>()
            {
                { PersistenceMode.Disabled, Strings.PersistenceDisabled },
                { PersistenceMode.TwoHundredFiftyMilliseconds, Strings.Persistence250Milliseconds },
                { PersistenceMode.FiveHundredMilliseconds, Strings.Persistence500Milliseconds },
                { PersistenceMode.OneSecond, Strings.Persistence1Second },
                { PersistenceMode.TwoSeconds, Strings.Persistence2Seconds },
                { PersistenceMode.FiveSeconds, Strings.Persistence5Seconds },
                { PersistenceMode.TenSeconds, Strings.Persistence10Seconds },
                { PersistenceMode.Infinite, Strings.PersistenceInfinite },
            };

            return AttributeFactory.CreateEnumAttribute(
                AttributeAccessBehavior.MonitorModeReadOnly,
                UpdateBehavior.UpdateImmediately,
                new HelpSource("GraphDisplaySettings.PersistenceMode"),
                valueDisplayStringPair,
                PersistenceMode.Disabled);
        }
    }
}
