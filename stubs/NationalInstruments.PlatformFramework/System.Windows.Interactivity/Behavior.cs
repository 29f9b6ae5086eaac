// Stand-in for System.Windows.Interactivity.Behavior and Behavior<T> of the Blend SDK: a piece of behavior attached to an element.

namespace System.Windows.Interactivity
{
    /// <summary>
    /// A behavior that can be attached to an element.
    /// </summary>
    public abstract class Behavior
    {
        internal abstract void Attach(DependencyObject dependencyObject);

        internal abstract void Detach();
    }

    /// <summary>
    /// A behavior attached to an element of type <typeparamref name="T"/>.
    /// </summary>
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        /// <summary>
        /// Gets the element the behavior is attached to.
        /// </summary>
        protected T AssociatedObject { get; private set; }

        /// <summary>
        /// Called after the behavior is attached to <see cref="AssociatedObject"/>.
        /// </summary>
        protected virtual void OnAttached()
        {
        }

        /// <summary>
        /// Called when the behavior is being detached from <see cref="AssociatedObject"/>.
        /// </summary>
        protected virtual void OnDetaching()
        {
        }

        internal override void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = (T)dependencyObject;
            OnAttached();
        }

        internal override void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }
    }
}
