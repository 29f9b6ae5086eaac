using System.Collections.Generic;
using NationalInstruments.Core;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.InstrumentFramework
{
	/// <summary>
	/// This class provides helper methods for creating device information producer.
	/// </summary>
	public class DeviceInformationProducerUtilities
	{
		/// <summary>
		/// This function creates a device information producer based on whether the devices in design mode are enabled or not.
		/// A null value should NOT be passed for the consumer argument.
		/// </summary>
		/// <param name="envoy">A NationalInstruments.SourceModel.Envoys.Envoy envoy object.</param>
		/// <param name="pollTimer">A polling timer.</param>
		/// <param name="nameValidator">A INameValidator object used to validate the name of a hardware.</param>
		/// <param name="consumer">Consumer device information consumer.</param>
		/// <param name="designTargetsEnabled">Whether design targets are enabled or not.</param>
		/// <returns>An appropriate device information producer.</returns>
		public static IDeviceInformationProducer CreateDeviceInformationProducer(
			IEnvoy envoy,
			IPollTimer pollTimer,
			INameValidator nameValidator,
			IDeviceInformationConsumer consumer,
			bool designTargetsEnabled)
		{
			// TargetingLiveView returns true when the target is a development system target
			var deviceInformationProducer = !designTargetsEnabled || envoy.IsTargetingLiveView ?
				DeviceInformationProducerUtilities.CreateLiveDeviceInformationProducer(envoy, pollTimer) :
				DeviceInformationProducerUtilities.CreateDesignDeviceInformationProducer(envoy, nameValidator);
			// The consumer is set after construction, so the design adapter sends nothing for
			// hardware it validates while being built.
			deviceInformationProducer.Consumer = consumer;
			return deviceInformationProducer;
		}

		/// <summary>
		/// This function creates an adapter for live mode.
		/// </summary>
		/// <param name="envoy">A NationalInstruments.SourceModel.Envoys.Envoy envoy object.</param>
		/// <param name="pollTimer">A polling timer.</param>
		/// <returns>A BatchDiscoveryCatalog object.</returns>
		public static IDeviceInformationProducer CreateLiveDeviceInformationProducer(IEnvoy envoy, IPollTimer pollTimer)
		{
			// Live mode goes to the discovery catalog polled by the timer; the name validator is
			// not used on this path.
			return new BatchDiscoveryCatalog(envoy.DiscoveryCatalog, pollTimer);
		}

		/// <summary>
		/// This function creates an adapter for design mode.
		/// </summary>
		/// <param name="envoy">A NationalInstruments.SourceModel.Envoys.Envoy envoy object.</param>
		/// <param name="nameValidator">A INameValidator object used to validate the name of a hardware.</param>
		/// <returns>A DesignViewSystemModelContentAdapter object.</returns>
		public static IDeviceInformationProducer CreateDesignDeviceInformationProducer(IEnvoy envoy, INameValidator nameValidator)
		{
			return new DesignViewSystemModelContentAdapter(envoy, nameValidator);
		}

		/// <summary>
		/// This method is used to create the device and chassis creation information.
		/// </summary>
		/// <param name="hardwareContent">The hardware content can be devices or chassis.</param>
		/// <param name="deviceConnectionMode">Device connection mode.</param>
		/// <param name="devicePresences">Device presences.</param>
		/// <returns>A collection of Device and Chassis Creation Information.</returns>
		public static IEnumerable<IDeviceCreationInformation> GetDeviceCreationInformations(
			IEnumerable<ISystemModelContent> hardwareContent,
			DeviceConnectionMode deviceConnectionMode,
			IEnumerable<DevicePresence> devicePresences)
		{
			// Zip pairs items by position, so presences must follow the order of the hardware;
			// items whose creation info is not available are skipped.
			foreach (var hardwareContentDevicePresencePair in hardwareContent.Zip(devicePresences))
			{
				var deviceOrChassis = hardwareContentDevicePresencePair.Key;
				var devicePresence = hardwareContentDevicePresencePair.Value;
				IDeviceCreationInformation deviceCreationInfo;
				if (deviceOrChassis.TryGetDeviceCreationInformation(deviceConnectionMode, devicePresence, out deviceCreationInfo))
				{
					// Lazily evaluated; callers materialise with ToList so the consumer gets a
					// stable list.
					yield return deviceCreationInfo;
				}
			}
		}

		/// <summary>
		/// This method is used to create the device and chassis creation information.
		/// </summary>
		/// <param name="hardwareRenamedInformation">The hardware renamed information.</param>
		/// <param name="deviceConnectionMode">Device connection mode.</param>
		/// <param name="devicePresences">Device presences.</param>
		/// <returns>A collection of Device and Chassis Rename Information.</returns>
		public static IEnumerable<IDeviceRenameInformation> GetDeviceRenameInformations(
			IEnumerable<HardwareRenamedInformation> hardwareRenamedInformation,
			DeviceConnectionMode deviceConnectionMode,
			IEnumerable<DevicePresence> devicePresences)
		{
			// As with creation information, pairs are positional and entries without rename
			// information are dropped.
			foreach (var renamedInformationDevicePresencePair in hardwareRenamedInformation.Zip(devicePresences))
			{
				IDeviceRenameInformation deviceRenameInfo;
				var renamedInformation = renamedInformationDevicePresencePair.Key;
				var devicePresence = renamedInformationDevicePresencePair.Value;
				// The new name is read from the hardware now, while the old name comes from the
				// renamed information.
				if (renamedInformation.Hardware.TryGetDeviceRenameInformation(
						deviceConnectionMode,
						devicePresence,
						renamedInformation.Hardware.GetUserAlias(),
						out deviceRenameInfo))
				{
					yield return deviceRenameInfo;
				}
			}
		}
	}
}
