using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Defines functionality to support conversion between attribute values and driver values
    /// </summary>
    /// <typeparam name="TModelValue">Represents the generic attribute type</typeparam>
    /// <typeparam name="TDriverValue">Represents the associated driver type</typeparam>
    public interface IDriverValueConverter<TModelValue, TDriverValue>
    {
        /// <summary>
        /// Determines whether or not the driver value converter contains a model value
        /// </summary>
        /// <returns>True if does contain model value, otherwise, false</returns>
        bool ContainsModelValue(TModelValue value);

        /// <summary>
        /// Determines whether or not the driver value converter contains a driver value.
        /// </summary>
        /// <returns>True if does contain driver value, otherwise, false</returns>
        bool ContainsDriverValue(TDriverValue value);

        /// <summary>
        /// Converts an attribute value to a driver value
        /// </summary>
        /// <param name="value">Represents attribute value</param>
        /// <remarks>Caller should only attempt to convert attribute value types <see cref="ContainsModelValue(TModelValue)"/></remarks>
        /// <returns>Driver value</returns>
        TDriverValue ConvertValueToDriver(TModelValue value);

        /// <summary>
        /// Converts an driver value to an attribute value
        /// </summary>
        /// <param name="value">Represents driver value</param>
        /// <remarks>Caller should only attempt to convert drivers values<see cref="ContainsDriverValue(TDriverValue)"/></remarks>
        /// <returns>Attribute value</returns>
        TModelValue ConvertValueFromDriver(TDriverValue value);

        /// <summary>
        /// Converts an driver value to an attribute value
        /// </summary>
        /// <param name="value">Represents driver value</param>
        /// <param name="defaultModelValueWhenMissing">The default model value is outside of the range of the converter. Used when the driver value is not found.</param>
        /// <remarks>Caller should only attempt to convert drivers values<see cref="ContainsModelValue(TModelValue)"/></remarks>
        /// <returns>Attribute value</returns>
        TModelValue ConvertValueFromDriver(TDriverValue value, TModelValue defaultModelValueWhenMissing);

        /// <summary>
        /// Converts driver values to attribute values
        /// </summary>
        /// <returns>All attribute values contained in the driver</returns>
        IEnumerable<TModelValue> ConvertAndFilterValuesFromDriver(IEnumerable<TDriverValue> values);

        /// <summary>
        /// Duplicate the driver value converter
        /// </summary>
        IDriverValueConverter<TModelValue, TDriverValue> Duplicate();
    }
}
