/*
 * Exposes images embedded in this assembly as frozen BitmapImages. Each property passes its path
 * constant to GetResource, which builds a new image on every access with no caching. It returns
 * null when the resource lookup throws IOException.
 */
using NationalInstruments.Core;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Resources;

namespace NationalInstruments.InstrumentFramework.Resources
{
	public class Images
	{
		/// <summary>
		/// The paths are relative resource names turned into URIs by
		/// ResourceHelpers.MakeResourceUri; they are public so callers can also pass them to
		/// GetResource directly.
		/// </summary>
		public const string missingdevice_12x12Source = "resources/images/missingdevice_12x12.png";
		public const string missingdevice_16x16Source = "resources/images/missingdevice_16x16.png";
		public const string PinFilterSource = "resources/images/pinfilter.png";
		public const string ProcessDialogFailureSource = "resources/images/processdialogfailure.png";
		public const string ProcessDialogInitialSource = "resources/images/processdialoginitial.png";
		public const string ProcessDialogSuccessSource = "resources/images/processdialogsuccess.png";
		public const string ProcessDialogWarningSource = "resources/images/processdialogwarning.png";

		private Images()
		{
		}

		public static BitmapImage? missingdevice_12x12
		{
			get
			{
				return GetResource(missingdevice_12x12Source);
			}
		}

		public static BitmapImage? missingdevice_16x16
		{
			get
			{
				return GetResource(missingdevice_16x16Source);
			}
		}

		public static BitmapImage? PinFilter
		{
			get
			{
				return GetResource(PinFilterSource);
			}
		}

		public static BitmapImage? ProcessDialogFailure
		{
			get
			{
				return GetResource(ProcessDialogFailureSource);
			}
		}

		public static BitmapImage? ProcessDialogInitial
		{
			get
			{
				return GetResource(ProcessDialogInitialSource);
			}
		}

		public static BitmapImage? ProcessDialogSuccess
		{
			get
			{
				return GetResource(ProcessDialogSuccessSource);
			}
		}

		public static BitmapImage? ProcessDialogWarning
		{
			get
			{
				return GetResource(ProcessDialogWarningSource);
			}
		}

		/// <summary>
		/// StreamSource must be set between BeginInit and EndInit. Freeze then makes the image
		/// read-only, which WPF requires before an image can be used on a thread other than the one
		/// that created it, and which removes change tracking.
		/// </summary>
		public static BitmapImage? GetResource(string name)
		{
			StreamResourceInfo resourceInfo;
			try
			{
				resourceInfo = Application.GetResourceStream(ResourceHelpers.MakeResourceUri(typeof(Images), name));
			}
			catch (IOException)
			{
				return null;
			}

			var image = new BitmapImage();
			image.BeginInit();
			image.StreamSource = resourceInfo.Stream;
			image.EndInit();
			image.Freeze();
			return image;
		}
	}
}
