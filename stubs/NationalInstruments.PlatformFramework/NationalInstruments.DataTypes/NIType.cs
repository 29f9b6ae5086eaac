// Stand-in for NationalInstruments.DataTypes.NIType, NITypeKind and the GetNIType extension of the maker's data types assembly.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.DataTypes
{
    /// <summary>
    /// The kinds of data an <see cref="NIType"/> describes.
    /// </summary>
    public enum NITypeKind
    {
        /// <summary>No data type the stand-in knows.</summary>
        Void,
        Boolean,
        Int8,
        UInt8,
        Int16,
        UInt16,
        Int32,
        UInt32,
        Int64,
        UInt64,
        Single,
        Double,
        ComplexSingle,
        ComplexDouble,
        String,
        Timestamp,
        Array
    }

    /// <summary>
    /// Describes the data type of a value.
    /// </summary>
    public sealed class NIType
    {
        private static readonly Dictionary<Type, NITypeKind> _kinds = new Dictionary<Type, NITypeKind>
        {
            [typeof(bool)] = NITypeKind.Boolean,
            [typeof(sbyte)] = NITypeKind.Int8,
            [typeof(byte)] = NITypeKind.UInt8,
            [typeof(short)] = NITypeKind.Int16,
            [typeof(ushort)] = NITypeKind.UInt16,
            [typeof(int)] = NITypeKind.Int32,
            [typeof(uint)] = NITypeKind.UInt32,
            [typeof(long)] = NITypeKind.Int64,
            [typeof(ulong)] = NITypeKind.UInt64,
            [typeof(float)] = NITypeKind.Single,
            [typeof(double)] = NITypeKind.Double,
            [typeof(ComplexSingle)] = NITypeKind.ComplexSingle,
            [typeof(ComplexDouble)] = NITypeKind.ComplexDouble,
            [typeof(string)] = NITypeKind.String,
            [typeof(PrecisionDateTime)] = NITypeKind.Timestamp
        };

        private readonly NITypeKind _kind;
        private readonly NIType _elementType;
        private readonly string _name;

        private NIType(NITypeKind kind, NIType elementType, string name)
        {
            _kind = kind;
            _elementType = elementType;
            _name = name;
        }

        /// <summary>
        /// Gets the type of a value of the .NET type. An array of objects whose elements share one type is an array of that type.
        /// </summary>
        internal static NIType FromValue(object value)
        {
            if (value is Array array)
            {
                var elementType = array.GetType().GetElementType();
                if (elementType == typeof(object))
                {
                    var elementTypes = array.Cast<object>().Where(e => e != null).Select(e => e.GetType()).Distinct().ToList();
                    elementType = elementTypes.Count == 1 ? elementTypes[0] : typeof(object);
                }
                return new NIType(NITypeKind.Array, FromType(elementType), array.GetType().Name);
            }
            return FromType(value?.GetType() ?? typeof(void));
        }

        private static NIType FromType(Type type)
        {
            return new NIType(_kinds.TryGetValue(type, out var kind) ? kind : NITypeKind.Void, null, type.Name);
        }

        /// <summary>
        /// Gets the kind of data the type describes.
        /// </summary>
        public NITypeKind GetKind()
        {
            return _kind;
        }

        /// <summary>
        /// Gets whether the type is a timestamp.
        /// </summary>
        public bool IsTimestamp()
        {
            return _kind == NITypeKind.Timestamp;
        }

        /// <summary>
        /// Gets the element type of an array type; of any other type, a type of kind <see cref="NITypeKind.Void"/>.
        /// </summary>
        public NIType GetElementType()
        {
            return _elementType ?? FromType(typeof(void));
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return _name;
        }
    }

    /// <summary>
    /// Gets the <see cref="NIType"/> of values.
    /// </summary>
    public static class NITypeExtensions
    {
        /// <summary>
        /// Gets the data type of the value.
        /// </summary>
        public static NIType GetNIType(this object value)
        {
            return NIType.FromValue(value);
        }
    }
}
