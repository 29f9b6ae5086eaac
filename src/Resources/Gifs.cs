using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using NationalInstruments.InstrumentFramework.Resources;

namespace NationalInstruments.InstrumentFramework.Resources
{
    /// <summary>
    /// Class that encapsulates all disk backed Gif resources used by InstrumentFramework
    /// </summary>
    public sealed class Gifs
    {
        #region The Images to load

        /// <summary>
        /// A listing of the disk-backed resources used by InstrumentFramework.
        /// </summary>
        public const string calibrationInProgressSource = "resources/gifs/calibrationinprogress.gif";

        #endregion

        /// <summary>
        /// Default constructor.
        /// </summary>
        private Gifs()
        {
            // Making the default constructor private makes it not accessible
            // leaving only this class's public static members accessible
        }

        /// <summary>
        /// Method that attempts to create the disk-backed image with the same filename as the resourceName.
        /// </summary>
        /// <param name="resourceName">The name of a member of this Resource class</param>
        /// <returns>A reference to the image.</returns>
        public static GifImage GetResource(string resourceName)
        {
            // Each call returns a new control with its own decoder and animation, so one instance
            // is never shared between two parents.
            return new GifImage() { GifSource = resourceName };
        }
        #region Accessors for disk-backed resources

        /// <summary>
        /// An animated image showing that a calibration is in progress.
        /// </summary>
        public static GifImage calibrationInProgress
        {
            get { return GetResource(calibrationInProgressSource); }
        }
        #endregion
    }

    /// <summary>
    /// An Image which can be constructed with a Gif from a disk-backed resource.
    /// </summary>
    public sealed class GifImage : Image
    {
        public static readonly DependencyProperty FrameIndexProperty =
            DependencyProperty.Register("FrameIndex", typeof(Int32), typeof(GifImage),
            new UIPropertyMetadata(0, new PropertyChangedCallback(FrameIndexPropertyChanged)));

        public static readonly DependencyProperty GifSourceProperty =
            DependencyProperty.Register("GifSource", typeof(String), typeof(GifImage),
            new UIPropertyMetadata(String.Empty, new PropertyChangedCallback(GifSourcePropertyChanged)));

        /// <summary>
        /// Defaults to 10 frames per second; the rate is read only when the animation is built.
        /// </summary>
        public static readonly DependencyProperty FrameRateProperty =
            DependencyProperty.Register("FrameRate", typeof(Int32), typeof(GifImage),
            new UIPropertyMetadata(10, new PropertyChangedCallback(FrameRatePropertyChanged)),
            new ValidateValueCallback(IsValidFrameRate));

        public int FrameIndex
        {
            get { return (int)GetValue(FrameIndexProperty); }
            set { SetValue(FrameIndexProperty, value); }
        }

        public string GifSource
        {
            get { return (string)GetValue(GifSourceProperty); }
            set { SetValue(GifSourceProperty, value); }
        }

        public int FrameRate
        {
            get { return (int)GetValue(FrameRateProperty); }
            set { SetValue(FrameRateProperty, value); }
        }

        private GifBitmapDecoder decoder;
        private Int32Animation animation;

        /// <summary>
        /// Every animated FrameIndex change swaps the displayed bitmap; this relies on a decoder
        /// already being set by GifSourceChanged.
        /// </summary>
        private static void FrameIndexPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GifImage ctrl = (GifImage)d;
            ctrl.FrameIndexChanged((int)e.NewValue);
        }
        private static void GifSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GifImage ctrl = (GifImage)d;
            // The default value is an empty string; a null value is treated the same as an empty one.
            ctrl.GifSourceChanged((string)e.NewValue);
        }
        private static void FrameRatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GifImage ctrl = (GifImage)d;
            ctrl.FrameRateChanged();
        }

        /// <summary>
        /// Zero or negative rates are rejected before they reach the division in GifSourceChanged.
        /// </summary>
        private static bool IsValidFrameRate(object value)
        {
            return (int)value > 0;
        }

        /// <summary>
        /// Create playback animation with the new Gif
        /// </summary>
        /// <param name="newSource"></param>
        void GifSourceChanged(string newSource)
        {
            // Setting a null animation clears the running clock so the old loop cannot keep
            // driving FrameIndex against the new decoder.
            if (animation != null)
            {
                // Uninstall any existing animation before we install a new one
                BeginAnimation(FrameIndexProperty, null);
            }
            // An empty source leaves the previous decoder and picture in place with no animation
            // running.
            if (string.IsNullOrEmpty(newSource))
                return;

            // The Gif is resolved relative to the Images type's assembly, so the path must name a
            // resource packaged there.
            decoder = new GifBitmapDecoder(ResourceHelpers.MakeResourceUri(typeof(Images), newSource), BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
            Source = decoder.Frames[0];

            // calculate amount of time to display each frame
            int fr = (int)GetValue(FrameRateProperty);
            int framecount = decoder.Frames.Count;
            // Integer division gives the whole seconds of one loop; with 25 frames at 10 fps that
            // is 2, and the next line adds the remaining 500 ms.
            int seconds = framecount / fr;
            // we need to multiply by 1000 to convert from seconds to milliseconds; the fractional part is truncated to an integer.
            int milliseconds = (int)(((double)framecount / fr - seconds) * 1000);
            TimeSpan timeDisplayed = new TimeSpan(0, 0, 0, seconds, milliseconds);

            // One pass runs from frame 0 to the last frame over framecount / FrameRate seconds, so
            // each frame shows for about 1 / FrameRate seconds.
            animation = new Int32Animation(0, framecount - 1, new Duration(timeDisplayed));
            animation.RepeatBehavior = RepeatBehavior.Forever;
            BeginAnimation(FrameIndexProperty, animation);
        }

        void FrameIndexChanged(int index)
        {
            // Display the current frame
            Source = (ImageSource)decoder.Frames[index];
        }

        /// <summary>
        /// A new rate rebuilds the animation from scratch, which restarts playback at frame 0.
        /// </summary>
        void FrameRateChanged()
        {
            // set up animation
            GifSourceChanged((String)GetValue(GifSourceProperty));
        }
    }
}
