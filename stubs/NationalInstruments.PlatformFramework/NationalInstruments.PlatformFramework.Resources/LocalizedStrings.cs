// Stand-in for the platform's LocalizedStrings (NationalInstruments.PlatformFramework.Resources): only the strings the framework reads.
namespace NationalInstruments.PlatformFramework.Resources
{
    /// <summary>
    /// The platform's localized strings.
    /// </summary>
    public static class LocalizedStrings
    {
        /// <summary>Stroke thickness of 1 pixel.</summary>
        public static string ShapeViewModel_StrokeThickness1Pixel => "1 pixel";

        /// <summary>Stroke thickness of 2 pixels.</summary>
        public static string ShapeViewModel_StrokeThickness2Pixels => "2 pixels";

        /// <summary>Stroke thickness of 3 pixels.</summary>
        public static string ShapeViewModel_StrokeThickness3Pixels => "3 pixels";

        /// <summary>Stroke thickness of 4 pixels.</summary>
        public static string ShapeViewModel_StrokeThickness4Pixels => "4 pixels";

        /// <summary>Stroke thickness of 5 pixels.</summary>
        public static string ShapeViewModel_StrokeThickness5Pixels => "5 pixels";
    }
}
