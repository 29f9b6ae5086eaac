using System;
using System.Collections.Generic;
using System.Windows;
using NationalInstruments.Shell;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Builds a panel's list of view model attributes, in groups.
    /// </summary>
    public interface IViewModelAttributeBuilder
    {
        /// <summary>
        /// The group being built; null at the top level.
        /// </summary>
        IGroupViewModelAttribute Parent { get; }

        /// <summary>
        /// The strategy the built view model attributes update their attributes through.
        /// </summary>
        IAttributeUpdateStrategy AttributeUpdater { get; }

        /// <summary>
        /// The view model attributes of the top level.
        /// </summary>
        IEnumerable<IViewModelAttribute> ViewModelAttributes { get; }

        /// <summary>
        /// Adds a custom visual.
        /// </summary>
        void AddCustomItem(FrameworkElement customVisual);

        /// <summary>
        /// Adds a custom visual made by the factory.
        /// </summary>
        void AddCustomItem(VisualFactory customVisualFactory);

        /// <summary>
        /// Adds a view model attribute to the group being built.
        /// </summary>
        void AddItem(IViewModelAttribute viewModelAttribute);

        /// <summary>
        /// Starts a group; disposing the result ends it.
        /// </summary>
        IDisposable PushGroup(IGroupViewModelAttribute groupAttribute);

        /// <summary>
        /// Adds an item with an automatic check box that controls it.
        /// </summary>
        void AddAutoBooleanCompositeItem(IViewModelAttribute primaryViewModelAttribute, IBooleanAttribute autoBooleanAttribute);

        /// <summary>
        /// Adds an item with an automatic check box, inverted, that controls it.
        /// </summary>
        void AddAutoInvertedBooleanCompositeItem(IViewModelAttribute primaryViewModelAttribute, IBooleanAttribute autoBooleanAttribute);
    }
}
