using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework;
using Strings = NationalInstruments.InstrumentFramework.Resources.Strings;

namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// Presents several string attributes as one editable value, for example when multiple items
    /// are selected.
    /// </summary>
    internal sealed class StringCompositeViewModelAttribute : CompositeViewModelAttribute, IStringViewModelAttribute
    {
        #region Data Members
        private IEnumerable<IStringViewModelAttribute> _stringViewModelAttributes;
        #endregion

        #region Constructors
        public StringCompositeViewModelAttribute(IEnumerable<IStringViewModelAttribute> viewModelAttributes, IInstrument instrument, bool showAttributeCount)
            : base(instrument, viewModelAttributes, showAttributeCount) { }
        #endregion

        #region Properties
        public string CurrentValue
        {
            get
            {
                // When the count is shown and the attribute does not take part in multiselect, the
                // count text replaces the value.
                if (ShowAttributeCount && !ParticipatesInMultiselect)
                {
                    return string.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.MultipleItemsSelectedFormat, ViewModelAttributes.Count());
                }
                else
                {
                    // A shared value is shown only if every attribute agrees. Otherwise an empty
                    // string signals mixed values.
                    if (StringViewModelAttributes.All(attribute => attribute.CurrentValue == StringViewModelAttributes.First().CurrentValue))
                    {
                        return StringViewModelAttributes.First().CurrentValue;
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
            }
            set
            {
                // All writes happen under one instrument update lock, so the attributes are
                // changed together as one update.
                using (new InstrumentUpdateLock(Instrument))
                {
                    foreach (var item in StringViewModelAttributes)
                    {
                        item.CurrentValue = value;
                    }
                }
            }
        }

        public FontStyle FontStyle
        {
            get
            {
                // Italics mark the item-count text and are used only when more than one attribute
                // is combined.
                return ShowAttributeCount && ViewModelAttributes.Count() > 1 ? FontStyle.Italics : FontStyle.Regular;
            }
        }
        public override object CurrentValueAsObject
        {
            get
            {
                return CurrentValue;
            }
            set
            {
                this.CurrentValue = (string)value;
            }
        }
        public StringControlType ControlType
        {
            get
            {
                var controlType = StringControlType.None;
                // Only the first attribute decides the control type. First() throws if the
                // composite holds no attributes.
                if (ViewModelAttributes.First() is IStringViewModelAttribute stringViewModelAttribute)
                {
                    controlType = stringViewModelAttribute.ControlType;
                }
                return controlType;
            }
        }

        /// <summary>
        /// Returns the attributes applied to any selected items that can use this composite view model attribute
        /// as its ViewModelAttributes.
        /// </summary>
        /// <remarks>
        /// Since we know that if we constructed a composite view model attribute, then *all* the attributes can
        /// be safely cast to IStringViewModelAttribute, this should be safe. However, there is one case
        /// (hz filter types in one instrument's syncref) where a number of view model attributes get passed into the
        /// constructor that we do not want to modify, such as the start and stop frequency. It is not safe
        /// to take these values and cast them to IStringViewModelAttribute as we would crash the VI.
        /// </remarks>
        private IEnumerable<IStringViewModelAttribute> StringViewModelAttributes
        {
            get
            {
                // The cast list is built once on first use and cached. The lazy evaluation means
                // attributes that are never read as strings are never cast.
                return _stringViewModelAttributes ?? (_stringViewModelAttributes = ViewModelAttributes.Cast<IStringViewModelAttribute>().ToList());
            }
        }
        #endregion

        public bool CanApplyValue(string value)
        {
            // A value is accepted only if every combined attribute accepts it.
            return StringViewModelAttributes.All(s => s.CanApplyValue(value));
        }

        protected override void CreateViewModelAttributeActionList(IViewModelAttributeActionList viewModelAttributeActionList)
        {
            foreach (var item in StringViewModelAttributes)
            {
                // Each action reads the composite value at run time, not a value captured now.
                viewModelAttributeActionList.Add(item, () => this.CurrentValue);
            }
        }
    }
}
