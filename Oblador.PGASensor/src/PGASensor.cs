/*
 * Emulates a PGA reader so the sensor code can run without hardware: register and coefficient
 * reads return zero, writes and port calls do nothing, and EEPROM reads give zero-filled memory
 * streams. The one computed method compares two EEPROM images word by word and counts the
 * differences. Two exception types report EEPROM faults, a bad first-register value and a failed
 * checksum, and share a common base.
 */
namespace Oblador.PGASensor
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Timers;

    using global::BaseSensor_ns;

    public class PgaReaderEmulator : BaseReader, IReader
    {
        public string PortName { get; set; }

        /// <summary>
        /// общее температуроное смещения первого канала PGA
        /// </summary>
        public ushort readTIndexDAC() { return 0; }
        /// <summary>
        /// начальное смещение первого канала PGA без учета температуры
        /// </summary>
        public ushort readZeroDAC() { return 0; }
        /// <summary>
        /// Коэффициент усиления первого канала
        /// </summary>
        public ushort readGainDAC() { return 0; }
        /// <summary>
        /// количество температурных точек
        /// </summary>
        public int readNumTp() { return 0; }

        public void WriteMemory(Stream stream, ushort offset, ushort count) { }

        public void WriteAllMemory(Stream stream) { }

        public int WriteMemoryChanges(Stream newStream, Stream originalStream, ushort offset, ushort count) { return 0; }

        public void Open() { }

        public void Close() { }

        public ushort readkVz() { return 0; }

        public ushort readCalibratedkVz() { return 0; }

        public void WritekVz(ushort x) { }

        public virtual Stream ReadAllEeprom(ushort length)
        {
            // The constructor argument is only the initial capacity, and the stream still grows if
            // more bytes are written.
            var stream = new MemoryStream(length) { Position = 0 };
            BinaryWriter bw = new BinaryWriter(stream);
            // A length of 5 writes three words, so the stream is 6 bytes; Position is left at the
            // end, so callers must rewind before reading.
            for (int i = 0; i < length; i += 2)
            {
                bw.Write((ushort)0);
            }
            return stream;
        }

        /// <summary>
        /// Builds the same zero-filled stream as ReadAllEeprom, rounding an odd length up in the
        /// same way and leaving Position at the end.
        /// </summary>
        public virtual Stream FastReadEepromMin(ushort length)
        {
            var stream = new MemoryStream(length) { Position = 0 };
            BinaryWriter bw = new BinaryWriter(stream);
            for (int i = 0; i < length; i += 2)
            {
                bw.Write((ushort)0);
            }
            return stream;
        }

        public void WriteEepromZero() { }

        public void WriteAllEeprom(Stream stream) { }

        public void WriteToPGARegister(ushort register, byte address) { }

        public ushort ReadFromPGARegister(byte address) { return 0; }

        public void WriteEeprom(Stream stream, ushort offset, ushort count) { }

        public void WriteEepromCache(Stream stream, ushort offset, ushort count) { }

        public void EraseEeprom(ushort length) { }

        /// <summary>
        /// Only counts the 16-bit words that differ in the range and writes nothing. With offset 0
        /// and count 3 it compares the words at bytes 0 and 2, because the position is checked only
        /// before each read, and it leaves both streams at byte 4.
        /// </summary>
        public int WriteEepromChanges(Stream newStream, Stream originalStream, ushort offset, ushort count)
        {
            // Both streams start at the same offset so each pair of reads compares words at the
            // same address. A stream shorter than the range makes ReadUInt16 throw
            // EndOfStreamException.
            newStream.Position = offset;
            originalStream.Position = offset;
            var brNew = new BinaryReader(newStream);
            var brOld = new BinaryReader(originalStream);
            int changes = 0;
            while (newStream.Position < offset + count)
            {
                if (brNew.ReadUInt16() != brOld.ReadUInt16())
                {
                    changes++;
                }
            }
            return changes;
        }

        /// <summary>
        /// As an explicit interface implementation, this reaches BaseReader.setPort only through an
        /// IReader reference.
        /// </summary>
        void IReader.setPort(string portName)
        {
            base.setPort(portName);
        }
    }

    /// <summary>
    /// Common base, so callers can catch either EEPROM error with one handler.
    /// </summary>
    public class PgaEepromException : Exception
    {
        public PgaEepromException() { }
    }

    public class PgaEepromFirstRegException : PgaEepromException
    {
        public PgaEepromFirstRegException(ushort reg, byte count)
        {
            this.Reg = reg;
            this.Count = count;
        }

        public ushort Reg { get; }
        public byte Count { get; }

        public override string Message
        {
            get
            {
                // Count fills the first placeholder and the register value Reg goes in the
                // parentheses.
                return string.Format("Неверное значение первого регистра № {0} ({1})", this.Count, this.Reg);
            }
        }
    }

    public class PgaEepromChecksumException : PgaEepromException
    {
        public PgaEepromChecksumException(ChecksumType type)
        {
            this.Type = type;
        }

        public ChecksumType Type { get; set; }

        public override string Message
        {
            get
            {
                // Any type other than Registers gets the temperature-point message.
                return this.Type == ChecksumType.Registers
                    ? "Ошибка контрольной суммы внутренних регистров"
                    : "Ошибка контрольной суммы температурных точек";
            }
        }
    }
}
