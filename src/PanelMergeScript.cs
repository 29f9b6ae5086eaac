using System.Xml;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Handles the dynamic merge of the panel control into the panel VI.
    /// </summary>
    public class PanelMergeScript : MergeScript
    {
        public PanelMergeScript(System.Type resourceTypeKey) : base(resourceTypeKey, "PanelMergeScript.gvi")
        {
        }

        /// <summary>
        /// Only the "DAQmx Task" data item is set, to the task name; the configuration argument is
        /// not used.
        /// </summary>
        protected override void TransformXml(XmlNode root, string taskName, string configuration)
        {
            UpdateCurrentValueOfDataItem(root, "DAQmx Task", taskName);
        }
    }
}
