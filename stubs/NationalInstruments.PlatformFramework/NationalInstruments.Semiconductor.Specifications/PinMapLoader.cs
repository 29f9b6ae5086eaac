// Stand-in for NationalInstruments.Semiconductor.Specifications.PinMapLoader of the maker's semiconductor specifications assembly.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace NationalInstruments.Semiconductor.Specifications
{
    /// <summary>
    /// Reads a .pinmap XML file: its instruments, pins, sites and connections.
    /// </summary>
    /// <remarks>
    /// The root element is PinMap, with the sections Instruments (NIDCPowerInstrument with ChannelGroup children
    /// naming their channels, or any other instrument element), Pins (DUTPin, SystemPin), Sites (Site) and
    /// Connections (Connection, SystemConnection, and MultiplexedConnection with MultiplexedDUTPinRoute children).
    /// Elements are matched by local name, so the file may use the pin map XML namespace or none.
    /// </remarks>
    public sealed class PinMapLoader
    {
        /// <summary>The site number of the connections of system pins.</summary>
        private const int SystemPinSiteNumber = -1;

        /// <summary>
        /// Loads and validates the pin map file.
        /// </summary>
        /// <exception cref="InvalidDataException">The file is not a valid pin map.</exception>
        public PinMap LoadPinMap(string filePath)
        {
            XElement root = XDocument.Load(filePath).Root;
            if (root.Name.LocalName != "PinMap")
            {
                throw Invalid("The root element is " + root.Name.LocalName + ", not PinMap.");
            }

            var instruments = new Dictionary<string, IInstrument>();
            foreach (XElement element in Section(root, "Instruments"))
            {
                string name = Required(element, "name");
                IInstrument instrument = element.Name.LocalName == "NIDCPowerInstrument"
                    ? new NIDCPowerInstrument(name, Section(element, null).Where(group => group.Name.LocalName == "ChannelGroup")
                        .ToDictionary(group => Required(group, "name"), group => (IEnumerable<int>)ParseChannels(group)))
                    : new Instrument(name);
                if (!instruments.TryAdd(name, instrument))
                {
                    throw Invalid("The instrument " + name + " is defined more than once.");
                }
            }

            var pins = new Dictionary<string, Pin>();
            foreach (XElement element in Section(root, "Pins"))
            {
                string name = Required(element, "name");
                if (!pins.TryAdd(name, new Pin(name, element.Name.LocalName == "SystemPin")))
                {
                    throw Invalid("The pin " + name + " is defined more than once.");
                }
            }

            var sites = new List<int>();
            foreach (XElement element in Section(root, "Sites"))
            {
                int siteNumber = ParseSite(element);
                if (sites.Contains(siteNumber))
                {
                    throw Invalid("The site " + siteNumber + " is defined more than once.");
                }

                sites.Add(siteNumber);
            }

            var connections = new List<IConnection>();
            foreach (XElement element in Section(root, "Connections"))
            {
                IInstrument instrument = Find(instruments, Required(element, "instrument"), "instrument");
                string channel = Required(element, "channel");
                string switchDevice = (string)element.Attribute("switchExecutiveVirtualDevice");
                switch (element.Name.LocalName)
                {
                    case "SystemConnection":
                        connections.Add(new Connection(FindPin(pins, element, true), new[] { SystemPinSiteNumber }, instrument, channel, switchDevice));
                        break;
                    case "MultiplexedConnection":
                        // One connection per pin, holding every site that the pin is routed from.
                        foreach (var routes in Section(element, null).GroupBy(route => Required(route, "pin")))
                        {
                            connections.Add(new Connection(FindPin(pins, routes.First(), false), routes.Select(route => FindSite(sites, route)).ToArray(), instrument, channel, switchDevice));
                        }

                        break;
                    default:
                        connections.Add(new Connection(FindPin(pins, element, false), new[] { FindSite(sites, element) }, instrument, channel, switchDevice));
                        break;
                }
            }

            return new PinMap(sites, instruments.Values.ToList(), connections);
        }

        private static IEnumerable<XElement> Section(XElement parent, string sectionName)
        {
            return sectionName == null
                ? parent.Elements()
                : parent.Elements().Where(element => element.Name.LocalName == sectionName).SelectMany(section => section.Elements());
        }

        private static string Required(XElement element, string attributeName)
        {
            string value = (string)element.Attribute(attributeName);
            if (string.IsNullOrWhiteSpace(value))
            {
                throw Invalid("The element " + element.Name.LocalName + " lacks the attribute " + attributeName + ".");
            }

            return value;
        }

        private static int ParseSite(XElement element)
        {
            string value = Required(element, "siteNumber");
            if (!int.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out int siteNumber))
            {
                throw Invalid("The site number " + value + " is not a number of zero or more.");
            }

            return siteNumber;
        }

        private static int[] ParseChannels(XElement channelGroup)
        {
            string channels = (string)channelGroup.Attribute("channels") ?? string.Empty;
            return channels.Split(',', System.StringSplitOptions.RemoveEmptyEntries | System.StringSplitOptions.TrimEntries)
                .Select(channel => int.TryParse(channel, NumberStyles.None, CultureInfo.InvariantCulture, out int number)
                    ? number
                    : throw Invalid("The channel " + channel + " of the channel group " + (string)channelGroup.Attribute("name") + " is not a number."))
                .ToArray();
        }

        private static T Find<T>(Dictionary<string, T> items, string name, string kind)
        {
            return items.TryGetValue(name, out T item) ? item : throw Invalid("The connection names the undefined " + kind + " " + name + ".");
        }

        private static Pin FindPin(Dictionary<string, Pin> pins, XElement element, bool systemConnection)
        {
            Pin pin = Find(pins, Required(element, "pin"), "pin");
            if (pin.IsSystemPin != systemConnection)
            {
                throw Invalid("The pin " + pin.Name + (systemConnection ? " is not a system pin." : " is a system pin and needs a SystemConnection."));
            }

            return pin;
        }

        private static int FindSite(List<int> sites, XElement element)
        {
            int siteNumber = ParseSite(element);
            return sites.Contains(siteNumber) ? siteNumber : throw Invalid("The connection names the undefined site " + siteNumber + ".");
        }

        private static InvalidDataException Invalid(string message)
        {
            return new InvalidDataException("Invalid pin map: " + message);
        }
    }
}
