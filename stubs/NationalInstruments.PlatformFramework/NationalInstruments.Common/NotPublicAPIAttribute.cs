// Stand-in for NationalInstruments.Common.NotPublicAPIAttribute of the maker's common assembly: a marker.
using System;

namespace NationalInstruments.Common
{
    /// <summary>
    /// Marks a member that is public for technical reasons only and is not meant to be called.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class NotPublicAPIAttribute : Attribute
    {
    }
}
