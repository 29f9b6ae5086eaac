using System;
using System.Xml;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Class for merging diagram scripts.
    /// </summary>
    public class DiagramMergeScript : MergeScript
    {
        /// <summary>
        /// Gets the default resource file name.
        /// </summary>
        public const string DefaultResourceFileName = "MergeScript.gvi";

        /// <summary>
        /// Initializes a new instance of the <see cref="DiagramMergeScript" /> class.
        /// </summary>
        /// <param name="resourceTypeKey">The resource type key.</param>
        /// <param name="resourceFileName">The resource file name.</param>
        public DiagramMergeScript(Type resourceTypeKey, string resourceFileName = DefaultResourceFileName)
            : base(resourceTypeKey, resourceFileName)
        {
        }

        /// <summary>
        /// Transforms the xml root with the given parameters.
        /// </summary>
        /// <param name="root">The xml root.</param>
        /// <param name="taskName">The realtime instrument task name.</param>
        /// <param name="configuration">The instrument configuration.</param>
        protected override void TransformXml(XmlNode root, string taskName, string configuration)
        {
            // The "task in" literal is set to the task name before the labels are changed.
            UpdateValueOfLiteral(root, "task in", taskName);

            UpdateNodeLabel(root, "task in", Strings.MergeScriptTaskLabel);
            UpdateNodeLabel(root, "data", Strings.MergeScriptDataLabel);
            // The data item gets the same localized text as its label, so its name and caption
            // match.
            UpdateNameOfDataItem(root, "data", Strings.MergeScriptDataLabel);
        }
    }
}
