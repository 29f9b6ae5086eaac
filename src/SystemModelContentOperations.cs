using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.InstrumentFramework
{
	/// <summary>
	/// This class wraps public methods and properties exposed by different hardware content classes.
	/// </summary>
	public class SystemModelContentOperations : ISystemModelContentOperations
	{
		/// <summary>
		/// Gets the alias specified by a user for a given hardware content.
		/// </summary>
		/// <param name="device">The hardware content to check.</param>
		/// <returns>A string containing user specified alias.</returns>
		public string GetUserAlias(ISystemModelContent device)
		{
			return device.GetUserAlias();
		}

		/// <summary>
		/// Gets the state that represents if the hardware content is matched with
		/// its corresponding live counter part in a development system.
		/// </summary>
		/// <param name="device">The hardware content to check.</param>
		/// <returns>Checks if a hardware device is matched to a live component.</returns>
		public bool IsMatchedToLive(ISystemModelContent device)
		{
			return device.IsMatchedToLive();
		}

		/// <summary>
		/// Gets the device/chassis presence based on the device connection mode.
		/// </summary>
		/// <param name="device">The hardware content.</param>
		/// <param name="deviceConnectionMode">The device connection mode.</param>
		/// <returns>An enumeration representing the device presence.</returns>
		public DevicePresence GetDevicePresence(ISystemModelContent device, DeviceConnectionMode deviceConnectionMode)
		{
			if (deviceConnectionMode == DeviceConnectionMode.Design)
			{
				// In design mode presence depends only on the live match: unmatched is Missing,
				// matched is Live.
				return !device.IsMatchedToLive() ? DevicePresence.Missing : DevicePresence.Live;
			}

			// Any other connection mode always gives Unknown.
			return DevicePresence.Unknown;
		}
	}
}
