using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace IxvoLio.Abp.Common.Extenssions.ConvertType
{
    /// <summary>
    /// Converts a value to a type, trying in order: the destination type's converter, the source
    /// type's converter, number to enum, then Convert.ChangeType. null is returned unchanged.
    /// </summary>
    public static class TypeConvert
    {
        public static object To(object value, Type destinationType)
        {
            // Invariant culture keeps number and date parsing independent of the server locale.
            return To(value, destinationType, CultureInfo.InvariantCulture);
        }

        public static object To(object value, Type destinationType, CultureInfo culture)
        {
            if (value != null)
            {
                var sourceType = value.GetType();

                var destinationConverter = TypeDescriptor.GetConverter(destinationType);
                if (destinationConverter != null && destinationConverter.CanConvertFrom(sourceType))

                    return destinationConverter.ConvertFrom(null, culture, value);

                var sourceConverter = TypeDescriptor.GetConverter(sourceType);
                if (sourceConverter != null && sourceConverter.CanConvertTo(destinationType))

                    return sourceConverter.ConvertTo(null, culture, value, destinationType);

                if (destinationType.IsEnum && value is IConvertible)
                {
                    // A number, such as an int or long cell, maps to the member of that value.
                    // Convert.ToInt32 rounds half to even, so 2.5 maps to member 2 and 3.5 to
                    // member 4.
                    return Enum.ToObject(destinationType, Convert.ToInt32(value));
                }

                // A value already of the destination type is returned as is.
                if (!destinationType.IsInstanceOfType(value))

                    return Convert.ChangeType(value, destinationType, culture);
            }
            return value;
        }
    }
}
