using Xunit;

namespace NationalInstruments.InstrumentFramework.Tests
{
    /// <summary>
    /// The file path control's rules (J28): which waveform file type a chosen path has, and when the path shows an error.
    /// The control and its browse dialog need WPF and are read, not run.
    /// </summary>
    public class FilePathTests
    {
        [Theory]
        [InlineData("C:/data/capture.tdms", WaveformFileType.Tdms)]
        [InlineData("C:/data/CAPTURE.CSV", WaveformFileType.Csv)]
        [InlineData("C:/data/capture.txt", WaveformFileType.None)]
        [InlineData("C:/data.tdms/capture", WaveformFileType.None)]
        [InlineData("", WaveformFileType.None)]
        public void WaveformFileTypeFollowsTheExtensionIgnoringCase(string path, WaveformFileType expected)
        {
            Assert.Equal(expected, FilePath(path, true, true).GetWaveformFileType());
        }

        [Fact]
        public void PathHasErrorUnlessBothPathAndContentAreValid()
        {
            Assert.False(FilePath("a.csv", true, true).HasError());
            Assert.True(FilePath("a.csv", false, true).HasError());
            Assert.True(FilePath("a.csv", true, false).HasError());
        }

        private static IFilePathAttribute FilePath(string path, bool isPathValid, bool isContentValid) =>
            Fake<IFilePathAttribute>.Create(("CurrentValue", path), ("IsPathValid", isPathValid), ("IsContentValid", isContentValid));
    }
}
