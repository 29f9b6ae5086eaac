using NationalInstruments.InstrumentFramework.Internal;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Creates composites of the correct type for existing view model attributes.
    /// </summary>
    public static class CompositeViewModelAttributeFactory
    {
        /// <summary>
        /// Creates a boolean composite attribute for the provided collection of boolean attributes.
        /// View model attributes must be of type <see cref="IBooleanViewModelAttribute"/> or null is returned.
        /// </summary>
        public static IViewModelAttribute CreateBooleanCompositeViewModelAttribute(IEnumerable<IViewModelAttribute> viewModelAttributes,
                                                                            IInstrument instrument,
                                                                            bool showAttributeCount)
        {
            // Null is returned, not an exception, when the types are mixed; callers must check for
            // null.
            if (!AllAttributesOfType<IBooleanViewModelAttribute>(viewModelAttributes))
            {
                return null;
            }

            // ToList takes a snapshot, so later changes to the source enumerable do not alter the
            // composite's members.
            return new BooleanCompositeViewModelAttribute(viewModelAttributes.Cast<IBooleanViewModelAttribute>().ToList(),
                                                   instrument,
                                                   showAttributeCount);
        }

        /// <summary>
        /// Creates a double composite attribute for the provided collection of double attributes.
        /// View model attributes must be of type <see cref="IDoubleViewModelAttribute"/> or null is returned.
        /// </summary>
        public static IViewModelAttribute CreateDoubleCompositeViewModelAttribute(IEnumerable<IViewModelAttribute> viewModelAttributes,
                                                                           IInstrument instrument,
                                                                           bool showAttributeCount)
        {
            // Every attribute must be a double attribute and share the first one's view model
            // interface type.
            if (!AllAttributesOfType<IDoubleViewModelAttribute>(viewModelAttributes))
            {
                return null;
            }

            // The composite receives a materialized list of the cast attributes.
            return new DoubleCompositeViewModelAttribute(viewModelAttributes.Cast<IDoubleViewModelAttribute>().ToList(),
                                                 instrument,
                                                 showAttributeCount);
        }

        /// <summary>
        /// Creates an enum composite attribute for the provided collection of enum attributes.
        /// View model attributes must be of type <see cref="IEnumViewModelAttribute"/> or null is returned.
        /// </summary>
        public static IViewModelAttribute CreateEnumCompositeViewModelAttribute(IEnumerable<IViewModelAttribute> viewModelAttributes,
                                                                         IInstrument instrument,
                                                                         bool showAttributeCount)
        {
            // Mixed or mismatched attributes give null instead of a composite.
            if (!AllAttributesOfType<IEnumViewModelAttribute>(viewModelAttributes))
            {
                return null;
            }

            return new EnumCompositeViewModelAttribute(viewModelAttributes.Cast<IEnumViewModelAttribute>().ToList(),
                                                instrument,
                                                showAttributeCount);
        }

        /// <summary>
        /// Creates a keyed enum composite attribute for the provided collection of keyed enum attributes.
        /// View model attributes must be of type <see cref="IKeyedEnumViewModelAttribute"/> or null is returned.
        /// </summary>
        public static IViewModelAttribute CreateKeyedEnumCompositeViewModelAttribute(IEnumerable<IViewModelAttribute> viewModelAttributes,
                                                                              IInstrument instrument,
                                                                              bool showAttributeCount)
        {
            // Keyed enum attributes are checked separately from plain enum ones, so each kind only
            // combines with its own kind.
            if (!AllAttributesOfType<IKeyedEnumViewModelAttribute>(viewModelAttributes))
            {
                return null;
            }

            return new KeyedEnumCompositeViewModelAttribute(viewModelAttributes.Cast<IKeyedEnumViewModelAttribute>().ToList(),
                                                     instrument,
                                                     showAttributeCount);
        }

        /// <summary>
        /// Creates an integer composite attribute for the provided collection of integer attributes.
        /// View model attributes must be of type <see cref="IIntegerViewModelAttribute"/> or null is returned.
        /// </summary>
        public static IViewModelAttribute CreateIntegerCompositeViewModelAttribute(IEnumerable<IViewModelAttribute> viewModelAttributes,
                                                                            IInstrument instrument,
                                                                            bool showAttributeCount)
        {
            // An integer composite is built only when all inputs are integer attributes with the
            // same interface type.
            if (!AllAttributesOfType<IIntegerViewModelAttribute>(viewModelAttributes))
            {
                return null;
            }

            return new IntegerCompositeViewModelAttribute(viewModelAttributes.Cast<IIntegerViewModelAttribute>().ToList(),
                                                    instrument,
                                                    showAttributeCount);
        }

        /// <summary>
        /// Creates a string composite attribute for the provided collection of string attributes.
        /// View model attributes must be of type <see cref="IStringViewModelAttribute"/> or null is returned.
        /// </summary>
        public static IViewModelAttribute CreateStringCompositeViewModelAttribute(IEnumerable<IViewModelAttribute> viewModelAttributes,
                                                                           IInstrument instrument,
                                                                           bool showAttributeCount)
        {
            // A mismatch in any attribute gives null for the whole group.
            if (!AllAttributesOfType<IStringViewModelAttribute>(viewModelAttributes))
            {
                return null;
            }

            return new StringCompositeViewModelAttribute(viewModelAttributes.Cast<IStringViewModelAttribute>().ToList(),
                                                  instrument,
                                                  showAttributeCount);
        }

        /// <summary>
        /// Creates a color composite attribute for the provided collection of color attributes.
        /// View model attributes must be of type <see cref="IColorViewModelAttribute"/> or null is returned.
        /// </summary>
        public static IViewModelAttribute CreateColorCompositeViewModelAttribute(IEnumerable<IViewModelAttribute> viewModelAttributes,
                                                                          IInstrument instrument,
                                                                          bool showAttributeCount)
        {
            // Color attributes go through the same all-or-nothing check as the other kinds.
            if (!AllAttributesOfType<IColorViewModelAttribute>(viewModelAttributes))
            {
                return null;
            }

            return new ColorCompositeViewModelAttribute(viewModelAttributes.Cast<IColorViewModelAttribute>().ToList(),
                                                  instrument,
                                                  showAttributeCount);
        }

        /// <summary>
        /// Ensures every attribute in the enumerable can be cast down to the provided type and shares
        /// the view model interface type of the first attribute.
        /// </summary>
        private static bool AllAttributesOfType<T>(IEnumerable<IViewModelAttribute> viewModelAttributes) where T : IViewModelAttribute
        {
            // First throws on an empty sequence, so callers must pass at least one attribute.
            var viewModelInterface = viewModelAttributes.First().GetViewModelInterfaceTypeForContentCreator();
            // Being of type T is not enough: each attribute's interface type must also match the
            // first one, so one composite never mixes content creators.
            return viewModelAttributes.All(attribute => attribute is T && attribute.GetViewModelInterfaceTypeForContentCreator() == viewModelInterface);
        }
    }
}
