using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using Oblador.PGASensor.Registers;

namespace Oblador.PGASensor
{
    /// <summary>
    /// Исключения в разборе регистров PGA
    /// </summary>
    public class PGAException : Exception
    {
        public PGAException(string message)
            : base("PGA: " + message)
        {
        }
    }

    /// <summary>
    /// Класс для работы с чипом PGA309 (Чтение/запись EEPROM) 
    /// </summary>
    public class PgaReader : BaseSensor_ns.BaseReader, BaseSensor_ns.IReader, IPgaReader, IDisposable
    {
        /// <summary>
        /// Pause in milliseconds after each EEPROM word write. It is taken only once the echo check
        /// has passed.
        /// </summary>
        private const int AfterWriteToEepromSleepTime = 6;

        /// <summary>
        /// Chains to the parameterless constructor first, so the settings there are in place before
        /// the port is chosen.
        /// </summary>
        public PgaReader(string portName)
            : this()
        {
            setPort(portName);
        }

        /// <summary>
        /// These settings apply to every instance, including one built from a port name.
        /// </summary>
        public PgaReader()
        {
            sp.RtsEnable = true;
            sp.ReadTimeout = 400;
            sp.StopBits = StopBits.Two;
        }

        #region Operations

        #region External operations

        /// <summary>
        /// Читает из PGA регистр TEMP INDEX DAC
        /// </summary>
        public ushort readTIndexDAC()
        {
            // Register 0. Like every register read here, the result is the mean of two reads that
            // may differ by at most 10.
            return ReadFromPGARegister(0);
        }

        /// <summary>
        /// Читает из PGA регистр ZERO DAC
        /// </summary>
        public ushort readZeroDAC()
        {
            return ReadFromPGARegister(1);
        }

        public ushort readGainDAC()
        {
            return ReadFromPGARegister(2);
        }

        /// <summary>
        /// Writes one internal register and reads it back. Only address 6 can raise an error on
        /// mismatch, and there bit 12 (Register6.ADCS, cleared by mask 0xEFFF) is left out of the
        /// comparison. For any other address a differing read-back is accepted.
        /// </summary>
        public void WriteToPGARegister(ushort register, byte address)
        {
            SetPGARegisterAddress(address);
            WriteToPGARegister(register);
            ushort readValue = ReadFromPGARegister();
            if (readValue != register)
                if (address == 6 &&
                    (register & 0xEFFF) != (readValue & 0xEFFF))
                    throw new ApplicationException("Ошибка записи в регистр: " + address);
        }

        /// <summary>
        /// Both reads are promoted to int, so the difference cannot wrap and the sum cannot
        /// overflow. The mean is truncated: 1000 and 1005 give 1002. Reads 1000 and 1011 throw.
        /// </summary>
        private ushort ReadFromPGARegister(byte address)
        {
            SetPGARegisterAddress(address);
            ushort readValue1 = ReadFromPGARegister();
            ushort readValue2 = ReadFromPGARegister();
            if (Math.Abs(readValue1 - readValue2) > 10)
                throw new ApplicationException("Ошибка чтения из регистра: " + address);
            return Convert.ToUInt16((readValue1 + readValue2) / 2);
        }

        /// <summary>
        /// Читает из EEPROM номер датчика
        /// </summary>
        public int readNumTp()
        {
            // Builds a 32-bit number from two words: low word at 128, high word at 130. lo 0x1234
            // and hi 0x0001 give 0x00011234 = 70196. A high word of 0x8000 or above gives a
            // negative int.
            SetEEPROMAddress(128);
            ushort lo = ReadFromEEPROM();
            SetEEPROMAddress(130);
            ushort hi = ReadFromEEPROM();
            return lo + (hi << 16);
        }

        /// <summary>
        /// Читает коэффициент пересчета кода в вольты
        /// </summary>
        public ushort readkVz()
        {
            SetEEPROMAddress(18);
            return ReadFromEEPROM();
        }


        /// <summary>
        /// Читает откалиброванный коэффициент пересчета кода в вольты
        /// </summary>
        public ushort readCalibratedkVz()
        {
            SetEEPROMAddress(218);
            return ReadFromEEPROM();
        }

        /// <summary>
        /// Чтение всей EEPROM
        /// </summary>
        public Stream ReadAllEeprom(ushort length)
        {
            // Only the listed word addresses are read from the device. Every other word is filled
            // with defaultValue.
            var addrs = new[]
                            {
                                0x0000, 0x0002, 0x0004, 0x0006, 0x0008, 0x000a, 0x000c, 0x000e, 
                                0x0010, 0x0012, 0x0014, 0x0016, 0x0018, 0x001a, 0x001c, 0x001e,
                                0x0020, 0x0022, 0x0024, 0x0026, 0x0028, 0x002a, 0x002c, 0x002e,
                                0x0030, 0x0032, 0x0034, 0x0036, 0x0038, 0x003a, 0x003c, 0x003e,
                                0x0040, 0x0042, 0x0044, 0x0046, 0x0048, 0x004a, 0x004c, 0x004e,
                                0x0050, 0x0052, 0x0054, 0x0056, 0x0058, 0x005a, 0x005c, 0x005e,
                                0x0060, 0x0062, 0x0064, 0x0066, 0x0068, 0x006a, 0x006c, 0x006e,
                                0x0070, 0x0072, 0x0074, 0x0076, 0x0078, 0x007a, 0x0080, 0x0082,
                                0x0084, 0x0086, 0x0088, 0x008a, 0x008c, 0x008e, 0x0090, 0x0092,
                                0x0094, 0x0096, 0x0098, 0x009a, 0x009c, 0x009e, 0x00a0, 0x00a2,
                                0x00a4, 0x00a6, 0x00a8, 0x00aa, 0x00ac, 0x00bc, 0x00be, 0x00c0,
                                0x00c2, 0x00c4, 0x00c6, 0x00c8, 0x00ca, 
                                0x00d8, 0x00da, 0x00dc, 0x00de, 0x00e0, 0x00e2, 0x00e4, 0x00e6
                            };
            // Capacity equals length here, and it drives the loop. A length of 0 gives an empty
            // stream. An odd length still writes a whole last word: length 5 gives 6 bytes.
            var stream = new MemoryStream(length);
            var writer = new BinaryWriter(stream);

            stream.Position = 0;
            // Written as a ushort, so each gap word becomes the bytes FF 00, not FF FF.
            const ushort defaultValue = 0xFF;
            for (ushort i = 0; i < stream.Capacity; i += 2)
                if (addrs.Contains(i))
                    writer.Write(ReadFromEEPROM(i));
                else
                    writer.Write(defaultValue);
            // Position is left at the end of the data, so the caller must rewind before reading.
            return stream;
        }

        /// <summary>
        /// Запись из потока stream с адреса offset, count байт
        /// </summary>
        /// <param name="stream">Поток, который надо записать в EEPROM</param>
        /// <param name="offset">Начальный адрес в EEPROM</param>
        /// <param name="count">Количество записываемых байт</param>
        private void WriteEeprom(Stream stream, ushort offset, ushort count)
        {
            // Stream positions are taken as EEPROM byte addresses, so the stream must hold a full
            // image starting at 0. Each word goes to the address it was read from.
            stream.Position = offset;
            var reader = new BinaryReader(stream);
            // Works in whole words: count 3 from offset 0 writes addresses 0 and 2. The stream
            // must hold the last word, or the read fails.
            while (stream.Position < offset + count)
            {
                var address = (ushort)stream.Position;
                WriteToEEPROM(reader.ReadUInt16(), address);
            }
        }

        /// <summary>
        /// Очистка eeprom до адреса 0x00F0
        /// </summary>
        public void WriteEepromZero()
        {
            // 240 bytes are 120 words, at addresses 0 to 238, each set to 0xFFFF.
            const int length = 240;
            for (ushort i = 0; i < length; i += 2)
                WriteToEEPROM(0xffff, i);
        }

        /// <summary>
        /// Очистка EEPROM до адреса length
        /// </summary>
        public void EraseEeprom(ushort length)
        {
            // Length 0 writes nothing. An odd length rounds up to whole words: 5 clears addresses
            // 0, 2 and 4.
            for (ushort i = 0; i < length; i += 2)
                WriteToEEPROM(0xffff, i);
        }

        /// <summary>
        /// Запись регистров в PGA309 без записи в EEPROM
        /// </summary>
        /// <param name="data">Регистры из EEPROM</param>
        public void WriteInternalRegs(EepromData data)
        {
            // Registers are written in the order 3, 4, 5, 6, each with a read-back. A failure on 6
            // leaves 3 to 5 already written.
            WriteToPGARegister(data.Reg3.GetRegister(), 3);
            WriteToPGARegister(data.Reg4.GetRegister(), 4);
            WriteToPGARegister(data.Reg5.GetRegister(), 5);
            WriteToPGARegister(data.Reg6.GetRegister(), 6);
        }
        #endregion

        #region Private operations

        /// <summary>
        /// Указывает PGA адрес внутреннего регистра (operational register), с которым будет выполняттся операции read/write
        /// </summary>
        /// <param name="address">Адрес (No.) внутреннего регистра</param>
        private void SetPGARegisterAddress(byte address)
        {
            // Addresses 0 to 8 are accepted. Anything larger throws before a byte is sent.
            if (address > 8)
                throw new PGAException("Внутреннего регистра " + address + " не существует");

            // The reply is as long as the command. It is read and dropped so it is not taken as
            // the reply to the next command.
            var buf = new byte[] { 0x55, 0x01, address };
            sp.Write(buf, 0, buf.Length);
            Thread.Sleep(10);
            read(buf.Length);
            Thread.Sleep(10);
        }

        /// <summary>
        /// Записывает в PGA регистр, предварительно указав нужный регистр c помощью SetPGARegisterAddress.
        /// </summary>
        /// <param name="register">Слово данных для записи в PGA</param>
        private void WriteToPGARegister(ushort register)
        {
            var buf = new byte[] { 0x55, 0x04, 0x00, 0x00 };
            // The data word fills bytes 2 and 3, low byte first: 0x1234 is sent as 55 04 34 12.
            BitConverter.GetBytes(register).CopyTo(buf, 2);
            sp.Write(buf, 0, buf.Length);
            read(buf.Length);
        }

        /// <summary>
        /// Читает регистр PGA, предварительно указав номер регистра с помощью SetPGARegisterAddress.
        /// </summary>
        /// <returns>Прочитанное слово данных</returns>
        private ushort ReadFromPGARegister()
        {
            // The reply is 4 bytes with the value in bytes 2 and 3, low byte first. Unlike the
            // EEPROM write, nothing here checks the first two bytes.
            sp.Write(new byte[] { 0x55, 0x10 }, 0, 2);
            Thread.Sleep(10);
            return BitConverter.ToUInt16(read(4), 2);
        }

        /// <summary>
        /// Указывает PGA адрес EEPROM, с котрым будет выполняттся операции read/write
        /// </summary>
        /// <param name="address">Адрес EEPROM</param>
        private void SetEEPROMAddress(ushort address)
        {
            var buf = new byte[] { 0x55, 0x02, 0x00, 0x00 };
            // Same layout as the register write: address low byte in byte 2, high byte in byte 3.
            BitConverter.GetBytes(address).CopyTo(buf, 2);
            sp.Write(buf, 0, buf.Length);
            read(buf.Length);
        }

        /// <summary>
        /// Записывает в PGA регистр, предварительно указав адрес EEPROM, с котрым будет выполняттся операции write
        /// </summary>
        /// <param name="register">Слово данных для записи в PGA</param>
        /// <param name="address">Адрес EEPROM</param>
        public void WriteToEEPROM(ushort register, ushort address)
        {
            SetEEPROMAddress(address);
            WriteToEEPROM(register);
        }

        /// <summary>
        /// Записывает в PGA регистр, адрес которого указывается SetEEPROMAddress()
        /// </summary>
        /// <param name="register">Слово данных для записи в PGA</param>
        private void WriteToEEPROM(ushort register)
        {
            var buf = new byte[] { 0x55, 0x08, 0x00, 0x00 };
            BitConverter.GetBytes(register).CopyTo(buf, 2);
            sp.Write(buf, 0, buf.Length);

            // The reply must repeat all four sent bytes. Any difference or a short reply throws,
            // and the pause is then skipped.
            byte[] rebuf = read(buf.Length);

            if (buf.Length == rebuf.Length)
            {
                for (int i = 0; i < buf.Length; i++)
                {
                    if (buf[i] != rebuf[i])
                        throw new Exception("Ошибка WriteToEEPROM");
                }
            }
            else
                throw new Exception("Ошибка WriteToEEPROM");

            Thread.Sleep(AfterWriteToEepromSleepTime);
        }

        /// <summary>
        /// Читает EEPROM, адрес которого указывается SetEEPROMAddress()
        /// </summary>
        /// <returns>Слово из PGA</returns>
        private ushort ReadFromEEPROM()
        {
            // Leftover bytes are discarded first so the four reply bytes line up with this
            // request.
            sp.DiscardInBuffer();
            sp.DiscardOutBuffer();
            sp.Write(new byte[] { 0x55, 0x20 }, 0, 2);
            return BitConverter.ToUInt16(read(4), 2);
        }

        /// <summary>
        /// Читает EEPROM с указанного адреса
        /// </summary>
        /// <param name="address">Адрес EEPROM</param>
        /// <returns>Слово из PGA</returns>
        public ushort ReadFromEEPROM(ushort address)
        {
            SetEEPROMAddress(address);
            return ReadFromEEPROM();
        }

        /// <summary>
        /// Вычитывает байты из какого-либо регистра устройства
        /// </summary>
        /// <param name="count">Количество байт</param>
        /// <returns>Вычитанные байты</returns>
        private byte[] read(int count)
        {
            // Exactly count bytes are taken. Anything arriving after them is discarded along with
            // the output buffer.
            var buffer = new byte[count];
            for (int i = 0; i < count; i++)
            {
                buffer[i] = (byte)sp.ReadByte();
            }
            sp.DiscardInBuffer();
            sp.DiscardOutBuffer();

            return buffer;
        }
        #endregion

        public void WriteMemory(Stream stream, ushort offset, ushort count)
        {
            WriteEeprom(stream, offset, count);
        }

        public void WriteAllMemory(Stream stream)
        {
            // Writes from address 0 to the stream length; the length is cast to ushort.
            WriteEeprom(stream, 0, (ushort)stream.Length);
        }

        /// <summary>
        /// Compares the two images word by word over the range and writes only words that differ.
        /// It returns how many were written. If only bytes 4 and 5 differ within 0..7, one write
        /// goes to address 4 and it returns 1. Both streams must cover the whole range.
        /// </summary>
        public int WriteMemoryChanges(Stream newStream, Stream originalStream, ushort offset, ushort count)
        {
            newStream.Position = offset;
            originalStream.Position = offset;

            var newReader = new BinaryReader(newStream);
            var originalReader = new BinaryReader(originalStream);
            
            var changesCount = 0;
            while (newStream.Position < offset + count)
            {
                var eepromOffset = (ushort)newStream.Position;
                ushort newValue = newReader.ReadUInt16();
                ushort origValue = originalReader.ReadUInt16();
                if (newValue != origValue)
                {
                    WriteToEEPROM(newValue, eepromOffset);
                    changesCount++;
                }
            }
            return changesCount;
        }

        #endregion


        #region IReader Members

        /// <summary>
        /// Explicit interface members forward to the base class members of the same name.
        /// </summary>
        void BaseSensor_ns.IReader.setPort(string portName)
        {
            setPort(portName);
        }

        void BaseSensor_ns.IReader.Open()
        {
            Open();
        }

        void IDisposable.Dispose()
        {
            Dispose();
        }

        #endregion

        #region IPgaReader Members

        /// <summary>
        /// Explicit interface members forward to what this class already has.
        /// </summary>
        void IPgaReader.Open()
        {
            Open();
        }

        void IPgaReader.Close()
        {
            Close();
        }

        string IPgaReader.PortName
        {
            get { return PortName; }
            set { setPort(value); }
        }

        void IPgaReader.WriteToPGARegister(ushort register, byte address)
        {
            WriteToPGARegister(register, address);
        }

        ushort IPgaReader.ReadFromPGARegister(byte address)
        {
            return ReadFromPGARegister(address);
        }

        int IPgaReader.ReadNumTp()
        {
            return readNumTp();
        }

        ushort IPgaReader.ReadkVz()
        {
            return readkVz();
        }

        ushort IPgaReader.ReadCalibratedkVz()
        {
            return readCalibratedkVz();
        }

        Stream IPgaReader.ReadAllEeprom(ushort length)
        {
            return ReadAllEeprom(length);
        }

        Stream IPgaReader.FastReadEepromMin(ushort length)
        {
            return ReadAllEeprom(length);
        }

        void IPgaReader.WriteEepromZero()
        {
            WriteEepromZero();
        }

        int IPgaReader.WriteEepromChanges(Stream newStream, Stream originalStream, ushort offset, ushort count)
        {
            return WriteMemoryChanges(newStream, originalStream, offset, count);
        }

        void IPgaReader.EraseEeprom(ushort length)
        {
            EraseEeprom(length);
        }

        void IPgaReader.WriteAllEeprom(Stream stream)
        {
            WriteAllMemory(stream);
        }

        #endregion
    }
}
