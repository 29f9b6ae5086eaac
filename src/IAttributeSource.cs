namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents the an instrument configuration source, which shares the attribute information.
    /// </summary>
    /// <remarks>
    /// <see cref="IInstrument"/> and <see cref="IChannel"/> are the attribute sources. 
    /// </remarks>
    public interface IAttributeSource
    {
        /// <summary>
        /// The global <see cref="IAttributeSource"/> shall add and return all synchronized attributes in the instrument.
        /// </summary>
        /// <returns>
        /// Returns synchronized attributes collected from IAttributeSource.CollectSynchronizedAttributes.
        /// </returns>
        System.Collections.Generic.IEnumerable<IAttribute> CollectSynchronizedAttributes();

        /// <summary>
        /// Gets the attributes that cause the instrument panel's layout to change at runtime.
        /// </summary>
        /// <remarks>
        /// If an attribute that has runtime changes to its label, description, or value format occurs,
        /// the instrument framework may need to perform some computation to ensure that the attribute is
        /// shown correctly within the space allotted on the instrument panel. The instrument framework will perform
        /// this computation at specific points in the instrument session lifecycle, including when the model is online,
        /// after the attribute's value has changed, and when the model is saved.
        /// </remarks>
        /// <returns>
        /// Returns a collection of attributes.
        /// </returns>
        System.Collections.Generic.IEnumerable<IAttribute> GetAttributesCausingLayoutChange();

        /// <summary>
        /// Clones an instance of this class.
        /// </summary>
        /// <returns>The clone instance.</returns>
        IAttributeSource Clone();
    }
}
