using System;
using System.IO;

namespace BaseSensor_ns
{
    /// <summary>
    /// базовый класс для датчика
    /// </summary>
    public abstract class BaseSensor
    {
        /// <summary>
        /// Every member that reads memory throws NullReferenceException until a derived class
        /// assigns it, because this class never does.
        /// </summary>
        private int index;

        /// <summary>
        /// сылка на обьект памяти датчика
        /// </summary>
        protected IMemory memory;

        protected bool isabs;

        /// <summary>
        /// конструктор по индексу
        /// </summary>
        /// <param name="index"></param>
        public BaseSensor(int index)
        {
            Enabled = true;
            Index = index;

            // One row per temperature point, numbered 1 to 3. Every loop below assumes exactly
            // three non-null rows.
            FirstTestData = new FirstTestDataRow[3] 
            { 
                new FirstTestDataRow(1), new FirstTestDataRow(2), new FirstTestDataRow(3)
            };

            // The backup holds its own row objects, so later edits to FirstTestData do not reach
            // it. These rows are numbered 0 to 2, and the copy methods never touch Temperature.
            FirstTestDataOriginal = new FirstTestDataRow[3]
            {
                new FirstTestDataRow(0), new FirstTestDataRow(1), new FirstTestDataRow(2) 
            };
  
        }    

        /// <summary>
        /// сериализует текущее состояние датчика
        /// </summary>
        /// <returns>строка с данными</returns>
        public string Serialize()
        {
            return memory.Serialize();
        }

        /// <summary>
        /// восстанавливает данные из строки
        /// </summary>
        /// <param name="obj">строка для десериализации</param>
        public void RestoreFromString(string obj)
        {
            memory.RestoreFromString(obj);
        }

        /// <summary>
        /// возвращает область памяти датчика
        /// </summary>
        /// <returns>область памяти</returns>
        public Stream dumpMemory()
        {
            return memory.dumpMemory();
        }

        /// <summary>
        /// сохраняет текущие данные о собраных данных
        /// </summary>
        public void SaveOriginalFTD()
        {
            // Only these seven values are copied. Pmin, Pizm and id_trial_limits in the backup
            // keep what they had. Ud follows from U0 and Um, so it needs no copy.
            for (int i = 0; i < 3; i++)
            {

                FirstTestDataOriginal[i].TemperatureValue = FirstTestData[i].TemperatureValue;
                FirstTestDataOriginal[i].U0 = FirstTestData[i].U0;
                FirstTestDataOriginal[i].U2 = FirstTestData[i].U2;
                FirstTestDataOriginal[i].U3 = FirstTestData[i].U3;
                FirstTestDataOriginal[i].U4 = FirstTestData[i].U4;
                FirstTestDataOriginal[i].Um = FirstTestData[i].Um;

                FirstTestDataOriginal[i].Rtp = FirstTestData[i].Rtp;
            }
        }

        /// <summary>
        /// восстанавливает собранные данные
        /// </summary>
        public void RestoreFirstTestData()
        {
            // This mirrors SaveOriginalFTD field for field. Restoring before any save gives back
            // the zeros of freshly built rows.
            for (int i = 0; i < 3; i++)
            {
                FirstTestData[i].TemperatureValue = FirstTestDataOriginal[i].TemperatureValue;
                FirstTestData[i].U0 = FirstTestDataOriginal[i].U0;
                FirstTestData[i].U2 = FirstTestDataOriginal[i].U2;
                FirstTestData[i].U3 = FirstTestDataOriginal[i].U3;
                FirstTestData[i].U4 = FirstTestDataOriginal[i].U4;
                FirstTestData[i].Um = FirstTestDataOriginal[i].Um;

                FirstTestData[i].Rtp = FirstTestDataOriginal[i].Rtp;
            }
        }

        /// <summary>
        /// обнуляет собранные данные
        /// </summary>
        public void FirstTestDataZero()
        {
            // FirstTestData has a public setter, so it can be null or shorter than three. A short
            // array makes the loop throw IndexOutOfRangeException.
            if (FirstTestData != null)
            {
                for (int i = 0; i < 3; i++)
                {
                    FirstTestData[i].TemperatureValue = 0.0f;
                    FirstTestData[i].U0 = 0.0f;
                    FirstTestData[i].U2 = 0.0f;
                    FirstTestData[i].U3 = 0.0f;
                    FirstTestData[i].U4 = 0.0f;
                    FirstTestData[i].Um = 0.0f;

                    FirstTestData[i].Rtp = 0.0f;
                }
                // Saving right after zeroing makes the zeros the new backup. RestoreFirstTestData
                // can then no longer bring back the earlier readings.
                SaveOriginalFTD();
            }
            else
                throw new Exception("Нету данных первых испытаний: FirstTestData = null");
        }   

        /// <summary>
        /// производит цифровую корректировку собранных данных
        /// </summary>
        /// <param name="d">D</param>
        /// <param name="zero">ZERO</param>
        public void CorrectDFirsTestData(double[] d, double[] zero)
        {
            // d and zero each need at least three elements, indexed by row. d[i] sets the new span
            // as a multiple of the old one, and zero[i] - 1 shifts U0 by that fraction of the old
            // span.
            if (FirstTestData != null)
            {
                for (int i = 0; i < 3; i++)
                {
                    // ud is read before U0 changes, so both lines use the span as it was on entry.
                    float ud = FirstTestData[i].Ud;
                    FirstTestData[i].U0 = (float)(ud * (zero[i] - 1) + FirstTestData[i].U0);
                    // This uses the already corrected U0. Example: U0 = 1.0, Um = 5.0 gives ud =
                    // 4.0. With zero = 1.01, U0 becomes 4.0 * 0.01 + 1.0 = 1.04. With d = 1.0, Um
                    // becomes 4.0 + 1.04 = 5.04, and the span stays 4.0.
                    FirstTestData[i].Um = (float)(ud * d[i] + FirstTestData[i].U0);
                }
            }
            else
                throw new Exception("Нету данных первых испытаний: FirstTestData = null");
        }   
        
        /// <summary>
        /// вычисляет значение нелинейности
        /// </summary>
        public void CalcNelin()
        {
            // Only row 1, the middle temperature point, is used.
            double[] delta = new double[3];

            // A quarter of the span. The ideal outputs at 25, 50 and 75 percent are U0 + ud, U0 +
            // 2ud and U0 + 3ud.
            double ud = (this.FirstTestData[1].Ud) / 4.0;

            // Each delta is the deviation from the ideal as a percent of span. Example: U0 = 1, Um
            // = 5, U2 = 2.02 gives (2.02 - 2) / 4 * 100 = 0.5. With Ud equal to zero the result is
            // infinite or NaN.
            delta[0] = (FirstTestData[1].U2 - (FirstTestData[1].U0 + ud)) / FirstTestData[1].Ud * 100.0;
            delta[1] = (FirstTestData[1].U3 - (FirstTestData[1].U0 + ud * 2.0)) / FirstTestData[1].Ud * 100.0;
            delta[2] = (FirstTestData[1].U4 - (FirstTestData[1].U0 + ud * 3.0)) / FirstTestData[1].Ud * 100.0;

            // The signed deviations are averaged, so deviations of opposite sign cancel. An
            // infinite or NaN sum makes the decimal cast throw OverflowException.
            memory.Nelin = (decimal)(delta[0] + delta[1] + delta[2]) / 3m;
        }

        /// <summary>
        /// Индекс датчика
        /// </summary>
        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        /// <summary>
        /// Включен ли датчик
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// номер ТП датчика
        /// </summary>
        public uint TpNumber
        {
            get { return memory.TpNumber; }
            set { memory.TpNumber = value; }
        }

        /// <summary>
        /// серийный номер датчика
        /// </summary>
        public uint SerialNumber 
        {
            get { return memory.SerialNumber; }
            set { memory.SerialNumber = value; }
        }

        /// <summary>
        /// записывает все данные в память
        /// </summary>
        public void WriteAll()
        {
           memory.WriteAll();
        }

        /// <summary>
        /// записывает измененные данные в память
        /// </summary>
        public void WriteAllChanges()
        {
            memory.WriteAllChanges();
        }

        /// <summary>
        /// записывает внутренние регистры
        /// </summary>
        /// <param name="n">количество регистров</param>
        public void WriteInternalRegs(int n)
        {
            memory.WriteInternalRegs(n);
        }

        /// <summary>
        /// читает все данные с датчика
        /// </summary>
        public void ReadAll()
        {            
            memory.ReadAll();
            // A null result means the checksum passed. The exception is thrown after ReadAll has
            // returned, so whatever it loaded stays in memory.
            string res = memory.checkControlSum();
            if (res != null)
                throw new ApplicationException(res);
        }
        

        /// <summary>
        /// получает двоичный образ памяти датчика в виде потока
        /// </summary>
        /// <returns>поток двоичного образа памяти датчика</returns>
        public Stream getBinaryData()
        {
            return memory.getBinaryData();
        }

        /// <summary>
        /// минимальное давление
        /// </summary>
        public double Pnommin { get; set; }

        /// <summary>
        /// максимальное давление
        /// </summary>
        public double Pnommax { get; set; }

        /// <summary>
        /// 0% выходного сигнала
        /// </summary>
        public double V0 { get; set; }

        /// <summary>
        /// 4  выходного сигнала
        /// </summary>
        public double Vd4 { get; set; }

        /// <summary>
        /// 100% выходного сигнала
        /// </summary>
        public double Vm { get; set; }

        /// <summary>
        /// код kVZ
        /// </summary>
        public ushort Kkvz 
        {
            get { return memory.Kkvz; }
            set { memory.Kkvz = value; }
        }

        /// <summary>
        /// dKvz
        /// </summary>
        public ushort dKVz { get; set; }

        /// <summary>
        /// оригинальный kVz
        /// </summary>
        public ushort firstkVz
        {
            get { return memory.firstkVz; }
            set { memory.firstkVz = value; }
        }

                
        /// <summary>
        /// грубое смещение
        /// </summary>
        public int CoarseOffset 
        {
            get { return memory.CoarseOffset; }
            set { memory.CoarseOffset = value; }
        }

        /// <summary>
        /// RT
        /// </summary>
        public decimal RT 
        { 
            get
            {
                return memory.RT;
            }
            set
            {
                memory.RT = value;
            }
        }

        /// <summary>
        /// среднее значение нелинейности
        /// </summary>
        public decimal Nelin 
        {
            get
            {
                return memory.Nelin;
            }
            set
            {
                memory.Nelin = value;
            }
        }

        /// <summary>
        /// абсолютный/избыточный датчик
        /// </summary>
        public bool isAbs 
        {
            get { return isabs; }
            set
            {
                // AbsString is only kept in step here. It stays null until isAbs is set, and
                // writing isabs or AbsString directly can leave the two disagreeing.
                isabs = value;
                AbsString = (isabs) ? "абс" : "изб";

            }
        }

        /// <summary>
        /// изб или абс (параметр нужен для вывода)
        /// </summary>
        public string AbsString { get; set; }

        /// <summary>
        /// предварительная калибровка
        /// </summary>
        public bool PredvCalibr 
        {
            get { return memory.PredvCalibr; }
            set { memory.PredvCalibr = value; }
        }

        /// <summary>
        /// точки ТС
        /// </summary>
        public TempPoint[] TempPoints 
        {
            get
            {
                return memory.TempPoints;
            }
            set
            {
                memory.TempPoints = value;
            }
        }

        /// <summary>
        /// дата
        /// </summary>
        public DateTime dt { get; set; }

        /// <summary>
        /// дата в виде длинного целого
        /// </summary>
        public long date 
        {
            get { return memory.date; }
            set { memory.date = value; }
        }

        /// <summary>
        /// тестовые запуски
        /// </summary>
        public ushort zeroCount 
        {
            get { return memory.zeroCount; }
            set { memory.zeroCount = value; }
        }

        /// <summary>
        /// Unlike readZeroDAC and readGainDAC this is not virtual, so a derived class cannot
        /// override it.
        /// </summary>
        public ushort readTindex()
        {
            return memory.readTIndexDAC();
        }


        /// <summary>
        /// возвращает содержимое регистра 0
        /// </summary>
        /// <returns>содержимое регистра 0</returns>
        public virtual ushort readZeroDAC()
        {
            return memory.readZeroDAC();
        }

        /// <summary>
        /// возвращает содержимое регистра 1
        /// </summary>
        /// <returns>содержимое регистра 1</returns>
        public virtual ushort readGainDAC()
        {
            return memory.readGainDAC();
        }

        /// <summary>
        /// возвращает содержимое регистра 4
        /// </summary>
        /// <returns>содержимое регистра 4</returns>
        public int readNumTp()
        {
            return memory.readNumTp();
        }


        /// <summary>
        /// версия конфига датчика
        /// </summary>
        public byte ConfigVersion
        {
            get { return memory.ConfigVersion; }
            set { memory.ConfigVersion = value; }
        }

        /// <summary>
        /// лог
        /// </summary>
        public LogPoint[] Log 
        {
            get { return memory.Log; }
            set { memory.Log = value; }

        }

        /// <summary>
        /// данные 1-х испытаний
        /// </summary>
        public FirstTestDataRow[] FirstTestData
        {
            // The first-test methods index rows 0 to 2 without checks, so any array assigned here
            // needs three non-null rows.
            get;
            set;
        }

        /// <summary>
        /// оригинальные данные 1-х испытаний
        /// </summary>
        private FirstTestDataRow[] FirstTestDataOriginal
        {
            // This is private, so only SaveOriginalFTD and RestoreFirstTestData read or write the
            // backup.
            get;
            set; 
        }

        /// <summary>
        /// записывать ли в протокол
        /// </summary>
        public bool isProtocolSave
        {
            get;
            set;
        }

        /// <summary>
        /// тип отслеживаемого устройства 
        /// </summary>
        public DeviceType DeviceType
        {
            get
            {
                return memory.DeviceType;
            }
            set
            {
                memory.DeviceType = value;
            }
        }

        public override string ToString()
        {
            return memory.ToString();
        }

        public bool isChangedDV
        {
            get; set;
        }
    }

    public class Tmp
    {

        public int xInt { get; set; }
    }

    public class FirstTestDataRow
    {
        /// <summary>
        /// The argument becomes the point number, which cannot change after construction.
        /// </summary>
        public FirstTestDataRow(int temp)
        {
            this.Temperature = temp;
        }

        /// <summary>
        /// номер точки температуры
        /// </summary>
        public int Temperature
        {
            get;
            private set;
        }

        /// <summary>
        /// значение температуры
        /// </summary>
        public float TemperatureValue
        {
            get;
            set;
        }

        /// <summary>
        /// Rt+
        /// </summary>
        public float Rtp
        {
            get;
            set;
        }

        /// <summary>
        /// 4мА
        /// </summary>
        public float Pmin
        {
            get;
            set;
        }

        /// <summary>
        /// 20 мА
        /// </summary>
        public float Pizm { 
            get;
            set;
        }

        /// <summary>
        /// идентификатор точки
        /// </summary>
        public string id_trial_limits
        {
            get;
            set;
        }
        
        /// <summary>
        /// 0%
        /// </summary>
        public float U0 
        {
            get;
            set;
        }

        /// <summary>
        /// 25%
        /// </summary>
        public float U2
        {
            get;
            set;
        }

        /// <summary>
        /// 50%
        /// </summary>
        public float U3
        {
            get;
            set;
        }

        /// <summary>
        /// 75%
        /// </summary>
        public float U4 
        {
            get;
            set;
        }

        /// <summary>
        /// 100%
        /// </summary>
        public float Um
        {
            get;
            set;
        }

        /// <summary>
        /// дельта нелинейности
        /// </summary>
        public float Ud
        {
            // Ud is computed on every read, so it follows edits to U0 and Um. It is negative when
            // Um is below U0.
            get { return (Um - U0); }
        }
    }

    /// <summary>
    /// строка таблицы основных результатов испытаний
    /// </summary>
    public class resDataRow
    {
        public resDataRow(String name)
        {
            this.name = name;
        }

        /// <summary>
        /// имя измеряемого параметра
        /// </summary>
        public String name
        {
            get;
            set;
        }

        /// <summary>
        /// значение измеряемого параметра
        /// </summary>
       public double value
       {
           get;
           set;
       }
    }
}
