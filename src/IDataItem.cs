using NationalInstruments.InstrumentFramework.DataCapture;
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Represents a sample to be consumed by acquisition consumption mechanisms.
    /// </summary>
    /// <remarks>Any data source can implement this interface to be acquired by an <see cref="IDataConsumer"/>.</remarks>
    public interface IDataItem
    {
        /// <summary>
        /// Returns source for the attribute.
        /// </summary>
        string Source { get; }

        /// <summary>
        /// Returns a list of annotations.
        /// </summary>
        IList<KeyValuePair<AnnotationKey, string>> Annotations { get; }

        /// <summary>
        /// Returns true if the data sample has data.
        /// </summary>
        bool HasData();

        /// <summary>
        /// Aceepts the visitor and maps the passed data sample to the corresponding call by the DataCaptureVisitor
        /// </summary>
        void Accept(IDataCaptureVisitor dataCaptureVisitor);

        /// <summary>
        /// Get a copy of the <see cref="IAttribute.Annotations"/> dictionary for this attribute.
        /// </summary>
        /// <remarks>Tries to get a value for the <see cref="AnnotationKey"/> first in this attribute's <see cref="IAttribute.Source"/>
        /// then for a matching empty source and finally the provided or empty <see cref="AnnotationKey.Source"/>.</remarks>
        /// <param name="annotationKey">The <see cref="AnnotationKey"/> to lookup the annotation value</param>
        /// <param name="defaultValue">The value to return if the key is not found</param>
        string GetAnnotation(AnnotationKey annotationKey, string defaultValue = null);
    }
}
