using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.TestStandIntegration
{
    /// <summary>
    /// Represents configuration type for collection, to be used in testStandIntegrationOperation.
    /// </summary>
    [DebuggerDisplay(@"ConfigurationType = {ConfigurationType}, ConfigurationTypeList.Count = {_configurationTypeList.Count}")]
    public sealed class ConfigurationCollectionValue : BaseConfigurationType, IConfigurationCollectionValue
    {
        /// <summary>
        /// Insertion order is kept, and duplicates are allowed.
        /// </summary>
        private readonly IList<IConfigurationType> _configurationTypeList = new List<IConfigurationType>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationCollectionValue" /> class.
        /// </summary>
        public ConfigurationCollectionValue() : base(ConfigurationType.Collection)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationCollectionValue" /> class with a list of configuration types.
        /// </summary>
        /// <param name="configurationTypeList">The list of configuration type.</param>
        public ConfigurationCollectionValue(IEnumerable<IConfigurationType> configurationTypeList) : base(ConfigurationType.Collection)
        {
            // The enumerable is copied into the private list when constructed, so later changes to
            // the caller's sequence are not seen.
            _configurationTypeList.AddRange(configurationTypeList);
        }

        /// <summary>
        /// Gets the list of configuration types.
        /// </summary>
        public IEnumerable<IConfigurationType> ConfigurationTypeList => _configurationTypeList;

        /// <summary>
        /// Adds a configuration type to the collection.
        /// </summary>
        /// <param name="configurationType">The configuration type.</param>
        public void AddConfigurationType(IConfigurationType configurationType)
        {
            Verifier.VerifyArgumentIsNotNull(configurationType, nameof(configurationType));
            // Null entries are rejected here, though the range constructor does not check its
            // items.
            _configurationTypeList.Add(configurationType);
        }

        /// <summary>
        /// Clears the collection.
        /// </summary>
        public void Clear()
        {
            _configurationTypeList.Clear();
        }
    }

    /// <summary>
    /// Represents configuration type for a container (array) of elements, to be used in testStandIntegrationOperation.
    /// </summary>
    [DebuggerDisplay(@"ConfigurationType = {ConfigurationType}, ConfigurationElementList.Count = {_configurationElementList.Count}")]
    public sealed class ConfigurationContainerValue : BaseConfigurationType, IConfigurationContainerValue
    {
        private readonly IList<IConfigurationElement> _configurationElementList = new List<IConfigurationElement>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationContainerValue" /> class.
        /// </summary>
        public ConfigurationContainerValue() : base(ConfigurationType.Container)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationContainerValue" /> class with a list of configuration types.
        /// </summary>
        /// <param name="configurationElements">The configuration elements this container should add.</param>
        public ConfigurationContainerValue(IEnumerable<IConfigurationElement> configurationElements)
        : base(ConfigurationType.Container)
        {
            // Items are copied without any null check, unlike with AddConfigurationElement.
            _configurationElementList.AddRange(configurationElements);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationContainerValue" /> class with configuration elements.
        /// </summary>
        /// <param name="configurationElements">The configuration elements this container should add.</param>
        public ConfigurationContainerValue(params IConfigurationElement[] configurationElements) : this(configurationElements.AsEnumerable())
        {
        }

        /// <summary>
        /// Gets the list of container configuration elements.
        /// </summary>
        public IEnumerable<IConfigurationElement> ConfigurationElementList => _configurationElementList;

        /// <summary>
        /// Adds a configuration element to the collection.
        /// </summary>
        /// <param name="configurationElement">The configuration element.</param>
        public void AddConfigurationElement(IConfigurationElement configurationElement)
        {
            Verifier.VerifyArgumentIsNotNull(configurationElement, nameof(configurationElement));
            _configurationElementList.Add(configurationElement);
        }


        /// <summary>
        /// Adds a range of configuration elements to the collection.
        /// </summary>
        /// <param name="configurationElementList">The configuration element list.</param>
        public void AddConfigurationElementList(IEnumerable<IConfigurationElement> configurationElementList)
        {
            Verifier.VerifyArgumentIsNotNull(configurationElementList, nameof(configurationElementList));
            foreach (var configurationElement in configurationElementList)
            {
                _configurationElementList.Add(configurationElement);
            }
        }

        /// <summary>
        /// Adds a range of configuration elements to the collection.
        /// </summary>
        /// <param name="configurationElements">The configuration elements.</param>
        public void AddConfigurationElementList(params IConfigurationElement[] configurationElements)
        {
            // A null array reaches AsEnumerable before the null check in the overload that this
            // calls.
            AddConfigurationElementList(configurationElements.AsEnumerable());
        }

        /// <summary>
        /// Clears the collection.
        /// </summary>
        public void Clear()
        {
            _configurationElementList.Clear();
        }
    }

    /// <summary>
    /// Represents the configuration type for a configuration value, to be used in testStandIntegrationOperation.
    /// </summary>
    [DebuggerDisplay(@"ConfigurationType = {ConfigurationType}, Value = {Value}")]
    public sealed class ConfigurationSingleValue : BaseConfigurationType, IConfigurationSingleValue
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationSingleValue" /> class with the specified value of string type.
        /// </summary>
        /// <param name="value">The value.</param>
        public ConfigurationSingleValue(string value) : base(ConfigurationType.SingleValue)
        {
            // A null string is rejected, while the object overload accepts null, so which overload
            // applies decides whether null is allowed.
            Verifier.VerifyArgumentIsNotNull(value, nameof(value));
            Value = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationSingleValue" /> class with the specified value of any type.
        /// </summary>
        /// <param name="value">The value.</param>
        public ConfigurationSingleValue(object value) : base(ConfigurationType.SingleValue)
        {
            // Any value is stored as it is, null included.
            Value = value;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public Object Value { get; }
    }
}
