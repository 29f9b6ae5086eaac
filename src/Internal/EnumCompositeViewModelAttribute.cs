/*
 * Presents several enum view-model attributes as one. The text value, state and supported choices
 * are combined across members, and a write is fanned out to each member under one
 * InstrumentUpdateLock. Members are cast to IEnumViewModelAttribute lazily on first use and
 * cached.
 */
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework.Internal
{
    sealed class EnumCompositeViewModelAttribute : CompositeViewModelAttribute, IEnumViewModelAttribute
    {
        public EnumCompositeViewModelAttribute(IEnumerable<IEnumViewModelAttribute> viewModelAttributes, IInstrument instrument, bool showAttributeCount) : base(instrument, viewModelAttributes, showAttributeCount)
        {
        }

        public bool AcceptsUserInput
        {
            get
            {
                // User input is accepted only if every member accepts it.
                return EnumViewModelAttributes.All(attribute => attribute.AcceptsUserInput);
            }
        }

        public string CurrentValueAsString
        {
            get
            {
                var referenceCurrentValueAsString = EnumViewModelAttributes.First().CurrentValueAsString;
                // An empty string means the members hold different values.
                return EnumViewModelAttributes.All(attribute => attribute.CurrentValueAsString == referenceCurrentValueAsString) ? referenceCurrentValueAsString : string.Empty;
            }
            set
            {
                // Skips a write when there is no instrument, the value is null, or all members
                // already share this value.
                if (Instrument == null || value == null || value == CurrentValueAsString)
                {
                    return;
                }

                using (new InstrumentUpdateLock(Instrument))
                {
                    foreach (var enumAttribute in EnumViewModelAttributes)
                    {
                        enumAttribute.CurrentValueAsString = value;
                    }
                }
            }
        }

        public string State
        {
            get
            {
                // Error outranks Warning, which outranks anything else. For example, "",
                // "Warning", "" combines to "Warning". Without either, the last member's state
                // wins.
                return EnumViewModelAttributes.Select(attribute => attribute.State).Aggregate((aggregate, current) =>
                    {
                        if (aggregate == "Error" || current == "Error")
                        {
                            return "Error";
                        }
                        else if (aggregate == "Warning" || current == "Warning")
                        {
                            return "Warning";
                        }
                        return current;
                    });
            }
        }

        public IEnumerable<IEnumValueInformation> SupportedValuesAndInformation
        {
            get
            {
                // Only choices offered by every member remain. Intersect uses the default equality
                // of IEnumValueInformation and is evaluated lazily.
                return EnumViewModelAttributes.Select(attribute => attribute.SupportedValuesAndInformation).Aggregate((aggregate, current) => aggregate.Intersect(current));
            }
        }

        public EnumControlType ControlType
        {
            // Taken from the first member only.
            get { return EnumViewModelAttributes.First().ControlType; }
        }

        public override object CurrentValueAsObject
        {
            get { return CurrentValueAsString; }
            set { CurrentValueAsString = (string)value; }
        }

        private IEnumerable<IEnumViewModelAttribute> EnumViewModelAttributes
        {
            get { return _enumViewModelAttributes ?? (_enumViewModelAttributes = ViewModelAttributes.Cast<IEnumViewModelAttribute>().ToList()); }
        }

        protected override void CreateViewModelAttributeActionList(IViewModelAttributeActionList viewModelAttributeActionList)
        {
            // Each member's changes are tied to the two composite properties built from it.
            foreach (var viewModelAttribute in EnumViewModelAttributes)
            {
                viewModelAttributeActionList.Add(viewModelAttribute, () => CurrentValueAsString);
                viewModelAttributeActionList.Add(viewModelAttribute, () => SupportedValuesAndInformation);
            }
        }

        IEnumerable<IEnumViewModelAttribute> _enumViewModelAttributes;
    }
}
