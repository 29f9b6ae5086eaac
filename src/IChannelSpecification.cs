namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// This interface represents the method of obtaining information from the user to add a channel.
    /// </summary>
    public interface IChannelSpecification
    {
        /// <summary>
        /// The exposed name of the channel created from this specification.  If left empty
        /// then a channel name will be supplied by the platform.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the 0 based index of this channel in the channels collection. This is optional, if a value of -1 is provided, this generic specification does not contain any index information, and the channel collection chooses the position where the new object is inserted.
        /// </summary>
        int Index { get; }

        /// <summary>
        /// Gets the alias used for the specified channel.
        /// </summary>
        string Alias { get; }

        /// <summary>
        /// The hardware channel name that this channel refers to. For example, the PXI 4072 adds a channel named "vm0"
        /// to the instrument - that alone does not provide enough information to perform measurements. The voltmeter channel could be referring to "sc2/vm0".
        /// A source would need to be provided for the instrument channel collection. The source string is also used to connect the behavior source of an instrument panel.
        /// </summary>
        string Source { get; }

        /// <summary>
        /// The hardware function for the channel. For example, a DMM could measure current or voltage. The function should be
        /// specified as a user visible enum token.
        /// </summary>
        string Function { get; }

        /// <summary>
        /// Gets a unique identifier value assigned to the child device of NI-DCPower.
        /// </summary>
        ulong ProductIdentifier { get; }

        /// <summary>
        /// Gets the logical code to convey how an instrument driver categorizes the particular product it supports for NI-DCPower.
        /// </summary>
        DevicePresence DevicePresence { get; }
    }
}
