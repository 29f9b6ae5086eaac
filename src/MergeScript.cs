/*
 * Turns an XML layout document embedded as an assembly resource into a merge script string. On the
 * first successful call the resource is parsed and cached, together with a namespace manager
 * holding five prefixes. Each later call deep-clones the cache and lets the subclass's
 * TransformXml edit the clone through the protected Update helpers. It then wraps selected parts
 * of the clone in MergeItem elements. The helpers find nodes with XPath through NamespaceManager,
 * so they work only after CreateMergeScriptString has loaded the document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Handler for the dynamic merge of the VI controls into the panel VIs
    /// </summary>
    public abstract class MergeScript : IMergeScript
    {
        /// <summary>
        /// Any type from the assembly that holds the resource; both its assembly and its namespace
        /// are used to locate the resource.
        /// </summary>
        private readonly Type resourceTypeKey;
        private readonly string resourceFileName;
        /// <summary>
        /// Parsed resource, cached after the first successful load and never edited directly, since
        /// every call works on a clone.
        /// </summary>
        private XmlDocument xmlDocument;

        /// <summary>
        /// Perform customized transform on the XML
        /// </summary>
        /// <param name="root">The root node will be modified during the transform process</param>
        /// <param name="taskName">The task name of the FP running under.</param>
        /// <param name="configuration">The configuration node of the FPSource node.</param>
        protected abstract void TransformXml(XmlNode root, string taskName, string configuration);

        /// <summary>
        /// Initializes a new instance of the <see cref="MergeScript"/> class.
        /// </summary>
        /// <param name="resourceTypeKey">Any type within the assembly (acts as a key to the assembly)</param>
        /// <param name="resourceFileName">The name of the gvi resource file name containing the merge script within the assembly</param>
        protected MergeScript(Type resourceTypeKey, string resourceFileName)
        {
            this.resourceTypeKey = resourceTypeKey;
            this.resourceFileName = resourceFileName;
        }

        /// <summary>
        /// Gets the namespace manager.
        /// </summary>
        /// <value>The namespace manager.</value>
        protected XmlNamespaceManager NamespaceManager { get; private set; }

        /// <summary>
        /// Creates the merge script string.
        /// </summary>
        /// <param name="taskName">The task name of the FP running under.</param>
        /// <param name="configuration">The configuration node of the FPSource node.</param>
        /// <param name="logger">The logger to be used for logging debug information.</param>
        /// <returns>The string of the merge script.</returns>
        public string CreateMergeScriptString(string taskName, string configuration, ICeipLogger logger)
        {
            //
            // Read the file from resource lazily.
            //
            if (this.xmlDocument == null)
            {
                // A missing key or file name yields an empty script and leaves the cache unset, so
                // the check runs again on the next call.
                if (this.resourceTypeKey == null || string.IsNullOrEmpty(this.resourceFileName))
                {
                    return string.Empty;
                }

                // For a key type in namespace A.B and file name P.gvi, the resource looked up is
                // A.B.P.gvi.
                var path = this.resourceTypeKey.Namespace + "." + this.resourceFileName;
                var gviContent = ReadAssemblyResourceFile(this.resourceTypeKey.Assembly, path);
                // An absent or empty resource also returns an empty script without caching, so a
                // later call tries the load again.
                if (string.IsNullOrEmpty(gviContent))
                {
                    return string.Empty;
                }

                // Logged once per instance, on the first successful read, before parsing.
                logger.LogMergeScriptDropped(this.resourceFileName);

                this.xmlDocument = new XmlDocument();
                this.xmlDocument.LoadXml(gviContent);

                // The prefixes pf, moc, vi, daq and controls registered here are the ones the
                // helper XPath queries rely on.
                this.NamespaceManager = new XmlNamespaceManager(new NameTable());
                this.NamespaceManager.AddNamespace("pf", "http://www.ni.com/PlatformFramework");
                this.NamespaceManager.AddNamespace("moc", "http://www.ni.com/MocCommon");
                this.NamespaceManager.AddNamespace("vi", "http://www.ni.com/LabVIEW.VI");
                this.NamespaceManager.AddNamespace("daq", "http://www.ni.com/DAQmx");
                this.NamespaceManager.AddNamespace("controls", "http://www.ni.com/Controls.LabVIEW.Design");
            }

            //
            // Clone a new one to avoid contaminating the cache.
            //
            var xmlDoc = (XmlDocument)this.xmlDocument.Clone();

            // The subclass edits the clone in place before conversion; the cached document stays
            // unchanged, so calls with different task names do not affect each other.
            this.TransformXml(xmlDoc.DocumentElement, taskName, configuration);
            return ConvertGviToMergeScript(xmlDoc.DocumentElement);
        }

        protected void UpdateCurrentValueOfDataItem(XmlNode root, string name, string value)
        {
            // Only the first DataItem with this Name has its CurrentValue text replaced.
            var dataItemNode = root.SelectSingleNode("//moc:DataItem[@Name = '" + name + "']/moc:p.CurrentValue", NamespaceManager);
            if (dataItemNode != null)
            {
                dataItemNode.InnerText = value;
            }
        }

        protected void UpdateNameOfDataItem(XmlNode root, string oldName, string newName)
        {
            var dataItemNode = root.SelectSingleNode("//moc:DataItem[@Name='" + oldName + "']/@Name", NamespaceManager);
            if (dataItemNode != null)
            {
                // Renaming Rate to Rate2 sets the DataItem's Name to Rate2 and every Name equal to
                // [string]Rate anywhere in the document to [string]Rate2; these references are
                // updated only when the DataItem itself was found.
                dataItemNode.Value = newName;

                // The name attribute in the data item is also referenced by
                // the value of other attributes that have the string data items prefixed.
                // Updating the name attribute of the data item requires that we change
                // the prefixed value as well.
                foreach (XmlNode dataItemNodeReferenceByLocalVariables in
                    root.SelectNodes("//*[@Name = '[string]" + oldName + "']/@Name", NamespaceManager))
                {
                    dataItemNodeReferenceByLocalVariables.Value = "[string]" + newName;
                }
            }
        }

        protected void UpdateValueOfLiteral(XmlNode root, string literalLabel, string value)
        {
            // Two-step lookup: the label text gives the Id of the node it is attached to, and that
            // node's p.Data child receives the new value.
            string nodeId = GetNodeIdByLabel(root, literalLabel);
            // The id goes into the query unquoted, so it is compared as a number; when no label
            // matches, the query looks for Id -1.
            var literalValueNode = root.SelectSingleNode("//*[@Id=" + nodeId + "]/moc:p.Data", NamespaceManager);
            if (literalValueNode != null)
            {
                literalValueNode.InnerText = value;
            }
        }

        protected void UpdateDataTypeOfLiteral(XmlNode root, string literalLabel, string type)
        {
            string nodeId = GetNodeIdByLabel(root, literalLabel);
            // Same label-to-Id lookup as UpdateValueOfLiteral, but it changes the DataType
            // attribute of the attached node.
            var literalValueNode = root.SelectSingleNode("//*[@Id=" + nodeId + "]/@DataType", NamespaceManager);
            if (literalValueNode != null)
            {
                literalValueNode.Value = type;
            }
        }

        protected void UpdateWireJoint(XmlNode root, string oldTerminalName, string newTerminalName)
        {
            // Only the first wire whose Joints attribute contains the old name is changed.
            var wireNode = root.SelectSingleNode("//pf:Wire[contains(@Joints, '" + oldTerminalName + "')]/@Joints", NamespaceManager);

            if (wireNode != null)
            {
                // Plain substring replacement: every occurrence of the old text inside that one
                // Joints value is replaced.
                wireNode.Value = wireNode.Value.Replace(oldTerminalName, newTerminalName);
            }
        }

        protected string GetNodeIdByLabel(XmlNode root, string label)
        {
            var nodeLabelNode = root.SelectSingleNode("//pf:NodeLabel[pf:p.Text = '" + label + "']/@AttachedTo", NamespaceManager);

            if (nodeLabelNode == null)
            {
                return "-1"; // not valid id, should not happen
            }

            return nodeLabelNode.Value;
        }

        protected void UpdateNodeLabel(XmlNode root, string label, string newLabel)
        {
            var nodeLabelNode = root.SelectSingleNode("//pf:NodeLabel[pf:p.Text = '" + label + "']/pf:p.Text", NamespaceManager);
            if (nodeLabelNode != null)
            {
                nodeLabelNode.InnerText = newLabel;
            }
        }

        protected void UpdateWaveGeneratorFunction(XmlNode root, string newFunction)
        {
            // Matches the first element in the vi namespace whose qualified name begins with
            // WaveGenerator.
            var generatorNode = root.SelectSingleNode("//vi:*[starts-with(name(), 'WaveGenerator')]", NamespaceManager);

            if (generatorNode != null)
            {
                XmlAttribute targetAttribute = generatorNode.Attributes["Target"];
                if (targetAttribute != null)
                {
                    // For newFunction Sine the Target ends in Sine\ Waveform\.gvi, with the
                    // backslashes kept literally.
                    targetAttribute.Value = string.Format("NI:Analysis:Generation:{0}\\ Waveform\\.gvi", newFunction);
                }

                // Renames the element by rewriting the parent's markup as text. Every occurrence
                // of the old name inside the parent is replaced, for Sine giving
                // WaveGeneratorSineWaveform. The Target set above survives because it is part of
                // that markup. The parent's children are then reparsed, so node references taken
                // under it before this call no longer point into the document.
                generatorNode.ParentNode.InnerXml = generatorNode.ParentNode.InnerXml
                                        .Replace(generatorNode.Name, string.Format("WaveGenerator{0}Waveform", newFunction));
            }
        }

        protected void Update1DArraySize(XmlNode root, string numberOfElements, string arrayValesAsString)
        {
            // Takes the first array literal in the document and writes the element count, for
            // example 5, into its Lengths attribute.
            var arrayNode = root.SelectSingleNode("//moc:ArrayLiteral/moc:p.Data/moc:Array", NamespaceManager);
            if (arrayNode != null)
            {
                var array = (XmlElement)arrayNode;
                array.SetAttribute("Lengths", numberOfElements);
                // The leading // makes this query search from the document root rather than below
                // the array node, so it takes the first Elements element in the document.
                var rankRefNode = arrayNode.SelectSingleNode("//moc:Elements", NamespaceManager);
                if (rankRefNode != null)
                {
                    rankRefNode.InnerText = arrayValesAsString;
                }
            }
        }

        protected void Update2DArraySize(XmlNode root, string numberOfXElements, string numberOfYElements, string arrayValesAsString)
        {
            var arrayNode = root.SelectSingleNode("//moc:ArrayLiteral/moc:p.Data/moc:Array", NamespaceManager);
            if (arrayNode != null)
            {
                var array = (XmlElement)arrayNode;
                // For 3 by 4 the Lengths attribute becomes "3, 4", with a space after the comma.
                string dimensionSizes = string.Format("{0}, {1}", numberOfXElements, numberOfYElements);
                array.SetAttribute("Lengths", dimensionSizes);
                var rankRefNode = arrayNode.SelectSingleNode("//moc:Elements", NamespaceManager);
                if (rankRefNode != null)
                {
                    rankRefNode.InnerText = arrayValesAsString;
                }
            }
        }

        private static string ReadAssemblyResourceFile(Assembly mergeScriptAssembly, string path)
        {
            string xml = string.Empty;

            // A resource name that is not found gives a null stream and so an empty string; the
            // reader disposes the stream when done.
            Stream stream = mergeScriptAssembly.GetManifestResourceStream(path);
            if (stream != null)
            {
                using (StreamReader sr = new StreamReader(stream))
                {
                    xml = sr.ReadToEnd();
                }
            }

            return xml;
        }

        private static string ConvertGviToMergeScript(XmlNode gviRoot)
        {
            // Children of the document element; a VirtualInstrument child must exist, because
            // First throws when none matches.
            var originalVi = gviRoot.ChildNodes.Cast<XmlNode>();

            var originalViItems = originalVi.First(
                                                   xmlNode =>
                                                   xmlNode.Name == "VirtualInstrument").ChildNodes.Cast<XmlNode>();

            var itemsToMerge = new List<XmlNode>();

            // Merge items appear in this order: front panel unplaced items, DataItems directly
            // under the instrument, block diagram children, CPFrontPanel children, diagram
            // unplaced items, then any DataTypeReferenceTable siblings of the instrument.
            itemsToMerge.AddRange(GetChildsChildren(originalViItems, "FrontPanelUnplacedItems"));
            itemsToMerge.AddRange(originalViItems.Where(xmlNode => xmlNode.LocalName == "DataItem"));
            itemsToMerge.AddRange(GetChildsChildren(originalViItems, "BlockDiagram"));
            itemsToMerge.AddRange(GetChildsChildren(originalViItems, "CPFrontPanel"));
            itemsToMerge.AddRange(GetChildsChildren(originalViItems, "DiagramUnplacedItems"));
            itemsToMerge.AddRange(originalVi.Where(xmlNode => xmlNode.LocalName == "DataTypeReferenceTable"));

            var mergeScript = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
                              "<MergeScript xmlns=\"http://www.ni.com/LabVIEW.VI\">\n";

            //Adds the MergeFeatureSet node if and only if it exists in the Source Document
            var sourceModelFeatureSetNode = originalVi.FirstOrDefault(xmlNode => xmlNode.LocalName == "SourceModelFeatureSet");
            // The feature set is searched among the document element's children, not inside
            // VirtualInstrument, and is written before all merge items.
            if (sourceModelFeatureSetNode != null)
            {
                mergeScript += "<MergeFeatureSet  xmlns=\"http://www.ni.com/PlatformFramework\">\n";
                mergeScript += sourceModelFeatureSetNode.OuterXml;
                mergeScript += "\n</MergeFeatureSet>";
            }

            // Each item's full markup is wrapped in a MergeItem opening tag from
            // GetMergeOpenString and a matching closing tag, one per item.
            mergeScript = itemsToMerge.Aggregate(
                            mergeScript,
                            (current, mergeItem) => current + (GetMergeOpenString(mergeItem) + mergeItem.OuterXml + "\n</MergeItem>\n"));

            mergeScript += "</MergeScript>";
            return mergeScript;
        }

        private static IEnumerable<XmlNode> GetChildsChildren(IEnumerable<XmlNode> rootChildren, string childName)
        {
            // Only the first child with that local name is used; when there is none, no items are
            // contributed instead of failing.
            var childNode = rootChildren.FirstOrDefault(xmlNode => xmlNode.LocalName == childName);

            if (childNode != null)
            {
                return childNode.ChildNodes.Cast<XmlNode>();
            }
            else
            {
                return Enumerable.Empty<XmlNode>();
            }
        }

        private static string GetMergeOpenString(XmlNode node)
        {
            string attribute = string.Empty;

            // DataItem is tested first, so a DataItem is pointed at the instrument itself;
            // children of the two unplaced-item containers get paths into those containers.
            if (node.LocalName == "DataItem")
            {
                attribute = "Path=\"./ancestor::VirtualInstrument\"";
            }
            else if (node.ParentNode.LocalName == "FrontPanelUnplacedItems")
            {
                attribute = "Path=\"./ancestor::VirtualInstrument/FrontPanelUnplacedItems\"";
            }
            else if (node.ParentNode.LocalName == "DiagramUnplacedItems")
            {
                attribute = "Path=\"./ancestor::VirtualInstrument/DiagramUnplacedItems\"";
            }

            // Block diagram, CPFrontPanel and DataTypeReferenceTable items carry no Path
            // attribute.
            if (attribute == string.Empty)
            {
                return "<MergeItem>\n";
            }

            return string.Format("<MergeItem {0}>\n", attribute);
        }
    }
}
