using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Finds resources built into an assembly.
    /// </summary>
    public static class ResourceHelpers
    {
        /// <summary>
        /// Makes the pack URI of a resource in the assembly of the type.
        /// </summary>
        /// <param name="type">A type of the assembly holding the resource.</param>
        /// <param name="path">The path of the resource in that assembly.</param>
        public static Uri MakeResourceUri(Type type, string path)
        {
            return new Uri($"pack://application:,,,/{type.Assembly.GetName().Name};component/{path.TrimStart('/')}", UriKind.Absolute);
        }

        /// <summary>
        /// Loads an image resource of the assembly of the type, frozen so it can be shared across threads.
        /// </summary>
        /// <param name="type">A type of the assembly holding the image.</param>
        /// <param name="path">The path of the image in that assembly.</param>
        public static ImageSource LoadImage(Type type, string path)
        {
            var image = new BitmapImage(MakeResourceUri(type, path));
            image.Freeze();
            return image;
        }
    }
}
