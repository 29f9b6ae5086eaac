/*
 * Exposes the pan cursors embedded in this assembly. Each property access builds a new Cursor from
 * the resource stream, and a failed lookup yields null instead of an exception.
 */
using NationalInstruments.Core;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Resources;

namespace NationalInstruments.InstrumentFramework.Resources
{
	public class Cursors
	{
		public const string PanMouseDownSource = "resources/cursors/panmousedown.cur";
		public const string PanNormalSource = "resources/cursors/pannormal.cur";

		private Cursors()
		{
		}

		public static Cursor? PanMouseDown
		{
			get
			{
				return GetResource(PanMouseDownSource);
			}
		}

		public static Cursor? PanNormal
		{
			get
			{
				return GetResource(PanNormalSource);
			}
		}

		/// <summary>
		/// An IOException from the resource lookup becomes null; otherwise the resource stream goes
		/// straight to the Cursor constructor.
		/// </summary>
		public static Cursor? GetResource(string name)
		{
			StreamResourceInfo resourceInfo;
			try
			{
				resourceInfo = Application.GetResourceStream(ResourceHelpers.MakeResourceUri(typeof(Cursors), name));
			}
			catch (IOException)
			{
				return null;
			}

			return new Cursor(resourceInfo.Stream);
		}
	}
}
