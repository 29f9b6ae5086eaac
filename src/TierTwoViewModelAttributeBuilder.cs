using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.Shell;
using System;
using System.Windows;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Builds collections of ViewModelAttributes for tier two configuration.
    /// </summary>
    public sealed class TierTwoViewModelAttributeBuilder : ViewModelAttributeBuilder, ITierTwoViewModelAttributeBuilder
    {
        /// <summary>
        /// Initializes a new non-default instance of the <see cref="TierTwoViewModelAttributeBuilder"/> class.
        /// </summary>
        /// <param name="updateStrategy">The update strategy associated with this builder.</param>
        public TierTwoViewModelAttributeBuilder(IAttributeUpdateStrategy updateStrategy)
            : base(updateStrategy)
        {
        }

        /// <summary>
        /// Creates a group header in the attribute tree with a text label. All attributes that follow this (until the returned
        /// object is disposed) will be added beneath this group.
        /// </summary>
        /// <param name="labelText">User-visible text label for this group</param>
        /// <returns>
        /// An <see cref="IDisposable"/> object that can be disposed to end this group.
        /// </returns>
        public IDisposable AddGroup(string labelText)
        {
            // Disposing the returned object ends the group, so attributes added before disposal
            // are nested under this header.
            var groupAttribute = new TierTwoGroupViewModelAttribute(labelText, null);
            return PushGroup(groupAttribute);
        }

        /// <summary>
        /// Creates a group header in the attribute tree with custom visuals and a text label.
        /// </summary>
        /// <param name="labelText">User-visible text label for this group</param>
        /// <param name="customVisual">User-visible visual for this group</param>
        public void AddCustomGroup(string labelText, FrameworkElement customVisual)
        {
            // Unlike AddGroup, this adds a single item and opens no scope, so later attributes are
            // not nested under it.
            var customGroup = new TierTwoGroupViewModelAttribute(labelText, CreateVisualFactory(customVisual));
            AddItem(customGroup);
        }

        /// <summary>
        /// Creates a group header in the attribute tree with custom visuals and a text label.
        /// </summary>
        /// <param name="labelText">User-visible text label for this group</param>
        /// <param name="customVisualFactory">User-visible visual factory for this group</param>
        public void AddCustomGroup(string labelText, VisualFactory customVisualFactory)
        {
            var customGroup = new TierTwoGroupViewModelAttribute(labelText, customVisualFactory);
            AddItem(customGroup);
        }

        /// <summary>
        /// Creates custom visual attribute representation in the attribute tree for the UI.
        /// </summary>
        /// <param name="customVisual">User-visible visual for this attribute.</param>
        public override void AddCustomItem(FrameworkElement customVisual)
        {
            // An empty label is used so that only the custom visual is shown for this item.
            var customGroup = new TierTwoGroupViewModelAttribute(string.Empty, CreateVisualFactory(customVisual));
            AddItem(customGroup);
        }

        /// <summary>
        /// Creates custom visual attribute representation in the attribute tree for the UI.
        /// </summary>
        /// <param name="customVisualFactory">User-visible visual for this attribute.</param>
        public override void AddCustomItem(VisualFactory customVisualFactory)
        {
            var customGroup = new TierTwoGroupViewModelAttribute(string.Empty, customVisualFactory);
            AddItem(customGroup);
        }

        /// <summary>
        /// Creates custom visual attribute with row height representation in the attribute tree for the UI.
        /// </summary>
        /// <param name="customVisual">User-visible visual for this attribute row.</param>
        /// <param name="customVisualRowHeight">Height of the custom visual attribute row.</param>
        /// <remarks>
        /// There are no restriction on semantics for <paramref name="customVisualRowHeight"/>. All Gridlength types and parameters are valid.
        /// It is on the UI developer to determine the semantic meaning for each type and parameter.
        /// </remarks>
        public void AddCustomItem(FrameworkElement customVisual, GridLength customVisualRowHeight)
        {
            // The row height is passed through unchanged, and any GridLength is accepted.
            var customGroup = new TierTwoGroupViewModelAttribute(string.Empty, CreateVisualFactory(customVisual), customVisualRowHeight);
            AddItem(customGroup);
        }

        /// <summary>
        /// Creates custom visual attribute with row height representation in the attribute tree for the UI.
        /// </summary>
        /// <param name="customVisualFactory">User-visible visual for this attribute row.</param>
        /// <param name="customVisualRowHeight">Height of the custom visual attribute row.</param>
        /// <remarks>
        /// There are no restriction on semantics for <paramref name="customVisualRowHeight"/>. All Gridlength types and parameters are valid.
        /// It is on the UI developer to determine the semantic meaning for each type and parameter.
        /// </remarks>
        public void AddCustomItem(VisualFactory customVisualFactory, GridLength customVisualRowHeight)
        {
            var customGroup = new TierTwoGroupViewModelAttribute(string.Empty, customVisualFactory, customVisualRowHeight);
            AddItem(customGroup);
        }

        /// <summary>
        /// Creates a string representation in the attribute tree for the UI.
        /// </summary>
        /// <param name="labelText">User-visible text label for this part of the tree</param>
        public void AddHeading(string labelText)
        {
            // The header is added as a single item with no visual, so later attributes do not nest
            // under it.
            var customGroup = new TierTwoGroupViewModelAttribute(labelText, null);
            AddItem(customGroup);
        }
    }
}
