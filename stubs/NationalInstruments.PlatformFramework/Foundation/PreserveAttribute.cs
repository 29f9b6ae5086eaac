// Stand-in for Foundation.PreserveAttribute, which the system model schema names: keeps a type's members from being trimmed.
using System;

namespace Foundation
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
