using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
  /// <summary>
  /// Events are exported through an enum attribute. This enum attribute limited by <see cref="TDriverOperationType"/> with a generic <see cref="TEventType"/>.
  /// </summary>
  /// <typeparam name="TEventType">The event type as defined by <see cref="TDriverOperationType"/>.</typeparam>
  /// <typeparam name="TDriverOperationType">The driver's operation type.</typeparam>
  public class ExportEventEnumAttribute<TEventType, TDriverOperationType> : EnumAttribute<string> where TDriverOperationType : IDriverOperations, ISynchronizationOperations<TEventType>
  {
    /// <summary>
    /// Every event attribute uses this update behavior; it is passed to the base constructor with
    /// no way for a caller to override it.
    /// </summary>
    private const UpdateBehavior DefaultUpdateBehavior = UpdateBehavior.ClearAndUpdateThenResume;

    /// <summary>
    /// Constructs an object that contains information about an instrument driver's events.
    /// </summary>
    /// <param name="accessBehavior">User's access permissions and instrument monitor permissions for this attribute.</param>
    /// <param name="helpSource">Provides help information about this event.</param>
    /// <param name="supportedEnumValuePairs">Mapping of destination terminals to its programmatic name.</param>
    /// <param name="value">Value of this event's destination terminal.</param>
    /// <param name="eventName">Name of the event as defined by <see cref="TDriverOperationType"/> and enum type <see cref="TEventType"/>.</param>
    public ExportEventEnumAttribute(AttributeAccessBehavior accessBehavior, IHelpSource helpSource, IDictionary<string, string> supportedEnumValuePairs, string value, TEventType eventName)
      : base(accessBehavior, DefaultUpdateBehavior, helpSource, ConvertEnumStringPairsToInformationPairs(supportedEnumValuePairs), value)
    {
      // The event name drives the driver calls and the serialization key; it is set once and the
      // copy constructor carries it over.
      EventName = eventName;
    }

    /// <summary>
    /// Constructs a copy of another <see cref="ExportEventEnumAttribute{TEventType, TDriverOperationType}"/>.
    /// </summary>
    /// <param name="clone">The instance to copy.</param>
    public ExportEventEnumAttribute(ExportEventEnumAttribute<TEventType, TDriverOperationType> clone) : base(clone)
    {
      EventName = clone.EventName;
    }

    /// <summary>
    /// The driver's event name as defined by its enum type <see cref="TEventType"/>.
    /// </summary>
    /// <value>The event name.</value>
    public TEventType EventName { get; }

    /// <summary>
    /// Gets the serialization key to use for exporting or importing this event configuration to a string.
    /// </summary>
    /// <value>The key used for serializing this attribute.</value>
    public string SerializationKey => EventName?.ToString()!;

    #region IEnumAttribute<string> Method
    /// <summary>
    /// Creates a copy of this attribute.
    /// </summary>
    /// <returns>A new instance of <see cref="ExportEventEnumAttribute{TEventType, TDriverOperationType}"/>.</returns>
    public override IEnumAttribute<string> Duplicate() => new ExportEventEnumAttribute<TEventType, TDriverOperationType>(this);
    #endregion

    #region IConfigureable Method
    /// <summary>
    /// Configures driver <see cref="TDriverOperationType"/> events.
    /// </summary>
    /// <param name="sourceIdInfo">Src id info.</param>
    /// <param name="driverOperations">Driver operations.</param>
    public void Configure(SourceIdentificationInformation sourceIdInfo, TDriverOperationType driverOperations)
    {
      driverOperations.ConfigureEventExport(sourceIdInfo, EventName!, this.CurrentValue);
    }
    #endregion

    #region IConfigurationQueriable Method
    /// <summary>
    /// Query driver <see cref="TDriverOperationType"/> events.
    /// </summary>
    /// <param name="sourceIdInfo">src id info</param>
    /// <param name="driverOperations">instance to driver operations</param>
    /// <param name="attributeSetter">a batched attribute setter</param>
    public void Query(SourceIdentificationInformation sourceIdInfo, TDriverOperationType driverOperations, BatchedAttributeSetter attributeSetter)
    {
      // The driver's current terminal is read back so the attribute can follow changes made
      // outside this panel.
      driverOperations.QueryExportedEvent(sourceIdInfo, EventName!, out var exportedEvent);

      // A terminal the driver reports but the list does not have is added first, so the value set
      // below is always in the list.
      if (!SupportedEnumValueInformationPairs.ContainsKey(exportedEvent))
      {
        var newDestinations = new Dictionary<string, IEnumValueInformation>(SupportedEnumValueInformationPairs)
        {
        [exportedEvent] = new EnumValueInformation()
        {
          Enabled = true,
          ValueAsString = exportedEvent
        }
      };
        // The list update is queued on the batched setter ahead of the value setter, so the new
        // entry is present when the value is applied.
        attributeSetter.AddAction(() => UpdateSupportedEnumValueInformationPairs(newDestinations), true);
      }
      attributeSetter.AddSetter(exportedEvent, this, true);
    }
    #endregion
  }
}
