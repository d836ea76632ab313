/*
 * Checks the EEPROM image of EepromData: a built image parses back with the same fields and
 * passing checksums, CheckValid and Restore judge a damaged image by which byte was changed, and
 * the image prints as hex and loads into a database record. Building and parsing go through
 * BaseMemory, so the first test installs a PgaReader made without a port name before it starts.
 */
using System.IO;
using BaseSensor_ns;
using Oblador.PGASensor;
using Xunit;

namespace CorrectZeroPGAI.Tests
{
    public class EepromDataTests
    {
        [Fact]
        public void ImageParsesBackWithItsFieldsAndChecksTheTemperatureTable()
        {
            BaseMemory.setReader(new PgaReader());
            var data = new EepromData { TpNumber = 70196, SerialNumber = 42, DeviceType = DeviceType.OBLADOR15, Kkvz = 1000, firstkVz = 30000, zeroCount = 3 };
            data.TempPoints[0].ZeroAdjustmentDAC = 30000;
            data.Log[1].ZeroAdjustmentDAC = 31000;
            var image = (MemoryStream)data.getBinaryData();

            var parsed = EepromData.Parse(new MemoryStream(image.ToArray()));

            Assert.Null(parsed.checkControlSum());
            Assert.Equal(70196u, parsed.TpNumber);
            Assert.Equal(42u, parsed.SerialNumber);
            Assert.Equal(DeviceType.OBLADOR15, parsed.DeviceType);
            Assert.Equal(1000, parsed.Kkvz);
            Assert.Equal(30000, parsed.TempPoints[0].ZeroAdjustmentDAC);
            Assert.Equal(31000, parsed.Log[1].ZeroAdjustmentDAC);
            Assert.Equal(3, parsed.zeroCount);

            var bytes = image.ToArray();
            // Byte 20 lies in the group CheckValid reports as ChecksumType 1, and the message
            // counts groups from one, so it ends in 2.
            bytes[20] ^= 1;
            Assert.Equal("Ошибка контрольной суммы 2", EepromData.Parse(new MemoryStream(bytes)).checkControlSum());

            // EepromData(true) has at least nine temperature points, and its image is read back
            // with ParseThis on a second instance of the same kind.
            var data3D = new EepromData(true);
            data3D.TempPoints[8].ZeroAdjustmentDAC = 30000;
            var parsed3D = new EepromData(true);
            parsed3D.ParseThis(data3D.getBinaryData());
            Assert.Null(parsed3D.checkControlSum());
            Assert.Equal(30000, parsed3D.TempPoints[8].ZeroAdjustmentDAC);
        }

        [Fact]
        public void CheckValidNamesTheFirstRegisterAndEachFailedGroupAndRestoreKeepsOnlyValidImages()
        {
            var sample = Pga309.Sample();
            // The unchanged sample passes; CheckValid throws on a bad image rather than returning
            // a result.
            EepromData.CheckValid(new MemoryStream(sample));

            var image = (byte[])sample.Clone();
            // A wrong byte 2 is reported as register 1 with its value, and Restore still returns
            // an image, while a checksum failure below makes Restore return null.
            image[2] = 7;
            var first = Assert.Throws<PgaEepromFirstRegException>(() => EepromData.CheckValid(new MemoryStream(image)));
            Assert.Equal("Неверное значение первого регистра № 1 (7)", first.Message);
            Assert.NotNull(EepromData.Restore(new MemoryStream(image)));

            // One byte inside each checksum group, in ChecksumType order: a flipped bit at offset
            // 6, 20, 128 or 216 is reported as type 0, 1, 2 or 3.
            var groups = new[] { 6, 20, 128, 216 };
            for (int i = 0; i < groups.Length; i++)
            {
                image = (byte[])sample.Clone();
                image[groups[i]] ^= 1;
                var e = Assert.Throws<PgaEepromChecksumException>(() => EepromData.CheckValid(new MemoryStream(image)));
                Assert.Equal((ChecksumType)i, e.Type);
                Assert.Null(EepromData.Restore(new MemoryStream(image)));
            }
        }

        [Fact]
        public void HexStringAndDatabaseRecordOfAnImage()
        {
            var sample = Pga309.Sample();
            var hex = new HexString(new MemoryStream(sample)).ToString();
            // Each line starts with the word index in hex, 0000 then 0008, followed by eight words
            // printed as values; word 9, bytes 18 and 19, holds the zero code 30000 and prints as
            // 7530.
            Assert.StartsWith("0000: 5449 0000 0000 0480 1100 0000 0000 9636 " + System.Environment.NewLine + "0008: 0000 7530 8000 03E8 ", hex);
            // One colon per line, so the sample prints on fifteen lines.
            Assert.Equal(15, hex.Split(new[] { ':' }).Length - 1);

            // The record takes its serial from the image's TP number, 12345, and gives back
            // exactly the bytes it was built from.
            var record = new PGA309SensorRecord(new MemoryStream(sample));
            Assert.Equal(12345, record.Serial);
            Assert.Equal(sample, ((MemoryStream)record.GetEepromStream()).ToArray());
        }
    }
}
