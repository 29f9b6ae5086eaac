using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using NationalInstruments.InstrumentFramework.Resources;
using NationalInstruments.InstrumentFramework.Internal;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Defines the behavior of an FFT function.
    /// </summary>
    public abstract class FFTChannel: SoftwareChannel, IFFTChannel
	{
		/// <summary>
		/// Used when no count has been chosen yet; it must be one of the values in the averaging
		/// count list, because NumberOfAverages only accepts those values.
		/// </summary>
		private const int DefaultNumberOfAverages = 32;
		private FFTDataCollection _fftBuffer;
		private IStringAttribute _displayColor;
		private SpectralAverageFFTDataCollection _spectralAverageFFTData;

		/// <summary>
		/// Maps each window to its display text. Every window that Window should offer needs an
		/// entry here, because the enum attribute is built from these pairs.
		/// </summary>
		private static readonly IDictionary<FFTWindow, string> _stringRepresentationForFFTWindow = new Dictionary<FFTWindow, string>()
        {
            { FFTWindow.Rectangular, Strings.Rectangular},
            { FFTWindow.Hanning, Strings.Hanning},
            { FFTWindow.Hamming, Strings.Hamming},
            { FFTWindow.BlackmanHarris, Strings.BlackmanHarris},
            { FFTWindow.ExactBlackman, Strings.ExactBlackman },
            { FFTWindow.Blackman, Strings.Blackman},
            { FFTWindow.FlatTop, Strings.FlatTop},
            { FFTWindow.FourTermBHarris, Strings.FourTermBHarris },
            { FFTWindow.SevenTermBHarris, Strings.SevenTermBHarris },
            { FFTWindow.LowSidelobe, Strings.LowSidelobe },
        };

		private static readonly IDictionary<FFTAveragingMode, string> _stringRepresentationForFFTAveragingMode = new Dictionary<FFTAveragingMode, string>()
        {
            { FFTAveragingMode.Disabled, Strings.Disabled },
            { FFTAveragingMode.RMS, Strings.RMS },
            { FFTAveragingMode.Max, Strings.Peakhold },
        };

		/// <summary>
		/// These are the only averaging counts offered, kept in ascending order so the choices are
		/// listed in that order. The default of 32 has to stay in this list.
		/// </summary>
		private static readonly IReadOnlyList<int> _orderedAveragingCountValues = new int[]
			{
				2, 4, 8, 16, 32, 64, 128, 256, 512
			};

		private static readonly FFTAveragingMode _defaultFFTAveragingMode = FFTAveragingMode.Disabled;
		private static readonly FFTWindow _defaultFFTWindow = FFTWindow.Hanning;

		/// <summary>
		/// Initializes a new intance of the <see cref="FFTChannel" /> class.
		/// </summary>
		protected FFTChannel(SoftwareChannelConstructorParameters parameters, long fftIndex  ) : base( parameters )
		{
			// Only the FFT function is offered, so this attribute has a single value that is also
			// its default.
			ActiveFunction = AttributeFactory.CreateEnumAttribute( AttributeAccessBehavior.MonitorModeReadOnly,
								    UpdateBehavior.UpdateImmediately,
								    new HelpSource( this, $"{nameof(FFTChannel)}.ActiveFunction" ),
								    new Dictionary<string, string> {{@"FFT", @"FFT"}}, //currently only supporting fft function
								    @"FFT" );

			// The index is read-only and must be at least 1. It also forms the channel alias, so
			// index 2 gives "FFT 2".
			FFTIndex = AttributeFactory.CreateIntegerAttribute( AttributeAccessBehavior.AlwaysReadOnly,
							    UpdateBehavior.UpdateImmediately,
							    new HelpSource( this, $"{nameof(FFTChannel)}.FFTIndex" ),
							    UnitsFactory.CreateMetricUnits( Units.None ),
							    1, int.MaxValue,
							    fftIndex );
			
			// Changing the window clears the displayed data before the update resumes.
			Window = AttributeFactory.CreateEnumAttribute( AttributeAccessBehavior.InactiveSessionReadOnly,
										     UpdateBehavior.ClearAndUpdateThenResume, 
										     new HelpSource( this, $"{nameof(FFTChannel)}.Window" ),
										     _stringRepresentationForFFTWindow,
										     _defaultFFTWindow );

			Waveform = AttributeFactory.CreateDoubleSpectrumAttribute( AttributeAccessBehavior.AlwaysReadOnly,
										     UpdateBehavior.ClearAndUpdateThenResume,
								    new HelpSource( this, $"{nameof(FFTChannel)}.Waveform" ) );

			// Starts with the plot color. DisplayColor replaces this value each time it is read.
			_displayColor = AttributeFactory.CreateStringAttribute(AttributeAccessBehavior.MonitorModeReadOnly, UpdateBehavior.UpdateImmediately, new HelpSource(@"MathChannel.DisplayColor"), PlotColor.CurrentValue);

			Alias.CurrentValue = Strings.FFT + " " + FFTIndex.CurrentValue;

		    AveragingMode = AttributeFactory.CreateEnumAttribute( AttributeAccessBehavior.InactiveSessionReadOnly,
												UpdateBehavior.UpdateImmediately,
												new HelpSource( this, $"{nameof(FFTChannel)}.FFTAveragingMode" ),
												_stringRepresentationForFFTAveragingMode,
												_defaultFFTAveragingMode);


		    // Only values from CreateAveragingModeSupportedEnumValuePairs are accepted, and the
		    // default is 32.
		    NumberOfAverages = AttributeFactory.CreateEnumAttribute<int>( AttributeAccessBehavior.InactiveSessionReadOnly,
													UpdateBehavior.UpdateImmediately,
													new HelpSource( this, $"{nameof(FFTChannel)}.NumberOfAverages" ),
													CreateAveragingModeSupportedEnumValuePairs(),
													DefaultNumberOfAverages );

			// Counts the waveforms averaged so far. ApplySpectralAverage sets it, and
			// OnFFTAveragingReset sets it back to 0. Its range is 0 to ushort.MaxValue.
			NumberOfAveragedWaveforms = AttributeFactory.CreateIntegerAttribute( AttributeAccessBehavior.AlwaysReadWrite,
										     UpdateBehavior.UpdateImmediately,
										     new HelpSource(  this, $"{nameof(FFTChannel)}.NumberOfAveragedWaveforms" ),
										     UnitsFactory.CreateMetricUnits( Units.None ),
										     0, ushort.MaxValue,
										     0 );

			ZIndex = ZIndexUtility.CreateZIndexAttribute($@"{nameof(FFTChannel)}.ZIndex");

			ResetNumberOfAveragedWaveforms = AttributeFactory.CreateBooleanAttribute(AttributeAccessBehavior.InactiveSessionReadOnly,
									UpdateBehavior.UpdateImmediately,
									new HelpSource(this, $"{nameof(FFTChannel)}.ResetNumberOfAveragedWaveforms"),
									false);
		}

        /// <summary>
        /// Initializes a new intance of the <see cref="FFTChannel" /> class.
        /// </summary>
        /// <param name="clone">The FFTChannel instance to clone.</param>
        /// <param name="channelCollection">The channel collection.</param> 
		protected FFTChannel( FFTChannel clone, IChannelCollection channelCollection ) : base(clone,channelCollection)
		{
			// Every attribute is duplicated rather than shared, so that changes to the clone do
			// not affect this channel. A new attribute added to this class also needs a line here.
			this.ActiveFunction = clone.ActiveFunction.Duplicate();
			this.Window = clone.Window.Duplicate();
			this.Waveform = clone.Waveform.Duplicate();

		    this.FFTIndex = clone.FFTIndex.Duplicate();

			this._displayColor = clone._displayColor.Duplicate();

			AveragingMode = clone.AveragingMode.Duplicate();
			
			NumberOfAverages = clone.NumberOfAverages.Duplicate();
			NumberOfAveragedWaveforms = clone.NumberOfAveragedWaveforms.Duplicate();
			ResetNumberOfAveragedWaveforms = clone.ResetNumberOfAveragedWaveforms.Duplicate();

			ZIndex = clone.ZIndex.Duplicate();
		}

        /// <summary>
        /// Gets the active function for this channel.
        /// </summary>
		public override IEnumAttribute<string> ActiveFunction { get; protected set; }

        /// <summary>
        /// Gets the FFT Window. This includes the FFT window algorithm and half/full FFT.
        /// </summary>
		public IEnumAttribute<FFTWindow> Window { get; }

        /// <summary>
        /// Gets the waveform attribute. 
        /// </summary>
		public IDoubleSpectrumAttribute Waveform { get; }

        /// <summary>
        /// Gets the fft index attribute. 
        /// </summary>
		public IIntegerAttribute FFTIndex { get; }

        /// <summary>
        /// Gets a value representing the plot color for this channel.
        /// </summary>
		public IStringAttribute DisplayColor
		{
			get
			{
				// When the channel is disabled this returns a color with zero alpha, so the plot
				// becomes invisible. The value is worked out again on every read, which keeps it
				// in step with Enabled and PlotColor.
				_displayColor.CurrentValue = Enabled.CurrentValue ? PlotColor.CurrentValue : @"#00FFFFFF";
				return _displayColor;
			}
			private set { _displayColor = value; }
		}

        /// <summary>
        /// Gets the FFT AveragingMode
        /// </summary>
		public IEnumAttribute<FFTAveragingMode> AveragingMode { get; }

        /// <summary>
        /// Gets the number of averages.
        /// </summary>
        public IEnumAttribute<int> NumberOfAverages { get;  }

        /// <summary>
        /// Gets the number of averaged waveforms.
        /// </summary>
        public IIntegerAttribute NumberOfAveragedWaveforms { get;  }

        /// <summary>
        /// Represents the attribute that resets the number of averaged FFT waveforms
        /// </summary>
        public IBooleanAttribute ResetNumberOfAveragedWaveforms { get; }
        public IIntegerAttribute ZIndex { get; }

		/// <summary>
		/// Returns true if averaging is enabled
		/// </summary>
		public bool AveragingIsEnabled => AveragingMode.CurrentValue != FFTAveragingMode.Disabled;

        /// <summary>
        /// Returns true if the source switching should not occur when source is unsupported.
        /// </summary>
        protected override bool AllowAutomaticSourceSwitchWhenSourceUnsupported => false; // When the FFT Channel is initialized and its source is an oscilloscope channels, we want to disable the FFT channel instead of defaulting to RFIn1

		/// <summary>
		/// Created on first use, and the reset handler is attached only once at that point. Use
		/// this property, not the field, so that the handler is always attached.
		/// </summary>
		private SpectralAverageFFTDataCollection SpectralAverageFFTData
		{
			get
			{
				if (_spectralAverageFFTData== null)
				{
					_spectralAverageFFTData = new SpectralAverageFFTDataCollection();
					_spectralAverageFFTData.FFTAveragingReset += this.OnFFTAveragingReset;
				}
				return _spectralAverageFFTData;
			}
		}

        /// <summary>
        /// Collects FFT channel attributes that require importing.
        /// </summary>
        /// <returns></returns>
        protected abstract IEnumerable<IAttribute> CollectSynchronizedFFTChannelAttributes();

        /// <summary>
        /// Collects attributes of this channel that resets Spectral Average data if changed.
        /// </summary>
        /// <returns>returns a collection of attributes</returns>
        public override IEnumerable<IAttribute> GetChannelAttributesCausingLayoutChange()
		{
		    // Only a change of the averaging mode changes the layout.
		    return new[] { AveragingMode };
		}
        
        /// <summary>
        /// Gets a SpectrumPoint object representing the peak of the spectrum within the specified threshold and
        /// excursion, starting the search at a specified frequency, including the current marker level as a reference.
        /// </summary>
        /// <remarks>
        /// This function detects the highest peak within the spectrum using the specified PeakSearch algorithm.
        /// The currentMarkerLevel parameter is provided as an additional parameter to avoid the need to re-query
        /// the current marker level for peak search. 
        /// </remarks>
        /// <param name="threshold">The minimum level that the peak must be above.</param>
        /// <param name="excursion">The amount by which the power of the detected peak must exceed the next peak.</param>
        /// <param name="currentMarkerFrequency">The frequency at which to begin the search.</param>
        /// <param name="currentMarkerLevel">The level of the current marker. Used to avoid the need to re-query this value.</param>
        /// <param name="peakSearch">The PeakSearch algorithm to use when detecting the peak.</param>
        /// <returns>The peak found within the specified threshold and excursion, starting the search at the specified frequency.</returns>
		public SpectrumPoint GetPeak(double threshold, double excursion, double currentMarkerFrequency, double currentMarkerLevel, PeakSearch peakSearch)
        {
            Spectrum<double> spectrumData = Waveform.CurrentValue;
            // Turns the marker frequency into the nearest bin index. For example, start 0 Hz,
            // increment 10 Hz and marker 25 Hz give 2.5, which rounds to 3. A marker below the
            // start frequency gives a negative index.
            int markerIndexForwardSearch = (int)Math.Round((currentMarkerFrequency - spectrumData.StartFrequency) / spectrumData.FrequencyIncrement, MidpointRounding.AwayFromZero);
            return PeakSearchUtilities.GetPeak(spectrumData, threshold, excursion, markerIndexForwardSearch, currentMarkerLevel, peakSearch);
        }

        /// <summary>
        /// Gets a SpectrumPoint object representing the Nth highest peak of the spectrum, within the specified threshold
        /// and excursion, in the specified frequency range.
        /// </summary>
        /// <remarks>
        /// This GetNthPeak detects the highest peak within the spectrum using the specified PeakSearch algorithm.
        /// Internally, this call GetPeak with currentMarkerLevel  to set to the threshold value, so that it returns the highest peak always.
        /// The Nth highest peak returned is based on power.
        /// Peak Search does not consider the peaks as identical even if they happen at the same frequency, but at different time instances.
        /// e.g. If two peaks occur at 100 Hz at different times, and there are no other peaks, then a 2nd Highest Peak search would return the values of the 1st Peak as it still is treated as identical at the same frequency.
        /// </remarks>
        /// <param name="threshold">The minimum level that the peak must be above.</param>
        /// <param name="excursion">The amount by which the power of the detected peak must exceed the next peak.</param>
        /// <param name="start">The start of the range of frequencies in the search range.</param>
        /// <param name="stop">The end of the range of frequencies in the search range.</param>
        /// <param name="n">The N value of the Nth peak.</param>
        /// <returns>The Nth highest peak found within the specified threshold and excursion, within the frequency range.</returns>
        public SpectrumPoint GetNthHighestPeak(double threshold, double excursion, double start, double stop, uint n)
        {
            return PeakSearchUtilities.GetNthHighestPeak(Waveform.CurrentValue, threshold, excursion, start, stop, n);
        }

        /// <summary>
        /// The attributes in the collection need to mark HasChanged on user command.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IAttribute> CollectAttributesCausingPersistenceClear()
        {
            // A change to any of these attributes clears persistence. Subclasses add their own
            // attributes through the abstract collector.
            var list = new List<IAttribute>
                {
                    this.Enabled,
                    this.PlotVisible,
                    this.Source,
                    this.Window, // Window specification includes algorithm  & Mode(Half/Full Window)
                };
            list.AddRange(CollectFFTChannelAttributesCausingPersistenceClear());
            return list;
        }

        /// <summary>
        /// Collects FFT channel attributes that cause full persistence clear.
        /// </summary>
        /// <returns>A collection of attributes that cause persistence clear.</returns>
        protected abstract IEnumerable<IAttribute> CollectFFTChannelAttributesCausingPersistenceClear();

        /// <summary>
        /// Resets the averaging for this channel.
        /// </summary>
        /// <param name="recordLength">Integer attribute for record length.</param>
		public void ResetChannelAveraging(IIntegerAttribute recordLength)
		{
			//We reset the size of the FFT given to averaging as part of create averaging data. In these cases, the size of FFT might change(If FFT is full)
			//So we use the record length to determine the size of thr FFT results. We use Ceiling, because the same code to get the FFT size is used at each point where there is a call to create averaging data.
			int averagingDataSize = (int)Math.Ceiling(recordLength.CurrentValue / 2.0); 
			// A record length of 1001 gives ceil(500.5) = 501 bins. Every caller has to compute
			// the size the same way so that the averaging buffer matches the size of the FFT.
			SpectralAverageFFTData.ResetFFTAveraging(averagingDataSize, NumberOfAverages.CurrentValue);
		}

		/// <summary>
		/// Resets the averaging for this channel.
		/// </summary>
		public void ResetChannelAveraging()
		{
			//This function does not take an averaging eata size. This is to be used when we compute hthe FFT of the window and then use the spectral average to calculate the FFT data
			//So the size of the averging data will be the size of the computed FFT result.
			SpectralAverageFFTData.ResetFFTAveraging(NumberOfAverages.CurrentValue);
		}

		/// <summary>
		/// Collects the attributes of this instance that are synchronized between this channel and a fake channel.
		/// </summary>
		/// <returns></returns>
		protected override IEnumerable<IAttribute> CollectSynchronizedSoftwareChannelAttributes()
        {
            // Every attribute here is synchronized. A new FFT attribute has to be added to this
            // list, or to the subclass collector.
            List<IAttribute> attributes = new List<IAttribute>
                {
                   this.ActiveFunction,
                   this.FFTIndex,
                   this.Window,
                   this.Waveform,
                   this.AveragingMode,
                   this.NumberOfAverages,
                   this.NumberOfAveragedWaveforms,
                    this.ResetNumberOfAveragedWaveforms,
                    ZIndex
                };

            attributes.AddRange(CollectSynchronizedFFTChannelAttributes());

            return attributes;
        }

		/// <summary>
		/// Exchanges configuration of this SFP IVI plugin instance.
		/// </summary>
		/// <param name="lexicon">The configuration lexicon.</param>
		/// <param name="container">The JSON container.</param>
		/// <param name="export">Indicates whether the method is performing an export operation.</param>
		protected override void ExchangeSoftwareChannelConfiguration(IConfigurationLexicon lexicon, JContainer container, bool export)
		{
			// Throws InvalidCastException if the lexicon is not a BaseConfigurationLexicon.
			var baseLexicon = (BaseConfigurationLexicon)lexicon;

			lexicon.ExchangeConfiguration(container, baseLexicon.ActiveFunction, this.ActiveFunction, export);
			lexicon.ExchangeConfiguration(container, baseLexicon.Window, this.Window, export);
			lexicon.ExchangeConfiguration(container, baseLexicon.FFTIndex, this.FFTIndex, export);
			lexicon.ExchangeConfiguration(container, baseLexicon.FFTZIndex, this.ZIndex, export);
			lexicon.ExchangeConfiguration(container, baseLexicon.FFTAveragingMode, this.AveragingMode, export);

			// The number of averages is exchanged only when averaging is enabled. AveragingMode
			// must be exchanged first, so that on import this check sees the imported mode.
			if (this.AveragingIsEnabled)
			{
				lexicon.ExchangeConfiguration(container, baseLexicon.FFTNumberOfAverages, this.NumberOfAverages, export);
			}

			ExchangeFFTChannelConfiguration(lexicon, container, export);	
		}

		protected override void OnDiscoveredChannelsChanged()
		{
		}

		protected void ComputeFFT( double[] sourceData, Units units, double sampleRate, double range, double resistance)
		{
			// The resistance argument is not used here, because FFTDataCollection always uses 50
			// ohms. Each call replaces the previous buffer.
			_fftBuffer = new FFTDataCollection(sourceData, Window.CurrentValue, units, sampleRate,range);
		}

		protected void ApplySpectralAverage()
		{
			// ComputeFFT must run first, because it fills _fftBuffer.
			SpectralAverageFFTData.ApplySpectralAverage(_fftBuffer, this.AveragingMode.CurrentValue, this.NumberOfAverages.CurrentValue);
			NumberOfAveragedWaveforms.CurrentValue = SpectralAverageFFTData.NumberOfAveragedFFTWaveforms;
		}

		protected void UpdateWaveform( double frequencyInterval)
		{
			Spectrum<double> spectrum;

			// With averaging enabled this shows the averaged data; otherwise it shows the latest
			// single FFT. Either way, ComputeFFT must have run first.
			if (AveragingIsEnabled) 
			{
				spectrum = Spectrum<double>.FromArray1D(SpectralAverageFFTData.GetRawData());
			}
			else
			{
				spectrum = Spectrum<double>.FromArray1D(_fftBuffer.GetRawData());
			}

			spectrum.FrequencyIncrement = frequencyInterval;

			Waveform.UpdateSpectrum(spectrum);
		}

		protected abstract void ExchangeFFTChannelConfiguration(IConfigurationLexicon lexicon,JContainer container,bool export);


		private static IDictionary<int, string> CreateAveragingModeSupportedEnumValuePairs()
		{
			var enumValuePairs = new Dictionary<int, string>();
			foreach (var averagingCount in _orderedAveragingCountValues)
			{
				// The display text is the number itself, for example 64 gives "64".
				enumValuePairs.Add(averagingCount, $@"{averagingCount}");
			}

			return enumValuePairs;
		}



        /// <summary>
        /// Event handler for the FFTAveragingReset event of the spectral average data.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnFFTAveragingReset(object sender, EventArgs e)
        {
            // Runs when the spectral average data resets. The count goes back to 0, and the reset
            // request flag is cleared so it can be raised again.
            NumberOfAveragedWaveforms.CurrentValue = 0;
            ResetNumberOfAveragedWaveforms.CurrentValue = false;
        }
    }
}
