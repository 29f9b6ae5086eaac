using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using NationalInstruments.InstrumentFramework.DataCapture;
using System.Linq;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// This is a base rendition of the <see cref="IDataItem"/> interface.
    /// 
    /// This class is intended to provide such functionality that is common to all possible
    /// data item instances
    /// </summary>
    [SuppressMessage(
        "csharpsquid",
        SonarRules.DefineEmptyNonAbstractParentClass,
        Justification = "Class is actually abstract as it implements the abstract members required to defined a base data item.")]
    public abstract class BaseDataItem : IDataItem
    {
        /// <inheritDoc />
        public abstract void Accept(IDataCaptureVisitor dataCaptureVisitor);

		/// <inheritDoc />
		public abstract bool HasData();

        /// <summary>
        /// Primary constructor for this class
        /// </summary>
        /// <param name="source">The source for this data item.</param>
        protected BaseDataItem(string source)
        {
            // The source is fixed at construction and never changes afterwards.
            Source = source;
            // A list rather than a dictionary, so the same key may appear more than once.
            Annotations = new List<KeyValuePair<AnnotationKey, string>>();
        }

        /// <inheritDoc />
        public string Source { get; }

        /// <inheritDoc />
        public IList<KeyValuePair<AnnotationKey, string>> Annotations { get; }

        /// <inheritDoc />
        public string GetAnnotation(AnnotationKey annotationKey, string defaultValue)
        {
            // Takes the first entry with the key; when none matches, the default pair has a null
            // value and the fallback applies, and a stored null value also yields the fallback.
            return Annotations.FirstOrDefault(a => a.Key.Equals(annotationKey)).Value ?? defaultValue;
        }
    }
}
