// Stand-in for NationalInstruments.DataValues.PlatformImage of the maker's data values assembly.
using System.Windows.Media;

namespace NationalInstruments.DataValues
{
    /// <summary>
    /// An image the host hands out, such as the application icon.
    /// </summary>
    public sealed class PlatformImage
    {
        /// <summary>Constructs the image from its image source.</summary>
        public PlatformImage(ImageSource imageSource)
        {
            ImageSource = imageSource;
        }

        /// <summary>The image source that views show.</summary>
        public ImageSource ImageSource { get; }

        /// <summary>The image source of the image, or null for none.</summary>
        public static implicit operator ImageSource(PlatformImage image) => image?.ImageSource;
    }
}
