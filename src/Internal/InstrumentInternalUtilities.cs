/*
 * Discovery turns a system content item into a DeviceDescriptor. DeviceDiscoveryHelper filters the
 * item, gathers the soft front panels that support it, probes it for creation information, and
 * finds a driver factory whose device manager claims it. It then records one placeholder entry
 * plus one entry per soft front panel type whose driver accepts the device. DeviceDescriptor later
 * keeps each copy of the device information in step when names or chassis values change, and
 * raises PropertyChanged. ConfigurationRoot reads or writes instrument and driver settings under
 * one JSON object. CompositeWorkObserver and CompositeViewModelAttribute present several observers
 * or attributes as one.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition.Primitives;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using NationalInstruments.InstrumentFramework.Controls;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.EventTracing;
using NationalInstruments.InstrumentFramework.Plugins;
using NationalInstruments.PlatformFramework;
using NationalInstruments.Semiconductor.Specifications;
using NationalInstruments.SoftFrontPanel;
using NationalInstruments.SoftFrontPanel.Design;
using NationalInstruments.SourceModel;


namespace NationalInstruments.InstrumentFramework.Internal
{
    using PanelPresentation = NationalInstruments.InstrumentFramework.Plugins.PanelPresentation;

    /// <summary>
    /// Holds one device's identity, taken from the first device information it was built with, plus
    /// a per-type record for each soft front panel type that accepted the device. The simple
    /// properties below read that first information live, so updates made through the Update
    /// methods show up immediately.
    /// </summary>
    [DebuggerDisplay("{DeviceName}: {ProductName}")]
    internal sealed class DeviceDescriptor : IDeviceDescriptor, IEquatable<IDeviceCreationInformation>, INotifyPropertyChanged
    {
        /// <summary>
        /// Keyed by model definition type string. Discovery always adds a NoModelDefinitionType
        /// entry first; SupportedSfpTypes hides that key from callers.
        /// </summary>
        private readonly IDictionary<string, SfpSpecificInformation> _specificInformationForSfpType =
            new Dictionary<string, SfpSpecificInformation>();
        
        /// <summary>
        /// Starts at Default and changes only through UpdateServer, which raises PropertyChanged.
        /// </summary>
        public GrpcDeviceServerIdentifier Server { get; private set; } = GrpcDeviceServerIdentifier.Default;

        /// <summary>
        /// Display name stored in the placeholder entry, so
        /// SfpNameForSfpType(NoModelDefinitionType) returns it.
        /// </summary>
        public const string NoSoftFrontPanelName = "Unknown Instrument";

        /// <summary>
        /// Immutable per-type record built once in CreateOrUpdateFromDeviceInformation; the device
        /// information inside it is still changed in place by the Update methods.
        /// </summary>
        [DebuggerDisplay("{Presentations.Count} panel modes, ExpansionSupportType: {ExpansionSupportType}")]
        private sealed class SfpSpecificInformation
        {
            public string Name           { get; }
            public DeviceInformation DeviceInformation { get; }
            public PanelPresentation Presentations { get; }
            public ExpansionSupportType ExpansionSupport { get; }
            public SpecializedModelInformation SpecializedModelInformation { get; }
            
            public SfpSpecificInformation(string sfpName, SpecializedModelInformation specializedModelInfo, IDeviceInformation deviceInformation, PanelPresentation presentations,
                ExpansionSupportType expansionSupport)
            {
                Name            = sfpName;
                // The cast to the concrete DeviceInformation lets the Update methods call
                // UpdateName and the property setters; any other IDeviceInformation implementation
                // throws InvalidCastException here.
                DeviceInformation = (DeviceInformation)deviceInformation;
                Presentations   = presentations;
                ExpansionSupport = expansionSupport;
                SpecializedModelInformation = specializedModelInfo;
            }
        }

        private DeviceDescriptor(IDeviceInformation firstDeviceInformation, IHelpSource helpSource)
        {
            // Same concrete cast as in the per-type record; identity, equality and hashing all
            // come from this object.
            FirstDeviceInformation = (DeviceInformation)firstDeviceInformation;
            HelpSource             = helpSource;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string DeviceName => FirstDeviceInformation.Name;
        public string ProductName => FirstDeviceInformation.ProductName;
        public string SerialNumber => FirstDeviceInformation.SerialNumber;
        public DeviceType DeviceType => FirstDeviceInformation.DeviceType;
        public BusType BusType => FirstDeviceInformation.BusType;
        public ulong ProductIdentifier => FirstDeviceInformation.ProductIdentifier;
        public ulong ProductCategory => FirstDeviceInformation.ProductCategory;
        public string ChassisOrParentName => FirstDeviceInformation.ChassisOrParentName;
        public ulong ChassisOrParentSlot => FirstDeviceInformation.ChassisOrParentSlot;
        public ulong ChassisNumber => FirstDeviceInformation.ChassisNumber;
        public bool IsSimulated => FirstDeviceInformation.IsSimulated;
        public IDeviceCreationInformation FirstDeviceCreationInformation => FirstDeviceInformation.DeviceCreationInformation;
        public IHelpSource HelpSource { get; }

        /// <summary>
        /// Evaluated lazily on each enumeration, so types added later appear; the placeholder key
        /// is filtered out.
        /// </summary>
        public IEnumerable<string> SupportedSfpTypes =>
            _specificInformationForSfpType.Keys.Where(sfpType => sfpType != NoModelDefinitionType);
        
        public bool IsExperimental => FirstDeviceInformation.IsExperimental;

        private DeviceInformation FirstDeviceInformation { get; }

        /// <summary>
        /// Placeholder key that never names a real soft front panel type, so per-type lookups can
        /// still answer for a device with no matching panel.
        /// </summary>
        public const string NoModelDefinitionType = "NationalInstruments.InstrumentFramework.NoModelDefinitionType";
        public const ExpansionSupportType NoChannelExpansion = ExpansionSupportType.None;
    
        /// <summary>
        /// With a null descriptor, a new one is made and deviceInformationForSfp becomes its first
        /// information; otherwise the first information is left as is and only a new per-type entry
        /// is added. Dictionary.Add throws ArgumentException if the same model definition type is
        /// added twice to one descriptor.
        /// </summary>
        public static DeviceDescriptor CreateOrUpdateFromDeviceInformation(DeviceDescriptor queriedDevice,
            IDeviceInformation deviceInformationForSfp, IHelpSource helpSource, string instrumentModelDefinitionType, string softFrontPanelName, SpecializedModelInformation specializedModelInfo,
            PanelPresentation supportedPresentations, ExpansionSupportType expansionSupport)
        {
            if (queriedDevice == null)
            {
                queriedDevice = CreateDeviceDescriptor(deviceInformationForSfp, helpSource);
            }
            queriedDevice._specificInformationForSfpType.Add(instrumentModelDefinitionType,
                new SfpSpecificInformation(softFrontPanelName, specializedModelInfo, deviceInformationForSfp, supportedPresentations, expansionSupport));
            return queriedDevice;
        }

        public static DeviceDescriptor CreateDeviceDescriptor(IDeviceInformation deviceInformationForSfp, IHelpSource helpSource)
        {
            return new DeviceDescriptor(deviceInformationForSfp, helpSource);
        }

        /// <summary>
        /// Renames the first information and every per-type copy so the descriptor and each
        /// per-type query report the same name, then raises one DeviceName change.
        /// </summary>
        public void UpdateDeviceName(string newName)
        {
            FirstDeviceInformation.UpdateName(newName);
            foreach (SfpSpecificInformation sfpInfo in _specificInformationForSfpType.Values)
            {
                sfpInfo.DeviceInformation.UpdateName(newName);
            }
            NotifyPropertyChanged(nameof(DeviceName));
        }

        /// <summary>
        /// Same propagation as UpdateDeviceName, applied to the chassis or parent name through its
        /// setter.
        /// </summary>
        public void UpdateChassisOrParentName(string newName)
        {
            FirstDeviceInformation.ChassisOrParentName = newName;
            foreach (SfpSpecificInformation sfpInfo in _specificInformationForSfpType.Values)
            {
                sfpInfo.DeviceInformation.ChassisOrParentName = newName;
            }
            NotifyPropertyChanged(nameof(ChassisOrParentName));
        }

        /// <summary>
        /// Same propagation for the chassis number; listeners get one ChassisNumber notification
        /// after all copies change.
        /// </summary>
        public void UpdateChassisNumber(ulong newNumber)
        {
            FirstDeviceInformation.ChassisNumber = newNumber;
            foreach (SfpSpecificInformation sfpInfo in _specificInformationForSfpType.Values)
            {
                sfpInfo.DeviceInformation.ChassisNumber = newNumber;
            }
            NotifyPropertyChanged(nameof(ChassisNumber));
        }

        /// <summary>
        /// Compares with the identifier's == so that listeners hear nothing when the same server is
        /// set again.
        /// </summary>
        public void UpdateServer(GrpcDeviceServerIdentifier newServer)
        {
            if (Server == newServer)
            {
                return;
            }

            Server = newServer;
            NotifyPropertyChanged(nameof(Server));
        }

        /// <summary>
        /// Unknown types give an empty string; the placeholder type gives NoSoftFrontPanelName
        /// because that key is present.
        /// </summary>
        public string SfpNameForSfpType(string modelDefintionType)
        {
            if (IsSfpTypeKnown(modelDefintionType))
            {
                return _specificInformationForSfpType[modelDefintionType].Name;
            }

            return string.Empty;
        }

        /// <summary>
        /// Unknown types get a fresh default SpecializedModelInformation rather than null, so
        /// callers need no null check here.
        /// </summary>
        public SpecializedModelInformation SpecializedSfpForSfpType(string modelDefinitionType)
        {
            if (!IsSfpTypeKnown(modelDefinitionType))
            {
                return new SpecializedModelInformation();
            }

            return _specificInformationForSfpType[modelDefinitionType].SpecializedModelInformation;
        }

        /// <summary>
        /// A value of 0 means no presentations; the placeholder entry also stores 0, so it answers
        /// the same as an unknown type.
        /// </summary>
        public PanelPresentation PresentationsForSfpType(string modelDefinitionType)
        {
            if (IsSfpTypeKnown(modelDefinitionType))
            {
                return _specificInformationForSfpType[modelDefinitionType].Presentations;
            }

            return (PanelPresentation)0;
        }

        /// <summary>
        /// The placeholder entry stores NoChannelExpansion, which equals the None returned for
        /// unknown types.
        /// </summary>
        public ExpansionSupportType SupportsExpansionForSfpType(string modelDefinitionType)
        {
            if (IsSfpTypeKnown(modelDefinitionType))
            {
                return _specificInformationForSfpType[modelDefinitionType].ExpansionSupport;
            }

            return ExpansionSupportType.None;
        }

        /// <summary>
        /// ToList copies the sources on each call, so a caller can change the returned list without
        /// affecting the stored capabilities.
        /// </summary>
        public IReadOnlyList<string> SourcesForSfpType(string modelDefinitionType)
        {
            if (IsSfpTypeKnown(modelDefinitionType))
            {
                return _specificInformationForSfpType[modelDefinitionType].DeviceInformation.DeviceCapabilities.Sources.ToList();
            }

            return new List<string>();
        }

        /// <summary>
        /// Unlike the other per-type queries this returns null for an unknown type, so callers must
        /// check.
        /// </summary>
        public IDeviceCapabilities DeviceCapabilitiesForSfpType(string modelDefinitionType)
        {
            if (IsSfpTypeKnown(modelDefinitionType))
            {
                return _specificInformationForSfpType[modelDefinitionType].DeviceInformation.DeviceCapabilities;
            }

            return null;
        }

        /// <summary>
        /// The class is sealed, so the first branch matches only another DeviceDescriptor and
        /// compares first device information. A creation-information object is compared with this
        /// device's creation information. Anything else falls to object equality by reference.
        /// </summary>
        public override bool Equals(object otherObject)
        {
            if (IsExactSameType(otherObject))
            {
                return Equals(otherObject as DeviceDescriptor);
            }

            if (otherObject is IDeviceCreationInformation)
            {
                return ((IEquatable<IDeviceCreationInformation>)this).Equals(otherObject as IDeviceCreationInformation);
            }

            return base.Equals(otherObject);
        }
        
        /// <summary>
        /// Explicit implementation, reached from Equals(object) through the interface cast;
        /// equality rests only on the first device's creation information.
        /// </summary>
        bool IEquatable<IDeviceCreationInformation>.Equals(IDeviceCreationInformation otherCreationInformation)
        {
            return FirstDeviceInformation.DeviceCreationInformation.Equals(otherCreationInformation);
        }

        /// <summary>
        /// The hash uses the same first information that descriptor-to-descriptor equality
        /// compares, so equal descriptors hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return FirstDeviceInformation.GetHashCode();
        }

        private bool IsSfpTypeKnown(string modelDefinitionType)
        {
            return _specificInformationForSfpType.ContainsKey(modelDefinitionType);
        }

        /// <summary>
        /// Called only after IsExactSameType has confirmed a non-null DeviceDescriptor, so
        /// otherDescriptor is never null here.
        /// </summary>
        private bool Equals(DeviceDescriptor otherDescriptor)
        {
            DeviceInformation thisFirstDeviceInformation = FirstDeviceInformation;
            DeviceInformation otherFirstDeviceInformation = otherDescriptor.FirstDeviceInformation;
            return thisFirstDeviceInformation.Equals(otherFirstDeviceInformation);
        }

        private bool IsExactSameType(object otherObject)
        {
            return otherObject != null && GetType().Equals(otherObject.GetType());
        }

        /// <summary>
        /// Every caller passes the name explicitly; without it CallerMemberName would supply the
        /// calling method's name, such as UpdateDeviceName, instead of the property name.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Pairs an instrument and a driver configuration exchanger and runs both against the lexicon's
    /// instrument object of a JSON root.
    /// </summary>
    internal sealed class ConfigurationRoot : IConfigurationRoot
    {
        public ConfigurationRoot(IConfigurationExchange instrumentConfiguration, IConfigurationExchange driverConfiguration)
        {
            InstrumentConfiguration = instrumentConfiguration;
            DriverConfiguration = driverConfiguration;
        }

        public IConfigurationExchange InstrumentConfiguration
        {
            get;
            private set;
        }

        public IConfigurationExchange DriverConfiguration
        {
            get;
            private set;
        }

        /// <summary>
        /// Overwrites both version fields on every export and creates the instrument object only
        /// when absent, so existing instrument content is kept.
        /// </summary>
        private static void PrepareRootObject(IConfigurationLexicon lexicon, JObject jsonRootObject)
        {
            jsonRootObject[lexicon.FormatVersion] = lexicon.Version;
            jsonRootObject[lexicon.ApplicationFormatVersion] = lexicon.ApplicationVersion;

            if (!jsonRootObject.IsPropertyPresent(lexicon.Instrument))
            {
                jsonRootObject[lexicon.Instrument] = new JObject();
            }
        }

        /// <summary>
        /// The export flag sets the direction: true writes into json, false reads from it. The cast
        /// throws InvalidCastException if json is not a JObject. On import, a root without the
        /// instrument key leaves both exchangers untouched; on export, PrepareRootObject guarantees
        /// the key exists.
        /// </summary>
        public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer json, bool export)
        {
            var jsonRootObject = (JObject)json;
            if (export) PrepareRootObject(lexicon, jsonRootObject);
            
            if (jsonRootObject.IsPropertyPresent(lexicon.Instrument))
            {
                var jsonInstrument = (JObject)jsonRootObject[lexicon.Instrument];
                if(export)
                {
                    // The category is written only on export and never read back on import.
                    jsonInstrument[lexicon.Category] = lexicon.InstrumentCategory;
                }

                // The instrument part runs before the driver part, and both use the same
                // instrument object; a null exchanger just skips its part.
                if (InstrumentConfiguration != null)
                {
                    lexicon.ExchangeConfiguration(jsonInstrument, lexicon.InstrumentConfiguration, InstrumentConfiguration, export);
                }

                if (DriverConfiguration != null)
                {
                    lexicon.ExchangeConfiguration(jsonInstrument, lexicon.DriverConfiguration, DriverConfiguration, export);
                }
            }
        }
    }

    /// <summary>
    /// Forwards each work notification to every contained observer in collection order. An
    /// exception thrown by one observer stops the remaining observers from being called for that
    /// notification.
    /// </summary>
    internal sealed class CompositeWorkObserver : IWorkObserver
    {
        private readonly IReadOnlyCollection<IWorkObserver> _workObservers;

        public CompositeWorkObserver(IReadOnlyCollection<IWorkObserver> workObservers)
        {
            _workObservers = workObservers;
        }

        /// <summary>
        /// An array already implements IReadOnlyCollection, so the cast only selects the other
        /// constructor and the array itself is stored.
        /// </summary>
        public CompositeWorkObserver(params IWorkObserver[] workObservers) : this((IReadOnlyCollection<IWorkObserver>)workObservers)
        {
        }

        void IWorkObserver.OnWorkCanceled()
        {
            foreach (IWorkObserver observer in _workObservers)
            {
                observer.OnWorkCanceled();
            }
        }

        void IWorkObserver.OnWorkComplete()
        {
            foreach (IWorkObserver observer in _workObservers)
            {
                observer.OnWorkComplete();
            }
        }

        void IWorkObserver.OnWorkException(AggregateException exception)
        {
            foreach (IWorkObserver observer in _workObservers)
            {
                observer.OnWorkException(exception);
            }
        }
    }

    /// <summary>
    /// Presents several view model attributes as one. Descriptive values come from the first
    /// attribute, while Available, Access and inline editability need all of them and Pending needs
    /// any. For example, one ReadWrite and one ReadOnly attribute give ReadOnly. With no
    /// attributes, First() throws InvalidOperationException while the All-based flags return true.
    /// </summary>
    internal abstract class CompositeViewModelAttribute : BaseViewModel, IViewModelAttribute
    {
        public abstract object CurrentValueAsObject { get; set; }
        public string Name { get { return ViewModelAttributes.First().Name; } }
        public bool Available{ get { return ViewModelAttributes.All(attribute => attribute.Available); } }
        public IHelpSource HelpSource { get { return ViewModelAttributes.First().HelpSource; } }
        public AttributeAccess Access{ get { if (ViewModelAttributes.All(attribute => attribute.Access == AttributeAccess.ReadWrite)) { return AttributeAccess.ReadWrite; } return AttributeAccess.ReadOnly; } }
        public bool IsCellInlineEditable { get { return ViewModelAttributes.All(a => a.IsCellInlineEditable); } }
        /// <summary>
        /// A single attribute counts as participating whatever its own flag says; Count() walks the
        /// whole sequence on each read.
        /// </summary>
        public bool ParticipatesInMultiselect { get { return ViewModelAttributes.Count() == 1 || ViewModelAttributes.All(attribute => attribute.ParticipatesInMultiselect); } set { throw new NotImplementedException(); } }
        public bool Pending { get { return ViewModelAttributes.Any(attribute => attribute.Pending); } }
        public IGroupViewModelAttribute Parent { get { throw new NotImplementedException(); } }
        public string FullyQualifiedName
        {
            get { return ViewModelAttributes.First().FullyQualifiedName; }
        }

        public string ColumnGroupingName
        {
            get { return ViewModelAttributes.First().ColumnGroupingName; }
            set { throw new NotImplementedException(); }
        }
        
        /// <summary>
        /// Kept as the enumerable passed in and enumerated again on every property read, so a lazy
        /// query runs once per access.
        /// </summary>
        public IEnumerable<IViewModelAttribute> ViewModelAttributes { get; }
        public bool LiveUpdate { get { return ViewModelAttributes.First().LiveUpdate; } set { throw new NotImplementedException(); } }
        public double ColumnWeight { get { return ViewModelAttributes.First().ColumnWeight; } set { throw new NotImplementedException(); } }
        public bool ShowInTable { get { return ViewModelAttributes.First().ShowInTable; } set { throw new NotImplementedException(); } }
        public Type ValueType { get { return ViewModelAttributes.First().ValueType; } }
        public ViewModelAttributeOptions ViewModelAttributeOptions  { get { return ViewModelAttributes.First().ViewModelAttributeOptions; } }
        public string DisplayString { get { throw new NotImplementedException(); } }
        protected IInstrument Instrument { get; private set; }
        protected bool ShowAttributeCount { get; private set; }

        protected CompositeViewModelAttribute(IInstrument instrument, IEnumerable<IViewModelAttribute> viewModelAttributes, bool showAttributeCount)
        {
            ViewModelAttributes = viewModelAttributes;
            Instrument = instrument;
            ShowAttributeCount = showAttributeCount;
        }

        public void MarkPending()
        {
            throw new NotImplementedException();
        }

        protected abstract void CreateViewModelAttributeActionList(IViewModelAttributeActionList viewModelAttributeActionList);

        /// <summary>
        /// Child action lists come first and the composite's own list comes last. The composite
        /// list watches each child's Access and Available so a change in any child raises
        /// NotifyPropertyChanged on the composite. Derived classes add their entries before the
        /// list is stored.
        /// </summary>
        public IEnumerable<IViewModelAttributeActionList> CreateViewModelAttributeActionLists()
        {
            List<IViewModelAttributeActionList> viewModelAttributeActionLists = new List<IViewModelAttributeActionList>();
            
            IViewModelAttributeActionList viewModelAttributeActionList = AttributeActionListFactory.CreateViewModelAttributeActionList(NotifyPropertyChanged);
            foreach (IViewModelAttribute attribute in ViewModelAttributes)
            {
                // These lambdas read the composite's Access and Available, so the notification
                // carries the combined value for all children rather than this one child's.
                viewModelAttributeActionList.Add(attribute, () => Access);
                viewModelAttributeActionList.Add(attribute, () => Available);

                IEnumerable<IViewModelAttributeActionList> attributeActionLists = attribute.CreateViewModelAttributeActionLists();
                viewModelAttributeActionLists.AddRange(attributeActionLists);
            }

            // This gives derived classes a chance to add composite actions based on the contained view model attributes
            CreateViewModelAttributeActionList(viewModelAttributeActionList);
            viewModelAttributeActionLists.Add(viewModelAttributeActionList);

            return viewModelAttributeActionLists;
        }

        public IEnumerable<IViewModelAttributeActionList> CreateThrottledViewModelAttributeActionLists()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Flattens the model attributes of every child in order; duplicates shared by children are
        /// kept.
        /// </summary>
        public IEnumerable<IAttribute> GetModelAttributes()
        {
            List<IAttribute> attributes = new List<IAttribute>();
            foreach (IViewModelAttribute viewModelAttribute in ViewModelAttributes)
            {
                attributes.AddRange(viewModelAttribute.GetModelAttributes());
            }
            return attributes;
        }
    }

    /// <summary>
    /// Identifies a discovered system item and builds its DeviceDescriptor from the driver
    /// factories, device managers and soft front panels it was given.
    /// </summary>
    internal sealed class DeviceDiscoveryHelper
    {
        public DeviceDiscoveryHelper(IInstrumentManager instrumentManager, IEnumerable<Lazy<IDriverFactory, IDriverFactoryInformation>> driverFactories, ISoftFrontPanelProvider softFrontPanelProvider)
        {
            this.InstrumentManager = instrumentManager;
            DriverFactories = driverFactories;
            SoftFrontPanelProvider = softFrontPanelProvider;
        }

        /// <summary>
        /// Named return values for readability; they equal plain true and false.
        /// </summary>
        public const bool NotAUsableDevice = false;
        public const bool FoundUsableDevice = true;

        private IInstrumentManager InstrumentManager { get; set; }

        private IEnumerable<Lazy<IDriverFactory, IDriverFactoryInformation>> DriverFactories { get; set; }
        private ISoftFrontPanelProvider SoftFrontPanelProvider { get; set; }

        /// <summary>
        /// Drops references once discovery is over. The identify path reads InstrumentManager and
        /// SoftFrontPanelProvider, so call this only after the last TryIdentifySystemContentItem.
        /// </summary>
        public void FinalizeData()
        {
            InstrumentManager = null;
            DriverFactories = Enumerable.Empty<Lazy<IDriverFactory, IDriverFactoryInformation>>();
            SoftFrontPanelProvider = null;
        }


        /// <summary>
        /// Thin wrapper that passes the item's own probe result and its out value straight through.
        /// </summary>
        public bool TryProbeSystemContentItem(ISystemModelContent candidateItem, GrpcDeviceServerIdentifier server, IEnumerable<string> supportedSfpTypes, out IDeviceCreationInformation probedDeviceCreationInformation)
        {
            if (candidateItem.TryGetDeviceCreationInformation(server, supportedSfpTypes, out probedDeviceCreationInformation))
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Steps run in order: support filter, soft front panel lookup, probe, driver query with a
        /// PXI backplane fallback, per-type collection, then setting the server. Any failing step
        /// returns false with queriedDevice null. The per-type collection takes a snapshot map from
        /// soft front panel type to each factory's device manager.
        /// </summary>
        public bool TryIdentifySystemContentItem(ISystemModelContent candidateItem, IReadOnlyDictionary<string, IReadOnlyDictionary<IDriverFactory, IDeviceManager>> allFactoriesAndManagersForSfpTypeSnapshot, out IDeviceDescriptor queriedDevice)
        {
            queriedDevice = null;

            if (!ShouldProbeDevice(candidateItem))
            {
                return false;
            }

            // The result is not checked; with no matching panels the list is empty and the device
            // still gets a descriptor with only the placeholder entry.
            TryGetSupportedSoftFrontPanels(candidateItem, out var supportedSoftFrontPanels);

            // The same server value picks the remote rule in TryQueryDevice and is stored on the
            // descriptor at the end.
            var server = GrpcDeviceServerIdentifier.FromDevice(candidateItem);
            if (!TryProbeSystemContentItem(candidateItem, server, InstrumentManager.GetSupportedSfpTypes(), out var probedDevice))
            {
                return false;
            }

            // A PXI backplane that no factory claims still gets device information, with no
            // sources and backplane capabilities built from the probe result.
            if (!TryQueryDevice(probedDevice, allFactoriesAndManagersForSfpTypeSnapshot, server.IsRemote, out var deviceInformation))
            {
                if (candidateItem.IsPxiBackplane())
                {
                    deviceInformation = new DeviceInformation(probedDevice.DeviceName, Enumerable.Empty<ISourceInformation>(), new PxiBackplaneCapabilities(probedDevice), probedDevice, server);
                }
                else
                {
                    InstrumentFrameworkEventSource.Log.NoDriverFactoryClaimedDevice(candidateItem);
                    return false;
                }
            }

            CollectSfpSpecificDeviceInformation(probedDevice, deviceInformation, supportedSoftFrontPanels, allFactoriesAndManagersForSfpTypeSnapshot, out queriedDevice);
            // Per-type entries get their server through their own device information; the
            // descriptor's Server property is set only here.
            queriedDevice.UpdateServer(server);

            return true;
        }

        /// <summary>
        /// Items that fail the support check for the manager's soft front panel types are logged
        /// and never probed.
        /// </summary>
        private bool ShouldProbeDevice(ISystemModelContent candidateItem)
        {
            if (candidateItem.IsSupported(InstrumentManager.GetSupportedSfpTypes()))
            {
                return true;
            }
            
            InstrumentFrameworkEventSource.Log.UnsupportedSoftFrontPanelDevice(candidateItem);
            return false;
        }

        /// <summary>
        /// Forces every lazy panel that matches, which creates each one. When more than one
        /// matches, all are kept and the overlap is only logged.
        /// </summary>
        private bool TryGetSupportedSoftFrontPanels(ISystemModelContent probedContent, out IReadOnlyList<ISoftFrontPanel> supportedSoftFrontPanels)
        {
            supportedSoftFrontPanels = SoftFrontPanelProvider.GetSupportedSoftFrontPanels(probedContent).Select(lazySfp => lazySfp.Value).ToList();
            if (supportedSoftFrontPanels.Count <= 0)
            {
                InstrumentFrameworkEventSource.Log.NoMatchingSoftFrontPanelsForDevice(probedContent.Name);
                return false;
            }

            if (supportedSoftFrontPanels.Count > 1)
            {
                InstrumentFrameworkEventSource.Log.MultipleSoftFrontPanelsSupportsDevice(probedContent, supportedSoftFrontPanels);
            }

            return true;
        }

        /// <summary>
        /// Walks every soft front panel type's factories and stops both loops at the first factory
        /// whose manager creates device information. A local device must also be judged persistent
        /// by that factory. Remote devices skip factories without remote support. isReady is false
        /// on entry to every iteration, since any true value ends both loops, so |= acts as plain
        /// assignment.
        /// </summary>
        private bool TryQueryDevice(IDeviceCreationInformation probedDevice, IReadOnlyDictionary<string, IReadOnlyDictionary<IDriverFactory, IDeviceManager>> allFactoriesAndManagersForSfpTypeSnapshot, bool isGrpcDevice, out IDeviceInformation firstDeviceInformation)
        {
            firstDeviceInformation = null;
            var isReady = false;
            foreach (var factoriesAndManagers in allFactoriesAndManagersForSfpTypeSnapshot.Values)
            {
                foreach (var driverFactory in factoriesAndManagers.Keys)
                {
                    if (isGrpcDevice && driverFactory.SupportsRemoteDevices == false)
                    {
                        isReady = false;
                        continue;
                    }
                    
                    var deviceManager = factoriesAndManagers[driverFactory];
                    isReady |= deviceManager.TryCreateDeviceInformation(probedDevice, out IDeviceInformation deviceInformation);
                    if (isReady)
                    {
                        InstrumentFrameworkEventSource.Log.DriverFactoryFoundUsableDevice(driverFactory, probedDevice);

                        if (!isGrpcDevice)
                        {
                            // A temporary descriptor is built only so the factory's persistence
                            // check can see the device; it is then discarded.
                            var dd = DeviceDescriptor.CreateDeviceDescriptor(deviceInformation, probedDevice.HelpSource);
                            if (!driverFactory.DriverUtility.IsDevicePersistent(dd))
                            {
                                isReady = false;
                                InstrumentFrameworkEventSource.Log.DeviceNotPersistent(dd);
                            }
                        }
                    }
                    
                    if (isReady && firstDeviceInformation == null)
                    {
                        firstDeviceInformation = deviceInformation;
                        break;
                    }
                }

                // Ends the outer loop too, so later soft front panel types are never asked once
                // one factory claims the device.
                if (isReady)
                {
                    break;
                }
            }
            

            return isReady;
        }

        /// <summary>
        /// The placeholder entry goes in first, so the driver-claimed deviceInformation becomes
        /// FirstDeviceInformation and drives identity, equality and hashing. Each panel whose
        /// driver accepts the device then adds its own entry. Two panels with the same model
        /// definition type make the second Add throw.
        /// </summary>
        private void CollectSfpSpecificDeviceInformation(IDeviceCreationInformation probedDevice, IDeviceInformation deviceInformation, IReadOnlyList<ISoftFrontPanel> supportedSoftFrontPanels, IReadOnlyDictionary<string, IReadOnlyDictionary<IDriverFactory, IDeviceManager>> allFactoriesAndManagersForSfpTypeSnapshot, out IDeviceDescriptor queriedDevice)
        {
            queriedDevice = DeviceDescriptor.CreateOrUpdateFromDeviceInformation(null, deviceInformation,
                probedDevice.HelpSource, DeviceDescriptor.NoModelDefinitionType, DeviceDescriptor.NoSoftFrontPanelName,
                new SpecializedModelInformation(),
                (PanelPresentation)0, DeviceDescriptor.NoChannelExpansion);

            foreach (ISoftFrontPanel sfpItem in supportedSoftFrontPanels)
            {
                // The out argument reuses the deviceInformation parameter; its original value has
                // already been stored as the first information above.
                if (TryGetSfpSpecificDeviceInformation(sfpItem, probedDevice, allFactoriesAndManagersForSfpTypeSnapshot, out deviceInformation,
                    out string modelDefinitionType, out string softFrontPanelName, out SpecializedModelInformation specializedModelInfo, out PanelPresentation supportedPresentations,
                    out ExpansionSupportType expansionSupport))
                {
                    queriedDevice = DeviceDescriptor.CreateOrUpdateFromDeviceInformation(
                        (DeviceDescriptor)queriedDevice, deviceInformation, probedDevice.HelpSource,
                        modelDefinitionType, softFrontPanelName, specializedModelInfo,
                        supportedPresentations, expansionSupport);
                }
            }
        }

        /// <summary>
        /// The name and model definition type are set before any check, so they hold values even
        /// when false is returned. Returning true needs a driver factory named for the type, remote
        /// support when the device is remote, and a successful TryCreateDeviceInformation.
        /// </summary>
        private bool TryGetSfpSpecificDeviceInformation(ISoftFrontPanel supportedSoftFrontPanel, IDeviceCreationInformation probedDevice, IReadOnlyDictionary<string, IReadOnlyDictionary<IDriverFactory, IDeviceManager>> allFactoriesAndManagersForSfpTypeSnapshot, out IDeviceInformation deviceInformationForSfp, out string instrumentModelDefintionType, out string softFrontPanelName, out SpecializedModelInformation specializedModelInfo, out PanelPresentation supportedPresentations, out ExpansionSupportType expansionSupport)
        {
            deviceInformationForSfp = null;
            softFrontPanelName = supportedSoftFrontPanel.Name;
            instrumentModelDefintionType = supportedSoftFrontPanel.ModelDefinitionType.LocalName;

            var instrumentFactoryInformation = InstrumentManager.GetInstrumentFactoryInformation(instrumentModelDefintionType);
            supportedPresentations = instrumentFactoryInformation.SupportedPanelPresentations;
            expansionSupport = instrumentFactoryInformation.ExpansionSupport;
            
            // A type with no panel presentations is only logged; the device can still be accepted
            // for it.
            if (supportedPresentations == 0)
            {
                InstrumentFrameworkEventSource.Log.DeviceDoesNotSupportInstrumentPanels(probedDevice.DeviceName, instrumentModelDefintionType);
            }

            // C# lambdas cannot capture out parameters, so the value is copied into a local that
            // the predicate can close over.
            var lambdaSafeModelDefinitionType = instrumentModelDefintionType;
            // Drivers are matched by Metadata.InstrumentName equal to the model definition type;
            // the first match wins.
            var driverFactory = DriverFactories.FirstOrDefault(factory => factory.Metadata.InstrumentName.Equals(lambdaSafeModelDefinitionType));
            if (driverFactory == null)
            {
                InstrumentFrameworkEventSource.Log.NoDriverPluginRecognizesDevice(probedDevice.DeviceName, instrumentModelDefintionType);
                specializedModelInfo = new SpecializedModelInformation();
                return false;
            }

            // Reading Value creates the driver factory if it has not been created yet.
            var driver = driverFactory.Value;
            // Remote devices are refused by drivers without remote support, which leaves
            // deviceInformationForSfp null.
            if (probedDevice.Server.IsRemote && driver.SupportsRemoteDevices == false)
            {
                specializedModelInfo = new SpecializedModelInformation();
                return false;
            }

            // Both indexers throw KeyNotFoundException if the snapshot lacks this type or this
            // driver.
            var deviceManager = allFactoriesAndManagersForSfpTypeSnapshot[instrumentModelDefintionType][driver];
            if (!driver.TryCreateDeviceInformation(deviceManager, probedDevice, out deviceInformationForSfp))
            {
                InstrumentFrameworkEventSource.Log.DriverPluginDoesNotSupportDevice(probedDevice.DeviceName, instrumentModelDefintionType, driverFactory.Metadata.DriverName);
                specializedModelInfo = new SpecializedModelInformation();
                return false;
            }

            // Runs only after TryCreateDeviceInformation above has succeeded.
            driver.TryGetSpecializedPanelType(deviceInformationForSfp, out specializedModelInfo);

            // The metadata check below only logs a driver that lacks a minimum version, a package
            // name or registry keys; the method still returns true.
            var driverMetadata = driverFactory.Metadata;
            var driverMinimumVersion = driverMetadata.MinimumVersion;
            var driverPackageName = driverMetadata.PackageName;
            var driverRegistryKeys = driverMetadata.RegistryLocationsForVersion;
            if (string.IsNullOrEmpty(driverMinimumVersion) || string.IsNullOrEmpty(driverPackageName) ||
                driverRegistryKeys == null || !driverRegistryKeys.Any())
            {
                InstrumentFrameworkEventSource.Log.DriverDoesNotAdvertiseMinimumVersion(driverMetadata.DriverName);
            }

            return true;
        }
    }
}
