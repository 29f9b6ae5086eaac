using System.Collections.Generic;
using System.Linq;
using System.Windows;
using NationalInstruments.CommonModel;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.InstrumentFramework.Controls.Menu;
using NationalInstruments.Shell;

namespace NationalInstruments.InstrumentFramework.Shell
{
    /// <summary>
    /// A grouping of instrument panels.  
    /// </summary>
    internal class InstrumentPanelsGroupViewModelAttribute : GroupViewModelAttribute, IInstrumentPanelsGroupViewModelAttribute
    {
        /// <summary>
        /// Defines the panels that belong to this group.
        /// </summary>
        /// <param name="name">
        /// The name of the group.
        /// </param>   
        public InstrumentPanelsGroupViewModelAttribute(string name, VisualFactory customVisualFactory)
            : base(false, false, name, null, null)
        {
            // The base is given two false flags and null for two arguments; only the name and the
            // visual factory vary between groups.
            CustomVisualFactory = customVisualFactory;
        }
        
        /// <summary>
        /// Gets and sets a service that decorates the IViewContext with additional context information used by
        /// context menu behaviors attached to the visuals created (CustomVisualFactory, ContextDependentUIFactory).
        /// </summary>
        public ContextMenuService ContextMenuService
        {
            get;
            set;
        }

        /// <summary>
        /// If this group has any exports of controls from itself or its children, this returns the control for the host of the tier 1.
        /// If this group does not have any exports of its own but children produce a custom visual, this will return the custom visual.
        /// Otherwise it returns null.
        /// 
        /// The visual returned from this property may be used  as the header for a tabitem that contains the grouped children content.
        /// </summary>
        public FrameworkElement CustomVisual
        {
            get
            {
                // A new visual is created on every read, so callers should keep the result instead
                // of reading the property again.
                return CustomVisualFactory?.Create().AsFrameworkElement;
            }
        }

        /// <summary>
        /// Returns a custom visual to use for this group's TabItem (if it has one) and overrides an implicit template.
        /// Otherwise null.
        /// </summary>
        public VisualFactory CustomVisualFactory { get; }

        /// <summary>
        /// Validates that the candidate view models are children of this view model.
        /// </summary>
        /// <param name="candidateChildren">The candidate children.</param>
        protected override void ValidateChildren(IEnumerable<IViewModelAttribute> candidateChildren)
        {
        }
    }
}
