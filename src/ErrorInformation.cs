using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework
{
  /// <summary>
  /// Provides information about an error.
  /// </summary>
  public class ErrorInformation : IErrorInformation
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ErrorInformation"></see> class.
    /// </summary>
    /// <param name="title">The title for the error.</param>
    /// <param name="shortDescription">A concise description of the error.</param>
    /// <param name="longDescription">A verbose description of the error.</param>
    public ErrorInformation(string title, string shortDescription, string longDescription)
      : this(title, shortDescription, longDescription, 0)
    {
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="ErrorInformation"></see> class.
    /// </summary>
    /// <param name="title">The title for the error.</param>
    /// <param name="shortDescription">A concise description of the error.</param>
    /// <param name="longDescription">A verbose description of the error.</param>
    /// <param name="code">An integer identifier for the error.</param>
    public ErrorInformation(string title, string shortDescription, string longDescription, int code)
    {
      // The strings are stored as given, with no null or empty check; the three-argument
      // constructor always gives a code of 0.
      Title = title;
      ShortDescription = shortDescription;
      LongDescription = longDescription;
      Code = code;
    }

    /// <summary>
    /// Gets the title the error.
    /// </summary>
    public string Title { get; private set; }
    /// <summary>
    /// Gets a concise description of the error.
    /// </summary>
    public string ShortDescription { get; private set; }
    /// <summary>
    /// Gets a verbose description of the error.
    /// </summary>
    public string LongDescription { get; private set; }
    /// <summary>
    /// Gets an integer code that associates all errors of a certain type.
    /// </summary>
    public int Code { get; private set; }
  }
}
