// Stand-in for NationalInstruments.Core.ResourceHelpers of the maker's core assembly.
using System;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Names the WPF resources of an assembly.
    /// </summary>
    public static class ResourceHelpers
    {
        /// <summary>
        /// The pack URI of the resource of the type's assembly.
        /// </summary>
        public static Uri MakeResourceUri(Type type, string name) =>
            new Uri($"pack://application:,,,/{type.Assembly.GetName().Name};component/{name}", UriKind.Absolute);
    }
}
