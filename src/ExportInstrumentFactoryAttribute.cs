using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Plugins;
using System;
using System.ComponentModel.Composition;

namespace NationalInstruments.InstrumentFramework
{
  /// <summary>
  /// Specifies instrument information that a driver factory class provides for consumption by clients.
  /// </summary>
  /// <remarks>
  /// Use this when an individual driver package supports a single instrument.
  /// </remarks>   
  [MetadataAttribute]
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  public sealed class ExportInstrumentFactoryAttribute : ExportAttribute, IInstrumentFactoryInformation
  {
    private const string DefaultLocalizedNameResourceKey = "InstrumentName";
    private const string DefaultLocalizedDescriptionResourceKey = "InstrumentDescription";
    private const string DefaultLocalizedSignalTypeResourceKey = "InstrumentSignalType";

    /// <summary>
    /// Constructs an object that provides and exports metadata to instrument factories via MEF.
    /// </summary>
    /// <param name="instrumentName">Instrument's name.</param>
    /// <param name="localizeStringsResourceType">Assembly type of the localize strings file.</param>
    /// <param name="localizedNameKey">The localized name resource key.</param>
    /// <param name="localizedDescriptionKey">The localized description resource key.</param>
    /// <param name="localizedSignalTypeKey">The localized signal type resource key.</param>
    /// <param name="imageResourceAssemblyType">The assembly type of the image resource.</param>
    /// <param name="iconSmallResourcePath">The small icon resource path.</param>
    /// <param name="iconLargeResourcePath">The large icon resource path.</param>
    /// <param name="hasInputChannels">Indicates whether this instrument supports input channels.</param>
    /// <param name="hasOutputChannels">Indicates whether this instrument supports output channels.</param>
    /// <param name="weight">Weight of the instrument. The higher the number the further down it will appear in the add instruments list.</param>
    /// <param name="supportedPanelPresentations">Panel presentations supported by this instrument.</param>
    /// <param name="expansionSupport">The type of supported expansion.</param>
    /// <param name="enableUsageLogger">Switch to enable or disable usage logging for this instrument.</param>
    /// <param name="supportsUnifiedLayout">Indicates whether this instrument supports unified layout.</param>
    public ExportInstrumentFactoryAttribute(string instrumentName,
      Type? localizeStringsResourceType = null, string localizedNameKey = DefaultLocalizedNameResourceKey,
      string localizedDescriptionKey = DefaultLocalizedDescriptionResourceKey,
      string localizedSignalTypeKey = DefaultLocalizedSignalTypeResourceKey,
      Type? imageResourceAssemblyType = null, string iconSmallResourcePath = "",
      string iconLargeResourcePath = "", bool hasInputChannels = false, bool hasOutputChannels = false,
      double weight = 1.0, PanelPresentation supportedPanelPresentations = default,
      ExpansionSupportType expansionSupport = ExpansionSupportType.None, bool enableUsageLogger = false,
      bool supportsUnifiedLayout = false)
      : this(instrumentName, GetLocalizedString(localizeStringsResourceType, localizedNameKey),
        GetLocalizedString(localizeStringsResourceType, localizedDescriptionKey),
        GetLocalizedString(localizeStringsResourceType, localizedSignalTypeKey), imageResourceAssemblyType,
        iconSmallResourcePath, iconLargeResourcePath, hasInputChannels, hasOutputChannels, weight,
        supportedPanelPresentations, expansionSupport, enableUsageLogger, supportsUnifiedLayout)
    {
    }

    /// <summary>
    /// Constructs an object that provides and exports metadata to instrument factories via MEF.
    /// </summary>
    /// <param name="instrumentName">Instrument's name.</param>
    /// <param name="localizedName">Instrument's localized name that will be shown in MAX.</param>
    /// <param name="localizedDescription">Instrument's localized description that will be shown in MAX.</param>
    /// <param name="localizedSignalType">Instrument's localized signal type that will be used to filter instruments in MAX.</param>
    /// <param name="imageResourceAssemblyType">The assembly type of the image resource.</param>
    /// <param name="iconSmallResourcePath">The small icon resource path.</param>
    /// <param name="iconLargeResourcePath">The large icon resource path.</param>
    /// <param name="hasInputChannels">Indicates whether this instrument supports input channels.</param>
    /// <param name="hasOutputChannels">Indicates whether this instrument supports output channels.</param>
    /// <param name="weight">Weight of the instrument. The higher the number the further down it will appear in the add instruments list.</param>
    /// <param name="supportedPanelPresentations">Panel presentations supported by this instrument.</param>
    /// <param name="expansionSupport">The type of supported expansion.</param>
    /// <param name="enableUsageLogger">Switch to enable or disable usage logging for this instrument.</param>
    /// <param name="supportsUnifiedLayout">Indicates whether this instrument supports unified layout.</param>
    public ExportInstrumentFactoryAttribute(string instrumentName,
      string localizedName, string localizedDescription = "", string localizedSignalType = "",
      Type? imageResourceAssemblyType = null, string iconSmallResourcePath = "",
      string iconLargeResourcePath = "", bool hasInputChannels = false, bool hasOutputChannels = false,
      double weight = 1.0, PanelPresentation supportedPanelPresentations = default,
      ExpansionSupportType expansionSupport = ExpansionSupportType.None, bool enableUsageLogger = false,
      bool supportsUnifiedLayout = false)
      : base(typeof(IInstrumentFactory))
    {
      // The strings are resolved once when the attribute is built, so the metadata keeps the UI
      // culture that was active when MEF read it.
      InstrumentName = instrumentName;
      LocalizedName = localizedName;
      Description = localizedDescription;
      SignalType = localizedSignalType;
      ImageResourceAssemblyType = imageResourceAssemblyType;
      IconSmallResourcePath = iconSmallResourcePath;
      IconLargeResourcePath = iconLargeResourcePath;
      HasInputChannels = hasInputChannels;
      HasOutputChannels = hasOutputChannels;
      // Weight sets list order in ascending order, so a larger number appears lower in the add
      // instruments list; 1.0 is the default.
      Weight = weight;
      SupportedPanelPresentations = supportedPanelPresentations;
      ExpansionSupport = expansionSupport;
      EnableUsageLogger = enableUsageLogger;
      SupportsUnifiedLayout = supportsUnifiedLayout;
    }

    #region IInstrumentFactoryInformation Properties
    /// <summary>
    /// Gets the instrument name.
    /// </summary>
    /// <value>An instrument's name.</value>
    public string InstrumentName { get; }

    /// <summary>
    /// Gets a value indicating whether this instrument supports unified layout.
    /// </summary>
    public bool SupportsUnifiedLayout { get;}

    /// <summary>
    /// Gets the localized name of the instrument.
    /// </summary>
    /// <value>The localized name.</value>
    public string LocalizedName { get; }

    /// <summary>
    /// Gets the description of the instrument.
    /// </summary>
    /// <value>The description.</value>
    public string Description { get; }

    /// <summary>
    /// Gets the instrument's signal type.
    /// Signal type helps to categorize instruments based on the signal(s) they produce or and their capabilities.
    /// A typical signal type would be like, Analog Input, Analog Output or Digital Input...
    /// If your instrument has more than one signal type it is sufficient to specify the the signal type that is most likely searched for.
    /// </summary>
    public string SignalType { get; }

    /// <summary>
    /// Gets the assembly type of the image resource.
    /// Icons for different device model should be place in a seperate
    /// satellite assembly in the driver folder. The satellite assembly must be called
    /// NationalInstruments.&lt;Instrument Name>.Images.dll and have the same public key
    /// token as the rest of the driver package.
    /// </summary>
    public Type? ImageResourceAssemblyType { get; }

    /// <summary>
    /// Gets the small icon resource path within the image resource assembly.
    /// </summary>
    /// <value>The small icon resource path.</value>
    public string IconSmallResourcePath { get; }

    /// <summary>
    /// Gets the large icon resource path within the image resource assembly.
    /// </summary>
    /// <value>The large icon resource path.</value>
    public string IconLargeResourcePath { get; }

    /// <summary>
    /// Gets a value indicating whether this instrument supports input channels.
    /// </summary>
    /// <value>Whether the instrument supports input channels.</value>
    public bool HasInputChannels { get; }

    /// <summary>
    /// Gets a value indicating whether this instrument supports output channels.
    /// </summary>
    /// <value>Whether the instrument supports output channels.</value>
    public bool HasOutputChannels { get; }

    /// <summary>
    /// Gets the weight/ranking of the instrument.
    /// This is used to display the instruments in the UI.
    /// </summary>
    public double Weight { get; }

    /// <summary>
    /// Gets the panel presentations supported by this instrument.
    /// </summary>
    /// <value>Supported panel presentation.</value>
    public PanelPresentation SupportedPanelPresentations { get; }

    /// <summary>
    /// Gets the type of supported expansion.
    /// </summary>
    /// <value>The supported expansion.</value>
    public ExpansionSupportType ExpansionSupport { get; }

    /// <summary>
    /// Gets the switch to enable or disable usage logging.
    /// </summary>
    /// <value>The logging switch.</value>
    public bool EnableUsageLogger { get; }
    #endregion

    /// <summary>
    /// Gets the localized string based on resource key.
    /// </summary>
    /// <param name="localizeStringsResourceType">Assembly type of localized strings file.</param>
    /// <param name="resourceKey">The resource key.</param>
    /// <returns>The localized string.</returns>
    private static string GetLocalizedString(Type? localizeStringsResourceType, string resourceKey)
    {
      // A key missing from the resource type yields the shared missing-string text, not an
      // exception, so a wrong key shows up as that text in the UI.
      return LocalizationHelpers.GetLocalizedString(localizeStringsResourceType, resourceKey, PublicResources.MissingStringResource);
    }
  }
}
