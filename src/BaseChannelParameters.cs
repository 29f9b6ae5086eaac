namespace NationalInstruments.InstrumentFramework
{
  /// <summary>
  /// Implementation of <see cref="IChannelParameters"/>.
  /// </summary>
  public class BaseChannelParameters : IChannelParameters
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="channel">Channel to extract data from.</param>
    public BaseChannelParameters(IChannel channel)
    {
      // This takes a snapshot of the current values; later changes to the channel are not
      // reflected.
      Name = channel.Name.CurrentValue;
      Enabled = channel.Enabled.CurrentValue;
      Source = channel.Source.CurrentValue;
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="name">Channel name.</param>
    /// <param name="enabled">Value indicating whether the channel is enabled.</param>
    /// <param name="source">Channel source.</param>
    public BaseChannelParameters(string name, bool enabled, string source)
    {
      // The values are stored as given, with no validation; null name or source are kept as null.
      Name = name;
      Enabled = enabled;
      Source = source;
    }

    /// <inheritdoc />
    public string Name { get; private set; }

    /// <inheritdoc />
    public bool Enabled { get; private set; }

    /// <inheritdoc />
    public string Source { get; private set; }
  }
}
