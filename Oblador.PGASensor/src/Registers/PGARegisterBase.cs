/*
 * Packs and unpacks a 16-bit PGA register word through reflection. Each public field tagged with
 * Bits owns a bit range: GetRegister ORs every such field into a zeroed word, and SetRegister
 * slices a word back into the fields. The last packed or loaded word stays in reg, which ToString
 * prints after the described fields. Register3 adds its linearization byte after these base calls.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using System.Linq;

namespace Oblador.PGASensor.Registers
{
    /// <summary>
    /// The values 0 and 1 fit the single bit that Register6 reads this enum from and writes it to.
    /// </summary>
    public enum ADC2X
    {
        /// <summary>
        /// 1X (6 мс типично)
        /// </summary>
        [Description("1X (6 мс типично)")]
        x1 = 0,
        /// <summary>
        /// 2X (3 мс типично)
        /// </summary>
        [Description("2X (3 мс типично)")]
        x2 = 1
    }

    public enum CEN
    {
        /// <summary>
        /// Однократное преобразование
        /// </summary>
        [Description("Однократное преобразование")]
        one = 0,
        /// <summary>
        /// Непрерывное преобразование
        /// </summary>
        [Description("Непрерывное преобразование")]
        continuos = 1
    }

    /// <summary>
    /// Базовый класс внутреннего регистра PGA, поля которого описываются атрибутом Bits
    /// </summary>
    public abstract class RegisterBase
    {
        /// <summary>
        /// The packing, unpacking and printing code all share this word, and it matches the fields
        /// only right after GetRegister or SetRegister.
        /// </summary>
        protected ushort reg;

        /// <summary>
        /// Номер внутреннего регистра
        /// </summary>
        public abstract byte Index { get; }

        /// <summary>
        /// Собирает слово регистра из полей
        /// </summary>
        public virtual ushort GetRegister()
        {
            // The reset is needed because SetBits only ORs bits in, so without it stale bits from
            // the previous word would survive.
            reg = 0;
            foreach (FieldInfo field in GetType().GetFields())
            {
                var bits = GetBitsAttr(field);
                if (bits == null)
                    continue;
                // Enum and bool fields go through Convert.ToByte, so true becomes 1 and an enum
                // becomes its numeric value.
                byte value = Convert.ToByte(field.GetValue(this));
                SetBits(value, bits.pos, bits.len);
            }
            return reg;
        }

        /// <summary>
        /// Раскладывает слово регистра по полям
        /// </summary>
        public virtual void SetRegister(ushort reg)
        {
            this.reg = reg;
            foreach (FieldInfo field in GetType().GetFields())
            {
                var bits = GetBitsAttr(field);
                if (bits == null)
                    continue;
                // For example, reg 0x0A00 with pos 8 and len 3 shifts to 0x0A and keeps the low
                // three bits, which gives 2.
                byte value = GetBits(bits.pos, bits.len);
                // Enum.ToObject accepts values that have no named member, and ToString later
                // prints those as bare numbers.
                if (field.FieldType.IsEnum)
                    field.SetValue(this, Enum.ToObject(field.FieldType, value));
                else
                    field.SetValue(this, Convert.ChangeType(value, field.FieldType));
            }
        }

        /// <summary>
        /// Текстовое описание полей регистра
        /// </summary>
        /// <param name="showReg">Выводить значение регистра</param>
        /// <param name="add">Дополнительный текст</param>
        public string ToString(bool showReg, string add)
        {
            var sb = new StringBuilder();
            Type type = GetType();
            sb.Append(GetName()).AppendLine(":");
            foreach (FieldInfo field in type.GetFields())
            {
                string description = GetDescription(field);
                if (description == null)
                    continue;
                // Only bool and enum fields are printed, and other described fields are skipped.
                if (field.FieldType == typeof(bool))
                    sb.Append(description).Append(": ").Append(BoolToStr((bool) field.GetValue(this))).AppendLine();
                else if (field.FieldType.IsEnum)
                    sb.Append(description).Append(": ").Append(((Enum) field.GetValue(this)).GetDescription()).AppendLine();
            }
            sb.Append(add);
            // This prints reg as stored, not as the fields now stand, so call GetRegister first to
            // see edited fields.
            if (showReg)
                sb.AppendFormat("Значение регистра - b{0} (0x{1:X4})\r\n", ShortToBinString(reg), reg);
            return sb.ToString();
        }

        public override string ToString()
        {
            return ToString(true, "");
        }

        protected static string BoolToStr(bool value)
        {
            return value ? "Включен" : "Выключен";
        }

        protected bool GetBit(byte pos)
        {
            return (reg & (1 << pos)) != 0;
        }

        protected void SetBit(byte pos)
        {
            reg |= (ushort) (1 << pos);
        }

        protected byte GetBits(byte pos, byte count)
        {
            // Masks with the complement of 255 shifted by count, and the byte cast drops the
            // higher bits, so only the low count bits remain for any count up to 8.
            return (byte) ((reg >> pos) & ~(255 << count));
        }

        protected void SetBits(byte value, byte pos, byte count)
        {
            // ORs the low count bits of value into place without clearing the range first; for
            // example, value 5 at pos 12 with len 3 adds 0x5000.
            reg |= (ushort) ((value & ~(255 << count)) << pos);
        }

        private static string ShortToBinString(ushort val)
        {
            string s = Convert.ToString(val, 2);
            // Pads to 16 digits, and then each insert lands after a four-digit group, counting the
            // spaces already added, so 0x0A05 becomes 0000 1010 0000 0101.
            s = new string('0', 16 - s.Length) + s;
            s = s.Insert(4, " ");
            s = s.Insert(9, " ");
            s = s.Insert(14, " ");
            return s;
        }

        private static Bits GetBitsAttr(FieldInfo field)
        {
            object[] attributes = field.GetCustomAttributes(typeof(Bits), false);
            if (attributes.Length == 0)
                return null;
            return attributes[0] as Bits;
        }

        private static string GetDescription(FieldInfo field)
        {
            object[] attributes = field.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes.Length == 0)
                return null;
            return (attributes[0] as DescriptionAttribute).Description;
        }

        private string GetName()
        {
            Type type = GetType();
            object[] attributes = type.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes.Length == 0)
                return type.Name;
            return (attributes[0] as DescriptionAttribute).Description;
        }
    }
}
