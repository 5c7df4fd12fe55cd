/*
 * Turns an enum type, as a XAML markup extension, into an array of value-and-description pairs,
 * for example to fill a list control. The constructor rejects null and non-enum types.
 * ProvideValue lists every value and labels each one with the text of its DescriptionAttribute, or
 * with the value's name when the field has none.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Markup;

namespace TorlaVex.AudioClips.Core.Enums
{
    public class EnumerationExtension : MarkupExtension
    {
        private Type _enumType;

        public EnumerationExtension(Type enumType)
        {
            if (enumType == null) throw new ArgumentNullException("enumType");
            EnumType = enumType;
        }

        /// <summary>
        /// 枚举类。
        /// </summary>
        public Type EnumType
        {
            get { return _enumType; }
            private set
            {
                // Setting the same type again returns at once and skips the check.
                if (_enumType == value) return;

                // A Nullable<T> is unwrapped, and the enum type T is what gets checked and stored.
                var enumType = Nullable.GetUnderlyingType(value) ?? value;

                if (!enumType.IsEnum) throw new ArgumentException("Type must be an Enum.");
                _enumType = enumType;
            }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var enumValues = Enum.GetValues(EnumType);
            // ToArray builds the list once, so the XAML target gets a fixed array rather than a
            // lazy query.
            return enumValues.Cast<object>().Select(enumValue => new EnumerationMember
            {
                Value = enumValue,
                Description = GetDescription(enumValue)
            }).ToArray();
        }

        /// <summary>
        /// 获取枚举的描述名称。
        /// </summary>
        /// <param name="enumValue">枚举字段的值。</param>
        /// <returns>枚举字段的描述。</returns>
        private string GetDescription(object enumValue)
        {
            // The attribute sits on the enum's field, so the field is found by the value's name.
            // Only the first DescriptionAttribute declared directly on it is used.
            var descriptionAttribute = EnumType.GetField(enumValue.ToString())
                .GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault() as DescriptionAttribute;

            return descriptionAttribute != null ? descriptionAttribute.Description : enumValue.ToString();
        }

        /// <summary>
        /// 枚举的信息。
        /// </summary>
        public class EnumerationMember
        {
            /// <summary>
            /// 描述文本。
            /// </summary>
            public string Description { get; set; }

            /// <summary>
            /// 字段实际值。
            /// </summary>
            public object Value { get; set; }
        }
    }
}
