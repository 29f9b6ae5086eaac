namespace NationalInstruments.InstrumentFramework.Internal
{
    /// <summary>
    /// The framework's side of an attribute: dirty state, verification and synchronization between mementos.
    /// </summary>
    public interface IAttributeInternal : IAttribute
    {
        /// <summary>
        /// Gets whether the attribute changed since it was last marked clean.
        /// </summary>
        bool Changed { get; }

        /// <summary>
        /// Turns the access and availability checks of value writes back on.
        /// </summary>
        void EnableVerify();

        /// <summary>
        /// Turns the access and availability checks of value writes off, so the framework can write read-only attributes.
        /// </summary>
        void DisableVerify();

        /// <summary>
        /// Allows <see cref="IAttribute.ModifyUpdateBehavior"/>.
        /// </summary>
        void EnableModifyingUpdateBehavior();

        /// <summary>
        /// Makes <see cref="IAttribute.ModifyUpdateBehavior"/> throw again.
        /// </summary>
        void DisableModifyingUpdateBehavior();

        /// <summary>
        /// Takes the value and state of the matching attribute of the other memento.
        /// </summary>
        void UpdateFromAttribute(IAttribute attribute);
    }
}
