// Stand-in for NationalInstruments.Core.NIMessageBox of the maker's core assembly: the host's message box, written to the trace listeners.
using System.Diagnostics;

namespace NationalInstruments.Core
{
    /// <summary>
    /// The buttons a message box shows.
    /// </summary>
    public enum NIMessageBoxButton
    {
        /// <summary>An OK button.</summary>
        OK,
    }

    /// <summary>
    /// What a message box shows.
    /// </summary>
    public sealed class MessageBoxShowOptions
    {
        /// <summary>Gets or sets the buttons.</summary>
        public NIMessageBoxButton Button { get; set; }

        /// <summary>Gets or sets the text.</summary>
        public string MessageBoxText { get; set; }
    }

    /// <summary>
    /// Tells the user a message.
    /// </summary>
    public sealed class NIMessageBox
    {
        private readonly MessageBoxShowOptions _options;

        /// <summary>
        /// Initializes a message box with what it shows.
        /// </summary>
        public NIMessageBox(MessageBoxShowOptions options)
        {
            _options = options;
        }

        /// <summary>
        /// Shows the message.
        /// </summary>
        public static void Show(string messageBoxText, string caption = "", NIMessageBoxButton button = NIMessageBoxButton.OK)
        {
            Trace.TraceWarning("{0}: {1}", caption, messageBoxText);
        }

        /// <summary>
        /// Shows this message box.
        /// </summary>
        public void Show()
        {
            Show(_options.MessageBoxText, string.Empty, _options.Button);
        }
    }
}
