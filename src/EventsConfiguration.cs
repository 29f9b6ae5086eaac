using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
  /// <summary>
  /// Utility class used to manage exporting events from a driver.
  /// </summary>
  /// <typeparam name="TDriverOperationType">The driver's operation type.</typeparam>
  /// <typeparam name="TEventType">The events enum type.</typeparam>
  public class EventsConfiguration<TEventType, TDriverOperationType> : IConfigurationExchange where TDriverOperationType : IDriverOperations, ISynchronizationOperations<TEventType>
  {
    #region Private Data Members
    /// <summary>
    /// There is one attribute per supported event, built once; later terminal updates change the
    /// attributes in place and never add or remove any.
    /// </summary>
    private readonly IEnumerable<ExportEventEnumAttribute<TEventType, TDriverOperationType>> _eventsDestinationTerminalAttributes;
    /// <summary>
    /// This key is always in the value map and is the value that ConfigureDefaults and an
    /// unsupported terminal fall back to.
    /// </summary>
    private const string DefaultDestinationTerminal = "None";
    #endregion

    #region Private Methods
    private static IEnumerable<ExportEventEnumAttribute<TEventType, TDriverOperationType>> CreateSupportedEventsDestinationTerminalAttributes(IEnumerable<TEventType> supportedEvents, IEnumerable<string> supportedDestinationTerminals)
    {
      var supportedEnumValuePairs = GetSupportedEnumValuePairsFromSupportedDestinationTerminals(supportedDestinationTerminals);
      // ToList builds the attributes once; without it every enumeration would make new attributes
      // and drop the values set on the old ones.
      return supportedEvents.Select(eventType => CreateEventsDestinationTerminalAttribute(eventType, supportedEnumValuePairs)).ToList();
    }

    private static IDictionary<string, string> GetSupportedEnumValuePairsFromSupportedDestinationTerminals(IEnumerable<string> supportedDestinationTerminals)
    {
      var supportedEnumValuePairs = new Dictionary<string, string>();
      foreach (string terminal in supportedDestinationTerminals)
      {
        // Add throws on a duplicate terminal name, so the supported terminal list must not repeat
        // an entry.
        supportedEnumValuePairs.Add(terminal, terminal);
      }

      // This uses the indexer, not Add, so it can overwrite a terminal that is itself named "None"
      // without throwing and always shows the "do not export" text.
      supportedEnumValuePairs[DefaultDestinationTerminal] = Strings.DoNotExport;
      if (supportedEnumValuePairs.ContainsKey("External"))
      {
        // Only the display text changes; the key stays "External", so what is sent to the driver
        // is the same.
        supportedEnumValuePairs["External"] = Strings.External;
      }
      return supportedEnumValuePairs;
    }

    private static IEnumerable<ExportEventEnumAttribute<TEventType, TDriverOperationType>> CreateSupportedEventsDestinationTerminalAttributes(EventsConfiguration<TEventType, TDriverOperationType> eventsConfiguration)
    {
      // Each attribute is duplicated, so the clone's current values and supported lists are
      // separate from the source's.
      return eventsConfiguration._eventsDestinationTerminalAttributes.Select(attribute => (ExportEventEnumAttribute<TEventType, TDriverOperationType>)attribute.Duplicate()).ToList();
    }

    private static ExportEventEnumAttribute<TEventType, TDriverOperationType> CreateEventsDestinationTerminalAttribute(TEventType eventType, IDictionary<string, string> supportedEnumValuePairs)
    {
      return new ExportEventEnumAttribute<TEventType, TDriverOperationType>(AttributeAccessBehavior.MonitorModeReadOnly, new HelpSource("EventsConfiguration.DestinationTerminal"), supportedEnumValuePairs, DefaultDestinationTerminal, eventType);
    }
    #endregion

    #region Methods
    /// <summary>
    /// Constructs an object for managing configuration of driver events.
    /// </summary>
    /// <param name="supportedEvents">Collection of events enums for driver <see cref="TDriverOperationType"/>.</param>
    /// <param name="supportedEventsDestinationTerminals">A collection of valid values for each driver event <see cref="TEventType"/> to export to on driver <see cref="TDriverOperationType"/>.</param>
    public EventsConfiguration(IEnumerable<TEventType> supportedEvents, IEnumerable<string> supportedEventsDestinationTerminals)
    {
      _eventsDestinationTerminalAttributes = CreateSupportedEventsDestinationTerminalAttributes(supportedEvents, supportedEventsDestinationTerminals);
    }

    /// <summary>
    /// Copy constructor used to make a new instance of this class using an existing one.
    /// </summary>
    /// <param name="clone">Instance to clone.</param>
    public EventsConfiguration(EventsConfiguration<TEventType, TDriverOperationType> clone)
    {
      _eventsDestinationTerminalAttributes = CreateSupportedEventsDestinationTerminalAttributes(clone);
    }

    /// <summary>
    /// Creates a duplicate instance of this class.
    /// </summary>
    /// <returns>An instance of this class.</returns>
    public EventsConfiguration<TEventType, TDriverOperationType> Duplicate()
    {
      return new EventsConfiguration<TEventType, TDriverOperationType>(this);
    }
    #region ViewModel-Specific Methods

    /// <summary>
    /// Builds Tier 2 view model attributes to help <see cref="TDriverOperationType"/> expose its events configuration.
    /// </summary>
    /// <param name="builder">The builder.</param>
    /// <param name="orderedEvents">An ordered collection of driver <see cref="TEventType"/> to gather attributes for.</param>
    public void AddEventsDestinationTerminalViewModelAttributesForTierTwo(ITierTwoViewModelAttributeBuilder builder, IEnumerable<KeyValuePair<TEventType, string>> orderedEvents)
    {
      // With no supported events no empty group is added to the view.
      if (!_eventsDestinationTerminalAttributes.Any())
      {
        return;
      }

      using (builder.AddGroup(Strings.EventsConfiguration))
      {
        foreach (var orderedEvent in orderedEvents)
        {
          // The search is linear per event, so the panel follows the order of orderedEvents, not
          // the order the attributes were built in; events with no attribute are skipped.
          var eventsDestinationTerminalAttribute = _eventsDestinationTerminalAttributes.FirstOrDefault(x => EqualityComparer<TEventType>.Default.Equals(x.EventName, orderedEvent.Key));
          if (eventsDestinationTerminalAttribute is not null)
          {
            builder.AddItem(eventsDestinationTerminalAttribute.CreateEnumViewModelAttribute(builder.AttributeUpdater, builder.Parent, orderedEvent.Value, EnumControlType.ComboBox));
          }
        }
      }
    }
    #endregion

    #region Test Panel Export-Specific Methods
    /// <summary>
    /// Collect on demand only. Returns all <see cref="TEventType"/> <see cref="IAttribute"/>.
    /// </summary>
    /// <returns>Collection of attributes.</returns>
    public IEnumerable<IAttribute> CollectSynchronizedEventDestinationTerminalAttributes() => _eventsDestinationTerminalAttributes;

    /// <summary>
    /// Returns a collection of display information and value combinations for each driver event <see cref="TEventType"/> with the canonical name of the hardware event.
    /// </summary>
    /// <param name="orderedEvents">An ordered collection of driver <see cref="TEventType"/>.</param>
    /// <param name="channel">Channel to assign to output events.</param>
    /// <returns>A collection of <see cref="IAttributeDisplayInformation"/> containing the value and canonical name of the port for each <see cref="TEventType"/>.</returns>
    public IEnumerable<IAttributeDisplayInformation> CollectAttributesForTestStandExport(IEnumerable<KeyValuePair<TEventType, string>> orderedEvents, string channel)
    {
      var attributes = new List<IAttributeDisplayInformation>();
      foreach (var orderedEvent in orderedEvents)
      {
        var eventsDestinationTerminalAttribute = _eventsDestinationTerminalAttributes.FirstOrDefault(x => EqualityComparer<TEventType>.Default.Equals(x.EventName, orderedEvent.Key));
        if (eventsDestinationTerminalAttribute is not null)
        {
          // An empty channel string marks the output as not tied to a channel.
          bool isChannel = (channel != "");
          string displayName = orderedEvent.Value + " " + Strings.HardwareOutputEventTerminalSuffix;
          attributes.Add(AttributeDisplayInformationFactory.CreateAttributeDisplayInformation(eventsDestinationTerminalAttribute.CurrentValueAsString, displayName, isChannel, channel));
        }
      }
      return attributes;
    }
    #endregion

    #endregion

    #region IConfigureable Method
    /// <summary>
    /// Configures event destination terminals on driver <see cref="TDriverOperationType"/>.
    /// </summary>
    /// <param name="sourceIdInfo">Src id info.</param>
    /// <param name="driverOperations">Instance to driver operations.</param>
    /// <param name="updateInformation">Update Information.</param>
    public void Configure(SourceIdentificationInformation sourceIdInfo, TDriverOperationType driverOperations, IUpdateInformation? updateInformation)
    {
      foreach (ExportEventEnumAttribute<TEventType, TDriverOperationType> attribute in _eventsDestinationTerminalAttributes)
      {
        attribute.Configure(sourceIdInfo, driverOperations);
      }
    }
    #endregion

   
    #region IConfigurationQueriable Method
    /// <summary>
    /// Query current event attributes on driver.
    /// </summary>
    /// <param name="sourceIdInfo">src id info</param>
    /// <param name="driverOperations">instance to driver operations</param>
    /// <param name="attributeSetter">a batched attribute setter</param>
    public void Query(SourceIdentificationInformation sourceIdInfo, TDriverOperationType driverOperations, BatchedAttributeSetter attributeSetter)
    {
      foreach (ExportEventEnumAttribute<TEventType, TDriverOperationType> attribute in _eventsDestinationTerminalAttributes)
      {
        attribute.Query(sourceIdInfo, driverOperations, attributeSetter);
      }
    }
    #endregion

    #region IConfigurationExchange Methods
    /// <summary>
    /// Serializes and deserializes the instance to JSON.
    /// </summary>
    /// <param name="lexicon">The lexicon.</param>
    /// <param name="container">The <see cref="JContainer"></see> to use to serialize and deserialize.</param>
    /// <param name="export">true to export the instance; false to import the instance.</param>
    public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
    {
      foreach (ExportEventEnumAttribute<TEventType, TDriverOperationType> attribute in _eventsDestinationTerminalAttributes)
      {
        // Each event's name is its JSON key, so renaming an enum member breaks import of
        // configurations saved under the old name.
        lexicon.ExchangeConfiguration(container, attribute.SerializationKey, attribute, export);
      }
    }
    #endregion

    #region IConfigureable and IConfigurationQueriable Defaults
    /// <summary>
    /// Configures default event destination terminals on driver <see cref="TDriverOperationType"/>.
    /// </summary>
    /// <param name="sourceIdInfo">Src id info.</param>
    /// <param name="driverOperations">Instance to driver operations.</param>
    public void ConfigureDefaults(SourceIdentificationInformation sourceIdInfo, TDriverOperationType driverOperations)
    {
      foreach (ExportEventEnumAttribute<TEventType, TDriverOperationType> attribute in _eventsDestinationTerminalAttributes)
      {
        // The value is set before Configure, so the driver gets "None", turning off export for
        // every event.
        attribute.CurrentValue = DefaultDestinationTerminal;
        attribute.Configure(sourceIdInfo, driverOperations);
      }
    }
    #endregion

    #region IConfigurationQueriable and IConfigureable Defaults
    /// <summary>
    /// Updates the supported destination terminals for events.
    /// </summary>
    /// <param name="supportedDestinationTerminals">The collection of supported destination terminals.</param>
    public void UpdateSupportedDestinationTerminals(IEnumerable<string> supportedDestinationTerminals)
    {
      var supportedEnumValuePairs = GetSupportedEnumValuePairsFromSupportedDestinationTerminals(supportedDestinationTerminals);
      foreach (var exportEventEnumAttribute in _eventsDestinationTerminalAttributes)
      {
        // A current terminal that is no longer supported drops back to "None" so the attribute
        // never holds a value that is missing from its list.
        var currentValue = supportedEnumValuePairs.ContainsKey(exportEventEnumAttribute.CurrentValue) ? exportEventEnumAttribute.CurrentValue : DefaultDestinationTerminal;
        exportEventEnumAttribute.UpdateSupportedEnumValuePairsAndValue(supportedEnumValuePairs, currentValue);
      }
    }
    #endregion
  }
}
