using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using NationalInstruments.Core.IO;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Provides methods to capture and save screenshots of framework elements.
    /// </summary>
    public static class ScreenshotUtility
    {
        /// <summary>
        /// 96 DPI is WPF's device-independent unit, so one pixel matches one unit and the bitmap is
        /// ActualWidth by ActualHeight pixels.
        /// </summary>
        private const uint PixelsPerInch = 96;

        /// <summary>
        /// Capture a screenshot to the clipboard of the provided FrameworkElement.
        /// </summary>
        /// <param name="frameworkElement"></param>
        public static void CaptureScreenshotToClipboard(FrameworkElement frameworkElement)
        {
            var renderedElement = RenderFrameworkElement(frameworkElement);

            // The clipboard is cleared first so only the new image remains on it.
            Clipboard.Clear();
            Clipboard.SetImage(renderedElement);
        }

        /// <summary>
        /// Saves a screenshot of the provided FrameworkElement to the provided file path.
        /// </summary>
        /// <param name="frameworkElement">The framework element to render as a screenshot.</param>
        /// <param name="filePath">The filepath in which to save the screenshot. Do not include a file extension.</param>
        public static void GenerateScreenshotFile(FrameworkElement frameworkElement, string filePath)
        {
            // A null or empty path does nothing: no file is written and no error is raised.
            if (string.IsNullOrEmpty(filePath)) { return; }

            var fileContents = new MemoryStream();
            var renderedElement = RenderFrameworkElement(frameworkElement);
            string directoryPath = LongPath.GetDirectoryName(filePath);

            // Missing parent folders are created so the file open below does not fail.
            if (!LongPathDirectory.Exists(directoryPath))
            {
                LongPathDirectory.CreateDirectory(directoryPath);
            }

            SaveRenderTargetToStream(renderedElement, fileContents, filePath);
        }

        private static RenderTargetBitmap RenderFrameworkElement(FrameworkElement elementToRender)
        {
            // Sizes are truncated to whole pixels. An element that has not been laid out yet has
            // zero size, which RenderTargetBitmap rejects.
            var width = (int)elementToRender.ActualWidth;
            var height = (int)elementToRender.ActualHeight;

            var renderer = new RenderTargetBitmap(width, height, PixelsPerInch, PixelsPerInch, PixelFormats.Default);
            renderer.Render(elementToRender);

            return renderer;
        }

        private static void SaveRenderTargetToStream(RenderTargetBitmap renderer, MemoryStream stream, string pathToSave)
        {
            var encoder = new PngBitmapEncoder();
            BitmapFrame frame = BitmapFrame.Create(renderer);
            encoder.Frames.Add(frame);

            encoder.Save(stream);
            stream.Flush();

            FlushStreamToUri(stream, pathToSave);
        }

        private static void FlushStreamToUri(MemoryStream fileContents, string pathToSave)
        {
            string fullPath = pathToSave;

            // If the path provided has no extension, add one. If it has an invalid extension, do not replace it.
            if (string.IsNullOrEmpty(LongPath.GetExtension(fullPath)))
            {
                // "shot" becomes "shot.png", but "shot.jpg" keeps its name while still holding PNG
                // data.
                fullPath += ".png";
            }

            // FileMode.Create overwrites an existing file of the same name.
            using (var fileStream = LongPathFile.Open(LongPath.EnsureLongPathCompatible(fullPath), FileMode.Create))
            {
                fileContents.WriteTo(fileStream);
                fileStream.Flush();
                fileStream.Close();
            }
        }
    }
}
