/*
 * Supplies the attribute metadata that the register classes rely on: Bits gives a field's start
 * bit and width, and ValueAttribute attaches a value to an enum member. The extension methods read
 * those attributes back, either for display or to choose the enum member nearest a number.
 * IPgaReader lists the sensor port operations that the register window uses.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Oblador.PGASensor.Registers
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class Bits : Attribute
    {
        public byte pos;
        /// <summary>
        /// The width defaults to one bit, and wider fields set len by name in the attribute.
        /// </summary>
        public byte len = 1;

        public Bits(byte pos)
        {
            this.pos = pos;
        }
    }

    public static class EnumAttributeTools
    {
        public static T[] GetValues<T>(this Enum enumvalue)
        {
            return Enum.GetValues(enumvalue.GetType()).Cast<Enum>().Select(v => (T)v.GetValue()).ToArray<T>();
        }

        /// <summary>
        /// Значение из атрибута Value элемента перечисления
        /// </summary>
        public static object GetValue(this Enum value)
        {
            // Enum.ToString yields a number for a value with no named member, so GetField returns
            // null and no Value is found.
            FieldInfo field = value.GetType().GetField(value.ToString());
            if (field == null)
                return null;

            var attributes = field.GetCustomAttributes(typeof(ValueAttribute), false) as ValueAttribute[];
            if (attributes.Length != 0)
                return attributes[0].Value;
            return null;
        }

        /// <summary>
        /// Описание элемента перечисления (Description, иначе Value, иначе имя)
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            if (field == null)
                return value.ToString();

            // Description takes priority over Value, and the member name is the last fallback.
            var descriptions = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (descriptions.Length != 0)
                return descriptions[0].Description;

            var values = field.GetCustomAttributes(typeof(ValueAttribute), false) as ValueAttribute[];
            if (values.Length != 0)
                return values[0].Value.ToString();

            return value.ToString();
        }
    }

    public class ValueAttribute : Attribute
    {
        public object Value;

        public ValueAttribute(object value)
        {
            Value = value;
        }

        public static Double SetEnumByValue<T>(ref T value, Double newValue)
        {
            var enumValue = Enum.GetValues(value.GetType()).Cast<Enum>().
                MinItem(v => Math.Abs(newValue - Convert.ToDouble(v.GetValue())));
            value = (T)(Object)enumValue;
            // Returns the chosen member's Value, so the caller learns the number actually applied.
            return Convert.ToDouble(enumValue.GetValue());
        }

        public static Double SetEnumByValueMaxOne<T>(ref T value, Double newValue)
        {
            // Moves newValue 0.5 away from zero before measuring, so for 1.2 the distances passed
            // to MinItem are 0.7 to a member valued 1 and 0.3 to one valued 2.
            var enumValue =
                Enum.GetValues(value.GetType()).Cast<Enum>().MinItem(
                    v => Math.Abs((newValue >= 0 ? (newValue + 0.5) : newValue - 0.5) - Convert.ToDouble(v.GetValue())));
            value = (T)(Object)enumValue;
            return Convert.ToDouble(enumValue.GetValue());
        }

        public static Double SetEnumByValueMax<T>(ref T value, Double newValue)
        {
            // The selector is signed, newValue minus the member's Value, so 5 against members 4
            // and 6 gives 1 and -1.
            var enumValue =
                Enum.GetValues(value.GetType()).Cast<Enum>().
                MinItemMoreValue(v => newValue - Convert.ToDouble(v.GetValue()));
            value = (T)(Object)enumValue;
            return Convert.ToDouble(enumValue.GetValue());
        }
    }
}

namespace Oblador.PGASensor
{
    /// <summary>
    /// PgaReader implements this with forwarding members, and RegsReader polls registers through
    /// it.
    /// </summary>
    public interface IPgaReader
    {
        void Open();
        void Close();
        string PortName { get; set; }

        void WriteToPGARegister(ushort register, byte address);
        ushort ReadFromPGARegister(byte address);
        int ReadNumTp();
        
        ushort ReadkVz();
        ushort ReadCalibratedkVz();
        
        System.IO.Stream ReadAllEeprom(ushort length);
        System.IO.Stream FastReadEepromMin(ushort length);

        void WriteEepromZero();
        int WriteEepromChanges(System.IO.Stream newStream, System.IO.Stream originalStream, ushort offset, ushort count);
        void EraseEeprom(ushort length);
        void WriteAllEeprom(System.IO.Stream stream);
    }
}
