/*
 * Holds one spectrum that SfpAalFFT.ComputeFFT fills from sampled source data when the object is
 * built; GetRawData returns that same array, not a copy.
 */
using NationalInstruments.InstrumentFramework.Internal;

namespace NationalInstruments.InstrumentFramework
{
	public class FFTDataCollection
	{
		private readonly double[] _fftBuffer;
		private const double ResistanceForFFTConversions = 50;

		public FFTDataCollection(double[] sourceData, FFTWindow window, Units units, double sampleRate, double range)
		{
			// The resistance passed to the conversion is the fixed constant, not a caller value.
			SfpAalFFT.ComputeFFT(sourceData, window, units, sampleRate, range, ResistanceForFFTConversions, ref _fftBuffer);
		}

		public int Length => _fftBuffer.Length;

		public double[] GetRawData()
		{
			return _fftBuffer;
		}
	}
}
