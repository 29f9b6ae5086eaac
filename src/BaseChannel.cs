using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using ColorConverter = System.Windows.Media.ColorConverter;
using Color = System.Windows.Media.Color;
using DrawingImage = System.Windows.Media.DrawingImage;
using GeometryDrawing = System.Windows.Media.GeometryDrawing;
using Brush = System.Windows.Media.Brush;
using Strings = NationalInstruments.InstrumentFramework.Resources.Strings;
using NationalInstruments.Controls;
using NationalInstruments.Design;
using NationalInstruments.InstrumentFramework.Controls;
using NationalInstruments.PlatformFramework;
using NationalInstruments.PlatformFramework.Resources;
using Newtonsoft.Json.Linq;
using NationalInstruments.Core;
using System;
using CultureInfo = System.Globalization.CultureInfo;
using TypeConverter = System.ComponentModel.TypeConverter;

namespace NationalInstruments.InstrumentFramework
{
  /// <summary>
  /// Base implementation of an <see cref="IChannel"/>. A channel can represent anything from a hardware
  /// channel, to simulated channel, or a virtual channel.
  /// </summary>
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This class is the mother class for all channels, it is supposed to capture most of the channel functionality.")]
  public abstract class BaseChannel : IChannel
  {
    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue", Justification = "Enum is never initialized nor is persisted.")]
    private enum ChannelCategory
    {
      SitePin,
      SystemPin,
      SwitchedChannel,
      UnmappedHardwareChannel,
      SoftwareChannel
    }

    private readonly IEnumAttribute<DevicePresence> _devicePresence;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="parameters">Parameters with which to initialize the channel.</param>
    protected BaseChannel(ChannelConstructorParameters parameters)
    {
      // Immutable references
      Logger = parameters.InstrumentServices.QueryService<ICeipLogger>().First();
      PinMapService = parameters.InstrumentServices.QueryService<IPinMapService>().First();

      // Properties
      Name = AttributeFactory.CreateStringAttribute(AttributeAccessBehavior.AlwaysReadOnly, UpdateBehavior.ClearAndUpdateThenResume, new HelpSource(this, nameof(Name)), parameters.Name);
      // The range runs from int.MinValue (written as -1 - int.MaxValue to avoid overflow in the
      // literal) to int.MaxValue, so any int index is accepted, including negative ones.
      Index = AttributeFactory.CreateIntegerAttribute(AttributeAccessBehavior.MonitorModeOrInactiveInControllerModeReadOnly, UpdateBehavior.ClearAndUpdateThenResume, new HelpSource(this, nameof(Index)), UnitsFactory.CreateIntegerUnits(Units.None), -1 - int.MaxValue, int.MaxValue, parameters.ChannelIndex);
      Alias = AttributeFactory.CreateStringAttribute(AttributeAccessBehavior.AlwaysReadWrite, UpdateBehavior.ClearAndUpdateThenResume, new HelpSource(this, nameof(Alias)), parameters.Alias);
      Enabled = AttributeFactory.CreateBooleanAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.ClearAndUpdateThenResume, new HelpSource(this, nameof(Enabled)), true, Strings.On, Strings.Off);
      PlotThickness = CreatePlotThickness();
      // The default color is picked from the plot palette by channel index, so channels get
      // distinct colors in index order.
      PlotColor = CreatePlotColor(parameters.ChannelIndex);
      PlotVisible = AttributeFactory.CreateBooleanAttribute(AttributeAccessBehavior.AlwaysReadWrite, UpdateBehavior.UpdateImmediately, new HelpSource(this, nameof(PlotVisible)), true);

      NameValidator = parameters.NameValidator;
      ChannelCollection = parameters.ChannelCollection;

      // Device presence is private and only changed through UpdateDevicePresence. It is part of
      // both the synchronized and layout-changing attribute sets.
      _devicePresence = AttributeFactory.CreateEnumAttribute<DevicePresence>(
        AttributeAccessBehavior.AlwaysReadWrite,
        UpdateBehavior.ClearAndUpdateThenResume,
        new HelpSource(this, nameof(DevicePresence)),
        new Dictionary<DevicePresence, string>
        {
          {DevicePresence.Live, "Live".NotLocalized()},
          {DevicePresence.Missing, "Missing".NotLocalized()},
          {DevicePresence.DemoMode, "DemoMode".NotLocalized()}
        },
        parameters.DevicePresence);
      var qualifiedProductIdentifierName = HelpSource.CustomizeIdentifierForType(GetType(), nameof(ProductIdentifier));
      // The help identifier is qualified with the concrete channel type, so each subclass gets its
      // own product-identifier help.
      ProductIdentifier = parameters.CreateProductIdentifierAttribute(qualifiedProductIdentifierName);
    }

    /// <summary>
    /// Constructor for duplicating a channel.
    /// </summary>
    /// <param name="clone">The channel to clone.</param>
    /// <param name="channelCollection">The channel collection to which this channel belongs.</param>
    protected BaseChannel(BaseChannel clone, IChannelCollection channelCollection)
    {
      Logger = clone.Logger;
      PinMapService = clone.PinMapService;
      // Every attribute is duplicated rather than shared, so edits to the copy do not affect the
      // original. Services and the name validator are shared, and the copy joins the given
      // collection.
      Index = clone.Index.Duplicate();
      Name = clone.Name.Duplicate();
      Alias = clone.Alias.Duplicate();
      Enabled = clone.Enabled.Duplicate();
      PlotThickness = clone.PlotThickness.Duplicate();
      PlotColor = clone.PlotColor.Duplicate();
      PlotVisible = clone.PlotVisible.Duplicate();
      NameValidator = clone.NameValidator;
      ChannelCollection = channelCollection;
      _devicePresence = clone._devicePresence.Duplicate();
      ProductIdentifier = clone.ProductIdentifier.Duplicate();
    }

    /// <summary>
    /// Gets <see cref="IStringAttribute"/> with the name of this channel.
    /// </summary>
    public IStringAttribute Name { get; }

    /// <summary>
    /// Gets <see cref="IStringAttribute"/> with the alias of this channel.  This must be unique across all channels of the
    /// instrument, so that this can be used in the Measure panel to specify the channel.
    /// </summary>
    public IStringAttribute Alias { get; }

    /// <summary>
    /// Gets <see cref="IBooleanAttribute"/> that indicates whether or not this
    /// channel is enabled.
    /// </summary>
    public IBooleanAttribute Enabled { get; }

    /// <summary>
    /// Gets <see cref="IEnumAttribute{Int32}"/> for the thickness of the channel waveform in the waveform graph.
    /// </summary>
    public IEnumAttribute<int> PlotThickness { get; }

    /// <summary>
    /// Gets <see cref="IStringAttribute"/> for the color of the channel waveform in the waveform graph.
    /// </summary>
    public IStringAttribute PlotColor { get; }

    /// <summary>
    /// Gets <see cref="IBooleanAttribute"/> to determine if the channel waveform shows in the waveform graph.
    /// </summary>
    public IBooleanAttribute PlotVisible { get; }

    /// <summary>
    /// Gets the default plot colors, as strings, used when creating new plots.
    /// </summary>
    public static IEnumerable<string> DefaultPlotColors =>
      PlotColors.PlotColorList.Select(x => (new ColorConverter()).ConvertToString(x)).ToList();

    /// <summary>
    /// Gets the string values to describe the default colors.
    /// </summary>
    public string DefaultPlotColorsTitle => Strings.DefaultColorsTitle;

    /// <summary>
    /// Gets channel index.
    /// </summary>
    public IIntegerAttribute Index { get; }

    /// <summary>
    /// Gets the device presence of the datasheet source channel.
    /// </summary>
    public DevicePresence DevicePresence
    {
      get { return _devicePresence.CurrentValue; }
    }

    /// <summary>
    /// Gets product identifier of a device.
    /// </summary>
    public IIntegerAttribute ProductIdentifier { get; }

    /// <summary>
    /// A container to hold and protect the information needed to consistently
    /// represent this physical source.
    /// </summary>
    public SourceIdentificationInformation SourceIdInfo
    {
      // ProductIdentifier is an int reinterpreted as ulong, so a negative value becomes a very
      // large number.
      get { return new SourceIdentificationInformation(Source.CurrentValue, (ulong)ProductIdentifier.CurrentValue, ChannelCollection.Server.CurrentValue); }
    }

    /// <summary>
    /// A container to hold and protect the information needed to consistently
    /// represent this device.
    /// </summary>
    public DeviceIdentificationInformation DeviceIdInfo
    {
      get { return new DeviceIdentificationInformation(Source.CurrentValue.GetDeviceNameFromChannelSource(), (ulong)ProductIdentifier.CurrentValue, ChannelCollection.Server.CurrentValue); }
    }

    /// <summary>
    /// Gets the icon to display in the source list, or UI elements outside the datasheet.
    /// </summary>
    public virtual ImageSource IconSource => GetChannelPlotIconSource();

    /// <inheritdoc />
    public IPinMapService PinMapService { get; }

    /// <summary>
    /// Indicated whether this channel allows to be duplicated. if it is "false", the
    /// duplication comment will not be treated as an exception and the channel will
    /// not be duplicated. For instance, the reference and the trigger channels
    /// should override this property to disable the duplication, since there can be
    /// only one of this type of channels in an instrument.
    /// </summary>
    public abstract bool CanDuplicate { get; }

    /// <summary>
    /// Pin site configuration.
    /// </summary>
    public abstract IPinSiteConfiguration PinSiteConfiguration { get; protected set; }

    /// <summary>
    /// A channel can be filtered out, i.e. non visible in UI (not editable) but still exist in the instrument.
    /// </summary>
    public abstract bool MatchesUserFilter { get; }

    /// <summary>
    /// The false value means that an exception will be thrown if the
    /// current source of this channel is not in the list of sources supported by this channel.
    /// </summary>
    protected abstract bool AllowAutomaticSourceSwitchWhenSourceUnsupported { get; }

    /// <summary>
    /// Gets the channel collection.
    /// </summary>
    protected IChannelCollection ChannelCollection { get; }

    /// <summary>
    /// Gets all the channels.
    /// </summary>
    protected IEnumerable<IChannel> ActiveChannels
    {
      get
      {
        return ChannelCollection.Channels;
      }
    }

    /// <summary>
    /// Gets the sources not used by any active channel.
    /// </summary>
    private ISet<string> AvailableCompatibleSources { get; set; }

    /// <summary>
    /// Gets <see cref="BaseChannel"/>'s name validator attribute.
    /// </summary>
    protected INameValidator NameValidator { get; }

    /// <summary>
    /// Gets the logger.
    /// </summary>
    protected ICeipLogger Logger { get; }

    /// <inheritdoc />
    public abstract IEnumAttribute<string> Source { get; protected set; }

    /// <inheritdoc />
    public abstract IEnumAttribute<string> ActiveFunction { get; protected set; }

    /// <inheritdoc />
    public IEnumerable<IAttribute> CollectSynchronizedAttributes()
    {
      // These base attributes are always synchronized; subclasses add their own after them.
      var list = new List<IAttribute>
      {
        Name,
        Source,
        Alias,
        Enabled,
        PlotThickness,
        PlotColor,
        PlotVisible,
        _devicePresence
      };
      list.AddRange(CollectSynchronizedChannelAttributes());
      return list;
    }

    /// <inheritdoc />
    public IEnumerable<IAttribute> GetAttributesCausingLayoutChange()
    {
      var list = new List<IAttribute> { _devicePresence };
      list.AddRange(GetChannelAttributesCausingLayoutChange());
      return list;
    }

    /// <inheritdoc />
    public abstract IEnumerable<IAttribute> GetChannelAttributesCausingLayoutChange();

    /// <inheritdoc />
    public abstract void OnPinSiteAwarePreferencesChanged(object sender);
    /// <inheritdoc />
    public abstract void OnSiteFilterSettingsChanged(object sender, int chosenSite);
    /// <inheritdoc />
    public abstract void OnIsPinSelectedChanged(bool isPinSelected);
    /// <inheritdoc />
    public abstract IChannel Duplicate(IChannelCollection channelCollection);

    /// <inheritdoc />
    public IAttributeSource Clone()
    {
      return Duplicate(ChannelCollection);
    }

    /// <inheritdoc />
    public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
    {
      // Values are exchanged in a fixed order: alias, source, enabled, name, index, then subclass
      // attributes, then plot appearance. On import, each value is applied in that sequence.
      lexicon.ExchangeConfiguration(container, lexicon.ChannelAlias, Alias, export);
      lexicon.ExchangeConfiguration(container, lexicon.ChannelSource, Source, export);
      lexicon.ExchangeConfiguration(container, lexicon.ChannelEnabled, Enabled, export);
      lexicon.ExchangeConfiguration(container, lexicon.ChannelName, Name, export);
      lexicon.ExchangeConfiguration(container, lexicon.ChannelIndex, Index, export);
      ExchangeChannelConfiguration(lexicon, container, export);
      lexicon.ExchangeConfiguration(container, lexicon.ChannelPlotColor, PlotColor, export);
      lexicon.ExchangeConfiguration(container, lexicon.ChannelPlotThickness, PlotThickness, export);
      lexicon.ExchangeConfiguration(container, lexicon.ChannelPlotVisible, PlotVisible, export);
      // Server configuration is only written on export; an import does not restore it here.
      if (export)
      {
        ChannelCollection.Server.CurrentValue.ExportConfiguration(lexicon, container);
      }
    }

    /// <inheritdoc />
    public bool HasAvailableSources(IEnumerable<string> usedSources)
    {
      // A source counts as available only if it is enabled and not already in use. Duplicates in
      // usedSources make no difference.
      return Source.SupportedEnumValueInformationPairs.Any(pair => (pair.Value.Enabled && !usedSources.Contains(pair.Key)));
    }

    /// <inheritdoc />
    public virtual void Initialize(IDriverOperations driverOperations)
    {
    }

    /// <inheritdoc />
    public virtual EnumValueInformation GetEnumValueForSource(string source, bool sourceAllowed, int group)
    {
      return new EnumValueInformation
      {
        ValueAsString = source,
        Enabled = sourceAllowed,
        Icon = null,
        Group = group
      };
    }

    /// <inheritdoc />
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This method has lots of similar usages.")]
    public bool CanApplyAlias(string value)
    {
      // Null, empty and whitespace-only aliases are always rejected.
      if (string.IsNullOrWhiteSpace(value))
      {
        return false;
      }

      // The validator is optional; without one, only the emptiness and uniqueness rules apply.
      if ((NameValidator != null) && (NameValidator.ValidateName(value, NameValidationType.Channel) != NameValidationResult.Success))
      {
        return false;
      }

      // This is a check for duplicate names.
      return !ActiveChannels.Any(c => c.Alias.CurrentValue.Equals(value));
    }

    /// <inheritdoc />
    public void UpdateDevicePresence(DevicePresence newDevicePresence)
    {
      _devicePresence.CurrentValue = newDevicePresence;
    }

    /// <inheritdoc />
    public virtual NationalInstruments.Controls.Range<double> CreateRange(double minimum, double maximum)
    {
      return NationalInstruments.Controls.Range.Create<double>(minimum, maximum);
    }

    /// <inheritdoc />
    public int CompareTo(object other)
    {
      // A non-IChannel argument becomes null and sorts this channel after it.
      return CompareTo(other as IChannel);
    }

    /// <inheritdoc />
    [SuppressMessage("Microsoft.Usage", "CA2219:DoNotRaiseExceptionsInExceptionClauses", Justification = "False alarm")]
    public int CompareTo(IChannel other)
    {
      // Anything that is not a BaseChannel, including null, sorts before this channel.
      var otherChannel = other as BaseChannel;
      if (otherChannel == null)
      {
        return 1;
      }

      var category = SortingCategory;
      var otherCategory = otherChannel.SortingCategory;
      // Categories sort in enum declaration order: site pins, system pins, switched channels,
      // unmapped hardware channels, then software channels. Reordering the enum changes the sort
      // order.
      if (category != otherCategory)
      {
        return category - otherCategory;
      }

      switch (category)
      {
        case ChannelCategory.SitePin:
          var siteCompareResult = CompareBySite(other);
          if (siteCompareResult != 0)
          {
            return siteCompareResult;
          }
          return CompareByPinName(other);
        case ChannelCategory.SystemPin:
          return CompareByPinName(other);
        case ChannelCategory.SwitchedChannel:
        case ChannelCategory.UnmappedHardwareChannel:
          return CompareByChannelIndex(otherChannel);
        case ChannelCategory.SoftwareChannel:
          return CompareToSoftwareChannel(otherChannel);
      }
      // This is reached only if a category value has no case above.
      throw new InvalidStateException($"Channel category {category} is unexpected.");
    }

    [SuppressMessage("Microsoft.Usage", "CA2219:DoNotRaiseExceptionsInExceptionClauses", Justification = "False alarm")]
    private int CompareByChannelIndex(BaseChannel otherChannel)
    {
      // The subtraction can overflow for widely separated indices, since Index accepts the full
      // int range.
      return (int)(Index.CurrentValue - otherChannel.Index.CurrentValue);
    }

    [SuppressMessage("Microsoft.Usage", "CA2219:DoNotRaiseExceptionsInExceptionClauses", Justification = "False alarm")]
    private int CompareBySite(IChannel otherChannel)
    {
      // Site pins are ordered by site number first; pins on the same site fall through to pin
      // name.
      return (int)(PinSiteConfiguration.Site.CurrentValue - otherChannel.PinSiteConfiguration.Site.CurrentValue);
    }

    [SuppressMessage("Microsoft.Usage", "CA2219:DoNotRaiseExceptionsInExceptionClauses", Justification = "False alarm")]
    private int CompareByPinName(IChannel otherChannel)
    {
      // Pin names compare case-sensitively using the UI culture, so the order can differ between
      // locales.
      return string.Compare(PinSiteConfiguration.Pin.CurrentValue, otherChannel.PinSiteConfiguration.Pin.CurrentValue, false, CultureInfo.CurrentUICulture);
    }

    private int CompareToSoftwareChannel(BaseChannel otherChannel)
    {
      var type = GetType();
      var otherType = otherChannel.GetType();
      // Software channels of the same type order by index; different types order by ordinal type
      // name.
      if (type == otherType)
      {
        return CompareByChannelIndex(otherChannel);
      }

      // case for types of different types
      var compareTypes = string.CompareOrdinal(type.Name, otherType.Name);
      Log.Assert(0u, compareTypes != 0, "Type names for software channels of different types are not expected to be equal");
      return compareTypes;
    }

    private ChannelCategory SortingCategory
    {
      get
      {
        // Switched channels are checked first, so a switched channel never falls into a site
        // category.
        if (PinSiteConfiguration.IsSwitchedChannel)
        {
          return ChannelCategory.SwitchedChannel;
        }

        var site = PinSiteConfiguration.Site.CurrentValue;
        // A site of 0 or more means a site pin, and exactly -1 means a system pin. Any other
        // negative site falls through to the software-channel or unmapped-hardware check.
        if (site >= 0)
        {
          return ChannelCategory.SitePin;
        }

        if (site == -1)
        {
          return ChannelCategory.SystemPin;
        }

        if (this is SoftwareChannel)
        {
          return ChannelCategory.SoftwareChannel;
        }
        return ChannelCategory.UnmappedHardwareChannel;
      }
    }

    /// <summary>
    /// Creates <see cref="PlotThickness"/> attribute descriptor.
    /// </summary>
    /// <returns>Instance of <see cref="EnumAttributeDescriptor{TAttributeScalar}"/>.</returns>
    internal virtual IEnumAttribute<int> CreatePlotThickness()
    {
      // Thickness choices are 1 to 5 pixels, with a default of 2.
      return AttributeFactory.CreateEnumAttribute(
        AttributeAccessBehavior.MonitorModeReadOnly,
        UpdateBehavior.UpdateImmediately,
        new HelpSource(nameof(BaseChannel) + "." + nameof(PlotThickness)),
        new Dictionary<int, IEnumValueInformation>(5)
        {
          [1] = new EnumValueInformation
          {
            ValueAsString = LocalizedStrings.ShapeViewModel_StrokeThickness1Pixel,
            Enabled = true,
            Icon = ResourceHelpers.LoadImage(typeof(ShapeViewModel), "SourceModel/Design/Resources/ShapeStrokeThickness1Pixel.png")
          },
          [2] = new EnumValueInformation
          {
            ValueAsString = LocalizedStrings.ShapeViewModel_StrokeThickness2Pixels,
            Enabled = true,
            Icon = ResourceHelpers.LoadImage(typeof(ShapeViewModel), "SourceModel/Design/Resources/ShapeStrokeThickness2Pixels.png")
          },
          [3] = new EnumValueInformation
          {
            ValueAsString = LocalizedStrings.ShapeViewModel_StrokeThickness3Pixels,
            Enabled = true,
            Icon = ResourceHelpers.LoadImage(typeof(ShapeViewModel), "SourceModel/Design/Resources/ShapeStrokeThickness3Pixels.png")
          },
          [4] = new EnumValueInformation
          {
            ValueAsString = LocalizedStrings.ShapeViewModel_StrokeThickness4Pixels,
            Enabled = true,
            Icon = ResourceHelpers.LoadImage(typeof(ShapeViewModel), "SourceModel/Design/Resources/ShapeStrokeThickness4Pixels.png")
          },
          [5] = new EnumValueInformation
          {
            ValueAsString = LocalizedStrings.ShapeViewModel_StrokeThickness5Pixels,
            Enabled = true,
            Icon = ResourceHelpers.LoadImage(typeof(ShapeViewModel), "SourceModel/Design/Resources/ShapeStrokeThickness5Pixels.png")
          }
        }, 2);
    }

    /// <summary>
    /// Override this method if a channel has other channel attributes that can be changed from
    /// the datasheet and can cause changes to the datasheet view-model.
    /// </summary>
    /// <param name="lexicon">Configuration lexicon describing the keywords and schema used in the configuration.</param>
    /// <param name="container">Json container to save the current configuration in, or where configuration can be imported from.</param>
    /// <param name="export">Value indicating whether to export the confuration to Json.</param>
    protected abstract void ExchangeChannelConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export);

    /// <summary>
    /// Collects the attributes of this channel that are synchronized by the synchronize attribute view-model command.
    /// </summary>
    /// <returns>A list of the attributes of this channel that are synchronized.</returns>
    protected abstract IEnumerable<IAttribute> CollectSynchronizedChannelAttributes();

    /// <summary>
    /// Instance method called when attribute <see cref="DiscoveredChannels"/> changes.
    /// </summary>
    protected abstract void OnDiscoveredChannelsChanged();

    /// <summary>
    /// Creates the datasheet attributes for the appearance group.
    /// </summary>
    /// <param name="instrument">Instrument used to update the channel's hardware state.</param>
    /// <param name="parent">The parent group.</param>
    /// <returns>The view model attributes for the appearance group.</returns>
    protected IEnumerable<IViewModelAttribute> CreateAppearanceGroupViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
    {
      // The entries are ordered: visibility, color, then thickness, which is the order they appear
      // in the appearance group.
      return new List<IViewModelAttribute>
      {
        ((IBooleanViewModelAttributeFactory)PlotVisible).CreateBooleanViewModelAttribute(instrument, parent, Strings.PlotVisible, BooleanControlType.CheckBox),
        ((IColorViewModelAttributeFactory)PlotColor).CreateColorViewModelAttribute(instrument, parent, Strings.Color, DefaultPlotColors, DefaultPlotColorsTitle, string.Empty, false, true),
        ((IEnumViewModelAttributeFactory)PlotThickness).CreateEnumViewModelAttribute(instrument, parent, Strings.PlotThickness, EnumControlType.ComboBox)
      };
    }

    /// <summary>
    /// Creates <see cref="PlotColor"/> attribute descriptor. Default color is determined by the
    /// <paramref name="channelIndex"/>.
    /// </summary>
    /// <param name="channelIndex">Channel index.</param>
    /// <returns>Instance of <see cref="StringAttributeDescriptor"/>.</returns>
    private IStringAttribute CreatePlotColor(int channelIndex)
    {
      return AttributeFactory.CreateStringAttribute(
        AttributeAccessBehavior.MonitorModeReadOnly,
        UpdateBehavior.UpdateImmediately,
        new HelpSource(this, nameof(PlotColor)),
        PlotColors.GetPlotColorStringForIndex(channelIndex));
    }

    /// <summary>
    /// Gets the channel icon source, using the channel plot color.
    /// </summary>
    /// <returns>The channel icon source.</returns>
    private ImageSource GetChannelPlotIconSource()
    {
      // The brush is frozen and the image is frozen if possible, so the icon can be shared across
      // threads. A new image is built on every call, using the current plot color.
      var drawingImage = new DrawingImage(new GeometryDrawing(PlotColor.CurrentValue.CreateFrozenSolidColorBrush(), null, (Geometry)InstrumentPanelsResources.Instance["ChannelPlotIconPathData"]));
      drawingImage.TryFreeze();
      return drawingImage;
    }
  }
}
