namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Type of UI control to use to represent a boolean attribute.
    /// </summary>
    public enum BooleanControlType
    {
        /// <summary>
        /// There is no UI element. For use by instrument drivers when creating boolean representations of other types
        /// (e.g.: event branches).
        /// </summary>
        None,

        /// <summary>
        /// A CheckBox control. This is the traditional boolean control type; it is when to normally choose this type unless you have a specific UI goal.
        /// </summary>
        CheckBox,

        /// <summary>
        /// A ToggleButton control.
        /// </summary>
        ToggleButton,

        /// <summary>
        /// A PushButton control.
        /// </summary>
        PushButton,

        /// <summary>
        /// A Switch control.
        /// </summary>
        Switch
    }
}
