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
            bytes[20] ^= 1;
            Assert.Equal("Ошибка контрольной суммы 2", EepromData.Parse(new MemoryStream(bytes)).checkControlSum());
        }
    }
}
