/*
 * Holds a sensor's stored calibration record and passes register reads on to a device reader. The
 * reader is a static field, so a single setReader call serves every BaseMemory instance. Any read
 * attempted before that call, or after a null is passed, throws ApplicationException. The
 * constructor only sets up the Log array, so TempPoints stays null until a caller assigns it.
 * LogPoint and TempPoint are plain value structs used for the log and temperature-correction
 * entries.
 */
using System;

namespace BaseSensor_ns
{
    /// <summary>
    /// Backed by a byte, with values numbered from 0 in declaration order: OBLADOR13 is 0,
    /// OBLADOR13_deph is 1, and so on. Inserting or reordering members shifts the numeric code of
    /// every later member. Each Description attribute supplies the display text for its device
    /// type.
    /// </summary>
    public enum DeviceType : byte
    {
        [System.ComponentModel.Description("МИДА12, МИДА13 (4-20 мА)")]
        OBLADOR13 = 0x0,

        [System.ComponentModel.Description("МИДА12, МИДА13 (4-20 мА)  увелич. регулировка нуля")]
        OBLADOR13_deph,

        [System.ComponentModel.Description("МИДА15 (4-20 мА)")]
        OBLADOR15,

        [System.ComponentModel.Description("МИДА15-052(с Rподстр) (0.5-4.5 В)")]
        OBLADOR15_052_054,

        [System.ComponentModel.Description("МИДА15-052(без Rподстр) (0.5-4.5 В)")]
        OBLADOR15_052,

        [System.ComponentModel.Description("МИДА15-057 (0.5-4.5 В)")]
        OBLADOR15_057,

        [System.ComponentModel.Description("МИДА15-059 (0.5-4.5 В)")]
        OBLADOR15_059,

        [System.ComponentModel.Description("МИДА15-051(с Rподстр) (0.4-2 В)")]
        OBLADOR15_051_054,

        [System.ComponentModel.Description("МИДА15-051(без Rподстр) (0.4-2 В)")]
        OBLADOR15_051,

        [System.ComponentModel.Description("МИДА15-055 (0.4-2 В)")]
        OBLADOR15_055,

        [System.ComponentModel.Description("МИДА15-058 (0.4-2 В)")]
        OBLADOR15_058,

        [System.ComponentModel.Description("МИДА13-078 (0,5-4,5 В)")]
        OBLADOR13_078_0545V,

        [System.ComponentModel.Description("МИДА13-078 (1-5 В)")]
        OBLADOR13_078_15V,

        [System.ComponentModel.Description("МИДА13-078 (0-5 В)")]        
        OBLADOR13_078_05V,

        [System.ComponentModel.Description("МИДА13-078 (1-6 В)")]
        OBLADOR13_078_16V,

        [System.ComponentModel.Description("МИДА13-078 (0-10 В)")]
        OBLADOR13_078_010V,

        [System.ComponentModel.Description("МИДА13 (0,5-4,5 В) (МДВГ..053)")]
        OBLADOR13_0545V,

        [System.ComponentModel.Description("PGA309new")]
        PGA309new,

        [System.ComponentModel.Description("PGA900new")]
        PGA900,

        [System.ComponentModel.Description("PKN")]
        PKN,

        [System.ComponentModel.Description("МИДА12, МИДА13 (4-20 мА) (R3 SMD)")]
        OBLADOR13_R3SMD,

        [System.ComponentModel.Description("МИДА15-083 (4-20 мА) (R3 SMD)")]
        OBLADOR15_R3SMD,
        
        [System.ComponentModel.Description("Error")]
        Error

    }

    internal enum MemoryType
    {
        Pga, Pga309, Pga900, FG4250
    };

    public abstract class BaseMemory
    {
        /// <summary>
        /// Shared by all instances and subclasses, so replacing it affects objects that already
        /// exist. It is null until setReader is called.
        /// </summary>
        protected static IReader reader;
        
        #region IMemory Members

        protected int TempPointsCount
        {
            get;
            set;
        }

        /// <summary>
        /// Sets the length of the Log array the constructor creates. The Log setter still accepts
        /// an array of any length.
        /// </summary>
        public const int LogCount = 4;

        /// <summary>
        /// A plain field that readkVz does not update; readkVz returns the device value without
        /// storing it here.
        /// </summary>
        public short kVz;

        public BaseMemory()
        {
            // LogPoint is a struct, so all four entries start zeroed rather than null: Index 0,
            // both DACs 0, and both flags false.
            Log = new LogPoint[BaseMemory.LogCount];
        }

        public static void setReader(IReader newReader)
        {
            // Replaces the reader for every instance at once. Passing null makes each later read
            // method throw.
            reader = newReader;
        }
        public TempPoint[] TempPoints { get; set; }
        public LogPoint[] Log
        {
            get;
            set; 
        }
        public uint TpNumber { get; set; }
        public uint SerialNumber { get; set; }
        public ushort zeroCount { get; set; }
        public long date
        {
            get;
            set; 
        }
        public DeviceType DeviceType
        {
            get;
            set;
        }

        public bool PredvCalibr
        {
            get;
            set;
        }

        public byte ConfigVersion { get; set; }
        public decimal RT { get; set; }
        public decimal Nelin { get; set; }
 

        /// <summary>
        /// возвращает содержимое регистра 0
        /// </summary>
        /// <returns>содержимое регистра 0</returns>
        public ushort readTIndexDAC()
        {
            // Checks for a missing reader first, so a clear ApplicationException is raised instead
            // of a NullReferenceException. Each read method here follows the same pattern and
            // returns the reader's value directly, with no caching, so every call goes back
            // through the reader.
            if (reader == null)
                throw new ApplicationException("Нет доступа к классу для получения данных с датчика");
            else
                return reader.readTIndexDAC();
        }

        /// <summary>
        /// возвращает содержимое регистра 1
        /// </summary>
        /// <returns>содержимое регистра 1</returns>
        public ushort readZeroDAC()
        {
            if (reader == null)
                throw new ApplicationException("Нет доступа к классу для получения данных с датчика");
            else
                return reader.readZeroDAC();
        }

        /// <summary>
        /// возвращает содержимое регистра 2
        /// </summary>
        /// <returns>содержимое регистра 2</returns>
        public ushort readGainDAC()
        {
            if (reader == null)
                throw new ApplicationException("Нет доступа к классу для получения данных с датчика");
            else
                return reader.readGainDAC();
        }

        /// <summary>
        /// возвращает содержимое регистра 4
        /// </summary>
        /// <returns>содержимое регистра 4</returns>
        public int readNumTp()
        {
            // Returns int rather than ushort, which matches the IReader signature it forwards to.
            if (reader == null)
                throw new ApplicationException("Нет доступа к классу для получения данных с датчика");
            else
                return reader.readNumTp();
        }

        /// <summary>
        /// возвращает содержимое регистра 7 или 5
        /// </summary>
        /// <returns>содержимое регистра 7 или 5</returns>
        public ushort readCalibratedkVz()
        {
            // Which of the two registers is read is decided by the reader, not by this class.
            if (reader == null)
                throw new ApplicationException("Нет доступа к классу для получения данных с датчика");
            else
                return reader.readCalibratedkVz();
        }

        /// <summary>
        /// возвращает содержимое маркерного регистра
        /// </summary>
        /// <returns>содержимое маркерного регистра</returns>
        public ushort readkVz()
        {
            if (reader == null)
                throw new ApplicationException("Нет доступа к классу для получения данных с датчика");
            else
                return reader.readkVz();
        }
        #endregion

    }
    /// <summary>
    /// class описывает точку лога
    /// </summary>
    public struct LogPoint
    {
        /// <summary>
        /// номер точки температуры
        /// </summary>
        public ushort Index;
        /// <summary>
        /// DAC нуля
        /// </summary>
        public ushort ZeroAdjustmentDAC;
        /// <summary>
        /// Dold
        /// </summary>
        public ushort GainAdjustmentDAC;
        /// <summary>
        /// устанавливается ли нуль
        /// </summary>
        public bool SetNull;
        /// <summary>
        /// устанавливается ли диапазон
        /// </summary>
        public bool SetRange;
    }

    /// <summary>
    /// class описывает точку температурной коррекции
    /// </summary>
    public struct TempPoint
    {
        /// <summary>
        /// Carries the same first three fields as LogPoint but has neither the SetNull nor the
        /// SetRange flag.
        /// </summary>
        public ushort Index;
        public ushort ZeroAdjustmentDAC;
        public ushort GainAdjustmentDAC;
    }
};
