namespace NationalInstruments.InstrumentFramework.TestStandIntegration
{
    /// <summary>
    /// View model for export item shown in the Test Stand export dialog
    /// </summary>
    public class ExportItemViewModel
    {
        /// <summary>
        /// Constructs a new export item view model from a description
        /// </summary>
        /// <param name="description">The description of source group</param>
        public ExportItemViewModel(string description) : this(false, description, string.Empty)
        {
        }

        /// <summary>
        /// Constructs a new export item view model from a description
        /// </summary>
        /// <param name="excluded">Indicates whether the source group is selected for export</param>
        /// <param name="description">The description of source group</param>
        /// <param name="errorMessage">If there are conditions that need to be resolved</param>
        public ExportItemViewModel(bool excluded, string description, string errorMessage)
        {
            // Excluded is true when the item is left out of export; the one-argument constructor
            // creates an included item with no error message.
            Excluded = excluded;
            Description = description;
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Indicates whether the source group is selected for export
        /// </summary>
        public bool Excluded { get; private set; }
        /// <summary>
        /// The description of source group
        /// </summary>
        public string Description { get; private set; }
        /// <summary>
        /// If there are conditions that need to be resolved
        /// </summary>
        public string ErrorMessage { get; private set; }
    }
}
