using System.Windows.Media;

namespace NationalInstruments.InstrumentFramework
{
  /// <summary>
  /// Provides an implementation of <see cref="IEnumValueInformation"/>.
  /// </summary>
  public class EnumValueInformation : BaseEnumValueInformation, IEnumValueInformation
  {
    /// <summary>
    /// Gets or sets a value indicating whether the user can select this enum value. It may be <c>false</c>, for example, if a hardware condition is preventing that value from being chosen.
    /// </summary>
    /// <value>
    /// Indicates whether this value can be selected.
    /// </value>
    public override bool Enabled { get; set; } = true;

    /// <summary>
    /// Initializes a new instance of the <see cref="EnumValueInformation"/> class for the current type.
    /// </summary>
    public EnumValueInformation() : base()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EnumValueInformation"/> class with the given value.
    /// </summary>
    /// <param name="valueAsString">The string of the value.</param>
    public EnumValueInformation(string? valueAsString) : base()
    {
      // Only the value string is set; every other property keeps its initializer, so the entry
      // starts enabled, not default, group 0, visible, with a Normal state and no icon.
      this.ValueAsString = valueAsString;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EnumValueInformation"/> class from the given <see cref="IEnumValueInformation"/>.
    /// </summary>
    /// <param name="that">The other IEnumValueInformation used to construct this one.</param>
    public EnumValueInformation(IEnumValueInformation that) : base()
    {
      // Every settable member of the interface is copied, so the copy shows the same in a list as
      // the source; the icon is shared by reference, not cloned.
      this.ValueAsString = that.ValueAsString;
      this.Enabled = that.Enabled;
      this.Default = that.Default;
      this.Icon = that.Icon;
      this.Group = that.Group;
      this.Hidden = that.Hidden;
      this.State = that.State;
    }

    /// <summary>
    /// Gets or sets the value of this instance as the enum type's ToString.
    /// </summary>
    /// <value>The string of the value.</value>
    public override string? ValueAsString { get; set; } = null;

    /// <summary>
    /// Gets a value indicating whether this enum is the default value.
    /// </summary>
    /// <value>The status of whether this enum is the default value.</value>
    public override bool Default { get; set; } = false;

    /// <summary>
    /// Gets the icon that provides a more recognizable interface.
    /// </summary>
    /// <value>The graphic for the enum value.</value>
    public override ImageSource? Icon { get; set; } = null;

    /// <summary>
    /// Gets the group index that this enum belongs to.
    /// </summary>
    /// <value>The group index of the enum.</value>
    public override int Group { get; set; } = 0;

    /// <summary>
    /// Gets a value indicating whether the enum value should be hidden.
    /// </summary>
    /// <value>The visibility status of the enum value.</value>
    public override bool Hidden { get; set; } = false;

    /// <summary>
    /// Gets the error state of this particular enum value.
    /// </summary>
    public override AttributeStateNotification State { get; set; } = AttributeStateNotification.Normal;

    /// <summary>
    /// Returns the string representation of this object, which is just the ValueAsString value itself. Used for displaying the value in DataGridViews, for example.
    /// </summary>
    /// <returns>Value that represents this object.</returns>
    public override string? ToString()
    {
      // This may return null when no value string has been set, so callers that show the result
      // must allow for that.
      return this.ValueAsString;
    }
  }
}
