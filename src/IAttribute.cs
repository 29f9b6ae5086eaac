namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Base class for all attribute types. This defines the technical framework attribute value behavior.
    /// </summary>
    public interface IAttribute : IAttributeExchange, IViewModelAttributeFactory, IUpdateActionFactory
    {
        /// <summary>
        /// Gets the <see cref="AttributeAccess"/> (readonly or read/write).
        /// </summary>
        AttributeAccess Access { get; }

        /// <summary>
        /// Gets a value indicating whether the attribute is available. When this property value is true, this indicates that at attribute is currently available (such as, defined) for use, otherwise false.
        /// </summary>
        bool Available { get; }

        /// <summary>
        /// The visible attribute name (<see cref="string" />).
        /// </summary>
        string Label { get; set; }

        /// <summary>
        /// This property can be used by the instrument driver to link to a location in the help that describes this attribute.
        /// For example, you could assign the URL for an online resource or the keyword for an entry in a LabVIEW help report.
        /// </summary>
        IHelpSource HelpSource { get; }

        /// <summary>
        /// Sets the dirty state to false.
        /// </summary>
        void MarkClean();

        /// <summary>
        /// Sets the dirty state to true.
        /// </summary>
        void MarkDirty();

        /// <summary>
        /// Sets the available state to true.
        /// </summary>
        void MarkAvailable();

        /// <summary>
        /// Sets the available state to false.
        /// </summary>
        void MarkNotAvailable();

        /// <summary>
        /// Set the attribute access to read only.
        /// </summary>
        void MarkReadOnly();

        /// <summary>
        /// Set the attribute access to read only.
        /// </summary>
        void UpdateReadWriteAccess();

        /// <summary>
        /// This method shall be used in order to override the value of the UpdateBehavior property after it had been defined at the attribute's instantiation.
        /// </summary>
        /// <param name="updateBehavior">The new value.</param>
        void ModifyUpdateBehavior(UpdateBehavior updateBehavior);

        /// <summary>
        /// Adds an access modifier for the attribute.
        /// </summary>
        /// <param name="modifier">The new value.</param>
        void AddAccessModifier(AttributeAccessModifier modifier);

        /// <summary>
        /// Removes an access modifier from the attribute.
        /// </summary>
        /// <param name="modifier">The modifier to remove.</param>
        void RemoveAccessModifier(AttributeAccessModifier modifier);
    }
}
