using System.Windows.Media;
using NationalInstruments.DataManagement.Design;

namespace NationalInstruments.InstrumentFramework
{
	/// <summary>
	/// This class wraps the Graph Plot Binder.
	/// </summary>
	public class GraphPlotBinderAdapter : IGraphPlotBinder
	{
		/// <summary>
		/// Every member forwards to this binder; the adapter holds no state of its own.
		/// </summary>
		private readonly GraphPlotBinder core;

		/// <summary>
		/// Initializes a new instance of the <see cref="GraphPlotBinderAdapter"/> class.
		/// </summary>
		/// <param name="core">The core graph plot binder.</param>
		public GraphPlotBinderAdapter(GraphPlotBinder core)
		{
			this.core = core;
		}

		/// <summary>
		/// Gets or sets the label.
		/// </summary>
		/// <value>
		/// The label.
		/// </value>
		public string Label
		{
			get
			{
				return this.core.Label;
			}

			set
			{
				this.core.Label = value;
			}
		}

		/// <summary>
		/// Gets or sets the color.
		/// </summary>
		/// <value>
		/// The color.
		/// </value>
		public SolidColorBrush Color
		{
			get
			{
				return this.core.Color;
			}

			set
			{
				this.core.Color = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this binder is visible..
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is visible; otherwise, <c>false</c>.
		/// </value>
		public bool IsVisible
		{
			get
			{
				return this.core.IsVisible;
			}

			set
			{
				this.core.IsVisible = value;
			}
		}

		/// <summary>
		/// Gets or sets the thickness.
		/// </summary>
		/// <value>
		/// The thickness.
		/// </value>
		public double Thickness
		{
			get
			{
				return this.core.Thickness;
			}

			set
			{
				this.core.Thickness = value;
			}
		}

		/// <summary>
		/// Gets or sets the custom value formatter.
		/// </summary>
		/// <value>
		/// The custom value formatter.
		/// </value>
		public IMeasurementValueFormatter CustomYValueFormatter
		{
			get
			{
				return this.core.CustomYValueFormatter;
			}

			set
			{
				this.core.CustomYValueFormatter = value;
			}
		}
		
		/// <summary>
		/// Sets the plot z index.
		/// </summary>
		/// <param name="value">The value.</param>
		public void SetPlotZIndex(int value)
		{
			this.core.SetPlotZIndex(value);
		}

		/// <summary>
		/// This function returns the wrapped graph plot binder
		/// </summary>
		/// <returns>
		/// The wrapped graph plot binder.
		/// </returns>
		public GraphPlotBinder Unwrap()
		{
			// Returns the same instance, so changes on it show through this adapter.
			return this.core;
		}
	}
}
