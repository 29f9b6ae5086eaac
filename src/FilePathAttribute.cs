/*
 * Adds path validity, content validity and the file name to a string attribute. Path validity and
 * FileName are worked out again each time the value is reformatted. Content validity only changes
 * through UpdateFilePathInformationAttribute. The copy constructor and DeepCopyAttribute carry all
 * three along with the base state.
 */
using NationalInstruments.Core.IO;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// The FilePath attribute that defines a path for a valid file
    /// </summary>
    public class FilePathAttribute : StringAttribute, IFilePathAttribute
    {
        /// <inheritdoc/>
        public FilePathAttribute(AttributeAccessBehavior accessBehavior, UpdateBehavior updateBehavior, IHelpSource helpSource, string value) 
            : base(accessBehavior, updateBehavior, helpSource, value)
        {
            // A null or empty path counts as invalid; no file system check is made here.
            IsPathValid = !IsFilePathEmpty(value);
        }

        /// <inheritdoc/>
        public FilePathAttribute(FilePathAttribute other)
            : base(other)
        {
            this.IsPathValid = ((IFilePathAttribute)other).IsPathValid;
            this.IsContentValid = ((IFilePathAttribute)other).IsContentValid;
            this.FileName = ((IFilePathAttribute)other).FileName;
        }

        /// <inheritdoc/>
        public bool IsPathValid { get; private set; }

        /// <inheritdoc/>
        public bool IsContentValid { get; private set; }

        /// <inheritdoc/>
        public string FileName { get; private set; }

        /// <inheritdoc/>
        public override IStringAttribute Duplicate()
        {
            return new FilePathAttribute(this);
        }

        /// <inheritdoc/>
        public void UpdateFilePathInformationAttribute(bool isPathValid, bool isContentValid)
        {
            IsPathValid = isPathValid;
            IsContentValid = isContentValid;
            // Both flags are set before MarkDirty, so the notification follows a consistent pair;
            // HasError reports an error unless both are true.
            MarkDirty();
        }

        /// <inheritdoc/>
        protected override void DeepCopyAttribute(Attribute<string> other)
        {
            base.DeepCopyAttribute(other);

            // The cast throws InvalidCastException if the source is an Attribute<string> that does
            // not implement IFilePathAttribute.
            IFilePathAttribute otherTyped = (IFilePathAttribute)other;

            this.IsContentValid = otherTyped.IsContentValid;
            this.IsPathValid = otherTyped.IsPathValid;
            this.FileName = otherTyped.FileName;
        }

        /// <inheritdoc/>
        protected override void ReformatFromValue(string value)
        {
            base.ReformatFromValue(value);
            // A non-empty path to a missing file still counts as valid here, and IsContentValid is
            // left as it was.
            IsPathValid = !IsFilePathEmpty(value);
            this.FileName = LongPath.GetFileName(value);
        }

        private static bool IsFilePathEmpty(string fileToLoadFullPath) => string.IsNullOrEmpty(fileToLoadFullPath);
    }
}
