using     System.IO;

namespace      BaseSensor_ns
{
	/// <summary>
	/// Summary description for IMemory.
	/// </summary>
	public interface IMemory 
	{
 
        /// <summary>
        /// TP Number
        /// </summary>
        uint TpNumber { get; set; }

		/// <summary>
		/// серийный номер (Х)
		/// </summary>
        uint SerialNumber { get; set; }

        /// <summary>
        /// точки температурной коррекции
        /// </summary>
        TempPoint[] TempPoints { get; set; }

        /// <summary>
        /// тип устройства
        /// </summary>
        DeviceType DeviceType { get; set; }

        /// <summary>
        /// предварительная калибровака
        /// </summary>
        bool PredvCalibr { get; set; }

        /// <summary>
        /// версия конфига
        /// </summary>
        byte ConfigVersion { get; set; }

        decimal RT { get; set; }

        /// <summary>
        /// BaseSensor.CalcNelin writes here the mean nonlinearity of the middle first-test row, in
        /// percent of span.
        /// </summary>
        decimal Nelin { get; set; }

        /// <summary>
        /// BaseSensor exposes this as Kkvz, while its dKVz is kept apart from memory.
        /// </summary>
        ushort Kkvz { get; set; }

        ushort firstkVz { get; set; }

        ushort zeroCount { get; set; }

        int CoarseOffset { get; set; }

        /// <summary>
        /// BaseSensor.dt is a separate property, so setting date does not change it.
        /// </summary>
        long date { get; set; }

        /// <summary>
        /// записывает все данные в память устройства
        /// </summary>
        void WriteAll();

        /// <summary>
        /// читает все данные с устройства
        /// </summary>
        void ReadAll();

        /// <summary>
        /// записывает изменённые данные в память
        /// </summary>
        int WriteAllChanges();

        /// <summary>
        /// записывает регистр температуры
        /// </summary>
        /// <param name="n">количество записанных байт для предыдущих измерений температуры</param>
        void WriteInternalRegs(int n = 7);

        /// <summary>
        /// возвращает содержимое регистра 0
        /// </summary>
        /// <returns>содержимое регистра 0</returns>
        ushort readTIndexDAC();

        /// <summary>
        /// возвращает содержимое регистра 1
        /// </summary>
        /// <returns>содержимое регистра 1</returns>
        ushort readZeroDAC();

        /// <summary>
        /// возвращает содержимое регистра 2
        /// </summary>
        /// <returns>содержимое регистра 2</returns>
        ushort readGainDAC();

        /// <summary>
        /// возвращает содержимое регистра 4
        /// </summary>
        /// <returns>содержимое регистра 4</returns>
        int readNumTp();

        /// <summary>
        /// возвращает содержимое регистра 7 или 5
        /// </summary>
        /// <returns>содержимое регистра 7 или 5</returns>
        ushort readCalibratedkVz();

        /// <summary>
        /// возвращает содержимое маркерного регистра
        /// </summary>
        /// <returns>содержимое маркерного регистра</returns>
        ushort readkVz();
        
        /// <summary>
        /// BaseSensor.getBinaryData returns this stream as it is.
        /// </summary>
        Stream getBinaryData();
        /// <summary>
        /// проверяет контролную сумму
        /// </summary>
        /// <returns>строка с найденой ошибкой</returns>
        string checkControlSum();

        /// <summary>
        /// стирает память
        /// </summary>
        void ClearMemory();

        bool isSupport3D { get; }

        LogPoint[] Log { get; set; }

        Stream dumpMemory();

        /// <summary>
        /// This pairs with RestoreFromString, which takes back a string produced here.
        /// </summary>
        string Serialize();

        void RestoreFromString(string obj);
    }
}
