/*
 * Adjusts and describes a PGA309-based sensor through an EepromData image. PgaSensor exposes its
 * registers, shifts the stored zero and gain DAC words of TempPoints[0] from the output values V0
 * and Vm, and then writes the changes. Before a zero shift is kept, correct0 asks
 * PgaCalculator.getZeros for a window. That window is built from the three logged zero DAC values
 * and the counts-per-unit factor Kkvz, and is clamped to ±5% of the nominal span. createSensorWith
 * and getStrData read and write the same space-separated text line, and calcCoefs and calcCoef fit
 * quadratics through three test points. The explicit ISensor members forward to BaseSensor.
 */
using System;
using System.IO;
using System.Data.Linq;
using System.Globalization;
using System.Windows.Forms;
using Oblador.PGASensor;
using Oblador.PGASensor.Registers;
using BaseSensor_ns;

namespace Oblador.AnalogCalibrator {
    /// <summary>
    /// Static helpers that correct0 uses to decide whether a new zero DAC word still leaves the
    /// output inside an allowed window.
    /// </summary>
    internal class PgaCalculator {

        /// <summary>
        /// Maps a device type to its nominal output range as {low, high}; getZeros uses only the
        /// span high − low. A type not listed here throws, which makes getZeros, and therefore
        /// correct0, fail for that type.
        /// </summary>
        private static double[] DeviceTypeToRange(DeviceType dt) {
            switch (dt) {
                case DeviceType.OBLADOR13:
                case DeviceType.OBLADOR13_deph:
                case DeviceType.OBLADOR15:
                case DeviceType.OBLADOR13_R3SMD:
                case DeviceType.OBLADOR15_R3SMD:
                    return new double[] { 4, 20 };
                case DeviceType.OBLADOR15_051_054:
                case DeviceType.OBLADOR15_051:
                case DeviceType.OBLADOR15_055:
                case DeviceType.OBLADOR15_058:
                    return new double[] { 0.4, 2 };
                case DeviceType.OBLADOR15_052_054:
                case DeviceType.OBLADOR15_052:
                case DeviceType.OBLADOR15_057:
                case DeviceType.OBLADOR15_059:
                case DeviceType.OBLADOR13_078_0545V:
                case DeviceType.OBLADOR13_0545V:
                    return new double[] { 0.5, 4.5 };
                case DeviceType.OBLADOR13_078_16V:
                    return new double[] { 1, 6 };
                case DeviceType.OBLADOR13_078_15V:
                    return new double[] { 1, 5 };
                case DeviceType.OBLADOR13_078_05V:
                    return new double[] { 0, 5 };
                case DeviceType.OBLADOR13_078_010V:
                    return new double[] { 0, 10 };
                default:
                    throw new ApplicationException("Неизвестный тип датчика");
            }
        }

        /// <summary>
        /// Returns {lower, current, upper} in output units, found by dividing DAC counts by Kkvz.
        /// Entries [0] and [2] are how far the Log[1] zero DAC can move down and up, less the edge
        /// distances from getZeroDACEdge. Entry [1] is how far TempPoints[0] has moved from
        /// firstkVz. correct0 accepts a change only when [1] lies between [0] and [2].
        /// </summary>
        public static double[] getZeros(PgaSensor ps) {
            double[] scale = new double[3];
            double[] zde = getZeroDACEdge(ps);
            // Example: Log[1] zero DAC 30000, zde[0] 1300 and Kkvz 1000 give −(30000 − 1300) /
            // 1000 = −28.7.
            scale[0] = -(ps.Log[1].ZeroAdjustmentDAC - zde[0]) / ps.Kkvz;
            // 65535 is the largest 16-bit DAC word; with the same numbers and zde[1] 1300 this
            // gives (65535 − 30000 − 1300) / 1000 = 34.235.
            scale[2] = (65535 - ps.Log[1].ZeroAdjustmentDAC - zde[1]) / ps.Kkvz;
            // The difference is taken before the cast, so it can be negative, and the division by
            // Kkvz is then done in double.
            scale[1] = (double)(ps.TempPoints[0].ZeroAdjustmentDAC - ps.firstkVz) / ps.Kkvz;
            double[] nominalRange = DeviceTypeToRange(ps.DeviceType);
            // Five percent of the nominal span, e.g. 0.8 for a 4..20 range or 0.2 for 0.5..4.5.
            double delta = (nominalRange[1] - nominalRange[0]) * 0.05;
            // The clamps only narrow the window: with delta 0.8 the bounds −28.7 and 34.235 from
            // the example above become −0.8 and 0.8.
            if (scale[0] < -delta) scale[0] = -delta;
            if (scale[2] > delta) scale[2] = delta;

            return scale;
        }

        /// <summary>
        /// Returns the distance from the Log[1] zero DAC down to the lower, and up to the higher,
        /// of Log[0] and Log[2]. Each distance is widened by 15% of the gap between those two.
        /// </summary>
        private static double[] getZeroDACEdge(PgaSensor ps) {
            double margin;
            double[] result = new double[2];
            // Example: Log[0] 31000, Log[1] 30000 and Log[2] 29000 give a margin of 2000 × 0.15 =
            // 300, and the branch below yields 1000 + 300 = 1300 for both entries.
            margin = Math.Abs(ps.Log[2].ZeroAdjustmentDAC - ps.Log[0].ZeroAdjustmentDAC) * 0.15;
            // The branch only decides which of Log[0] and Log[2] is the lower edge, so the result
            // does not depend on the order in which they were logged.
            if (ps.Log[0].ZeroAdjustmentDAC > ps.Log[2].ZeroAdjustmentDAC) {
                result[0] = ps.Log[1].ZeroAdjustmentDAC - ps.Log[2].ZeroAdjustmentDAC;
                result[1] = ps.Log[0].ZeroAdjustmentDAC - ps.Log[1].ZeroAdjustmentDAC;
            }
            else {
                result[0] = ps.Log[1].ZeroAdjustmentDAC - ps.Log[0].ZeroAdjustmentDAC;
                result[1] = ps.Log[2].ZeroAdjustmentDAC - ps.Log[1].ZeroAdjustmentDAC;
            }
            result[0] += margin;
            result[1] += margin;
            return result;
        }
    }

    /// <summary>
    /// PGA-0 датчик на базе PGA309
    /// </summary>
    public class PgaSensor : BaseSensor, ISensor {
        /// <summary>
        /// The same object as the inherited memory field, held as EepromData so that registers and
        /// PGA309-only members are reached without a cast.
        /// </summary>
        private readonly EepromData PGA309memory;

        /// <summary>
        /// memory must be assigned before PGA309memory copies it; both then refer to one image, so
        /// changes made through either are seen by the other.
        /// </summary>
        public PgaSensor(int index) : base(index) {
            isProtocolSave = true;
            memory = new EepromData();
            PGA309memory = memory as EepromData;
        }

        /// <summary>
        /// The default input multiplexer setting; DV reports and sets the mux relative to it.
        /// </summary>
        public bool defInputMux {
            get { return PGA309memory.defInputMux; }
        }

        /// <summary>
        /// Регистр 1 MSB и LSB zero DAC
        /// </summary>
        public Register1 Reg1 {
            get { return PGA309memory.Reg1; }
        }

        /// <summary>
        /// Регистр 2 MSB LSB Gain DAC
        /// </summary>
        public Register2 Reg2 {
            get { return PGA309memory.Reg2; }
        }

        /// <summary>
        /// Регистр 3 Raw Prog int Excit gain Extra Exc No BG off
        /// </summary>
        public Register3 Reg3 {
            get { return PGA309memory.Reg3; }
        }

        /// <summary>
        /// Регистр 4 Sensor inp mux En RTD lin Del Hi V ref en Coarse offset adjusr
        /// </summary>
        public Register4 Reg4 {
            get { return PGA309memory.Reg4; }
        }

        /// <summary>
        /// Регистр 5 Hi/Lows en Range Sel bridge sel ADC CM-FM Bridge det en ADC Buffer off
        /// </summary>
        public Register5 Reg5 {
            get { return PGA309memory.Reg5; }
        }

        /// <summary>
        /// Регистр 6 Temp 0 drc Temp 1 drc Leg Temp drc MSB Res0 Fine Gain RSP filt bpe
        /// </summary>
        public Register6 Reg6 {
            get { return PGA309memory.Reg6; }
        }

        /// <summary>
        /// Display label for the coarse offset field of Register 4. V_7x and V7x are separate enum
        /// values shown as "-7x" and "7x", and any value not listed yields "Err".
        /// </summary>
        public string coarseOffsetValue {
            get {
                switch (PGA309memory.Reg4.OS) {
                    case CoarseOffsetAdjust.V_14: return "-14";
                    case CoarseOffsetAdjust.V_13: return "-13";
                    case CoarseOffsetAdjust.V_12: return "-12";
                    case CoarseOffsetAdjust.V_11: return "-11";
                    case CoarseOffsetAdjust.V_10: return "-10";
                    case CoarseOffsetAdjust.V_9: return "-9";
                    case CoarseOffsetAdjust.V_8: return "-8";
                    case CoarseOffsetAdjust.V_7x: return "-7x";
                    case CoarseOffsetAdjust.V_7: return "-7";
                    case CoarseOffsetAdjust.V_6: return "-6";
                    case CoarseOffsetAdjust.V_5: return "-5";
                    case CoarseOffsetAdjust.V_4: return "-4";
                    case CoarseOffsetAdjust.V_3: return "-3";
                    case CoarseOffsetAdjust.V_2: return "-2";
                    case CoarseOffsetAdjust.V_1: return "-1";
                    case CoarseOffsetAdjust.V0: return "0";
                    case CoarseOffsetAdjust.V1: return "1";
                    case CoarseOffsetAdjust.V2: return "2";
                    case CoarseOffsetAdjust.V3: return "3";
                    case CoarseOffsetAdjust.V4: return "4";
                    case CoarseOffsetAdjust.V5: return "5";
                    case CoarseOffsetAdjust.V6: return "6";
                    case CoarseOffsetAdjust.V7: return "7";
                    case CoarseOffsetAdjust.V7x: return "7x";
                    case CoarseOffsetAdjust.V8: return "8";
                    case CoarseOffsetAdjust.V9: return "9";
                    case CoarseOffsetAdjust.V10: return "10";
                    case CoarseOffsetAdjust.V11: return "11";
                    case CoarseOffsetAdjust.V12: return "12";
                    case CoarseOffsetAdjust.V13: return "13";
                    case CoarseOffsetAdjust.V14: return "14";
                    default: return "Err";
                }
            }
        }

        public DeviceType deviceType {
            get {
                return PGA309memory.DeviceType;

            }
        }

        #region Переопределённые методы

        /// <summary>
        /// Reads through the base class and caches the result in Reg1, so Reg1 and ToString show
        /// the last value read.
        /// </summary>
        public override UInt16 readZeroDAC() {
            PGA309memory.Reg1.ZeroDAC = base.readZeroDAC();
            return PGA309memory.Reg1.ZeroDAC;
        }
        
        /// <summary>
        /// Same pattern for the gain DAC, cached in Reg2.
        /// </summary>
        public override UInt16 readGainDAC() {
            PGA309memory.Reg2.GainDAC = base.readGainDAC();
            return PGA309memory.Reg2.GainDAC;
        }

        #endregion


        /// <summary>
        /// Коррекция нуля
        /// </summary>
        public void correct0() {
            // The nominal zero is the low end of each type's output range and equals the first
            // value DeviceTypeToRange returns for every listed type.
            double nominalZero;
            DeviceType dt = memory.DeviceType;
            switch (dt) {
                case DeviceType.OBLADOR13:
                case DeviceType.OBLADOR13_deph:
                case DeviceType.OBLADOR15:
                case DeviceType.OBLADOR13_R3SMD:
                case DeviceType.OBLADOR15_R3SMD:
                    nominalZero = 4; break;
                case DeviceType.OBLADOR15_051_054:
                case DeviceType.OBLADOR15_051:
                case DeviceType.OBLADOR15_055:
                case DeviceType.OBLADOR15_058:
                    nominalZero = 0.4; break;
                case DeviceType.OBLADOR15_052_054:
                case DeviceType.OBLADOR15_052:
                case DeviceType.OBLADOR15_057:
                case DeviceType.OBLADOR15_059:
                case DeviceType.OBLADOR13_078_0545V:
                case DeviceType.OBLADOR13_0545V:
                    nominalZero = 0.5; break;
                case DeviceType.OBLADOR13_078_16V:
                case DeviceType.OBLADOR13_078_15V:
                    nominalZero = 1; break;
                case DeviceType.OBLADOR13_078_05V:
                case DeviceType.OBLADOR13_078_010V:
                    nominalZero = 0; break;
                default:
                    throw new ApplicationException("Неизвестный тип датчика. Не получается определить номинальный диапазон.");
            }

            // Moves the zero DAC by Kkvz counts per unit of output error. With DAC 30000, Kkvz
            // 1000, nominal zero 4 and V0 4.2, the new word is 30000 + 1000 × (−0.2) = 29800; the
            // cast truncates the double.
            UInt16 scale = (UInt16)(memory.TempPoints[0].ZeroAdjustmentDAC + memory.Kkvz * (nominalZero - V0));
            UInt16 oldScale = memory.TempPoints[0].ZeroAdjustmentDAC;
            // The candidate is stored before getZeros runs because getZeros computes zeros[1] from
            // TempPoints[0]; oldScale lets a rejected candidate be put back.
            memory.TempPoints[0].ZeroAdjustmentDAC = scale;
            double[] zeros = PgaCalculator.getZeros(this);
            // Accepted when zeros[0] ≤ zeros[1] ≤ zeros[2].
            if (!(zeros[1] < zeros[0] || zeros[1] > zeros[2])) {
                // Only an accepted shift is counted and stamped. The date is stored as a Windows
                // file time, Log[3] is marked as zero-corrected, and then WriteAllChanges is
                // called on the image.
                memory.zeroCount++;
                memory.date = DateTime.Now.ToFileTime();
                memory.Log[3].SetNull = true;
                memory.WriteAllChanges();
            }
            else {
                // Restores the old word before throwing, so a rejected correction leaves the image
                // as it was; the message says the lower output limit would leave the permitted
                // range.
                memory.TempPoints[0].ZeroAdjustmentDAC = oldScale;
                throw new ApplicationException("Корректировка не возможна: Нижний предел I выходит за допустимые пределы.");
            }
        }

        /// <summary>
        /// Коррекция диапазона
        /// </summary>
        public void correctD() {
            // scale is the measured span Vm − V0, and range is the nominal span for the type. It
            // equals high − low of DeviceTypeToRange, e.g. 16 for 4..20, 5 for 1..6 and 4 for
            // 1..5.
            double scale = Vm - V0;
            double range;
            switch (memory.DeviceType) {
                case DeviceType.OBLADOR13:
                case DeviceType.OBLADOR13_deph:
                case DeviceType.OBLADOR15:
                case DeviceType.OBLADOR13_R3SMD:
                case DeviceType.OBLADOR15_R3SMD:
                    range = 16; break;
                case DeviceType.OBLADOR15_051_054:
                case DeviceType.OBLADOR15_051:
                case DeviceType.OBLADOR15_055:
                case DeviceType.OBLADOR15_058:
                    range = 1.6; break;
                case DeviceType.OBLADOR15_052_054:
                case DeviceType.OBLADOR15_052:
                case DeviceType.OBLADOR15_057:
                case DeviceType.OBLADOR15_059:
                case DeviceType.OBLADOR13_078_0545V:
                case DeviceType.OBLADOR13_0545V:
                    range = 4; break;
                case DeviceType.OBLADOR13_078_16V:
                case DeviceType.OBLADOR13_078_05V:
                    range = 5; break;
                case DeviceType.OBLADOR13_078_15V:
                    range = 4; break;
                case DeviceType.OBLADOR13_078_010V:
                    range = 10; break;
                default:
                    throw new ApplicationException("Неизвестный тип датчика. Не получается определить номинальный диапазон.");
            }
            // k is the factor by which the output span must grow: range 16 with V0 4 and Vm 19.6
            // gives k = 16 / 15.6 ≈ 1.0256.
            double k = range / scale;
            UInt16 gain = memory.TempPoints[0].GainAdjustmentDAC;
            // The word g is read as a gain of 1/3 + (2/3)·g/65536, multiplied by k, and turned
            // back into a word by subtracting 1/3, dividing by 0.6666666666666701 (within 1e−14 of
            // 2/3) and scaling by 65536. Example: g 32768 gives gain 2/3; times 1.0256 that is
            // 0.6838; (0.6838 − 1/3) / (2/3) × 65536 ≈ 34448, truncated by the cast.
            gain = (UInt16)(((((double)gain * (2d / 3d) / 65536d + 1d / 3d) * k - 1d / 3d) / 0.6666666666666701) * 65536d);
            memory.TempPoints[0].GainAdjustmentDAC = gain;
            // Log[3] is flagged as range-corrected; unlike correct0, no bound check is made before
            // WriteAllChanges.
            memory.Log[3].SetRange = true;
            memory.WriteAllChanges();
        }

        /// <summary>
        /// Создает датчик этого типа на основе папки с данными о нём
        /// </summary>
        /// <param name="strA">основные данные о датчике (массив строк)</param>
        /// <param name="strB">нелинейность, сопротивление 24.02.12</param>
        /// <returns></returns>
        public ISensor createSensorWith(int index, uint serialNumber, string[] strA, string[] strB) {
            // Builds a new sensor from the text fields and leaves this instance untouched. Each
            // '.' is replaced by the current culture's decimal separator because Convert.ToSingle
            // and Convert.ToDecimal parse with the current culture; getStrData does the reverse.
            string delim = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            // strA[1] is the TP number, and strA[2] plus strA[3] form the date and time, parsed
            // with the current culture.
            PgaSensor s = new PgaSensor(index) {
                isProtocolSave = true,
                TpNumber = Convert.ToUInt32(strA[1]),
                SerialNumber = serialNumber,
                dt = DateTime.Parse(strA[2] + " " + strA[3])
            };
            // strB follows the token order getStrData writes. Tokens [1..3] are U0, [4..6] Um and
            // [7..9] Rtp for rows 0, 1 and 2; then come [10] R0, [11] RD1, [12] RD2, [15] RT and
            // [16] Nelin. Tokens [13] VRef and [14] Kexc are not read back.
            s.FirstTestData[0].U0 = Convert.ToSingle(strB[1].Replace(".", delim));
            s.FirstTestData[0].Um = Convert.ToSingle(strB[4].Replace(".", delim));
            s.FirstTestData[0].Rtp = Convert.ToSingle(strB[7].Replace(".", delim));
            s.FirstTestData[1].U0 = Convert.ToSingle(strB[2].Replace(".", delim));
            s.FirstTestData[1].Um = Convert.ToSingle(strB[5].Replace(".", delim));
            s.FirstTestData[1].Rtp = Convert.ToSingle(strB[8].Replace(".", delim));
            s.FirstTestData[2].U0 = Convert.ToSingle(strB[3].Replace(".", delim));
            s.FirstTestData[2].Um = Convert.ToSingle(strB[6].Replace(".", delim));
            s.FirstTestData[2].Rtp = Convert.ToSingle(strB[9].Replace(".", delim));

            // Character 5 of the first token is the useNelin digit that getStrData writes right
            // after ":$000"; assigning useNelin on s sets that sensor's Reg3.EXEN bit.
            s.useNelin = strB[0].Substring(5, 1).Equals("1");
            s.RT = Convert.ToDecimal(strB[15].Replace(".", delim));
            s.R0 = Convert.ToDecimal(strB[10].Replace(".", delim));
            s.RD1 = Convert.ToDecimal(strB[11].Replace(".", delim));
            s.RD2 = Convert.ToDecimal(strB[12].Replace(".", delim));
            s.Nelin = Convert.ToDecimal(strB[16].Replace(".", delim));
            return s;
        }

        /// <summary>
        /// Записывает в файл
        /// </summary>
        public string getStrData() {
            // Writes one line in the layout createSensorWith reads. It holds a flag token
            // (useNelin at character 5, isCoarseOffset at character 7), nine test values, then R0,
            // RD1, RD2, VRef, Kexc, RT, Nelin and four "?" fields. The current decimal separator
            // is then turned into '.' so the line does not depend on culture.
            return (":$000" + (useNelin ? "1" : "0") + "0" + (isCoarseOffset ? "1" : "0") + "01 " +
                string.Format("{0:F3} {1:F3} {2:F3} {3:F3} {4:F3} {5:F3} {6:F1} {7:F1} {8:F1} ", FirstTestData[0].U0, FirstTestData[1].U0, FirstTestData[2].U0,
                FirstTestData[0].Um, FirstTestData[1].Um, FirstTestData[2].Um, FirstTestData[0].Rtp, FirstTestData[1].Rtp, FirstTestData[2].Rtp)
                + string.Format("{0:F0} {1:F1} {2:F0} {3:F3} {4:F2} {5:F0} {6:F3} ? ? ? ?", R0, RD1, RD2, VRef, Kexc, RT, Nelin))
                .Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
        }

        public string startWith {
            get { return "=PGA"; }
        }


        /// <summary>
        /// Рассчёт коэффициентов, исходя из тестовых значений датчиков
        /// </summary>
        /// <returns></returns>
        public double[][] calcCoefs() {
            // Fits U0 and Um each as a·Rtp² + b·Rtp + c through the three test rows by Cramer's
            // rule. src holds rows {Rtp², Rtp, 1}, and each coefficient is det(src) with one
            // column replaced by the outputs, divided by det(src). result[0] holds {a, b, c} for
            // U0 and result[1] for Um.
            double[][] result = new double[2][] { new double[3] { 0, 0, 0 }, new double[3] { 0, 0, 0 } };
            double[][] m;
            double[][] src = new double[3][] { new double[3] { Math.Pow(FirstTestData[0].Rtp, 2), FirstTestData[0].Rtp, 1 }, 
                new double[3] { Math.Pow(FirstTestData[1].Rtp, 2), FirstTestData[1].Rtp, 1 }, 
                new double[3] { Math.Pow(FirstTestData[2].Rtp, 2), FirstTestData[2].Rtp, 1 } };
            double detSrc = calcDelta(src);
            // det(src) is zero when two rows share the same Rtp, so no unique quadratic exists;
            // the message says the temperature range cannot be extended.
            if (detSrc == 0) throw new Exception("Не получается расширить температурный диапазон");

            // Each coefficient starts from a fresh copy because replacing a column changes m.
            m = copyMatrix(src);//a
            m[0][0] = FirstTestData[0].U0; m[1][0] = FirstTestData[1].U0; m[2][0] = FirstTestData[2].U0;
            result[0][0] = calcDelta(m) / detSrc;

            m = copyMatrix(src);//b
            m[0][1] = FirstTestData[0].U0; m[1][1] = FirstTestData[1].U0; m[2][1] = FirstTestData[2].U0;
            result[0][1] = calcDelta(m) / detSrc;

            m = copyMatrix(src);//c
            m[0][2] = FirstTestData[0].U0; m[1][2] = FirstTestData[1].U0; m[2][2] = FirstTestData[2].U0;
            result[0][2] = calcDelta(m) / detSrc;

            m = copyMatrix(src);//a1
            m[0][0] = FirstTestData[0].Um; m[1][0] = FirstTestData[1].Um; m[2][0] = FirstTestData[2].Um;
            result[1][0] = calcDelta(m) / detSrc;

            m = copyMatrix(src);//b1
            m[0][1] = FirstTestData[0].Um; m[1][1] = FirstTestData[1].Um; m[2][1] = FirstTestData[2].Um;
            result[1][1] = calcDelta(m) / detSrc;

            m = copyMatrix(src);//c1
            m[0][2] = FirstTestData[0].Um; m[1][2] = FirstTestData[1].Um; m[2][2] = FirstTestData[2].Um;
            result[1][2] = calcDelta(m) / detSrc;

            return result;
        }

        /// <summary>
        /// Sets the zero DAC back to the calibrated value read from the sensor and writes it.
        /// Success is reported when the value then read by readkVz is within 1 count of it
        /// (difference below 2).
        /// </summary>
        public bool recoveryZero() {
            memory.TempPoints[0].ZeroAdjustmentDAC = memory.readCalibratedkVz();
            WriteAllChanges();
            return Math.Abs(memory.TempPoints[0].ZeroAdjustmentDAC - memory.readkVz()) < 2;
        }

        /// <summary>
        /// Clears the image fields for TempPoints[0], all four Log entries, and the identity,
        /// resistor and calibration values; nothing here calls a write method.
        /// </summary>
        public void resetData() {
            PGA309memory.TempPoints[0].Index = 0;
            PGA309memory.TempPoints[0].ZeroAdjustmentDAC = 0;
            PGA309memory.TempPoints[0].GainAdjustmentDAC = 0;
            PGA309memory.SerialNumber = 0;
            PGA309memory.PredvCalibr = false;
            PGA309memory.Log[0].Index = 0;
            PGA309memory.Log[0].ZeroAdjustmentDAC = 0;
            PGA309memory.Log[0].GainAdjustmentDAC = 0;
            PGA309memory.Log[0].SetNull = false;
            PGA309memory.Log[0].SetRange = false;
            PGA309memory.Log[1].Index = 0;
            PGA309memory.Log[1].ZeroAdjustmentDAC = 0;
            PGA309memory.Log[1].GainAdjustmentDAC = 0;
            PGA309memory.Log[1].SetNull = false;
            PGA309memory.Log[1].SetRange = false;
            PGA309memory.Log[2].Index = 0;
            PGA309memory.Log[2].ZeroAdjustmentDAC = 0;
            PGA309memory.Log[2].GainAdjustmentDAC = 0;
            PGA309memory.Log[2].SetNull = false;
            PGA309memory.Log[2].SetRange = false;
            PGA309memory.Log[3].Index = 0;
            PGA309memory.Log[3].ZeroAdjustmentDAC = 0;
            PGA309memory.Log[3].GainAdjustmentDAC = 0;
            PGA309memory.Log[3].SetNull = false;
            PGA309memory.Log[3].SetRange = false;
            PGA309memory.ConfigVersion = 0;
            PGA309memory.DeviceType = 0;

            PGA309memory.IsRD2enabled = false;
            PGA309memory.IsR0enabled = false;
            PGA309memory.R0 = 0;
            PGA309memory.RD1 = 0;
            PGA309memory.RD2 = 0;
            PGA309memory.VRef = 0;
            PGA309memory.Kexc = 0;
            PGA309memory.RT = 0;
            PGA309memory.R6 = 0;
            PGA309memory.R8 = 0;
            PGA309memory.R9 = 0;
            PGA309memory.Kkvz = 0;
            PGA309memory.firstkVz = 0;
            PGA309memory.zeroCount = 0;
            PGA309memory.date = 0;
        }

        public void ClearMemory() {
            memory.ClearMemory();
        }


        /// <summary>
        /// Backed by the EXEN bit of Register 3; this is the flag getStrData writes and
        /// createSensorWith reads at character 5.
        /// </summary>
        public bool useNelin {
            get { return PGA309memory.Reg3.EXEN; }
            set {
                PGA309memory.Reg3.EXEN = value;
            }
        }

        /// <summary>
        /// True when the input mux differs from the default. Setting true selects the opposite of
        /// defInputMux and false restores it, so the value is always relative to that default.
        /// </summary>
        public bool DV {
            get { return PGA309memory.Reg4.InputMux != PGA309memory.defInputMux; }
            set {
                if (value) PGA309memory.Reg4.InputMux = !PGA309memory.defInputMux;
                else PGA309memory.Reg4.InputMux = PGA309memory.defInputMux;
            }
        }

        /// <summary>
        /// True for any coarse offset other than the enum's zero value; getStrData writes it as the
        /// character-7 flag.
        /// </summary>
        public bool isCoarseOffset {
            get { return PGA309memory.Reg4.OS != 0x00; }
        }

        /// <summary>
        /// Copies the three test rows, useNelin, Nelin and RT from another sensor; R0, RD1, RD2,
        /// VRef and Kexc are left as they are.
        /// </summary>
        public void FillCurrentSens(ISensor s) {
            FirstTestData[0].U0 = s.FirstTestData[0].U0;
            FirstTestData[0].Um = s.FirstTestData[0].Um;
            FirstTestData[0].Rtp = s.FirstTestData[0].Rtp;
            FirstTestData[1].U0 = s.FirstTestData[1].U0;
            FirstTestData[1].Um = s.FirstTestData[1].Um;
            FirstTestData[1].Rtp = s.FirstTestData[1].Rtp;
            FirstTestData[2].U0 = s.FirstTestData[2].U0;
            FirstTestData[2].Um = s.FirstTestData[2].Um;
            FirstTestData[2].Rtp = s.FirstTestData[2].Rtp;
            useNelin = s.useNelin;
            Nelin = s.Nelin;
            RT = s.RT;
        }

        /// <summary>
        /// Проверка контрольной суммы в дампе памяти датчика
        /// </summary>
        /// <returns>Возвращает тип ошибки</returns>
        public string checkControlSum() {
            return PGA309memory.checkControlSum();
        }

        /// <summary>
        /// Рассчёт коэффициентов квадратичной функции 
        /// </summary>
        /// <param name="x">отсчёты Rtp</param>
        /// <param name="y">медианы выходов датчика</param>
        /// <returns>Коэффициенты a, b, c</returns>
        public double[] calcCoef(double[] x, double[] y) {
            // Closed form of the quadratic through (x0,y0), (x1,y1), (x2,y2). The divisor of
            // result[0] equals (x2 − x0)(x2 − x1), so any repeated x divides by zero in double,
            // giving infinity or NaN rather than an exception. Example: x {0,1,2} and y {1,2,5}
            // give a = (5 − 3) / 2 = 1, b = 1 − 1·1 = 0 and c = 1 + 0 = 1, i.e. y = x² + 1.
            double[] result = new double[3];
            result[0] = (y[2] - (x[2] * (y[1] - y[0]) + x[1] * y[0] - x[0] * y[1]) /
                (x[1] - x[0])) / (x[2] * (x[2] - x[0] - x[1]) + x[0] * x[1]);
            result[1] = (y[1] - y[0]) / (x[1] - x[0]) - result[0] * (x[0] + x[1]);
            result[2] = (x[1] * y[0] - x[0] * y[1]) / (x[1] - x[0]) + result[0] * x[0] * x[1];
            return result;
        }

        /// <summary>
        /// Determinant of a 3×3 matrix by cofactor expansion along the first row.
        /// </summary>
        private double calcDelta(double[][] m) {
            return m[0][0] * (m[1][1] * m[2][2] - m[1][2] * m[2][1]) -
                m[0][1] * (m[1][0] * m[2][2] - m[1][2] * m[2][0]) +
                m[0][2] * (m[1][0] * m[2][1] - m[1][1] * m[2][0]);
        }

        /// <summary>
        /// Deep copy, so the column replacement in calcCoefs leaves src intact.
        /// </summary>
        private double[][] copyMatrix(double[][] m) {
            return new double[3][] { new double[3] { m[0][0], m[0][1], m[0][2] }, new double[3] { m[1][0], m[1][1], m[1][2] }, new double[3] { m[2][0], m[2][1], m[2][2] } };
        }

        public UInt16 readkVz() {
            return memory.readkVz();
        }

        public UInt16 readCalibratedkVz() {
            return memory.readCalibratedkVz();
        }

        /// <summary>
        /// Запись внутренних регистров
        /// </summary>
        public void WriteInternalRegs() {
            // Passes −1 to the EepromData image; a call made through an ISensor reference runs the
            // base WriteInternalRegs instead.
            PGA309memory.WriteInternalRegs(-1);
        }

        /// <summary>
        /// Appends the cached DAC words, which readZeroDAC and readGainDAC refresh.
        /// </summary>
        public override string ToString() {
            return base.ToString() +
                string.Format("\r\nZeroDAC = {0}, GainDAC = {1}", Reg1.ZeroDAC, Reg2.GainDAC);
        }

        /// <summary>
        /// Re-exposes the base V0, the output value that correct0 compares with the nominal zero
        /// and correctD uses as the bottom of the measured span.
        /// </summary>
        public new double V0 {
            get { return base.V0; }
            set { base.V0 = value; }
        }

        /// <summary>
        /// Re-exposes the base Vm, the top of the span correctD measures.
        /// </summary>
        public new double Vm {
            get { return base.Vm; }
            set { base.Vm = value; }
        }

        /// <summary>
        /// Kexc and VRef, like RD2, RD1 and R0 below, live in the image; getStrData writes all
        /// five, while R6, R8 and R9 are touched only by resetData.
        /// </summary>
        public decimal Kexc {
            get { return PGA309memory.Kexc; }
            set { PGA309memory.Kexc = value; }
        }

        public decimal VRef {
            get { return PGA309memory.VRef; }
            set { PGA309memory.VRef = value; }
        }

        public decimal RD2 {
            get { return PGA309memory.RD2; }
            set { PGA309memory.RD2 = value; }
        }

        public decimal RD1 {
            get { return PGA309memory.RD1; }
            set { PGA309memory.RD1 = value; }
        }

        public decimal R0 {
            get { return PGA309memory.R0; }
            set { PGA309memory.R0 = value; }
        }

        public decimal R6 {
            get { return PGA309memory.R6; }
            set { PGA309memory.R6 = value; }
        }

        public decimal R8 {
            get { return PGA309memory.R8; }
            set { PGA309memory.R8 = value; }
        }

        public decimal R9 {
            get { return PGA309memory.R9; }
            set { PGA309memory.R9 = value; }
        }

        #region inputISensor

        /// <summary>
        /// These ISensor members are implemented explicitly and forward to BaseSensor, so they are
        /// reachable only through an ISensor reference.
        /// </summary>
        int ISensor.Index {
            get { return base.Index; }
        }

        uint ISensor.TpNumber {
            get { return base.TpNumber; }
            set { base.TpNumber = value; }
        }

        uint ISensor.SerialNumber {
            get {
                return base.SerialNumber;
            }
            set {
                base.SerialNumber = value;
            }
        }

        bool ISensor.Enabled {
            get {
                return base.Enabled;
            }
            set {
                base.Enabled = value;
            }
        }

        FirstTestDataRow[] ISensor.FirstTestData {
            get {
                return base.FirstTestData;
            }
            set {
                base.FirstTestData = value;
            }
        }

        bool ISensor.isProtocolSave {
            get {
                return base.isProtocolSave;
            }
            set {
                base.isProtocolSave = value;
            }
        }

        decimal ISensor.Nelin {
            get { return base.Nelin; }
            set { base.Nelin = value; }
        }

        decimal ISensor.RT {
            get { return base.RT; }
            set { base.RT = value; }
        }

        double ISensor.Pnommin {
            get { return base.Pnommin; }
            set { base.Pnommin = value; }
        }

        double ISensor.Pnommax {
            get { return base.Pnommax; }
            set { base.Pnommax = value; }
        }

        double ISensor.Vd4 {
            get { return base.Vd4; }
            set { base.Vd4 = value; }
        }

        UInt16 ISensor.Kkvz {
            get { return base.Kkvz; }
            set { base.Kkvz = value; }
        }

        UInt16 ISensor.dKVz {
            get { return base.dKVz; }
            set { base.dKVz = value; }
        }

        UInt16 ISensor.firstkVz {
            get {
                return base.firstkVz;
            }
            set {
                base.firstkVz = value;
            }
        }

        UInt16 ISensor.zeroCount {
            get { return base.zeroCount; }
            set { base.zeroCount = value; }
        }

        byte ISensor.ConfigVersion {
            get {
                return base.ConfigVersion;
            }
            set {
                base.ConfigVersion = value;
            }
        }

        int ISensor.CoarseOffset {
            get {
                return base.CoarseOffset;
            }
            set {
                base.CoarseOffset = value;
            }
        }

        DateTime ISensor.dt {
            get { return base.dt; }
            set { base.dt = value; }
        }

        long ISensor.date {
            get { return base.date; }
            set { base.date = value; }
        }

        bool ISensor.isChangedDV {
            get { return base.isChangedDV; }
            set { base.isChangedDV = value; }
        }

        /// <summary>
        /// isAbs, like TempPoints below, has no setter through ISensor.
        /// </summary>
        bool ISensor.isAbs {
            get { return base.isAbs; }
        }

        BaseSensor_ns.LogPoint[] ISensor.Log {
            get {
                return base.Log;
            }
            set {
                base.Log = value;
            }
        }

        TempPoint[] ISensor.TempPoints {
            get { return base.TempPoints; }
        }

        bool ISensor.PredvCalibr {
            get { return base.PredvCalibr; }
            set { base.PredvCalibr = value; }
        }

        void ISensor.SaveOriginalFTD() {
            base.SaveOriginalFTD();
        }

        void ISensor.RestoreFirstTestData() {
            base.RestoreFirstTestData();
        }

        void ISensor.CalcNelin() {
            base.CalcNelin();
        }

        /// <summary>
        /// A caller that omits n gets the default declared on ISensor, because C# ignores defaults
        /// given on an explicit implementation.
        /// </summary>
        void ISensor.WriteInternalRegs(int n = 7) {
            base.WriteInternalRegs(n);
        }

        void ISensor.WriteAll() {
            base.WriteAll();
        }

        /// <summary>
        /// correct0 and correctD call WriteAllChanges on memory and recoveryZero calls the base
        /// method; none of them goes through this member.
        /// </summary>
        void ISensor.WriteAllChanges() {
            base.WriteAllChanges();
        }

        void ISensor.FirstTestDataZero() {
            base.FirstTestDataZero();
        }

        void ISensor.CorrectDFirsTestData(double[] d, double[] zero) {
            base.CorrectDFirsTestData(d, zero);
        }

        void ISensor.ReadAll() {
            base.ReadAll();
        }

        UInt16 ISensor.readTindex() {
            return base.readTindex();
        }

        int ISensor.readNumTp() {
            return base.readNumTp();
        }

        Stream ISensor.getBinaryData() {
            return base.getBinaryData();
        }

        Stream ISensor.dumpMemory() {
            return base.dumpMemory();
        }

        string ISensor.Serialize() {
            return base.Serialize();
        }

        void ISensor.RestoreFromString(string obj) {
            base.RestoreFromString(obj);
        }

        #endregion inputISensor

    }
}
