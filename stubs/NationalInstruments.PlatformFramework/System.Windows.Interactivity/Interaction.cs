// Stand-in for System.Windows.Interactivity.Interaction of the Blend SDK (no package serves it here): the behaviors attached to an element.
using System.Runtime.CompilerServices;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Holds the behaviors attached to each element.
    /// </summary>
    public static class Interaction
    {
        private static readonly ConditionalWeakTable<DependencyObject, BehaviorCollection> _behaviors = new ConditionalWeakTable<DependencyObject, BehaviorCollection>();

        /// <summary>
        /// Gets the behaviors of an element; a behavior added to them is attached to the element.
        /// </summary>
        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            return _behaviors.GetValue(obj, owner => new BehaviorCollection(owner));
        }
    }
}
