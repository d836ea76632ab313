using System.IO;


namespace BaseSensor_ns
{
	/// <summary>
	/// Summary description for IReader.
	/// </summary>
	public interface IReader
	{
		/// <summary>
		/// Write memory to sensor
		/// </summary>
		/// <param name="stream">buffer</param>
		/// <param name="offset">offset</param>
		/// <param name="count">count</param>
		void WriteMemory(Stream stream, ushort offset, ushort count);

        /// <summary>
        /// Unlike WriteMemory, this takes no offset or count.
        /// </summary>
        void WriteAllMemory(Stream stream);

        /// <summary>
        /// кэширует изменённые области
        /// </summary>
        int WriteMemoryChanges(Stream newStream, Stream originalStream, ushort offset, ushort count);

		/// <summary>
		/// set current port
		/// </summary>
		/// <param name="portName">full name COMx</param>
        void setPort(string portName);

		/// <summary>
		/// Open current port
		/// </summary>
		void Open();


        /// <summary>
        /// BaseMemory forwards its read methods to these calls through the static reader.
        /// </summary>
        ushort readTIndexDAC();

        ushort readZeroDAC();

        ushort readGainDAC();

        /// <summary>
        /// It returns int, while the other register reads return ushort.
        /// </summary>
        int readNumTp();
        ushort readCalibratedkVz();

        ushort readkVz();


        /// <summary>
        /// читает EEPROM
        /// </summary>
        Stream ReadAllEeprom(ushort length);
        
    }
}
