using System;
using System.IO;

namespace BaseSensor_ns
{
    /// <summary>
    /// интерфейс для работы с датчиком
    /// </summary>
    public interface ISensor
    {
        /// <summary>
        /// создаёт обьект датчика с заданным серийным номером и калибровочными данными
        /// </summary>
        /// <param name="serialNumber">серийный номер 32 бита</param>
        /// <param name="strA">коэффициенты A</param>
        /// <param name="strB">коэффициенты B</param>
        /// <returns>обьект - датчик</returns>
        ISensor createSensorWith(int index, UInt32 serialNumber, string[] strA, string[] strB);

        /// <summary>
        /// получет параметры датчика в виде строки
        /// </summary>
        /// <returns>параметры датчика</returns>
        string getStrData();

        /// <summary>
        /// параметр входящий для фильтрации устройств
        /// </summary>
        string startWith { get; }

        /// <summary>
        /// индекс датчика
        /// </summary>
        int Index { get; }

        /// <summary>
        /// TP number
        /// </summary>
        UInt32 TpNumber { get; set; }

        /// <summary>
        /// серийный номер
        /// </summary>
        UInt32 SerialNumber { get; set; }

        /// <summary>
        /// включен ли датчик
        /// </summary>
        bool Enabled { get; set; }

        bool useNelin { get; set; }

        /// <summary>
        /// данные первых испытаний
        /// </summary>
        FirstTestDataRow[] FirstTestData { get; set; }

        void ClearMemory();

        bool isProtocolSave { get; set; }

        /// <summary>
        /// BaseSensor has no DV member, only isChangedDV, which is a plain flag it never reads.
        /// </summary>
        bool DV { get; set; }

        /// <summary>
        /// нелинейность
        /// </summary>
        decimal Nelin { get; set; }

        /// <summary>
        /// In BaseSensor, RT and Nelin are stored in memory, so they travel with Serialize and
        /// WriteAll.
        /// </summary>
        decimal RT { get; set; }

        /// <summary>
        /// диапазон 4мА
        /// </summary>
        double Pnommin { get; set; }

        /// <summary>
        /// диапазон 20мА
        /// </summary>
        double Pnommax { get; set; }
  
        /// <summary>
        /// 0%
        /// </summary>
        double V0 { get; set; }

        /// <summary>
        /// 100%
        /// </summary>
        double Vm { get; set; }

        /// <summary>
        /// 4мА
        /// </summary>
        double Vd4 { get; set; }

        /// <summary>
        /// измеренное первоначальное kvz
        /// </summary>
        UInt16 Kkvz { get; set; }

        /// <summary>
        /// In BaseSensor, dKVz is a plain property kept outside memory, unlike Kkvz and firstkVz.
        /// </summary>
        UInt16 dKVz { get; set; }

        UInt16 firstkVz { get; set; }

        UInt16 zeroCount { get; set; }

        byte ConfigVersion { get; set; }

        int CoarseOffset { get; set; }

        /// <summary>
        /// In BaseSensor, dt and date are independent, and setting one does not update the other.
        /// </summary>
        DateTime dt { get; set; }

        long date { get; set; }

        bool isChangedDV { get; set; }

        /// <summary>
        /// имеет ли датчик грубое смещение
        /// </summary>
        bool isCoarseOffset { get; }

        /// <summary>
        /// This is read-only here. BaseSensor also has a setter that refreshes AbsString.
        /// </summary>
        bool isAbs { get; }

        LogPoint[] Log { get; set; }

        /// <summary>
        /// This is read-only here, though BaseSensor can also replace the array in memory.
        /// </summary>
        TempPoint[] TempPoints { get; }

        bool PredvCalibr { get; set; }

        #region IProto BaseSensor Members

        /// <summary>
        /// сбрасывает данные 1ых испытаний
        /// </summary>
        void resetData();

        /// <summary>
        /// сохраняет текущие данные 1ых испытаний
        /// </summary>
        void SaveOriginalFTD();

        /// <summary>
        /// восстанавливает данные 1ых испытаний
        /// </summary>
        void RestoreFirstTestData();

        /// <summary>
        /// обнуляет данные 1ых испытаний
        /// </summary>
        void FirstTestDataZero();

        /// <summary>
        /// вычисляет нелинейность
        /// </summary>
        void CalcNelin();

        void WriteInternalRegs(int n = 7);

        void WriteAll();

        void WriteAllChanges();

        /// <summary>
        /// корректриует данные 1ых испытаний
        /// </summary>
        /// <param name="d">d-корректировочный коэффициент</param>
        /// <param name="zero">z-корректиривочный коэффициент</param>
        void CorrectDFirsTestData(double[] d, double[] zero);

        /// <summary>
        /// функция восстановления нуля сжатием прошитых значений  в диапазоне 20-30%
        /// </summary>
        bool recoveryZero();

        /// <summary>
        /// In BaseSensor, a failed checksum after reading throws ApplicationException carrying the
        /// checksum message.
        /// </summary>
        void ReadAll();

        /// <summary>
        /// This is spelled readTindex here and readTIndexDAC in IMemory and IReader.
        /// </summary>
        ushort readTindex();

        ushort readZeroDAC();

        ushort readGainDAC();

        int readNumTp();

        double[][] calcCoefs();

        /// <summary>
        /// копирует текущие данные в s
        /// </summary>
        /// <param name="s"></param>
        void FillCurrentSens(ISensor s);

        Stream getBinaryData();

        void correct0();

        void correctD();

        /// <summary>
        /// возвращает область памяти датчика
        /// </summary>
        /// <returns></returns>
        Stream dumpMemory();

        #endregion

        /// <summary>
        /// тип датчика
        /// </summary>
        DeviceType deviceType { get; }

        /// <summary>
        /// проверяет контрольную сумму
        /// </summary>
        /// <returns>null если всё нормально, строка с ошибкой в противном случае</returns>
        string checkControlSum();

        /// <summary>
        /// In BaseSensor, both Serialize and RestoreFromString go straight to memory, so only what
        /// memory stores survives the round trip.
        /// </summary>
        string Serialize();

        void RestoreFromString(string obj);
    }
}
