/*
 * Collects view-model attributes into a tree: items go into the list of top-level items, or into
 * the Children of whichever group was pushed most recently and is still open. PushGroup puts a
 * group on a stack and hands PopGroup to the returned scope. PopGroup removes the group from the
 * stack and adds it to the group beneath it, or to the top level if none is left. Groups close in
 * reverse order of pushing, and a group is attached to its parent only when it is popped, after
 * its own children are added.
 */
using NationalInstruments.InstrumentFramework.Controls;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.Shell;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Abstraction to help construct an instance of <see cref="IViewModelAttribute"/>, using a builder syntax
    /// </summary>
    public abstract class ViewModelAttributeBuilder : IViewModelAttributeBuilder
    {
        /// <summary>
        /// Holds only top-level items. Items added while a group is open go into that group's
        /// Children instead.
        /// </summary>
        private readonly IList<IViewModelAttribute> _attributes = new List<IViewModelAttribute>();
        /// <summary>
        /// Holds the open groups, with the innermost on top. Parent reads the top of this stack.
        /// </summary>
        private readonly Stack<IGroupViewModelAttribute> _groupAttributes = new Stack<IGroupViewModelAttribute>();

        /// <summary>
        /// Initializes an instance of the <see cref="ViewModelAttributeBuilder"/>
        /// </summary>
        /// <param name="attributeUpdater">The strategy to use to update instrument attributes.</param>
        protected ViewModelAttributeBuilder(IAttributeUpdateStrategy attributeUpdater)
        {
            AttributeUpdater = attributeUpdater;
        }

        /// <summary>
        /// The strategy to use to update instrument attributes.
        /// </summary>
        public IAttributeUpdateStrategy AttributeUpdater { get; }

        /// <inheritdoc/>
        public IGroupViewModelAttribute Parent
        {
            get
            {
                // An empty stack means no group is open, so AddItem puts items in the top-level
                // list.
                if (!_groupAttributes.Any())
                {
                    return null;
                }
                return _groupAttributes.Peek();
            }
        }

        /// <inheritdoc/>
        public IEnumerable<IViewModelAttribute> ViewModelAttributes => _attributes;

        /// <inheritdoc/>
        public abstract void AddCustomItem(FrameworkElement customVisual);
        /// <inheritdoc/>
        public abstract void AddCustomItem(VisualFactory customVisualFactory);

        /// <inheritdoc/>
        public void AddItem(IViewModelAttribute viewModelAttribute)
        {
            IGroupViewModelAttribute parent = Parent;
            if (parent == null)
            {
                _attributes.Add(viewModelAttribute);
            }
            else
            {
                // When Children is null or not an IList, a new list replaces it and this item
                // becomes its first entry.
                IList<IViewModelAttribute> list = parent.Children as IList<IViewModelAttribute>;
                if (list == null)
                {
                    list = new List<IViewModelAttribute>();
                    parent.Children = list;
                }
                list.Add(viewModelAttribute);
            }
        }

        /// <inheritdoc/>
        public IDisposable PushGroup(IGroupViewModelAttribute groupAttribute)
        {
            // The group is not added anywhere yet. For example, pushing A and then B puts B into A
            // only when B is popped, and puts A into the top level only when A is popped.
            _groupAttributes.Push(groupAttribute);
            return new BuilderScope(PopGroup);
        }

        /// <inheritdoc/>
        public void AddAutoBooleanCompositeItem(IViewModelAttribute primaryViewModelAttribute, IBooleanAttribute autoBooleanAttribute)
        {
            var autoBooleanGroupViewModelAttribute = new AutoBooleanGroupViewModelAttribute(primaryViewModelAttribute, autoBooleanAttribute, AttributeUpdater);
            AddItem(autoBooleanGroupViewModelAttribute);
        }

        /// <inheritdoc/>
        public void AddAutoInvertedBooleanCompositeItem(IViewModelAttribute primaryViewModelAttribute, IBooleanAttribute autoBooleanAttribute)
        {
            // Differs from AddAutoBooleanCompositeItem only by passing the inverted boolean
            // strategy.
            var booleanStrategy = new BooleanViewModelAttributeStrategyForInvertedBooleanAttribute(autoBooleanAttribute);
            var autoBooleanGroupViewModelAttribute = new AutoBooleanGroupViewModelAttribute(primaryViewModelAttribute, autoBooleanAttribute, AttributeUpdater, booleanStrategy);
            AddItem(autoBooleanGroupViewModelAttribute);
        }

        /// <summary>
        /// Creates a visual factory from the given <see cref="FrameworkElement"/>
        /// </summary>
        /// <param name="visual">Visual to create the visual factory from</param>
        /// <returns>The visual factory created from the visual</returns>
        protected VisualFactory CreateVisualFactory(FrameworkElement visual)
        {
            if (visual == null)
            {
                return null;
            }
            // The lambda returns the same captured element every time it runs.
            return new CustomVisualFactory(() => visual);
        }

        private void PopGroup()
        {
            // Pop comes before AddItem so that Parent is the enclosing group. Adding first would
            // make the group a child of itself.
            IGroupViewModelAttribute groupItem = _groupAttributes.Pop();
            AddItem(groupItem);
        }
    }
}
