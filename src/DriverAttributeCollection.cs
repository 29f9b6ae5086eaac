/*
 * Holds a fixed list of driver attributes and fans each operation out to them. Configure and
 * ExchangeConfiguration skip attributes that opt out of persistence, while Query and
 * synchronization cover every stored attribute. View-model creation only includes attributes that
 * report themselves available, and Duplicate gives a new collection built from per-attribute
 * duplicates.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents a collection of driver attributes.
    /// </summary>
    public class DriverAttributeCollection : IDriverAttributeCollection, IConfigurationExchange
    {
        /// <summary>
        /// Set once in the constructor and never reassigned; all members read it in insertion
        /// order.
        /// </summary>
        private readonly IEnumerable<IDriverAttribute> _attributes;

        /// <summary>
        /// Initializes a new instance of the <see cref="DriverAttributeCollection"/> class.
        /// </summary>
        public DriverAttributeCollection(IEnumerable<IDriverAttribute> attributes)
        {
            // Copies the incoming sequence so later changes to the caller's collection do not
            // alter this one; a null argument throws from the List constructor.
            _attributes = new List<IDriverAttribute>(attributes);
        }

        /// <inheritdoc />
        public void Configure(IDriverOperations driverOperations, IChannelParameters channelParameters)
        {
            // Configure only the attributes that should be persisted.
            foreach (IDriverAttribute attribute in _attributes)
            {
                // Attributes without a persistence strategy count as persisted, so only those that
                // explicitly opt out are skipped.
                if (ShouldPersistDriverAttribute(attribute))
                {
                    attribute.Configure(driverOperations, channelParameters);
                }
            }
        }

        /// <inheritdoc />
        public void Query(IDriverOperations driverOperations, IChannelParameters channelParameters)
        {
            foreach (IDriverAttribute attribute in _attributes)
            {
                // Unlike Configure, querying is not filtered by the persistence check.
                attribute.Query(driverOperations, channelParameters);
            }
        }

        /// <inheritdoc />
        public IEnumerable<IViewModelAttribute> CreateViewModelAttributes(IInstrument instrument, IGroupViewModelAttribute parent)
        {
            List<IViewModelAttribute> viewModelAttributes = new List<IViewModelAttribute>();
            // Unavailable attributes get no view-model entry, so the result can be shorter than
            // the stored list.
            var attributesAvailable = _attributes.Where(attribute => attribute.Available);
            foreach (var attribute in attributesAvailable)
            {
                viewModelAttributes.Add(attribute.CreateViewModelAttribute(instrument, parent));
            }
            return viewModelAttributes;
        }

        /// <inheritdoc />
        public IEnumerable<IDriverAttribute> CollectSynchronizedAttributes()
        {
            // Returns the stored list itself, unfiltered, rather than a copy.
            return _attributes;
        }

        /// <inheritdoc />
        public IDriverAttributeCollection Duplicate()
        {
            List<IDriverAttribute> duplicateAttributes = new List<IDriverAttribute>();

            foreach (IDriverAttribute attribute in _attributes)
            {
                duplicateAttributes.Add(attribute.Duplicate());
            }

            // The constructor copies the list again, so the new collection shares no list or
            // attribute instances with this one.
            return new DriverAttributeCollection(duplicateAttributes);
        }

        /// <inheritdoc />
        public void ExchangeConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
        {
            foreach (IDriverAttribute attribute in _attributes)
            {
                if (ShouldPersistDriverAttribute(attribute))
                {
                    // Each persisted attribute is read or written under its own SerializationKey,
                    // with the same export flag deciding the direction.
                    lexicon.ExchangeConfiguration(container, attribute.SerializationKey, attribute, export);
                }
            }
        }
        private bool ShouldPersistDriverAttribute(IDriverAttribute driverAttribute)
        {
            return (driverAttribute as IDriverAttributePersistenceStrategy)?.ShouldPersistAttribute ?? true;
        }
    }
}
