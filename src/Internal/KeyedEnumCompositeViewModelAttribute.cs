/*
 * Presents several keyed-enum view-model attributes as one. The current key is reported only when
 * every child holds the same key. A written key goes to every child under one InstrumentUpdateLock
 * scope. The choices offered are the intersection of the children's choices. The typed child list
 * is cast from the base class's ViewModelAttributes once and cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using NationalInstruments.InstrumentFramework.Converters;
using NationalInstruments.InstrumentFramework.Internal;

namespace NationalInstruments.InstrumentFramework.Internal
{
    internal sealed class KeyedEnumCompositeViewModelAttribute : CompositeViewModelAttribute,
        IKeyedEnumViewModelAttribute
    {
        private IEnumerable<IKeyedEnumViewModelAttribute> _keyedEnumViewModelAttributes;

        /// <summary>
        /// Children arrive as plain IViewModelAttribute. Their keyed-enum type is checked only when
        /// KeyedEnumViewModelAttributes first casts them.
        /// </summary>
        public KeyedEnumCompositeViewModelAttribute(IEnumerable<IViewModelAttribute> viewModelAttributes,
            IInstrument instrument, bool showAttributeCount) : base(instrument, viewModelAttributes,
            showAttributeCount)
        {
        }

        #region ViewModelAttribute overrides
        public override object CurrentValueAsObject
        {
            get { return CurrentValueKeyString; }
            set { CurrentValueKeyString = (string)value; }
        }
        #endregion

        #region IKeyedEnumViewModelAttribute

        public string CurrentValueKeyString
        {
            get 
            {
                var referenceCurrentValue = KeyedEnumViewModelAttributes.First().CurrentValueKeyString;
                // Equals is called on each child's key, so a null key throws
                // NullReferenceException. A mismatch yields an empty string.
                if (KeyedEnumViewModelAttributes.All(attribute => attribute.CurrentValueKeyString.Equals(referenceCurrentValue)))
                    return referenceCurrentValue;

                return string.Empty; 
            }

            set 
            {
                // With no instrument, the key is dropped and no child is written.
                if (Instrument != null)
                {
                    using (new InstrumentUpdateLock(Instrument))
                    {
                        foreach (var attribute in KeyedEnumViewModelAttributes)
                        {
                            attribute.CurrentValueKeyString = value;
                        }
                    }
                }
            }
        }

        public IEnumerable<IKeyedEnumValueInformation> SupportedKeyedValuesAndInformation
        {
            get 
            { 
                // Aggregate folds Intersect across the children, so {A, B, C}, {B, C} and {C, D}
                // give {C}. Items are compared with their default equality, and the intersection
                // is computed only when enumerated. A single child's own sequence is returned as
                // is, and no children makes Aggregate throw InvalidOperationException.
                return KeyedEnumViewModelAttributes
                    .Select(attribute => attribute.SupportedKeyedValuesAndInformation)
                    .Aggregate(Enumerable.Intersect);
            }
        }
        #endregion

        private IEnumerable<IKeyedEnumViewModelAttribute> KeyedEnumViewModelAttributes
        {
            get
            {
                return _keyedEnumViewModelAttributes ??
                       (_keyedEnumViewModelAttributes =
                           ViewModelAttributes.Cast<IKeyedEnumViewModelAttribute>().ToList());
            }
        }

        protected override void CreateViewModelAttributeActionList(
            IViewModelAttributeActionList viewModelAttributeActionList)
        {
            foreach (var keyedEnumAttribute in KeyedEnumViewModelAttributes)
            {
                viewModelAttributeActionList.Add(keyedEnumAttribute, () => CurrentValueKeyString);
                viewModelAttributeActionList.Add(keyedEnumAttribute, () => SupportedKeyedValuesAndInformation);
            }
        }
    }
}
