/*
 * Holds the parsed contents of a PGA sensor's internal EEPROM and converts it between three forms:
 * a 232-byte binary image with four 16-bit checksums, a "key=value" text joined by ':', and the
 * public fields the rest of the program reads and edits. Reading goes through ReadAll or Parse,
 * which fetch 240 bytes from the PgaReader taken from the static BaseMemory.reader, decode them in
 * ParseTo and keep the stream as originalStream. Writing goes through getBinaryData, which
 * rebuilds the image from the fields and stamps it with SetCheckSums. WriteAllChanges then sends
 * either the whole image or only the bytes that differ from originalStream. The layout is fixed:
 * FirstRegisters and registers 3–6 at 0–13, the temperature table from 16, transport number,
 * serial number and log from 128 (AuxDataPosition), and device parameters from 172, with checksums
 * at 14, 122, 170 and 230.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using BaseSensor_ns;

namespace Oblador.PGASensor
{
    /// <summary>
    /// Внутренняя память ПГА. 
    /// Для доступа к записи более 255 байт иcпользуется стандартный механизм 
    /// чтения/записи, определенный в <see cref="BaseMemory"/>
    /// </summary>
    public class EepromData : BaseMemory, IMemory
    {
        /// <summary>
        /// Расположение вспомогательных данных. Смещение.
        /// </summary>
        protected const UInt16 AuxDataPosition = 128;

        /// <summary>
        /// Длина памяти устройства в байтах.
        /// </summary>
        public const UInt16 EepromDataLength = 240;

        /// <summary>
        /// The same object as the static BaseMemory.reader, cast once in the constructor. It is
        /// used for EEPROM reads, single register writes and erasing, while whole-image writes go
        /// through BaseMemory.reader directly.
        /// </summary>
        private readonly PgaReader pgaReader;

        /// <summary>
        /// Первые регистры всегда постоянны. Они либо заготовлены до сборки
        /// конфигуратора, или постоянны даже у разных устройств, что тоже случается.
        /// </summary>
        public readonly static UInt16[] FirstRegisters = new UInt16[] { 0x5449, 0, 0 };

        /// <summary>
        /// Registers 3 to 6 occupy words 3 to 6 of the image (bytes 6 to 13) and are covered by
        /// checksum 1. ParseTo loads them with SetRegister and getBinaryData writes them back with
        /// GetRegister, so these objects live as long as the EepromData itself.
        /// </summary>
        public readonly Oblador.PGASensor.Registers.Register3 Reg3;
        public readonly Oblador.PGASensor.Registers.Register4 Reg4;
        public readonly Oblador.PGASensor.Registers.Register5 Reg5;
        public readonly Oblador.PGASensor.Registers.Register6 Reg6;

        /// <summary>
        /// The image last read from the device or last written by WriteAllChanges. It is the
        /// baseline for the byte diff there, and null makes the next WriteAllChanges send
        /// everything. The reference is kept as is, and its Position is wherever the last reader
        /// left it.
        /// </summary>
        private Stream originalStream = null;

        /// <summary>
        /// Only the ZeroDAC and GainDAC values of registers 1 and 2 are used. They are not part of
        /// the EEPROM image, so ParseTo never sets them; they reach the device only through
        /// WriteInternalRegs and travel only in the Serialize text.
        /// </summary>
        public Registers.Register1 Reg1;
        public Registers.Register2 Reg2;

        /// <summary>
        /// Bits 0 and 1 of the flags word at offset 174. getBinaryData sets the other 14 bits of
        /// that word to one, and ParseTo ignores them.
        /// </summary>
        public bool IsR0enabled;
        public bool IsRD2enabled;
        /// <summary>
        /// Circuit parameters stored as 4-byte BCD values from offset 176, in the order R0, RD1,
        /// RD2, VRef, Kexc, then RT and Nelin from the base class, then R6, R8, R9. Of these, only
        /// VRef, Kexc, RT and Nelin are covered by checksum 4.
        /// </summary>
        public decimal R0;
        public decimal RD1;
        public decimal RD2;
        public decimal VRef;
        public decimal Kexc;
        public decimal R6;
        public decimal R8;
        public decimal R9;

        /// <summary>
        /// The parameterless form builds the 17-point table, and it is the one the static Parse
        /// uses.
        /// </summary>
        public EepromData()
            : this(false)
        {
        }

        public EepromData(bool is3D)
        {
            Reg3 = new Oblador.PGASensor.Registers.Register3();
            Reg4 = new Oblador.PGASensor.Registers.Register4();
            Reg5 = new Oblador.PGASensor.Registers.Register5();
            Reg6 = new Oblador.PGASensor.Registers.Register6();
            Reg1 = new Oblador.PGASensor.Registers.Register1();
            Reg2 = new Oblador.PGASensor.Registers.Register2();
            // The table size is fixed here: 9 points for a 3D device, otherwise 17. getBinaryData
            // refuses to build an image if TempPoints later has another length, and ParseTo reads
            // as many points as the array holds.
            TempPointsCount = is3D ? 9 : 17;
            TempPoints = new TempPoint[TempPointsCount];
            isSupport3D = is3D;
            // BaseMemory.reader is static, so it must be set before any EepromData is created. The
            // explicit cast throws InvalidCastException for a reader of another type, so the null
            // check below fires only when no reader is set at all.
            pgaReader = (PgaReader)BaseMemory.reader;
            if (pgaReader == null) throw new ApplicationException("Попытка подсунуть неправильный обьект reader");
        }

        /// <summary>
        /// IsCircleMuxEnable </summary>
        public bool defInputMux { get; private set; }

        /// <summary>
        /// Контрольная сумма последовательности регистров ПГА.
        /// </summary>
        /// <value>The control sum1.</value>
        public ushort controlSum1 { get; private set; }

        /// <summary>
        /// Контрольная сумма таблицы корректировок.
        /// </summary>
        /// <value>The control sum2.</value>
        public ushort controlSum2 { get; private set; }
        /// <summary>
        /// Контрольная сумма транспортировочного номера и серийного номера
        /// по которым изготавливался.
        /// </summary>
        /// <value>The control sum3.</value>
        public ushort controlSum3 { get; private set; }

        /// <summary>
        /// Контрольная сумма системных данных.
        /// </summary>
        /// <value>The control sum4.</value>
        public ushort controlSum4 { get; private set; }

        /// <summary>
        /// Контрольная сумма последовательности регистров, расчитанная при
        /// чтении из устройства.
        /// </summary>
        /// <value>The control sum1calc.</value>
        public ushort controlSum1calc { get; private set; }
        /// <summary>
        /// Расчитанная при чтении из устройства контрольная сумма, покрывающая
        /// таблицу корректировок.
        /// </summary>
        /// <value>The control sum2calc.</value>
        public ushort controlSum2calc { get; private set; }
        /// <summary>
        /// Расчитанная при чтении из устройства контрольная сумма
        /// для транспортировочного номера и серийного номера.
        /// </summary>
        /// <value>The control sum3calc.</value>
        public ushort controlSum3calc { get; private set; }
        /// <summary>
        /// Расчитанная при чтении из устройства контрольная сумма
        /// системных данных.
        /// </summary>
        /// <value>The control sum4calc.</value>
        public ushort controlSum4calc { get; private set; }

        /// <summary>
        /// Задает коэффициент дифференциального напряжения (kVz).
        /// </summary>
        public ushort Kkvz { get; set; }

        /// <summary>
        /// Задает коэффициент дифференциального напряжения (kVz).
        /// </summary>
        public ushort firstkVz { get; set; }

        /// <summary>
        /// Грубое смещение ПГА в условных единицах. Допустимый диапазон от -14 до +14.
        /// </summary>
        public int CoarseOffset
        {
            // Maps the Reg4.OS code to a signed step count from -14 to 14. Both V_7 and V_7x read
            // as -7, and both V7 and V7x read as 7. Any other code throws
            // ArgumentOutOfRangeException, so a corrupted register surfaces here rather than as a
            // wrong number.
            get
            {
                switch (Reg4.OS)
                {
                    case Registers.CoarseOffsetAdjust.V_1:
                        return -1;
                    case Registers.CoarseOffsetAdjust.V_10:
                        return -10;
                    case Registers.CoarseOffsetAdjust.V_11:
                        return -11;
                    case Registers.CoarseOffsetAdjust.V_12:
                        return -12;
                    case Registers.CoarseOffsetAdjust.V_13:
                        return -13;
                    case Registers.CoarseOffsetAdjust.V_14:
                        return -14;
                    case Registers.CoarseOffsetAdjust.V_2:
                        return -2;
                    case Registers.CoarseOffsetAdjust.V_3:
                        return -3;
                    case Registers.CoarseOffsetAdjust.V_4:
                        return -4;
                    case Registers.CoarseOffsetAdjust.V_5:
                        return -5;
                    case Registers.CoarseOffsetAdjust.V_6:
                        return -6;
                    case Registers.CoarseOffsetAdjust.V_7:
                    case Registers.CoarseOffsetAdjust.V_7x:
                        return -7;
                    case Registers.CoarseOffsetAdjust.V_8:
                        return -8;
                    case Registers.CoarseOffsetAdjust.V_9:
                        return -9;
                    case Registers.CoarseOffsetAdjust.V0:
                        return 0;
                    case Registers.CoarseOffsetAdjust.V1:
                        return 1;
                    case Registers.CoarseOffsetAdjust.V10:
                        return 10;
                    case Registers.CoarseOffsetAdjust.V11:
                        return 11;
                    case Registers.CoarseOffsetAdjust.V12:
                        return 12;
                    case Registers.CoarseOffsetAdjust.V13:
                        return 13;
                    case Registers.CoarseOffsetAdjust.V14:
                        return 14;
                    case Registers.CoarseOffsetAdjust.V2:
                        return 2;
                    case Registers.CoarseOffsetAdjust.V3:
                        return 3;
                    case Registers.CoarseOffsetAdjust.V4:
                        return 4;
                    case Registers.CoarseOffsetAdjust.V5:
                        return 5;
                    case Registers.CoarseOffsetAdjust.V6:
                        return 6;
                    case Registers.CoarseOffsetAdjust.V7:
                    case Registers.CoarseOffsetAdjust.V7x:
                        return 7;
                    case Registers.CoarseOffsetAdjust.V8:
                        return 8;
                    case Registers.CoarseOffsetAdjust.V9:
                        return 9;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            // Accepts only -14 to 14 and otherwise throws without touching Reg4. The values 7 and
            // -7 are always stored as V7 and V_7, so reading a register that holds V7x or V_7x and
            // writing the same number back changes the stored code.
            set
            {
                switch (value)
                {
                    case -14:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V_14;
                        break;
                    case -13:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V_13;
                        break;
                    case -12:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V_12;
                        break;
                    case -11:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V_11;
                        break;
                    case -10:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V_10;
                        break;
                    case -9:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V_9;
                        break;
                    case -8:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V_8;
                        break;
                    case -7:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V_7;
                        break;
                    case -6:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V_6;
                        break;
                    case -5:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V_5;
                        break;
                    case -4:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V_4;
                        break;
                    case -3:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V_3;
                        break;
                    case -2:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V_2;
                        break;
                    case -1:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V_1;
                        break;
                    case 0:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V0;
                        break;
                    case 1:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V1;
                        break;
                    case 2:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V2;
                        break;
                    case 3:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V3;
                        break;
                    case 4:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V4;
                        break;
                    case 5:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V5;
                        break;
                    case 6:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V6;
                        break;
                    case 7:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V7;
                        break;
                    case 8:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V8;
                        break;
                    case 9:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V9;
                        break;
                    case 10:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V10;
                        break;
                    case 11:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V11;
                        break;
                    case 12:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V12;
                        break;
                    case 13:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V13;
                        break;
                    case 14:
                        Reg4.OS = Registers.CoarseOffsetAdjust.V14;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Returns originalStream as it stands. That is null before any read and after resetStream,
        /// and its Position is not rewound, so a caller must seek before reading from it.
        /// </summary>
        public Stream dumpMemory()
        {
            return originalStream;
        }

        /// <summary>
        /// Writes every field as key=value pairs separated by ':', in memory order. It uses fixed
        /// indices: 4 log entries and 17 temperature points, or 9 for a 3D device. Booleans are
        /// written as 1 or 0, and decimals in the current culture format.
        /// </summary>
        public string Serialize()
        {
            // Keys match the case labels in RestoreFromString, so the text round-trips. Decimals
            // are appended in the current culture, and RestoreFromString parses them the same way,
            // so both ends need the same number format; a ',' separator read under a '.' culture
            // would parse to a different value.
            var s = new System.Text.StringBuilder();

            // Registers 1 and 2 are serialized as their DAC values only, while registers 3 to 6
            // use their full register words.
            s.Append("Reg1=").Append(Reg1.ZeroDAC);
            s.Append(":");

            s.Append("Reg2=").Append(Reg2.GainDAC);
            s.Append(":");

            s.Append("Reg3=").Append(Reg3.GetRegister());
            s.Append(":");

            s.Append("Reg4=").Append(Reg4.GetRegister());
            s.Append(":");

            s.Append("Reg5=").Append(Reg5.GetRegister());
            s.Append(":");

            s.Append("Reg6=").Append(Reg6.GetRegister());
            s.Append(":");

            // Stored checksums are copied as they are and not recomputed, so after field edits
            // they may no longer match the data they describe.
            s.Append("controlSum1=").Append(controlSum1);
            s.Append(":");

            // Each temperature point yields three keys that carry the point's index as a suffix.
            s.Append("Index0=").Append(TempPoints[0].Index);
            s.Append(":");
            s.Append("ZeroAdjustmentDAC0=").Append(TempPoints[0].ZeroAdjustmentDAC);
            s.Append(":");
            s.Append("GainAdjustmentDAC0=").Append(TempPoints[0].GainAdjustmentDAC);
            s.Append(":");

            s.Append("Index1=").Append(TempPoints[1].Index);
            s.Append(":");
            s.Append("ZeroAdjustmentDAC1=").Append(TempPoints[1].ZeroAdjustmentDAC);
            s.Append(":");
            s.Append("GainAdjustmentDAC1=").Append(TempPoints[1].GainAdjustmentDAC);
            s.Append(":");

            s.Append("Index2=").Append(TempPoints[2].Index);
            s.Append(":");
            s.Append("ZeroAdjustmentDAC2=").Append(TempPoints[2].ZeroAdjustmentDAC);
            s.Append(":");
            s.Append("GainAdjustmentDAC2=").Append(TempPoints[2].GainAdjustmentDAC);
            s.Append(":");

            s.Append("Index3=").Append(TempPoints[3].Index);
            s.Append(":");
            s.Append("ZeroAdjustmentDAC3=").Append(TempPoints[3].ZeroAdjustmentDAC);
            s.Append(":");
            s.Append("GainAdjustmentDAC3=").Append(TempPoints[3].GainAdjustmentDAC);
            s.Append(":");

            s.Append("Index4=").Append(TempPoints[4].Index);
            s.Append(":");
            s.Append("ZeroAdjustmentDAC4=").Append(TempPoints[4].ZeroAdjustmentDAC);
            s.Append(":");
            s.Append("GainAdjustmentDAC4=").Append(TempPoints[4].GainAdjustmentDAC);
            s.Append(":");

            s.Append("Index5=").Append(TempPoints[5].Index);
            s.Append(":");
            s.Append("ZeroAdjustmentDAC5=").Append(TempPoints[5].ZeroAdjustmentDAC);
            s.Append(":");
            s.Append("GainAdjustmentDAC5=").Append(TempPoints[5].GainAdjustmentDAC);
            s.Append(":");

            s.Append("Index6=").Append(TempPoints[6].Index);
            s.Append(":");
            s.Append("ZeroAdjustmentDAC6=").Append(TempPoints[6].ZeroAdjustmentDAC);
            s.Append(":");
            s.Append("GainAdjustmentDAC6=").Append(TempPoints[6].GainAdjustmentDAC);
            s.Append(":");

            s.Append("Index7=").Append(TempPoints[7].Index);
            s.Append(":");
            s.Append("ZeroAdjustmentDAC7=").Append(TempPoints[7].ZeroAdjustmentDAC);
            s.Append(":");
            s.Append("GainAdjustmentDAC7=").Append(TempPoints[7].GainAdjustmentDAC);
            s.Append(":");

            s.Append("Index8=").Append(TempPoints[8].Index);
            s.Append(":");
            s.Append("ZeroAdjustmentDAC8=").Append(TempPoints[8].ZeroAdjustmentDAC);
            s.Append(":");
            s.Append("GainAdjustmentDAC8=").Append(TempPoints[8].GainAdjustmentDAC);
            s.Append(":");

            // Points 9 to 16 exist only in the 17-point table, so a 3D object with 9 points stops
            // after index 8.
            if (TempPoints.Length > 9)
            {
                s.Append("Index9=").Append(TempPoints[9].Index);
                s.Append(":");
                s.Append("ZeroAdjustmentDAC9=").Append(TempPoints[9].ZeroAdjustmentDAC);
                s.Append(":");
                s.Append("GainAdjustmentDAC9=").Append(TempPoints[9].GainAdjustmentDAC);
                s.Append(":");

                s.Append("Index10=").Append(TempPoints[10].Index);
                s.Append(":");
                s.Append("ZeroAdjustmentDAC10=").Append(TempPoints[10].ZeroAdjustmentDAC);
                s.Append(":");
                s.Append("GainAdjustmentDAC10=").Append(TempPoints[10].GainAdjustmentDAC);
                s.Append(":");

                s.Append("Index11=").Append(TempPoints[11].Index);
                s.Append(":");
                s.Append("ZeroAdjustmentDAC11=").Append(TempPoints[11].ZeroAdjustmentDAC);
                s.Append(":");
                s.Append("GainAdjustmentDAC11=").Append(TempPoints[11].GainAdjustmentDAC);
                s.Append(":");

                s.Append("Index12=").Append(TempPoints[12].Index);
                s.Append(":");
                s.Append("ZeroAdjustmentDAC12=").Append(TempPoints[12].ZeroAdjustmentDAC);
                s.Append(":");
                s.Append("GainAdjustmentDAC12=").Append(TempPoints[12].GainAdjustmentDAC);
                s.Append(":");

                s.Append("Index13=").Append(TempPoints[13].Index);
                s.Append(":");
                s.Append("ZeroAdjustmentDAC13=").Append(TempPoints[13].ZeroAdjustmentDAC);
                s.Append(":");
                s.Append("GainAdjustmentDAC13=").Append(TempPoints[13].GainAdjustmentDAC);
                s.Append(":");

                s.Append("Index14=").Append(TempPoints[14].Index);
                s.Append(":");
                s.Append("ZeroAdjustmentDAC14=").Append(TempPoints[14].ZeroAdjustmentDAC);
                s.Append(":");
                s.Append("GainAdjustmentDAC14=").Append(TempPoints[14].GainAdjustmentDAC);
                s.Append(":");

                s.Append("Index15=").Append(TempPoints[15].Index);
                s.Append(":");
                s.Append("ZeroAdjustmentDAC15=").Append(TempPoints[15].ZeroAdjustmentDAC);
                s.Append(":");
                s.Append("GainAdjustmentDAC15=").Append(TempPoints[15].GainAdjustmentDAC);
                s.Append(":");

                s.Append("Index16=").Append(TempPoints[16].Index);
                s.Append(":");
                s.Append("ZeroAdjustmentDAC16=").Append(TempPoints[16].ZeroAdjustmentDAC);
                s.Append(":");
                s.Append("GainAdjustmentDAC16=").Append(TempPoints[16].GainAdjustmentDAC);
                s.Append(":");
            }

            s.Append("controlSum2=").Append(controlSum2);
            s.Append(":");
            s.Append("TpNum=").Append(this.TpNumber);
            s.Append(":");
            s.Append("SerialNumber=").Append(this.SerialNumber);
            s.Append(":");
            // Flags become 1 or 0. RestoreFromString treats any positive integer as true.
            s.Append("PredvCalibr=").Append(this.PredvCalibr ? 1 : 0);
            s.Append(":");

            // Log indices 0 to 3 are used without checking Log.Length, so a log shorter than four
            // entries throws IndexOutOfRangeException here.
            s.Append("IndexLog0=").Append(Log[0].Index);
            s.Append(":");
            s.Append("ZeroAdjustmentDACLog0=").Append(Log[0].ZeroAdjustmentDAC);
            s.Append(":");
            s.Append("GainAdjustmentDACLog0=").Append(Log[0].GainAdjustmentDAC);
            s.Append(":");
            s.Append("SetNullLog0=").Append(Log[0].SetNull ? 1 : 0);
            s.Append(":");
            s.Append("SetRangeLog0=").Append(Log[0].SetRange ? 1 : 0);
            s.Append(":");

            s.Append("IndexLog1=").Append(Log[1].Index);
            s.Append(":");
            s.Append("ZeroAdjustmentDACLog1=").Append(Log[1].ZeroAdjustmentDAC);
            s.Append(":");
            s.Append("GainAdjustmentDACLog1=").Append(Log[1].GainAdjustmentDAC);
            s.Append(":");
            s.Append("SetNullLog1=").Append(Log[1].SetNull ? 1 : 0);
            s.Append(":");
            s.Append("SetRangeLog1=").Append(Log[1].SetRange ? 1 : 0);
            s.Append(":");

            s.Append("IndexLog2=").Append(Log[2].Index);
            s.Append(":");
            s.Append("ZeroAdjustmentDACLog2=").Append(Log[2].ZeroAdjustmentDAC);
            s.Append(":");
            s.Append("GainAdjustmentDACLog2=").Append(Log[2].GainAdjustmentDAC);
            s.Append(":");
            s.Append("SetNullLog2=").Append(Log[2].SetNull ? 1 : 0);
            s.Append(":");
            s.Append("SetRangeLog2=").Append(Log[2].SetRange ? 1 : 0);
            s.Append(":");

            s.Append("IndexLog3=").Append(Log[3].Index);
            s.Append(":");
            s.Append("ZeroAdjustmentDACLog3=").Append(Log[3].ZeroAdjustmentDAC);
            s.Append(":");
            s.Append("GainAdjustmentDACLog3=").Append(Log[3].GainAdjustmentDAC);
            s.Append(":");
            s.Append("SetNullLog3=").Append(Log[3].SetNull ? 1 : 0);
            s.Append(":");
            s.Append("SetRangeLog3=").Append(Log[3].SetRange ? 1 : 0);
            s.Append(":");

            s.Append("controlSum3=").Append(controlSum3);
            s.Append(":");

            s.Append("ConfigVersion=").Append(ConfigVersion);
            s.Append(":");
            // DeviceType is written as its byte value, which is the single byte it occupies at
            // offset 173 in the image.
            s.Append("DeviceType=").Append((byte)DeviceType);
            s.Append(":");

            s.Append("IsR0enabled=").Append(this.IsR0enabled ? 1 : 0);
            s.Append(":");
            s.Append("IsRD2enabled=").Append(this.IsRD2enabled ? 1 : 0);
            s.Append(":");
            s.Append("R0=").Append(this.R0);
            s.Append(":");
            s.Append("RD1=").Append(this.RD1);
            s.Append(":");
            s.Append("RD2=").Append(this.RD2);
            s.Append(":");
            s.Append("VRef=").Append(this.VRef);
            s.Append(":");
            s.Append("Kexc=").Append(this.Kexc);
            s.Append(":");
            s.Append("RT=").Append(this.RT);
            s.Append(":");
            s.Append("Nelin=").Append(this.Nelin);
            s.Append(":");
            s.Append("R6=").Append(this.R6);
            s.Append(":");
            s.Append("R8=").Append(this.R8);
            s.Append(":");
            s.Append("R9=").Append(this.R9);
            s.Append(":");

            s.Append("Kkvz=").Append(this.Kkvz);
            s.Append(":");
            s.Append("firstkVz=").Append(this.firstkVz);
            s.Append(":");

            s.Append("zeroCount=").Append(this.zeroCount);
            s.Append(":");
            s.Append("date=").Append(this.date);
            s.Append(":");

            // This is the last pair and gets no trailing separator. A trailing ':' would give an
            // empty piece that RestoreFromString rejects.
            s.Append("controlSum4=").Append(controlSum4);

            return s.ToString();
        }

        /// <summary>
        /// Applies pairs in order with no rollback, so when one pair fails, the fields set by
        /// earlier pairs keep their new values. Stored checksums are restored, but the calculated
        /// checksums and defInputMux still reflect the last ParseTo, so checkControlSum compares
        /// against that earlier parse until the next read.
        /// </summary>
        public void RestoreFromString(string obj)
        {
            // An empty input gives one empty piece. That piece reaches the default case and
            // throws.
            var arr = obj.Split(new char[] { ':' });
            foreach (string pairs in arr)
            {
                // A piece without '=' makes pair[1] throw IndexOutOfRangeException. A piece with
                // more than one '=' silently uses only the text between the first and second. Both
                // outcomes end in the catch below.
                var pair = pairs.Split(new char[] { '=' });
                try
                {
                    switch (pair[0])
                    {
                        case "Reg1":
                            this.Reg1.ZeroDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "Reg2":
                            this.Reg2.GainDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "Reg3":
                            this.Reg3.SetRegister(Convert.ToUInt16(pair[1]));
                            break;
                        case "Reg4":
                            this.Reg4.SetRegister(Convert.ToUInt16(pair[1]));
                            break;
                        case "Reg5":
                            this.Reg5.SetRegister(Convert.ToUInt16(pair[1]));
                            break;
                        case "Reg6":
                            this.Reg6.SetRegister(Convert.ToUInt16(pair[1]));
                            break;
                        case "controlSum1":
                            this.controlSum1 = Convert.ToUInt16(pair[1]);
                            break;
                        case "Index0":
                            this.TempPoints[0].Index = Convert.ToUInt16(pair[1]);
                            break;
                        case "ZeroAdjustmentDAC0":
                            this.TempPoints[0].ZeroAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "GainAdjustmentDAC0":
                            this.TempPoints[0].GainAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "Index1":
                            this.TempPoints[1].Index = Convert.ToUInt16(pair[1]);
                            break;
                        case "ZeroAdjustmentDAC1":
                            this.TempPoints[1].ZeroAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "GainAdjustmentDAC1":
                            this.TempPoints[1].GainAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "Index2":
                            this.TempPoints[2].Index = Convert.ToUInt16(pair[1]);
                            break;
                        case "ZeroAdjustmentDAC2":
                            this.TempPoints[2].ZeroAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "GainAdjustmentDAC2":
                            this.TempPoints[2].GainAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "Index3":
                            this.TempPoints[3].Index = Convert.ToUInt16(pair[1]);
                            break;
                        case "ZeroAdjustmentDAC3":
                            this.TempPoints[3].ZeroAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "GainAdjustmentDAC3":
                            this.TempPoints[3].GainAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "Index4":
                            this.TempPoints[4].Index = Convert.ToUInt16(pair[1]);
                            break;
                        case "ZeroAdjustmentDAC4":
                            this.TempPoints[4].ZeroAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "GainAdjustmentDAC4":
                            this.TempPoints[4].GainAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "Index5":
                            this.TempPoints[5].Index = Convert.ToUInt16(pair[1]);
                            break;
                        case "ZeroAdjustmentDAC5":
                            this.TempPoints[5].ZeroAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "GainAdjustmentDAC5":
                            this.TempPoints[5].GainAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "Index6":
                            this.TempPoints[6].Index = Convert.ToUInt16(pair[1]);
                            break;
                        case "ZeroAdjustmentDAC6":
                            this.TempPoints[6].ZeroAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "GainAdjustmentDAC6":
                            this.TempPoints[6].GainAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "Index7":
                            this.TempPoints[7].Index = Convert.ToUInt16(pair[1]);
                            break;
                        case "ZeroAdjustmentDAC7":
                            this.TempPoints[7].ZeroAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "GainAdjustmentDAC7":
                            this.TempPoints[7].GainAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "Index8":
                            this.TempPoints[8].Index = Convert.ToUInt16(pair[1]);
                            break;
                        case "ZeroAdjustmentDAC8":
                            this.TempPoints[8].ZeroAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "GainAdjustmentDAC8":
                            this.TempPoints[8].GainAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        // Keys Index9 to GainAdjustmentDAC16 on a 9-point (3D) table index past
                        // its end and throw, and the catch turns that into a restore error.
                        case "Index9":
                            this.TempPoints[9].Index = Convert.ToUInt16(pair[1]);
                            break;
                        case "ZeroAdjustmentDAC9":
                            this.TempPoints[9].ZeroAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "GainAdjustmentDAC9":
                            this.TempPoints[9].GainAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "Index10":
                            this.TempPoints[10].Index = Convert.ToUInt16(pair[1]);
                            break;
                        case "ZeroAdjustmentDAC10":
                            this.TempPoints[10].ZeroAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "GainAdjustmentDAC10":
                            this.TempPoints[10].GainAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "Index11":
                            this.TempPoints[11].Index = Convert.ToUInt16(pair[1]);
                            break;
                        case "ZeroAdjustmentDAC11":
                            this.TempPoints[11].ZeroAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "GainAdjustmentDAC11":
                            this.TempPoints[11].GainAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "Index12":
                            this.TempPoints[12].Index = Convert.ToUInt16(pair[1]);
                            break;
                        case "ZeroAdjustmentDAC12":
                            this.TempPoints[12].ZeroAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "GainAdjustmentDAC12":
                            this.TempPoints[12].GainAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "Index13":
                            this.TempPoints[13].Index = Convert.ToUInt16(pair[1]);
                            break;
                        case "ZeroAdjustmentDAC13":
                            this.TempPoints[13].ZeroAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "GainAdjustmentDAC13":
                            this.TempPoints[13].GainAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "Index14":
                            this.TempPoints[14].Index = Convert.ToUInt16(pair[1]);
                            break;
                        case "ZeroAdjustmentDAC14":
                            this.TempPoints[14].ZeroAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "GainAdjustmentDAC14":
                            this.TempPoints[14].GainAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "Index15":
                            this.TempPoints[15].Index = Convert.ToUInt16(pair[1]);
                            break;
                        case "ZeroAdjustmentDAC15":
                            this.TempPoints[15].ZeroAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "GainAdjustmentDAC15":
                            this.TempPoints[15].GainAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "Index16":
                            this.TempPoints[16].Index = Convert.ToUInt16(pair[1]);
                            break;
                        case "ZeroAdjustmentDAC16":
                            this.TempPoints[16].ZeroAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "GainAdjustmentDAC16":
                            this.TempPoints[16].GainAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "controlSum2":
                            this.controlSum2 = Convert.ToUInt16(pair[1]);
                            break;
                        case "TpNum":
                            this.TpNumber = Convert.ToUInt32(pair[1]);
                            break;
                        case "SerialNumber":
                            this.SerialNumber = Convert.ToUInt32(pair[1]);
                            break;
                        case "PredvCalibr":
                            // Any integer above zero is true, while 0 or a negative value is
                            // false. Non-numeric text throws FormatException.
                            this.PredvCalibr = Convert.ToInt32(pair[1]) > 0;
                            break;
                        case "IndexLog0":
                            this.Log[0].Index = Convert.ToUInt16(pair[1]);
                            break;
                        case "ZeroAdjustmentDACLog0":
                            this.Log[0].ZeroAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "GainAdjustmentDACLog0":
                            this.Log[0].GainAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "SetNullLog0":
                            this.Log[0].SetNull = Convert.ToInt32(pair[1]) > 0;
                            break;
                        case "SetRangeLog0":
                            this.Log[0].SetRange = Convert.ToInt32(pair[1]) > 0;
                            break;
                        case "IndexLog1":
                            this.Log[1].Index = Convert.ToUInt16(pair[1]);
                            break;
                        case "ZeroAdjustmentDACLog1":
                            this.Log[1].ZeroAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "GainAdjustmentDACLog1":
                            this.Log[1].GainAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "SetNullLog1":
                            this.Log[1].SetNull = Convert.ToInt32(pair[1]) > 0;
                            break;
                        case "SetRangeLog1":
                            this.Log[1].SetRange = Convert.ToInt32(pair[1]) > 0;
                            break;
                        case "IndexLog2":
                            this.Log[2].Index = Convert.ToUInt16(pair[1]);
                            break;
                        case "ZeroAdjustmentDACLog2":
                            this.Log[2].ZeroAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "GainAdjustmentDACLog2":
                            this.Log[2].GainAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "SetNullLog2":
                            this.Log[2].SetNull = Convert.ToInt32(pair[1]) > 0;
                            break;
                        case "SetRangeLog2":
                            this.Log[2].SetRange = Convert.ToInt32(pair[1]) > 0;
                            break;
                        case "IndexLog3":
                            this.Log[3].Index = Convert.ToUInt16(pair[1]);
                            break;
                        case "ZeroAdjustmentDACLog3":
                            this.Log[3].ZeroAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "GainAdjustmentDACLog3":
                            this.Log[3].GainAdjustmentDAC = Convert.ToUInt16(pair[1]);
                            break;
                        case "SetNullLog3":
                            this.Log[3].SetNull = Convert.ToInt32(pair[1]) > 0;
                            break;
                        case "SetRangeLog3":
                            this.Log[3].SetRange = Convert.ToInt32(pair[1]) > 0;
                            break;
                        case "controlSum3":
                            this.controlSum3 = Convert.ToUInt16(pair[1]);
                            break;
                        case "ConfigVersion":
                            this.ConfigVersion = Convert.ToByte(pair[1]);
                            break;
                        case "DeviceType":
                            // The value is parsed as Int32 and narrowed to byte in the default
                            // unchecked context, so out-of-range input wraps instead of failing;
                            // 257 becomes 1.
                            this.DeviceType = (DeviceType)(byte)Convert.ToInt32(pair[1]);
                            break;
                        case "IsR0enabled":
                            this.IsR0enabled = Convert.ToInt32(pair[1]) > 0;
                            break;
                        case "IsRD2enabled":
                            this.IsRD2enabled = Convert.ToInt32(pair[1]) > 0;
                            break;
                        case "R0":
                            // Decimal values are parsed with the current culture, the same one
                            // Serialize used to format them.
                            this.R0 = Convert.ToDecimal(pair[1]);
                            break;
                        case "RD1":
                            this.RD1 = Convert.ToDecimal(pair[1]);
                            break;
                        case "RD2":
                            this.RD2 = Convert.ToDecimal(pair[1]);
                            break;
                        case "VRef":
                            this.VRef = Convert.ToDecimal(pair[1]);
                            break;
                        case "Kexc":
                            this.Kexc = Convert.ToDecimal(pair[1]);
                            break;
                        case "RT":
                            this.RT = Convert.ToDecimal(pair[1]);
                            break;
                        case "Nelin":
                            this.Nelin = Convert.ToDecimal(pair[1]);
                            break;
                        case "R6":
                            this.R6 = Convert.ToDecimal(pair[1]);
                            break;
                        case "R8":
                            this.R8 = Convert.ToDecimal(pair[1]);
                            break;
                        case "R9":
                            this.R9 = Convert.ToDecimal(pair[1]);
                            break;
                        case "Kkvz":
                            this.Kkvz = Convert.ToUInt16(pair[1]);
                            break;
                        case "firstkVz":
                            this.firstkVz = Convert.ToUInt16(pair[1]);
                            break;
                        case "zeroCount":
                            this.zeroCount = Convert.ToUInt16(pair[1]);
                            break;
                        case "date":
                            this.date = Convert.ToInt64(pair[1]);
                            break;
                        case "controlSum4":
                            this.controlSum4 = Convert.ToUInt16(pair[1]);
                            break;
                        default:
                            // Unknown keys fail. This also covers an empty piece from a doubled or
                            // trailing ':'.
                            throw new Exception("Ошибка восстановления данных из строки: у датчика не существует поля: " + pair[0]);
                    }
                }
                catch (Exception e)
                {
                    // Every failure, including the unknown-key exception thrown just above, is
                    // rewrapped as a plain Exception that keeps only the message. The original
                    // type and stack trace are dropped, and the unknown-key text ends up with the
                    // prefix twice.
                    throw new Exception("Ошибка восстановления данных из строки: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Set only in the constructor. True means the 9-point table.
        /// </summary>
        public bool isSupport3D { get; }

        public void ReadAll()
        {
            // Reads 240 bytes and parses them. The layout ends with checksum 4 at bytes 230–231,
            // so the last 8 bytes are ignored. ParseThis records the stream as the write baseline.
            ParseThis(pgaReader.ReadAllEeprom(EepromDataLength));
        }

        /// <summary>
        /// Compares each stored checksum with the value ParseTo computed and returns the message
        /// for the first mismatch, or null when all pass. The calculated values are set only by a
        /// parse, so on an object never parsed both sides are zero and the check returns null.
        /// </summary>
        public String checkControlSum()
        {
            if (controlSum1 != controlSum1calc) return "Ошибка контрольной суммы 1";
            if (controlSum2 != controlSum2calc) return "Ошибка контрольной суммы 2";
            // Checksum 3 is not checked when its stored word is 0xFFFF or 0, and checksum 4 only
            // when it is 0xFFFF, so those blocks pass whenever they are left at those values.
            if (controlSum3 != 0xFFFF && controlSum3 != 0 && controlSum3 != controlSum3calc)
                return "Ошибка контрольной суммы 3";
            if (controlSum4 != 0xFFFF && controlSum4 != controlSum4calc) return "Ошибка контрольной суммы 4";
            return null;
        }


        /// <summary>
        /// Builds a text report for display. Reg1 and Reg2 are left out, and table and log numbers
        /// are zero-padded to five digits by D5. Each log row shows SetRange before SetNull as '+'
        /// or '-'.
        /// </summary>
        public override String ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Внутренние регистры: ");
            sb.AppendLine();
            sb.AppendLine(Reg3.ToString());
            sb.AppendLine(Reg4.ToString());
            sb.AppendLine(Reg5.ToString());
            sb.AppendLine(Reg6.ToString());

            sb.AppendLine("Температурные точки: ");
            sb.AppendLine("| Index | ZAdj  | GAdj  |");
            foreach (var tp in TempPoints) sb.AppendFormat("| {0:D5} | {1:D5} | {2:D5} |\r\n",
                tp.Index, tp.ZeroAdjustmentDAC, tp.GainAdjustmentDAC);

            sb.AppendLine();
            sb.AppendFormat("Номер ТП - {0}\r\n", TpNumber);
            sb.AppendFormat("Серийный номер - {0}\r\n", SerialNumber);
            sb.AppendFormat("Предварительная калибровка {0} проведена\r\n", PredvCalibr ? "" : "не");
            sb.AppendFormat("Тип устройства - {0}\r\n", DeviceType);
            sb.AppendFormat("Версия конфигурации аттрибутов - {0}\r\n", ConfigVersion);
            sb.AppendLine(IsR0enabled ? "R0 включен" : "R0 выключен");
            sb.AppendLine(IsRD2enabled ? "RD2 включен" : "RD2 выключен");

            sb.AppendLine();
            sb.AppendLine("Лог датчика: ");
            sb.AppendLine("| АЦП Т | kVz   | kGf   | D | 0 |");
            foreach (var log in Log)
                sb.AppendFormat("| {0:D5} | {1:D5} | {2:D5} | {3} | {4} |\r\n",
                    log.Index, log.ZeroAdjustmentDAC, log.GainAdjustmentDAC, log.SetRange ? '+' : '-',
                    log.SetNull ? '+' : '-');

            sb.AppendLine();
            sb.AppendLine("Параметры схемы: ");
            sb.AppendFormat("R0 - {0}\r\n", R0);
            sb.AppendFormat("RD1 - {0}\r\n", RD1);
            sb.AppendFormat("RD2 - {0}\r\n", RD2);
            sb.AppendFormat("VRef - {0}\r\n", VRef);
            sb.AppendFormat("Kexc - {0}\r\n", Kexc);
            sb.AppendFormat("RT - {0}\r\n", RT);
            sb.AppendFormat("Nelin - {0}\r\n", Nelin);
            sb.AppendFormat("R6 - {0}\r\n", R6);
            sb.AppendFormat("R8 - {0}\r\n", R8);
            sb.AppendFormat("R9 - {0}\r\n", R9);
            sb.AppendFormat("firstkVz - {0}\r\n", firstkVz);
            sb.AppendFormat("Kkvz - {0}\r\n", Kkvz);
            sb.AppendFormat("Zero count - {0}\r\n", zeroCount);
            sb.AppendFormat("Дата - {0}\r\n", date);

            return sb.ToString();
        }

        /// <summary>
        /// Числа с плавающей точкой ПГА представлены в формате BCD (Binary Coded Decimal). Данная функция преобразует не
        /// которое число типа uint в десятичное число.
        /// </summary>
        /// <param name="value">BCD-число.</param>
        /// <returns>Декадическое десятичное число.</returns>
        private static decimal BCDtoDecimal(UInt32 value)
        {
            // Each byte, lowest first on a little-endian machine, becomes two characters by adding
            // 48 to each nibble: 0–9 give '0'–'9', nibble 10 gives ':' and nibble 13 gives '='.
            // For example, bytes 00 01 2A 50 give "00012:50", which becomes "00012.50" and parses
            // to 12.50 under a '.' culture.
            var sb = new StringBuilder();
            var bytes = BitConverter.GetBytes(value);
            foreach (Byte b in bytes)
            {
                Byte[] buff = { (byte)((b >> 4) + 48), (byte)((b & 15) + 48) };
                sb.Append(Encoding.ASCII.GetChars(buff));
            }
            // Nibble 13 marks the minus sign and nibble 10 the decimal point. These two
            // replacements undo what DecimalToBCD wrote.
            sb.Replace('=', '-');
            sb.Replace(":", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

            decimal res;
            // The TryParse result is ignored, so text that is not a number leaves res at 0.
            // All-0xFF bytes, for instance, give '?' characters and decode to 0.
            decimal.TryParse(sb.ToString(), out res);

            return res;
        }

        /// <summary>
        /// Числа с плавающей точкой ПГА представлены в формате BCD (Binary Coded Decimal). Данная функция преобразует не
        /// которое число типа <see cref="decimal"/> в BCD-число.
        /// </summary>
        /// <param name="value">Число для преобразования.</param>
        /// <returns>BCD-число.</returns>
        private static UInt32 DecimalToBCD(decimal value)
        {
            // The absolute value is formatted with G and right-aligned to eight characters. Spaces
            // then become '0' and the culture's decimal separator becomes ':'. For example, 12.5
            // gives "    12.5", then "000012:5", which packs to bytes 00 00 12 A5 and decodes back
            // to 12.5.
            var str = string.Format("{0,8:G}",
                Math.Abs(value)).Replace(' ', '0').Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator,
                ":").ToCharArray();
            // A negative value loses its first character to '=', which leaves one digit fewer for
            // the number: -1.5 becomes "=00001:5" and decodes to -1.5.
            if (value < 0) str[0] = '=';
            var barr = System.Text.Encoding.ASCII.GetBytes(str);
            var data = new byte[4];
            // Only the first eight characters are packed, two per byte, with the first character
            // in the high nibble. A formatted value longer than eight characters, such as
            // 123.45678, loses its trailing digits.
            for (int i = 0; i < 4; i++)
            {
                data[i] = (byte)((((barr[i * 2] - 48) << 4) + (barr[i * 2 + 1] - 48)));
            }
            // On a little-endian machine the first packed byte becomes the lowest byte, which is
            // the order BCDtoDecimal reads back.
            return BitConverter.ToUInt32(data, 0);
        }

        #region Контрольные суммы 16 бит

        /// <summary>
        /// Рассчитывает и записывает в поток контрольные суммы памяти.
        /// </summary>
        private static void SetCheckSums(Stream stream)
        {
            // This must run after the whole image is written, because each sum reads back bytes
            // already in the stream. None of the four summed regions includes a checksum slot, so
            // the order in which the sums are written does not matter.
            var writer = new BinaryWriter(stream);
            var reader = new BinaryReader(stream);
            //регистры
            var res = CalcCheckSum(stream, 0, 13);
            // Checksum 1 covers words 0 to 12, the FirstRegisters and registers 3–6, and is stored
            // at 14.
            stream.Position = 14;
            writer.Write(res);
            //таблица корректировок
            res = CalcCheckSum(stream, 16, 121);
            // Checksum 2 covers bytes 16 to 121: the table, its marker and whatever follows up to
            // the slot at 122.
            stream.Position = 122;
            writer.Write(res);
            //Транспортировочный номер и серийный номер
            res = CalcCheckSum(stream, AuxDataPosition, 169);
            // Checksum 3 covers bytes 128 to 169: transport number, serial number, the calibration
            // flag and the log.
            stream.Position = 170;
            writer.Write(res);
            // Checksum 4 is summed by hand from the word at 172 (ConfigVersion and DeviceType),
            // the eight words at 188–203 (VRef, Kexc, RT, Nelin) and the seven at 216–229 (Kkvz,
            // firstkVz, zeroCount, date). The flags word and R0, RD1, RD2, R6, R8 and R9 are not
            // covered, which matches ParseTo and CheckValid.
            stream.Position = 172; res = 0;
            res += reader.ReadUInt16();

            stream.Position = 188;
            res += reader.ReadUInt16(); res += reader.ReadUInt16(); res += reader.ReadUInt16(); res += reader.ReadUInt16();
            res += reader.ReadUInt16(); res += reader.ReadUInt16(); res += reader.ReadUInt16(); res += reader.ReadUInt16();
            stream.Position = 216;
            res += reader.ReadUInt16(); res += reader.ReadUInt16(); res += reader.ReadUInt16(); res += reader.ReadUInt16();
            res += reader.ReadUInt16(); res += reader.ReadUInt16(); res += reader.ReadUInt16();
            res = (ushort)(0xffff - res);
            // The last read leaves the stream at 230, so checksum 4 lands at bytes 230–231.
            writer.Write(res);
        }

        /// <summary>
        /// Рассчитывает контрольную сумму на указанном сегменте памяти
        /// </summary>
        public static ushort CalcCheckSum(Stream stream, int begin, int end)
        {
            // Reads little-endian words from begin for as long as the next word starts at or
            // before end, so end = 12 and end = 13 both cover the seven words at 0–12. The sum
            // wraps modulo 65536 in the default unchecked context, and the result is 0xFFFF minus
            // it; words 1 and 2 give 0xFFFC. The stream is left just after the last word read.
            stream.Position = begin;
            var reader = new BinaryReader(stream);
            ushort res = 0;
            while (stream.Position <= end) res += reader.ReadUInt16();
            res = (ushort)(0xffff - res);
            return res;
        }

        #endregion

        /// <summary>
        /// Throws on the first failing test, in this order: PgaEepromFirstRegException with the bad
        /// value and its word index 0–2, then PgaEepromChecksumException for registers, temperature
        /// points, log and numbers, and user data. It returns normally when all tests pass and
        /// leaves Position after checksum 4.
        /// </summary>
        public static void CheckValid(Stream stream)
        {
            var reader = new BinaryReader(stream);
            stream.Position = 0;
            for (byte i = 0; i < FirstRegisters.Length; i++)
            {
                var val = reader.ReadUInt16();
                if (val == FirstRegisters[i]) continue;
                throw new PgaEepromFirstRegException(val, i);
            }
            // End 12 reads the same seven words that SetCheckSums reads with end 13.
            var calc = CalcCheckSum(stream, 0, 12);
            stream.Position = 14;
            var expect = reader.ReadUInt16();
            if (calc != expect) throw new PgaEepromChecksumException(ChecksumType.Registers);
            calc = CalcCheckSum(stream, 16, 121);
            stream.Position = 122;
            if (calc != reader.ReadUInt16()) throw new PgaEepromChecksumException(ChecksumType.TempPoints);
            calc = CalcCheckSum(stream, AuxDataPosition, 169);
            stream.Position = 170;
            if (calc != reader.ReadUInt16()) throw new PgaEepromChecksumException(ChecksumType.LogAndTpNum);
            // The word set matches SetCheckSums' checksum 4. The stored value at 230 is read right
            // after the last summed word.
            stream.Position = 172; ushort summ = 0;
            summ += reader.ReadUInt16();

            stream.Position = 188;
            summ += reader.ReadUInt16(); summ += reader.ReadUInt16(); summ += reader.ReadUInt16(); summ += reader.ReadUInt16();
            summ += reader.ReadUInt16(); summ += reader.ReadUInt16(); summ += reader.ReadUInt16(); summ += reader.ReadUInt16();
            stream.Position = 216;
            summ += reader.ReadUInt16(); summ += reader.ReadUInt16(); summ += reader.ReadUInt16();
            summ += reader.ReadUInt16(); summ += reader.ReadUInt16(); summ += reader.ReadUInt16();
            summ += reader.ReadUInt16();

            if ((ushort)(0xffff - summ) != reader.ReadUInt16())
                throw new PgaEepromChecksumException(ChecksumType.UserData);
        }

        /// <summary>
        /// Возвращает массив байтов памяти, в том виде как он записывается в устройство
        /// </summary>
        public Stream getBinaryData()
        {
            // Builds the image in field order. The checksum slots are only skipped here, and
            // MemoryStream fills skipped gaps with zeros until SetCheckSums overwrites them.
            var ret = new MemoryStream();
            ret.Position = 0;
            var writer = new BinaryWriter(ret);
            writer.Write(FirstRegisters[0]);
            writer.Write(FirstRegisters[1]);
            writer.Write(FirstRegisters[2]);
            writer.Write(Reg3.GetRegister());
            writer.Write(Reg4.GetRegister());
            writer.Write(Reg5.GetRegister());
            writer.Write(Reg6.GetRegister());
            // Skips the checksum-1 slot at 14, so the table starts at 16.
            ret.Position += 2;

            // Rejects a TempPoints array replaced through IMemory with a different length.
            if (TempPoints.Length != TempPointsCount)
                throw new PGAException("Неверное кол-во температурных точек");
            for (int i = 0; i < TempPoints.Length; i++)
            {
                writer.Write(TempPoints[i].Index);
                writer.Write(TempPoints[i].ZeroAdjustmentDAC);
                writer.Write(TempPoints[i].GainAdjustmentDAC);
            }
            // The marker is a 4-byte uint, that is two words. After 17 points (16 + 102 bytes) it
            // ends exactly at 122.
            writer.Write((uint)0x7fff);
            // Skips two bytes, which after a 17-point table are the checksum-2 slot at 122; after
            // a 9-point table they are bytes 74–75 and stay zero. Everything from there up to 128
            // is padded with 0xFF.
            ret.Position += 2;
            while (ret.Position < AuxDataPosition)
                ret.WriteByte(255);

            // TpNumber and SerialNumber take 4 bytes each, low word first, which matches ParseTo's
            // tmp2 * 65536 + tmp.
            writer.Write(TpNumber);
            writer.Write(SerialNumber);
            // The flag is stored inverted: 0 means preliminary calibration is done and 0xFFFF
            // means it is not. ParseTo treats only 0 as done.
            writer.Write(!PredvCalibr ? (ushort)0xffff : (ushort)0);

            // LogCount comes from the base class. With four entries of 8 bytes each, the log ends
            // at 170.
            if (Log.Length != LogCount)
                throw new PGAException("Неверная длинна лога");

            for (int i = 0; i < Log.Length; i++)
            {
                writer.Write(Log[i].Index);
                writer.Write(Log[i].ZeroAdjustmentDAC);
                writer.Write(Log[i].GainAdjustmentDAC);
                // SetNull is the low byte and SetRange the high byte of each entry's fourth word,
                // each written as 0xFF or 0. ParseTo reads any nonzero byte as set.
                writer.Write(Log[i].SetNull ? (byte)255 : (byte)0);
                writer.Write(Log[i].SetRange ? (byte)255 : (byte)0);
            }
            // Skips the checksum-3 slot at 170.
            ret.Position += 2;

            // ConfigVersion and then DeviceType form the word at 172 that checksum 4 includes.
            writer.Write(ConfigVersion);
            writer.Write((byte)DeviceType);
            UInt16 val = 0;
            if (IsR0enabled)
                val |= 1;
            if (IsRD2enabled)
                val |= 2;
            // For example, R0 on and RD2 off gives 0xFFFD.
            val |= 0xFFFC;
            writer.Write(val);
            // Ten 4-byte BCD values fill bytes 176 to 215.
            writer.Write(DecimalToBCD(R0));
            writer.Write(DecimalToBCD(RD1));
            writer.Write(DecimalToBCD(RD2));
            writer.Write(DecimalToBCD(VRef));
            writer.Write(DecimalToBCD(Kexc));
            writer.Write(DecimalToBCD(RT));
            writer.Write(DecimalToBCD(Nelin));
            writer.Write(DecimalToBCD(R6));
            writer.Write(DecimalToBCD(R8));
            writer.Write(DecimalToBCD(R9));

            // Guards the fixed layout: any change in log length or field sizes moves Kkvz off
            // offset 216 and throws here before anything is sent.
            if (ret.Position != 0xD8)
                throw new ApplicationException("Значение Kkvz должно быть записано по адресу 216, а записывается по: " + ret.Position);
            writer.Write(Kkvz);
            writer.Write(firstkVz);

            writer.Write(zeroCount);
            // date is a long of 8 bytes, so it ends at 230, right before the checksum-4 slot.
            writer.Write(date);

            if (ret.Position != 0xE6)
                throw new ApplicationException("Окончание потока записи должно быть по адресу 230, а оно на: " + ret.Position);
            // Checksums are stamped last. The returned stream is 232 bytes long with Position left
            // at 232, so callers must seek before reading it.
            SetCheckSums(ret);

            return ret;
        }

        /// <summary>
        /// Парсит и проверяет данные из потока. Если ошибка - возвращает null
        /// </summary>
        public static Stream Restore(Stream binaryData)
        {
            // Copies the whole source into a MemoryStream over a fixed array, so the copy cannot
            // grow. The source's own Position is moved to 0 and then past the bytes read.
            var ba = new byte[binaryData.Length];
            binaryData.Position = 0;
            binaryData.Read(ba, 0, ba.Length);
            // Overwrites words 0 to 2 with FirstRegisters, so the first-register test in
            // CheckValid always passes; checksum 1 still covers those words, so a source with
            // other values there fails as a checksum error. This write happens before the try, so
            // a source shorter than 6 bytes throws NotSupportedException instead of returning
            // null.
            var writer = new BinaryWriter(new MemoryStream(ba));
            foreach (UInt16 t in FirstRegisters)
                writer.Write(t);
            try
            {
                // Any failure, including reading past the end of a source shorter than 232 bytes,
                // yields null. On success the patched copy is returned with Position after
                // checksum 4.
                CheckValid(writer.BaseStream);
                return writer.BaseStream;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Записывает внутренние регистры (в неволатильную память)
        /// </summary>
        public void WriteInternalRegs(int n = -1)
        {
            // Any negative n, including the default -1, writes registers 1 to 6 in order. Values 1
            // to 6 write just that register, 7 is accepted and does nothing, and 0 or anything
            // above 7 throws.
            if (n < 0)
            {
                pgaReader.WriteToPGARegister(Reg1.ZeroDAC, 1);
                pgaReader.WriteToPGARegister(Reg2.GainDAC, 2);
                pgaReader.WriteToPGARegister(Reg3.GetRegister(), 3);
                pgaReader.WriteToPGARegister(Reg4.GetRegister(), 4);
                pgaReader.WriteToPGARegister(Reg5.GetRegister(), 5);
                pgaReader.WriteToPGARegister(Reg6.GetRegister(), 6);
            }
            else
                if ((n == 0) || (n > 6))
                {
                    if (n == 7)
                    {
                        // комманда чтения состояния, пролетаем
                    }
                    else
                        throw new Exception("Регистра " + n + " не существует");
                }

                else
                    switch (n)
                    {
                        case 1:
                            pgaReader.WriteToPGARegister(Reg1.ZeroDAC, 1);
                            break;
                        case 2:
                            pgaReader.WriteToPGARegister(Reg2.GainDAC, 2);
                            break;
                        case 3:
                            pgaReader.WriteToPGARegister(Reg3.GetRegister(), 3);
                            break;
                        case 4:
                            pgaReader.WriteToPGARegister(Reg4.GetRegister(), 4);
                            break;
                        case 5:
                            pgaReader.WriteToPGARegister(Reg5.GetRegister(), 5);
                            break;
                        case 6:
                            pgaReader.WriteToPGARegister(Reg6.GetRegister(), 6);
                            break;
                    }
        }

        /// <summary>
        /// Парсинг из потока байт
        /// </summary>
        public static EepromData Parse(Stream binaryData)
        {
            // Uses the parameterless constructor, so the bytes are always decoded with the
            // 17-point table layout.
            var result = new EepromData();
            result.ParseThis(binaryData);
            return result;
        }

        public void ParseThis(Stream binaryData)
        {
            // Keeps the stream reference itself as the write baseline, so later changes to that
            // stream also change what WriteAllChanges compares against.
            originalStream = binaryData;
            ParseTo(binaryData, this);
        }

        public void Parse()
        {
            // Does the same as ReadAll: it fetches 240 bytes, parses them, and records the stream
            // as originalStream.
            var data = pgaReader.ReadAllEeprom(EepromDataLength);
            originalStream = data;
            ParseThis(data);
        }

        public void resetStream()
        {
            // Makes the next WriteAllChanges send the whole image.
            originalStream = null;
        }


        /// <summary>
        /// Записывает в устройство только те данные, которые отличаются
        /// от вычитанных или записанных ранее.
        /// </summary>
        /// <returns>количество записанных байт</returns>
        public int WriteAllChanges()
        {
            // A fresh image is always built first, so any layout exception from getBinaryData is
            // thrown before anything is sent.
            var binaryData = getBinaryData();

            if (originalStream == null)
            {
                BaseMemory.reader.WriteAllMemory(binaryData);
                originalStream = binaryData;
                return (int)binaryData.Length;
            }

            var binaryReader = new BinaryReader(binaryData);
            var origReader = new BinaryReader(originalStream);

            // Compares the 4-byte transport number at 128 in both images. When it differs, the
            // whole image is written instead of a diff.
            binaryData.Position = AuxDataPosition;
            originalStream.Position = AuxDataPosition;

            if (binaryReader.ReadUInt32() != origReader.ReadUInt32())
            {
                BaseMemory.reader.WriteAllMemory(binaryData);
                originalStream = binaryData;
                return (int)binaryData.Length;
            }

            // Otherwise only the bytes that differ from originalStream over the full 232-byte
            // range are sent, and the count returned by WriteMemoryChanges is passed on.
            var res = BaseMemory.reader.WriteMemoryChanges(binaryData, originalStream, 0, (ushort)binaryData.Length);
            // In every branch, the newly built image becomes the baseline for the next call.
            originalStream = binaryData;
            return res;
        }

        /// <summary>
        /// Парсит в объект данные из потока
        /// </summary>
        private static void ParseTo(System.IO.Stream binaryData, EepromData result)
        {
            // Decodes the image in getBinaryData's layout and, alongside, computes each checksum
            // the way SetCheckSums does, storing both for checkControlSum. Nothing is validated
            // here; mismatches are only recorded. The number of points and log entries read
            // follows the lengths of TempPoints and Log.
            var reader = new BinaryReader(binaryData);
            binaryData.Position = 0;
            // The three FirstRegisters words are read only so they can be added to checksum 1.
            result.controlSum1calc = reader.ReadUInt16();
            result.controlSum1calc += reader.ReadUInt16();
            result.controlSum1calc += reader.ReadUInt16();

            ushort tmp = reader.ReadUInt16();
            result.Reg3.SetRegister(tmp);
            result.controlSum1calc += tmp;
            tmp = reader.ReadUInt16();
            result.Reg4.SetRegister(tmp);
            result.controlSum1calc += tmp;
            tmp = reader.ReadUInt16();
            result.Reg5.SetRegister(tmp);
            result.controlSum1calc += tmp;
            tmp = reader.ReadUInt16();
            result.Reg6.SetRegister(tmp);
            result.controlSum1calc += tmp;
            result.controlSum1calc = (ushort)(0xffff - result.controlSum1calc);
            // Stored checksum 1 sits directly at 14, so the reader reaches the table at 16.
            result.controlSum1 = reader.ReadUInt16();
            result.controlSum2calc = 0;
            // The loop length follows TempPoints (17 or 9), so the same code serves both layouts.
            for (int i = 0; i < result.TempPoints.Length; i++)
            {
                tmp = reader.ReadUInt16();
                result.TempPoints[i].Index = tmp;
                result.controlSum2calc += tmp;
                tmp = reader.ReadUInt16();
                result.TempPoints[i].ZeroAdjustmentDAC = tmp;
                result.controlSum2calc += tmp;
                tmp = reader.ReadUInt16();
                result.TempPoints[i].GainAdjustmentDAC = tmp;
                result.controlSum2calc += tmp;
            }
            // These are the two words of the 0x7FFF marker. They belong to checksum 2 after the
            // table, and so do the words after a shorter (3D) table up to checksum 2 at 122.
            result.controlSum2calc += reader.ReadUInt16();
            result.controlSum2calc += reader.ReadUInt16();
            while (binaryData.Position < 122)
                result.controlSum2calc += reader.ReadUInt16();
            // The reader is at 122 here for both table sizes.
            result.controlSum2 = reader.ReadUInt16();
            result.controlSum2calc = (ushort)(0xffff - result.controlSum2calc);

            // Bytes 124 to 127 are padding and belong to no checksum.
            binaryData.Position = AuxDataPosition;
            result.controlSum3calc = 0;
            tmp = reader.ReadUInt16();
            result.controlSum3calc += tmp;
            ushort tmp2 = reader.ReadUInt16();
            result.controlSum3calc += tmp2;
            // The low word comes first: a low word of 1 and a high word of 2 give 2 × 65536 + 1 =
            // 131073.
            result.TpNumber = tmp2 * (uint)65536 + tmp;
            tmp = reader.ReadUInt16();
            result.controlSum3calc += tmp;
            tmp2 = reader.ReadUInt16();
            result.controlSum3calc += tmp2;
            result.SerialNumber = tmp2 * (uint)65536 + tmp;
            tmp = reader.ReadUInt16();
            result.controlSum3calc += tmp;
            // Only 0 counts as done. getBinaryData writes either 0 or 0xFFFF.
            result.PredvCalibr = (tmp == 0);
            for (int i = 0; i < result.Log.Length; i++)
            {
                tmp = reader.ReadUInt16();
                result.controlSum3calc += tmp;
                result.Log[i].Index = tmp;
                tmp = reader.ReadUInt16();
                result.controlSum3calc += tmp;
                result.Log[i].ZeroAdjustmentDAC = tmp;
                tmp = reader.ReadUInt16();
                result.controlSum3calc += tmp;
                result.Log[i].GainAdjustmentDAC = tmp;
                tmp = reader.ReadUInt16();
                result.controlSum3calc += tmp;
                // The low byte holds SetNull and the high byte SetRange, and any nonzero byte
                // reads as true.
                result.Log[i].SetNull = (tmp & 0xff) > 0;
                result.Log[i].SetRange = (tmp & 0xff00) > 0;
            }
            // This is read at 170 when the log has four 8-byte entries.
            result.controlSum3 = reader.ReadUInt16();
            result.controlSum3calc = (ushort)(0xffff - result.controlSum3calc);
            result.controlSum4calc = 0;
            result.ConfigVersion = reader.ReadByte();
            byte dt = reader.ReadByte();
            result.DeviceType = (DeviceType)dt;
            // defInputMux is derived only here, from the device type, and is true just for the six
            // types listed.
            if (result.DeviceType == DeviceType.OBLADOR15_052_054 || result.DeviceType == DeviceType.OBLADOR15_052 ||
                result.DeviceType == DeviceType.OBLADOR15_057 || result.DeviceType == DeviceType.OBLADOR15_059 ||
                result.DeviceType == DeviceType.OBLADOR13_078_0545V || result.DeviceType == DeviceType.OBLADOR13_0545V)
                result.defInputMux = true;
            else
                result.defInputMux = false;
            // The word at 172 seeds checksum 4, with ConfigVersion as its low byte and DeviceType
            // as its high byte.
            result.controlSum4calc = (ushort)((dt << 8) + result.ConfigVersion);
            // The flags word at 174 uses only bits 0 and 1 and is not part of checksum 4.
            ushort vl = reader.ReadUInt16();
            result.IsR0enabled = (vl & 1) != 0;
            result.IsRD2enabled = (vl & 2) != 0;
            // R0, RD1 and RD2 are read as whole uints and left out of checksum 4.
            result.R0 = BCDtoDecimal(reader.ReadUInt32());
            result.RD1 = BCDtoDecimal(reader.ReadUInt32());
            result.RD2 = BCDtoDecimal(reader.ReadUInt32());
            // VRef, Kexc, RT and Nelin are read as two words each so both words can be added to
            // checksum 4. tmp2 * 65536 + tmp rebuilds the same little-endian uint that ReadUInt32
            // would return.
            tmp = reader.ReadUInt16();
            result.controlSum4calc += tmp;
            tmp2 = reader.ReadUInt16();
            result.controlSum4calc += tmp2;
            result.VRef = BCDtoDecimal(tmp2 * (uint)65536 + tmp);
            tmp = reader.ReadUInt16();
            result.controlSum4calc += tmp;
            tmp2 = reader.ReadUInt16();
            result.controlSum4calc += tmp2;
            result.Kexc = BCDtoDecimal(tmp2 * (uint)65536 + tmp);
            tmp = reader.ReadUInt16();
            result.controlSum4calc += tmp;
            tmp2 = reader.ReadUInt16();
            result.controlSum4calc += tmp2;
            result.RT = BCDtoDecimal(tmp2 * (uint)65536 + tmp);
            tmp = reader.ReadUInt16();
            result.controlSum4calc += tmp;
            tmp2 = reader.ReadUInt16();
            result.controlSum4calc += tmp2;
            result.Nelin = BCDtoDecimal(tmp2 * (uint)65536 + tmp);
            // Like R0 to RD2, R6, R8 and R9 are outside checksum 4.
            result.R6 = BCDtoDecimal(reader.ReadUInt32());
            result.R8 = BCDtoDecimal(reader.ReadUInt32());
            result.R9 = BCDtoDecimal(reader.ReadUInt32());
            result.Kkvz = reader.ReadUInt16();
            result.controlSum4calc += result.Kkvz;
            result.firstkVz = reader.ReadUInt16();
            result.controlSum4calc += result.firstkVz;
            result.zeroCount = reader.ReadUInt16();
            result.controlSum4calc += result.zeroCount;
            // date is summed as four 16-bit words from low to high, the same words SetCheckSums
            // reads at 222 to 229.
            long tmp4 = reader.ReadInt64();
            result.date = tmp4;
            result.controlSum4calc += (ushort)(tmp4 & 0xffff);
            result.controlSum4calc += (ushort)((tmp4 >> 16) & 0xffff);
            result.controlSum4calc += (ushort)((tmp4 >> 32) & 0xffff);
            result.controlSum4calc += (ushort)((tmp4 >> 48) & 0xffff);
            // The stored checksum 4 is at 230, and the reader ends at 232.
            result.controlSum4 = reader.ReadUInt16();
            result.controlSum4calc = (ushort)(0xffff - result.controlSum4calc);
        }

        /// <summary>
        /// Записывает в память все данные
        /// </summary>
        public void WriteAll()
        {
            // Clears Reg4.OWD on the object itself before building the image, so the flag stays
            // cleared afterwards. The full 232 bytes are written from 0, and originalStream is
            // left unchanged, so a later WriteAllChanges still diffs against the earlier baseline.
            Reg4.OWD = false;
            var binaryData = getBinaryData();
            BaseMemory.reader.WriteMemory(binaryData, 0, (ushort)binaryData.Length);
        }

        public void WriteWord(IPgaReader reader, ushort word, ushort addres) 
        {
            // The passed reader is used rather than pgaReader. The as-cast gives null for a reader
            // that is not a PgaReader, and the next call then throws NullReferenceException.
            var pga = reader as PgaReader;
            pga.WriteToEEPROM(word, addres);
        }


        /// <summary>
        /// Очищает неволатильную память
        /// </summary>
        public void ClearMemory()
        {
            // originalStream is not reset here, so a following WriteAllChanges diffs against the
            // image from before clearing; call resetStream to force a full write.
            pgaReader.WriteEepromZero();
        }

        #region Implementation of IMemory

        /// <summary>
        /// The explicit IMemory members forward to the inherited BaseMemory members. Inside the
        /// class the plain names resolve to those same inherited members, so getter and setter act
        /// on one value.
        /// </summary>
        UInt32 IMemory.TpNumber
        {
            get { return base.TpNumber; }
            set { TpNumber = value; }
        }

        UInt32 IMemory.SerialNumber
        {
            get { return base.SerialNumber; }
            set { SerialNumber = value; }
        }

        /// <summary>
        /// A table of another length can be assigned here. getBinaryData then throws, while ParseTo
        /// reads as many points as the new array holds.
        /// </summary>
        TempPoint[] IMemory.TempPoints
        {
            get { return base.TempPoints; }
            set { base.TempPoints = value; }
        }

        BaseSensor_ns.DeviceType IMemory.DeviceType
        {
            get { return base.DeviceType; }
            set { DeviceType = value; }
        }

        bool IMemory.PredvCalibr
        {
            get { return base.PredvCalibr; }
            set { PredvCalibr = value; }
        }

        byte IMemory.ConfigVersion
        {
            get { return base.ConfigVersion; }
            set { ConfigVersion = value; }
        }

        decimal IMemory.RT
        {
            get { return base.RT; }
            set { RT = value; }
        }

        decimal IMemory.Nelin
        {
            get { return base.Nelin; }
            set { Nelin = value; }
        }

        ushort IMemory.zeroCount
        {
            get { return zeroCount; }
            set { zeroCount = value; }
        }

        long IMemory.date
        {
            get { return date; }
            set { this.date = value; }
        }
        /// <summary>
        /// These methods forward to the BaseMemory implementations unchanged.
        /// </summary>
        ushort IMemory.readTIndexDAC()
        {
            return base.readTIndexDAC();
        }

        ushort IMemory.readZeroDAC()
        {
            return base.readZeroDAC();
        }

        ushort IMemory.readGainDAC()
        {
            return base.readGainDAC();
        }

        int IMemory.readNumTp()
        {
            return base.readNumTp();
        }

        ushort IMemory.readCalibratedkVz()
        {
            return base.readCalibratedkVz();
        }

        ushort IMemory.readkVz()
        {
            return base.readkVz();
        }

        /// <summary>
        /// Assigning a Log whose length differs from LogCount makes getBinaryData throw.
        /// </summary>
        BaseSensor_ns.LogPoint[] IMemory.Log
        {
            get { return base.Log; }
            set { base.Log = value; }
        }

        #endregion
    }
}
