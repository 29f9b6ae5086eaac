/*
 * Parses a host:port argument and composes the framework with this assembly's plug-in through MEF.
 * It registers the host's discovery, scheduling and panel services and initializes the discovery
 * back-end factories. It then takes the shared instrument manager and connects to the gRPC device
 * server, listing its devices. Next it creates the demo instrument on those devices, runs it for
 * about a second, prints its saved configuration, and closes and shuts it down. It then removes
 * the server. The exit code is 2 for a bad argument and 0 otherwise; a failure during the
 * instrument steps is printed rather than ending the program.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Internal;
using NationalInstruments.SoftFrontPanel.Design;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.InstrumentFramework.Example
{
    /// <summary>
    /// Does the host's part: composes the framework with the example plug-in, connects to a device server and runs
    /// an instrument. Usage: InstrumentFrameworkExample host:port
    /// </summary>
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            // Needs a colon after the first character: "h:1" passes, while ":80" and "host" get
            // exit code 2. Splitting at the last colon lets the host hold colons, e.g. "::1:50051"
            // gives host "::1" and port 50051.
            if (args.Length != 1 || args[0].LastIndexOf(':') <= 0)
            {
                Console.Error.WriteLine("usage: InstrumentFrameworkExample <host:port>");
                return 2;
            }

            string hostname = args[0].Substring(0, args[0].LastIndexOf(':'));
            // A port that is not an integer makes int.Parse throw a FormatException here, before
            // anything is composed.
            int port = int.Parse(args[0].Substring(args[0].LastIndexOf(':') + 1), CultureInfo.InvariantCulture);

            // 1. Compose the framework's parts with the plug-in's, as the host does.
            // Without WPF (on Linux) the framework's types that name WPF types do not load; the catalog holds the rest.
            var catalog = new AggregateCatalog(LoadableTypes(typeof(IInstrumentManager).Assembly), new AssemblyCatalog(typeof(Program).Assembly));
            // The using declaration disposes the host when Main returns, after the server has been
            // removed.
            using var host = new CompositionHost(catalog);
            var discovery = new HostDiscovery();
            // One DiscoveryCatalog object is exported as both the discovery manager and the
            // discovery catalog.
            var hardware = new DiscoveryCatalog();
            host.Container.ComposeExportedValue<IDiscoveryManager>(hardware);
            host.Container.ComposeExportedValue<IDiscoveryCatalog>(hardware);
            host.Container.ComposeExportedValue<IScheduledActivityManager>(discovery);
            host.Container.ComposeExportedValue<ISoftFrontPanelProvider>(new HostPanels());
            // Runs after the host services above are exported, so each back-end factory is
            // initialized with HostDiscovery as its manager and scheduler.
            foreach (var factory in host.Container.GetExportedValues<IDiscoveryBackEndFactory>())
            {
                factory.Initialize(discovery);
            }

            var instrumentManager = host.GetSharedExportedValue<IInstrumentManager>();
            Console.WriteLine("Composed: instrument factories [" + string.Join(", ", instrumentManager.InstrumentFactories.Select(f => f.Metadata.InstrumentName)) +
                "], driver factories [" + string.Join(", ", instrumentManager.DriverFactories.Select(f => f.Metadata.InstrumentName + "/" + f.Metadata.DriverName)) + "]");

            // 2. Connect to the device server and list its devices.
            var serverManager = host.GetSharedExportedValue<IGrpcDeviceServerManager>();
            var server = await GrpcDeviceServerIdentifier.CreateAsync(hostname, port, serverManager);
            var info = await serverManager.ConnectAsync(server);
            Console.WriteLine($"Server {hostname}:{port}: {info.StatusCode}");
            foreach (var device in info.AllDevices)
            {
                // The product id is printed in hex, padded to at least four digits, e.g. 0x7A12.
                Console.WriteLine($"  {device.Name}: {device.Vendor} {device.Model}, serial {device.SerialNumber}, product 0x{device.ProductId:X4}");
            }

            // 3. Create an instrument on the server's devices, run it a little, save its configuration and close it.
            try
            {
                var printer = new InstrumentPrinter();
                var sequencer = WorkSequencer.CreateAsynchronousWorkSequencer();
                // Each server device becomes creation information with its name, product id, model
                // and serial number, type Device, no synchronization and the connected server.
                var devices = info.AllDevices.Select(d => new DeviceCreationInformation(null, d.Name, null, DeviceType.Device, d.ProductId, d.Model, d.SerialNumber,
                    false, new SyncDomainInfo(SyncTypes.None, SyncDomain.NoneDomain), server)).ToList();
                instrumentManager.CreateInstrument(new InstrumentManagerCreateParameters(
                    Demo.InstrumentName, Demo.DriverName, devices, Array.Empty<DeviceIdentifier>(), string.Empty, string.Empty, true,
                    printer, sequencer, NullInstrumentServices.Instance, PollTimer.CreateAsynchronousPollTimer(sequencer, true)));
                // Relies on the printer having stored the instrument during CreateInstrument; the
                // cast assumes the demo factory built it.
                var instrument = (DemoInstrument)printer.Instrument;
                instrument.AddStateObserver(printer);
                instrument.StartInstrument();
                // The instrument polls for about one second between start and stop.
                await Task.Delay(1000);
                instrument.StopInstrument();
                // Flushed after stopping and again after shutdown, so the configuration is read,
                // and the block is left, only after the queued work has run.
                sequencer.FlushWorkQueue();
                Console.WriteLine($"Saved configuration: {instrument.Memento.Configuration.CurrentValue}");
                instrument.CloseInstrument();
                instrument.Shutdown();
                sequencer.FlushWorkQueue();
            }
            catch (Exception e)
            {
                // An exception from any instrument step is printed with its type and trimmed
                // message; the server is still removed and Main still returns 0.
                Console.WriteLine($"Step 3 stopped: {e.GetType().Name}: {e.Message.Trim()}");
            }

            await serverManager.RemoveServerAsync(server);
            return 0;
        }

        /// <summary>
        /// A catalog of the types of the assembly that load, and says how many do not.
        /// </summary>
        private static TypeCatalog LoadableTypes(Assembly assembly)
        {
            try
            {
                return new TypeCatalog(assembly.GetTypes());
            }
            catch (ReflectionTypeLoadException e)
            {
                // Types that failed to load appear as null entries in e.Types; with 12 nulls among
                // 300 entries this prints "12 of 300 types left out" and the first loader message.
                Console.WriteLine($"{assembly.GetName().Name}: {e.Types.Count(t => t == null)} of {e.Types.Length} types left out: {e.LoaderExceptions.First(l => l != null).Message.Trim()}");
                // The catalog is built only from the types that did load.
                return new TypeCatalog(e.Types.Where(t => t != null));
            }
        }
    }
}
