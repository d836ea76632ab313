using System;
using System.ComponentModel;
using System.Linq;

namespace Oblador.PGASensor.Registers
{
    public class Register1
    {
        public ushort ZeroDAC;

        /// <summary>
        /// Expects 0 ≤ value &lt; Vref. 1.25 with Vref 2.5 gives 32768.
        /// </summary>
        public static ushort GetZeroDac(double value, double Vref)
        {
            return (ushort) Math.Round(value*65536/Vref);
        }

        /// <summary>
        /// Inverse of GetZeroDac: 32768 with Vref 2.5 gives 1.25.
        /// </summary>
        public static double GetZero(ushort dac, double Vref)
        {
            return dac/65536.0*Vref;
        }
    }
    public class Register2
    {
        /// <summary>
        /// Точная настройка ЦАП усиления)
        /// </summary>
        [Description("Точная настройка ЦАП усиления)")]
        public ushort GainDAC;

        public static ushort GetGainDac(double value)
        {
            // Maps 1/3 to just below 1 onto the 16-bit code: 1/3 gives 0, 2/3 gives 32768.
            return (ushort) Math.Round((value - 0.3333333333333333d)*65536/0.6666666666666667);
        }

        public static double GetGain( ushort dac)
        {
            // 0 gives 0.3333, 32768 gives 0.6667, 65535 gives about 0.99999.
            return dac / 65536.0 * 0.6666666666666667 + 0.3333333333333333;
        }
    }

    [Description("Регистр №3")]
    public class Register3 : RegisterBase
    {
        /// <summary>
        /// Аналоговый дежурный режим для внутреннего управления включением питания
        /// </summary>
        [Description("Аналоговый дежурный режим для внутреннего управления включением питания")]
        [Bits(12)]
        public SD SD;

        /// <summary>
        /// Регулировка линеаризации и выбор усиления напряжения питания (VEXC)
        /// </summary>
        [Description("Регулировка линеаризации и выбор усиления напряжения питания (VEXC)")]
        [Bits(11)]
        public EXS EXS;

        /// <summary>
        /// Включение VEXC
        /// </summary>
        [Description("Включение VEXC")]
        [Bits(10)]
        public bool EXEN;

        /// <summary>
        /// Выбор внутреннего VREF
        /// </summary>
        [Description("Выбор внутреннего VREF")]
        [Bits(9)]
        public InternalVref RS;

        /// <summary>
        /// Включение / выключение внутреннего VREF (отключается для внешнего VREF — соединяет внешний VREF с выводом REFIN/REFOUT)
        /// </summary>
        [Description("Включение / выключение внутреннего VREF (отключается для внешнего VREF — соединяет внешний VREF с выводом REFIN/REFOUT)")]
        [Bits(8)]
        public REN REN;

        /// <summary>
        /// Has no Bits attribute, so the base class skips it. The low byte is handled by this
        /// class's SetRegister and GetRegister overrides.
        /// </summary>
        public Single LinearizationAdjust;

        public override byte Index
        {
            get { return 3; }
        }

        public override void SetRegister(ushort reg)
        {
            base.SetRegister(reg);
            // The low byte, cast to sbyte, holds a sign-and-magnitude code.
            LinearizationAdjust = GetLinearizationAdjustFromCode((sbyte)reg);
        }

        public override ushort GetRegister()
        {
            // No field with Bits lies below bit 8, so the base leaves the low byte zero and the
            // code is ORed into it.
            base.GetRegister();
            reg |= (byte)GetLinearizationDacFromFloat(LinearizationAdjust);
            return reg;
        }

        /// <summary>
        /// Bit 7 is the sign, bits 0 to 6 the magnitude, in steps of 0.001296875. 0x05 gives
        /// 0.006484375, 0x85 gives -0.006484375, 0x80 gives 0. The range is ±127 steps, about
        /// ±0.1647.
        /// </summary>
        public static float GetLinearizationAdjustFromCode(sbyte dac)
        {
            var magnitude = dac & 0x7F;
            return (float) ((dac < 0 ? -magnitude : magnitude)*0.001296875);
        }

        /// <summary>
        /// Zero has no positive branch and encodes as 0x80. It still decodes to 0. -0.006484375
        /// gives 5 | 0x80 = 0x85.
        /// </summary>
        public static sbyte GetLinearizationDacFromFloat(float value)
        {
            var result = (byte) (Math.Round(Math.Abs(value)/0.001296875));
            return (sbyte)((value > 0) ? result : (result | 0x80));
        }

        public override string ToString()
        {
            string add = String.Format("Коэффициент ЦАПа линеаризации KLIN: {0} V_FB \r\n", LinearizationAdjust);
            return ToString(true, add);
        }
    }

    /// <summary>
    /// Bits 5 to 7 belong to no field, so GetRegister always writes them as 0.
    /// </summary>
    [Description("Регистр №4")]
    public class Register4 : RegisterBase
    {
        /// <summary>
        /// Отключение однопроводного интерфейса
        /// </summary>
        [Description("Отключение однопроводного интерфейса")]
        [Bits(15)]
        public bool OWD;
        /// <summary>
        /// Выбор усиления выходного усилителя
        /// </summary>
        [Description("Выбор усиления выходного усилителя")]
        [Bits(12, len = 3)]
        public GO GO;
        /// <summary>
        /// Input Mux Control
        /// </summary>
        [Description("Input Mux Control")]
        [Bits(11, len = 1)]
        public bool InputMux;
        /// <summary>
        /// Выбор усиления предварительного PGA
        /// </summary>
        [Description("Выбор усиления предварительного PGA")]
        [Bits(8, len = 3)]
        public GL GL;
        /// <summary>
        /// Грубая установка сдвига предварительного PGA, *(VREF/1200)
        /// </summary>
        [Description("Грубая установка сдвига предварительного PGA, *(VREF/1200)")]
        [Bits(0, len = 5)]
        public CoarseOffsetAdjust OS;

        public override byte Index
        {
            get { return 4; }
        }
    }

    /// <summary>
    /// Bits 7, 14 and 15 belong to no field and come out 0 when the word is rebuilt.
    /// </summary>
    [Description("Регистр №5")]
    public class Register5 : RegisterBase
    {
        /// <summary>
        /// Схема генератора автокоррекции нуля предварительного PGA и ЦАП грубого сдвига
        /// </summary>
        [Description("Схема генератора автокоррекции нуля предварительного PGA и ЦАП грубого сдвига")]
        [Bits(12, len = 2)]
        public CLK_CFG CLK_CFG;

        /// <summary>
        /// Включение группы компараторов внешних неисправностей (INP_HI, INP_LO, INN_LO, INN_HI)
        /// </summary>
        [Description("Включение группы компараторов внешних неисправностей (INP_HI, INP_LO, INN_LO, INN_HI)")]
        [Bits(11)]
        public bool EXTEN;
        /// <summary>
        /// Включение группы компараторов внутренних неисправностей (A2SAT_LO, A2SAT_HI, A1SAT_LO, A1SAT_HI, A3_VCM)
        /// </summary>
        [Description("Включение группы компараторов внутренних неисправностей (A2SAT_LO, A2SAT_HI, A1SAT_LO, A1SAT_HI, A3_VCM)")]
        [Bits(10)]
        public bool INTEN;
        /// <summary>
        /// Устанавливает полярность выхода VOUT, когда группа компараторов внешних неисправностей обнаруживает неисправность, если EXTEN=1
        /// </summary>
        [Description("Устанавливает полярность выхода VOUT, когда группа компараторов внешних неисправностей обнаруживает неисправность, если EXTEN=1")]
        [Bits(9)]
        public UpDown EXTPOL;
        /// <summary>
        /// Устанавливает полярность выхода VOUT, когда группа компараторов внутренних неисправностей обнаруживает неисправность, если INTEN=1
        /// </summary>
        [Description("Устанавливает полярность выхода VOUT, когда группа компараторов внутренних неисправностей обнаруживает неисправность, если INTEN=1")]
        [Bits(8)]
        public UpDown INTPOL;
        /// <summary>
        /// Включение ограничения шкалы «сверху-снизу»
        /// </summary>
        [Description("Включение ограничения шкалы «сверху-снизу»")]
        [Bits(6)]
        public bool OUEN;
        /// <summary>
        /// Выбор порога ограничения шкалы «сверху»
        /// </summary>
        [Description("Выбор порога ограничения шкалы «сверху»")]
        [Bits(3, len = 3)]
        public HL HL;
        /// <summary>
        /// Выбор порога ограничения шкалы «снизу»
        /// </summary>
        [Description("Выбор порога ограничения шкалы «снизу»")]
        [Bits(0, len = 3)]
        public LL LL;

        public override byte Index
        {
            get { return 5; }
        }
    }

    [Description("Регистр №6")]
    public class Register6 : RegisterBase
    {
        /// <summary>
        /// Ускорение работы АЦП «температура» (не для режима измерения внутренней температуры)
        /// </summary>
        [Description("Ускорение работы АЦП «температура» (не для режима измерения внутренней температуры)")]
        [Bits(13)]
        public ADC2X ADC2X;	

        /// <summary>
        /// Запуск АЦП «температура»
        /// </summary>
        [Description("Запуск АЦП «температура»")]
        [Bits(12)]
        public bool ADCS;

        /// <summary>
        /// TEMPIN включение источника тока (ITEMP)
        /// </summary>
        [Description("TEMPIN включение источника тока (ITEMP)")]
        [Bits(11)]
        public bool ISEN;

        /// <summary>
        /// Преобразование АЦП «температура»
        /// </summary>
        [Description("Преобразование АЦП «температура»")]
        [Bits(10)]
        public bool CEN;

        /// <summary>
        /// Включение режима внутренней температуры
        /// </summary>
        [Description("Включение режима внутренней температуры")]
        [Bits(9)]
        public bool TEN;

        /// <summary>
        /// Включение внутреннего источника опорного напряжения для АЦП «температура»
        /// </summary>
        [Description("Включение внутреннего источника опорного напряжения для АЦП «температура»")]
        [Bits(8)]
        public bool AREN;

        /// <summary>
        /// Выбор внешнего опорного напряжения АЦП «температура» (VSA, VEXC, VREF)
        /// </summary>
        [Description("Выбор внешнего опорного напряжения АЦП «температура» (VSA, VEXC, VREF)")]
        [Bits(6, len = 2)]
        public TempAdcExtRef RV;

        /// <summary>
        /// Выбор входа мультиплексора АЦП «температура»
        /// </summary>
        [Description("Выбор входа мультиплексора АЦП «температура»")]
        [Bits(4, len = 2)]
        public M M;

        /// <summary>
        /// Выбор усиления PGA АЦП температура
        /// </summary>
        [Description("Выбор усиления PGA АЦП температура")]
        [Bits(2, len = 2)]
        public TempAdcPgaGain G;

        /// <summary>
        /// Has Bits but no Description, so the base field listing skips it. ToString below
        /// describes it from Rtext instead.
        /// </summary>
        [Bits(0, len = 2)]
        public byte R;

        public override byte Index
        {
            get { return 6; }
        }

        public override string ToString()
        {
            string s;
            // Column 0 when TEN is set, otherwise 2 if AREN else 1. R picks the row: R = 3 with
            // TEN off and AREN off gives row 3, column 1.
            if (TEN)
                s = Rtext[R, 0];
            else
                s = AREN ? Rtext[R, 2] : Rtext[R, 1];

            string add = String.Concat("Выбор разрешения (времени преобразования) АЦП «температура: " , s , "\r\n");
            return ToString(true, add);
        }

        /// <summary>
        /// Rows are indexed by R (0 to 3), columns by the mode chosen in ToString.
        /// </summary>
        static string[,] Rtext = {
            { "9 разрядов + знак, 0,5 °С, (3 мс)",
              "11 разрядов + знак, (6 мс)",
              "11 разрядов + знак, (8 мс)" },

            { "10 разрядов + знак, 0,25 °С, (6 мс)",
              "13 разрядов + знак, (24 мс)",
              "13 разрядов + знак, (32 мс)" },

            { "11 разрядов + знак, 012,5 °С, (12 мс)",
              "14 разрядов + знак, (50 мс)",
              "14 разрядов + знак, (64 мс)" },

            { "12 разрядов + знак, 0,0625 °С, (24 мс)",
              "15 разрядов + знак, (100 мс)",
              "15 разрядов + знак, (128 мс)" },
        };
    }

    /// <summary>
    /// DLY uses bits 8 to 11 and OEN the whole low byte. Neither is bool or enum, so ToString lists
    /// only the name and value.
    /// </summary>
    public class Register7 : RegisterBase
    {
        /// <summary>
        /// Задержка АЦП «температура»
        /// </summary>
        [Description("Задержка АЦП «температура»")]
        [Bits(8, len = 4)]
        public byte DLY;
        [Bits(0, len = 8)]
        public byte OEN;

        public override byte Index
        {
            get { return 7; }
        }
    }

    /// <summary>
    /// Nine flags in bits 0 to 8. None has a Description, so the text shows only the register
    /// value.
    /// </summary>
    public class Register8 : RegisterBase
    {
        [Bits(8)]
        public bool A1SAT_HI;
        [Bits(7)]
        public bool A1SAT_LO;
        [Bits(6)]
        public bool A2SAT_HI;
        [Bits(5)]
        public bool A2SAT_LO;
        [Bits(4)]
        public bool A3_VCM;
        [Bits(3)]
        public bool INN_HI;
        [Bits(2)]
        public bool INN_LO;
        [Bits(1)]
        public bool INP_HI;
        [Bits(0)]
        public bool INP_LO;

        public override byte Index
        {
            get { return 8; }
        }
    }
}
