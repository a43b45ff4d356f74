using System;
using System.ComponentModel;
using System.Globalization;

namespace n_wvis_core
{
    /// <summary>
    /// Property-grid converter for doubles that takes both '.' and ',' as decimal separator, so a
    /// value typed with either culture's habit is read the same way.
    /// </summary>
    public class c_double_type_converter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string)) { return true; }
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string sValue = value as string;
            if (sValue != null)
            {
                return double.Parse(sValue.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if ((destinationType == typeof(string)) && (value is double))
            {
                return ((double)value).ToString(CultureInfo.InvariantCulture);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
