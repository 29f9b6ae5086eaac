// Stand-in for NationalInstruments.Foundation.PreserveAttribute of the maker's platform: keeps a type's members from being trimmed.
using System;

namespace NationalInstruments.Foundation
{
    /// <summary>
    /// Marks a type whose members must be kept.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class PreserveAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets whether every member of the type is kept.
        /// </summary>
        public bool AllMembers { get; set; }
    }
}
