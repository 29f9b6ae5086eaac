using System.Windows.Controls;

namespace NationalInstruments.InstrumentFramework.Axis 
{
   /// <summary>
   /// Defines the basic information get to create a <see cref="AxisConfiguration"/>.  
   /// </summary>
   public abstract class AxisSpecification
   {
      /// <summary>
      /// Gets the configuration index of the axis. An index of zero is the first axis and will 
      /// typically be displayed on the top of a chart, followed by progressively lower numbers 
      /// for each additional axis. This must be unique for each axis configuration per instrument.
      /// </summary>
      public int ConfigurationIndex { get; protected set; }

      /// <summary>
      /// Gets the identifier for the axis specification. This value is used to determine if one 
      /// axis specification is equivalent to another axis specification. For example: 
      /// The identifier for axes that plot Volts are Voltage. The identifier for axes 
      /// that plot dbm/Hz are PowerSpectralDensity.
      /// </summary>
      public string Identifier { get; protected set; }

      /// <summary>
      /// Gets the label to configure for the axis specification.
      /// </summary>
      public string Label { get; protected set; }

      /// <summary>
      /// Gets the unit of measurement for the axis. 
      /// </summary>
      public Units Units { get; protected set; }

      /// <summary>
      /// Gets the orientation for the axis.
      /// </summary>
      public Orientation Orientation { get; protected set; }

      /// <summary>
      /// Create an axis configuration for this axis specification. 
      /// Will be overridden by child that need to create different types of axis configurations.
      /// </summary>
      /// <returns>A new instance of the Axis configuration.</returns>
      public abstract AxisConfiguration CreateAxisConfiguration();
   }
}
