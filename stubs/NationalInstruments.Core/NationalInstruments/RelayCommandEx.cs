// Stand-in for NationalInstruments.RelayCommandEx of the maker's core assembly: a relay command with a label and an id.
using System;

namespace NationalInstruments
{
    /// <summary>
    /// A <see cref="RelayCommand"/> that also carries the label and the unique id the host shows and tracks it by.
    /// </summary>
    public class RelayCommandEx : RelayCommand
    {
        /// <summary>
        /// Creates a command that can run when <paramref name="canExecute"/> says so.
        /// </summary>
        public RelayCommandEx(Action<object> execute, Func<object, bool> canExecute) : base(execute, canExecute)
        {
        }

        /// <summary>Gets or sets the command's label.</summary>
        public string LabelTitle { get; set; }

        /// <summary>Gets or sets the command's unique id.</summary>
        public string UniqueId { get; set; }
    }
}
