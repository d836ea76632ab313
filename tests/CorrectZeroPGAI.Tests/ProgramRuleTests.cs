/*
 * Checks rules the program depends on: getZeros derives the allowed zero range from Log[0..2], the
 * current zero and Kkvz for each device type, ReadAll loads the image before it reports a checksum
 * failure, and Factory.GetReader throws when the configured port cannot be opened.
 */
using System;
using BaseSensor_ns;
using Oblador.AnalogCalibrator;
using Oblador.PGASensor;
using Xunit;

namespace CorrectZeroPGAI.Tests
{
    public class ProgramRuleTests
    {
        /// <summary>
        /// Log 20000/30000/50000, current zero 32000 and firstkVz 30000; only the type and Kkvz
        /// vary between calls.
        /// </summary>
        private static PgaSensor Sensor(DeviceType type, ushort kkvz)
        {
            BaseMemory.setReader(new PgaReader());
            var ps = new PgaSensor(0) { DeviceType = type, Kkvz = kkvz, firstkVz = 30000 };
            ps.Log[0].ZeroAdjustmentDAC = 20000;
            ps.Log[1].ZeroAdjustmentDAC = 30000;
            ps.Log[2].ZeroAdjustmentDAC = 50000;
            ps.TempPoints[0].ZeroAdjustmentDAC = 32000;
            return ps;
        }

        [Fact]
        public void ZeroLimitsComeFromTheLogAndAreClampedToFivePercentOfTheSpan()
        {
            // Edges: 10000 + 4500 below Log[1], 20000 + 4500 above it.
            var zeros = PgaCalculator.getZeros(Sensor(DeviceType.OBLADOR15, 20000));
            Assert.Equal(-15500 / 20000.0, zeros[0], 6);
            // The middle value is the current shift, (32000 - 30000) / 20000 = 0.1.
            Assert.Equal(0.1, zeros[1], 6);
            Assert.Equal(11035 / 20000.0, zeros[2], 6);

            zeros = PgaCalculator.getZeros(Sensor(DeviceType.OBLADOR15_051, 1000));
            // With Kkvz 1000 the limits are clamped to ±0.08, the same at both ends.
            Assert.Equal(-0.08, zeros[0], 9);
            Assert.Equal(0.08, zeros[2], 9);

            // PKN has no rule in getZeros and throws.
            var e = Assert.Throws<ApplicationException>(() => PgaCalculator.getZeros(Sensor(DeviceType.PKN, 1000)));
            Assert.Equal("Неизвестный тип датчика", e.Message);
        }

        [Fact]
        public void ReadAllLoadsTheImageAndThrowsTheFailedChecksum()
        {
            var image = Pga309.Sample();
            // Byte 216 is in the fourth checksum group, reported as 4.
            image[216] ^= 1;
            using (new Pga309(image))
            {
                var ps = new PgaSensor(0);
                var e = Assert.Throws<ApplicationException>(() => ps.ReadAll());
                Assert.Equal("Ошибка контрольной суммы 4", e.Message);
                // TpNumber is already 12345, so the image was loaded before the check threw.
                Assert.Equal(12345u, ps.TpNumber);
            }
        }

        [Fact]
        public void GetReaderReportsAPortThatCannotBeOpened()
        {
            // No device answers on the port named in the settings, COM1 by default, so opening
            // fails; only a non-empty message is required.
            var e = Assert.Throws<Exception>(() => Factory.GetReader());
            Assert.NotEmpty(e.Message);
        }
    }
}
