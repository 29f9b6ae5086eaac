namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Type of UI control. Combo box or radio button.
    /// </summary>
    public enum EnumControlType
    {
        /// <summary>
        /// No editable UI element is visible. For use by instrument drivers when creating enum representations of
        /// other types (e.g.: event triggers).
        /// </summary>
        None,

        /// <summary>
        /// A UI element that shows the current value and allows for the user to select from the list
        /// of valid values via a drop-down box. This is the traditional enum control type; it is when to normally
        /// choose this type unless you have a specific UI goal.
        /// </summary>
        ComboBox,

        /// <summary>
        /// A collection of edit elements that allow for the user to select from the list of valid values
        /// via multiple radio button selections. The current value is signaled by the selected radio button.
        /// </summary>
        RadioButton,
    }
}
