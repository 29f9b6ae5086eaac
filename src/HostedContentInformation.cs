using System.Collections.Generic;

using NationalInstruments.InstrumentFramework.Plugins;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Metadata representing panel presentations and start with content paths.
    /// </summary>
    public interface
        IHostedContentInformation
    {
        /// <summary>
        /// Gets or sets the content presentation.
        /// </summary>
        PanelPresentation PanelPresentation { get; set; }

        /// <summary>
        /// Gets or sets the list of files the presentation should use upon loading.
        /// </summary>
        IEnumerable<string> StartupContent { get; set; }
    }
}
