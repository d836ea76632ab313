/*
 * Maps one stored EEPROM image to the PgaEepromData table through LINQ to SQL attributes, and the
 * database generates the Id and timestamp columns. The stream constructor copies the whole stream
 * into Eeprom and takes Serial from the parsed TpNumber. GetEepromStream hands the bytes back
 * wrapped in a fresh MemoryStream.
 */
using System;
using System.Data.Linq.Mapping;
using System.IO;

namespace Oblador.PGASensor
{
    [Table(Name = "PgaEepromData")]
    public class PGA309SensorRecord
    {
        public PGA309SensorRecord(Stream data) : this()
        {
            // The buffer is sized to the whole stream, and the position is reset so the copy
            // starts at the first byte.
            Eeprom = new byte[data.Length];
            data.Position = 0;
            data.Read(Eeprom, 0, Eeprom.Length);

            var eepromData = EepromData.Parse(data);
            Serial = (int) eepromData.TpNumber;
        }

        public PGA309SensorRecord()
        {
            Version = 0;
        }

        public Stream GetEepromStream()
        {
            return new MemoryStream(Eeprom);
        }

        #region Column properties

        [Column(IsPrimaryKey = true, IsDbGenerated = true, Name = "Id")]
        public Int32 ID { get; set; } 

        [Column(Name = "DateTime", CanBeNull = false, IsDbGenerated = true)]
        public DateTime DateTime { get; set; }

        [Column(Name = "Serial", CanBeNull = false)]
        public int Serial { get; set;}

        [Column(Name = "Data", CanBeNull = false)]
        public byte[] Eeprom { get; set; }

        [Column(Name = "Version", CanBeNull = false)]
        public byte Version { get; set; }
        #endregion
    }
}
