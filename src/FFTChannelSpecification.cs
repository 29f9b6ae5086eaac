namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// The channel specification for FFT channels.
    /// </summary>
    public class FFTChannelSpecification : ChannelSpecification
    {
        /// <summary>
        /// The FFT function names.
        /// </summary>
        public const string FFTFunction = @"FFT";

        /// <summary>
        /// Initializes a new instance of the <see cref="FFTChannelSpecification" /> class.
        /// </summary>
        public FFTChannelSpecification( string source)
        {
		    // Function is always FFT; only the source varies between instances.
		    Source = source;
            Function = FFTFunction;
        }
    }
}
