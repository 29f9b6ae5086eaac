namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Defines the update behavior if the attribute should update if the value has changed or only
    /// if the input has no errors.<br />
    /// For example, an attribute should attempt to send the value to the device only when the channel is online.
    /// </summary>
    public interface IAttributeUpdateStrategy
    {
        /// <summary>
        /// Define the update behavior if the attribute should update if the value has changed or only
        /// if the input has no errors.<br />
        /// For example, an attribute should attempt to send the value to the device only when the channel is online.
        /// </summary>
        /// <param name="updateAction">The update action.</param>
        /// <param name="attribute">The attribute.</param>
        void UpdateAttribute(IUpdateAction updateAction, IAttribute attribute);
    }
}
