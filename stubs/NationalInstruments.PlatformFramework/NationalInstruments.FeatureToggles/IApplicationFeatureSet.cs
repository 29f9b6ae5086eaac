// Stand-in for NationalInstruments.FeatureToggles.IApplicationFeatureSet of the maker's feature toggle assembly: what the host exports about the application.
using System;

namespace NationalInstruments.FeatureToggles
{
    /// <summary>
    /// The application that hosts the framework, as the host exports it.
    /// </summary>
    public interface IApplicationFeatureSet
    {
        /// <summary>The name that identifies the application.</summary>
        string ApplicationNameIdentifier { get; }

        /// <summary>The version of the application.</summary>
        Version ApplicationVersion { get; }
    }
}
