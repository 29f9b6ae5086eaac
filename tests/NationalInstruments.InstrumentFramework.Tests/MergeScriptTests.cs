/*
 * Checks the XML that the two merge-script builders make from an embedded resource, which they
 * find through the test assembly's type. The panel script wraps each item and sets the task value.
 * The diagram script starts from the unchanged resource on every call. A resource that cannot be
 * found gives an empty string. Each test parses the returned string with XDocument and looks up
 * elements by namespace-qualified names.
 */
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.InstrumentFramework.Resources;
using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    public class MergeScriptTests
    {
        /// <summary>
        /// These namespaces qualify every element name the assertions look up; a bare local name
        /// would find nothing.
        /// </summary>
        private static readonly XNamespace Vi = "http://www.ni.com/LabVIEW.VI";
        private static readonly XNamespace Moc = "http://www.ni.com/MocCommon";
        private static readonly XNamespace Pf = "http://www.ni.com/PlatformFramework";

        [Fact]
        public void PanelMergeScriptSetsTheTaskOfTheEmbeddedScriptAndWrapsEachItem()
        {
            var script = new PanelMergeScript(typeof(MergeScriptTests));

            var mergeScript = XDocument.Parse(script.CreateMergeScriptString("Task 1", "unused", NullLogger.Instance));

            Assert.Equal(Vi + "MergeScript", mergeScript.Root.Name);
            // Only direct MergeItem children of the root are counted, so three means exactly three
            // wrapped items.
            var items = mergeScript.Root.Elements(Vi + "MergeItem").ToList();
            // Unplaced front panel items come first, then data items, then the block diagram.
            Assert.Equal(3, items.Count);
            Assert.Equal("./ancestor::VirtualInstrument/FrontPanelUnplacedItems", (string)items[0].Attribute("Path"));
            // Each wrapper holds a single element, and Single would throw if a second one had been
            // wrapped with it.
            Assert.Equal(Pf + "Label", items[0].Elements().Single().Name);
            Assert.Equal("./ancestor::VirtualInstrument", (string)items[1].Attribute("Path"));
            Assert.Equal("Task 1", items[1].Element(Moc + "DataItem").Element(Moc + "p.CurrentValue").Value);
            // The block-diagram item carries no Path attribute at all, so Attribute returns null
            // rather than an empty string.
            Assert.Null(items[2].Attribute("Path"));
            Assert.Equal(Pf + "Wire", items[2].Elements().Single().Name);
        }

        [Fact]
        public void DiagramMergeScriptStartsEachTransformFromTheUnchangedResource()
        {
            var script = new DiagramMergeScript(typeof(MergeScriptTests));

            // The result of this first call is thrown away; it is there so that the second call
            // shows whether "First task" leaked into the resource the script keeps.
            script.CreateMergeScriptString("First task", null, NullLogger.Instance);
            var mergeScript = XDocument.Parse(script.CreateMergeScriptString("Second task", null, NullLogger.Instance));

            var literal = mergeScript.Descendants(Moc + "Literal").Single();
            Assert.Equal("Second task", literal.Element(Moc + "p.Data").Value);
            var labels = mergeScript.Descendants(Pf + "NodeLabel").Select(label => label.Element(Pf + "p.Text").Value);
            // The labels are compared in document order: the task label first, then the data
            // label, both taken from Strings.
            Assert.Equal(new[] { Strings.MergeScriptTaskLabel, Strings.MergeScriptDataLabel }, labels);
            Assert.Equal(Strings.MergeScriptDataLabel, (string)mergeScript.Descendants(Moc + "DataItem").Single().Attribute("Name"));
            // The accessor name is the data label with a "[string]" prefix, e.g. "[string]" +
            // label.
            Assert.Equal("[string]" + Strings.MergeScriptDataLabel, (string)mergeScript.Descendants(Pf + "DataAccessor").Single().Attribute("Name"));
        }

        [Fact]
        public void AMissingResourceGivesAnEmptyScript()
        {
            // A resource name that the type's assembly lacks and a null type both give
            // string.Empty instead of throwing.
            Assert.Equal(string.Empty, new DiagramMergeScript(typeof(MergeScriptTests), "Missing.gvi").CreateMergeScriptString("Task", null, NullLogger.Instance));
            Assert.Equal(string.Empty, new DiagramMergeScript(null).CreateMergeScriptString("Task", null, NullLogger.Instance));
        }
    }
}
