using System;
using System.Collections.Generic;
using NationalInstruments;
using System.Linq;
using System.Diagnostics.Contracts;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Collection of driver attributes.
    /// </summary>
    internal sealed class AttributeCollection : IAttributeCollection
    {
        private readonly List<IAttribute> _attributes = new List<IAttribute>();
        private readonly Object _attributeLock = new Object();

        /// <summary>
        /// Ctor for this type.
        /// </summary>
        public AttributeCollection()
        {
        }

        #region IAttributeCollection Members

        /// <summary>
        /// Adds a list of attributes to the collection.
        /// </summary>
        /// <param name="attributes">The list of attributes to add to the collection.  Must not be null.</param>
        public void AddAttributes(IEnumerable<IAttribute> attributes)
        {
            // Contract.Requires is only checked when contract rewriting is enabled; otherwise
            // AddRange throws on null.
            Contract.Requires(attributes != null, "attributes must not be null");

            lock (_attributeLock)
            {
                _attributes.AddRange(attributes);
            }
        }

        /// <summary>
        /// Clears the attributes from the collection.
        /// </summary>
        /// <returns>The cleared attributes.</returns>
        public IEnumerable<IAttribute> ClearAttributes()
        {
            lock (_attributeLock)
            {
                // Returns a snapshot copied before clearing, so the caller gets the removed
                // attributes while new ones can be added.
                var clearedAttributes = _attributes.ToList();
                _attributes.Clear();
                return clearedAttributes;
            }
        }

        #endregion
    }
}
