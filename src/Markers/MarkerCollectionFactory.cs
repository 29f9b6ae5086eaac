/*
 * Creates the internal MarkerCollection from the graph settings and the selected FFT channel
 * attribute, and returns it as IMarkerCollection.
 */
namespace NationalInstruments.InstrumentFramework.Markers
{
	public static class MarkerCollectionFactory
	{
		public static IMarkerCollection CreateMarkerCollection(IFrequencyDomainGraphSettings frequencyDomainGraphSettings, IStringAttribute selectedFFTChannelName)
		{
			return new Internal.MarkerCollection(frequencyDomainGraphSettings, selectedFFTChannelName);
		}
	}
}
