using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Defines helper functions to work with <see cref="IViewModelAttribute"/>s .
    /// </summary>
    public static class ViewModelAttributeUtility
    {
        /// <summary>
        /// A dictionary to map from view model attribute types to view model attributes that can
        /// aggregate documentation with the given type.
        /// </summary>
        private static readonly Dictionary<Type, CreateCompositeViewModelAttributeDelegate> _compositeViewModelAttributeCreationDelegateForViewModelAttributeType =
            new Dictionary<Type, CreateCompositeViewModelAttributeDelegate>
            {
                {typeof (IBooleanViewModelAttribute), CompositeViewModelAttributeFactory.CreateBooleanCompositeViewModelAttribute},
                {typeof (IColorViewModelAttribute), CompositeViewModelAttributeFactory.CreateColorCompositeViewModelAttribute},
                {typeof (IDoubleViewModelAttribute), CompositeViewModelAttributeFactory.CreateDoubleCompositeViewModelAttribute},
                {typeof (IEnumViewModelAttribute), CompositeViewModelAttributeFactory.CreateEnumCompositeViewModelAttribute},
                {typeof (IIntegerViewModelAttribute), CompositeViewModelAttributeFactory.CreateIntegerCompositeViewModelAttribute},
                {typeof (IStringViewModelAttribute), CompositeViewModelAttributeFactory.CreateStringCompositeViewModelAttribute},
                {typeof (IKeyedEnumViewModelAttribute), CompositeViewModelAttributeFactory.CreateKeyedEnumCompositeViewModelAttribute},
            };

        /// <summary>
        /// Gets an aggregate attribute for a given instance of <see cref="IViewModelAttribute"/>
        /// </summary>
        /// <param name="viewModelAttribute">The <see cref="IViewModelAttribute"/> that needs to be aggregated</param>
        /// <param name="attributesToAggregate">The attributes to aggregate</param>
        /// <param name="instrument">The instance of the <see cref="IInstrument"/> to aggregate</param>
        /// <param name="showAttributeCount">Whether to show number of attributes aggregated or not</param>
        /// <returns>An instance of <see cref="IViewModelAttribute"/></returns>
        public static IViewModelAttribute GetCompositeViewModelAttribute(IViewModelAttribute viewModelAttribute, IEnumerable<IViewModelAttribute> attributesToAggregate, IInstrument instrument, bool showAttributeCount)
        {
            // If the attribute implements none of the mapped interfaces, type is null and the
            // indexer throws ArgumentNullException. If the interface is not a key, it throws
            // KeyNotFoundException.
            var type = GetViewModelInterfaceTypeForContentCreator(viewModelAttribute);
            return _compositeViewModelAttributeCreationDelegateForViewModelAttributeType[type](attributesToAggregate, instrument, showAttributeCount);
        }

        /// <summary>
        /// Get the type for the contract creator
        /// </summary>
        /// <param name="viewModelAttribute">An instance of <see cref="IViewModelAttribute"/></param>
        /// <returns>The implemented interface</returns>
        public static Type GetViewModelInterfaceTypeForContentCreator(this IViewModelAttribute viewModelAttribute)
        {
            return GetImplementedInterface(viewModelAttribute, _compositeViewModelAttributeCreationDelegateForViewModelAttributeType.Keys);
        }

        /// <summary>
        /// Gets the implemented interfaces for a given instance of <see cref="IViewModelAttribute"/>
        /// </summary>
        /// <param name="viewModelAttribute">An instance of <see cref="IViewModelAttribute"/></param>
        /// <param name="interfaces">An enumerable containing the interfaces</param>
        /// <returns>The type of the interface</returns>
        public static Type GetImplementedInterface(IViewModelAttribute viewModelAttribute, IEnumerable<Type> interfaces)
        {
            // If the type implements more than one mapped interface, the result follows the order
            // of GetInterfaces, which the runtime does not guarantee, so one mapped interface per
            // type is expected.
            return IntersectImplementedInterfaces(viewModelAttribute, interfaces).ToList().FirstOrDefault();
        }

        private static IEnumerable<Type> IntersectImplementedInterfaces(IViewModelAttribute viewModelAttribute, IEnumerable<Type> intersection)
        {
            if (viewModelAttribute == null)
            {
                // A null attribute gives no match, so the caller receives null rather than an
                // exception.
                return Enumerable.Empty<Type>();
            }
            return viewModelAttribute.GetType().GetInterfaces().ToList().Intersect(intersection);
        }

        /// <summary>
        /// Interface to check if a given string can be applied to the type represented by this delegate
        /// </summary>
        /// <param name="value">The value to check</param>
        /// <returns>Whether the value can be applied to this type</returns>
        public delegate bool CanApplyStringDelegate(string value);

        private delegate IViewModelAttribute CreateCompositeViewModelAttributeDelegate(IEnumerable<IViewModelAttribute> viewModelAttributes, IInstrument instrument, bool showAttributeCount);
    }
}
