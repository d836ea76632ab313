/*
 * Exercises PgaSensor as ISensor: reading and writing a protocol line, fitting quadratics through
 * the first-test points, non-linearity and its backup, zero and span corrections written to the
 * Pga309 process, register and EEPROM writes, and text serialization. Tests that need no device
 * install a PgaReader made without a port through NewSensor; Read uses whatever reader a Pga309
 * has installed.
 */
using System;
using System.Globalization;
using System.Threading;
using BaseSensor_ns;
using Oblador.AnalogCalibrator;
using Oblador.PGASensor;
using Xunit;

namespace CorrectZeroPGAI.Tests
{
    /// <summary>
    /// PgaSensor as the library's callers use it: through ISensor, with BaseMemory's reader a
    /// PgaReader on the PGA309 stand-in where the call reaches the sensor.
    /// </summary>
    public class PgaSensorTests
    {
        private static PgaSensor NewSensor()
        {
            BaseMemory.setReader(new PgaReader());
            return new PgaSensor(0);
        }

        private static ISensor Read()
        {
            ISensor sensor = new PgaSensor(0);
            sensor.ReadAll();
            return sensor;
        }

        [Fact]
        public void ProtocolLineMakesASensorThatWritesTheSameLine()
        {
            const string line = ":$00010001 1.000 1.100 1.200 5.000 5.100 5.200 100.0 110.0 120.0 1000 2.5 300 0.000 0.00 1000 0.050 ? ? ? ?";
            var culture = Thread.CurrentThread.CurrentCulture;
            // Under ru-RU the decimal separator is a comma while the line uses dots, and
            // getStrData still reproduces the line unchanged.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("ru-RU");
            try
            {
                // The header gives a type tag, the TP number, a date and a time; the TP number
                // comes from it and the serial from the 777 argument.
                ISensor s = NewSensor().createSensorWith(2, 777, new[] { "=PGA", "12345", "14.12.2026", "10:00:00" }, line.Split(' '));
                Assert.Equal(12345u, s.TpNumber);
                Assert.Equal(777u, s.SerialNumber);
                Assert.True(s.useNelin);
                Assert.Equal(line, s.getStrData());
            }
            finally
            {
                // The culture belongs to the thread that runs later tests, so it is put back in
                // finally.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void CoefficientsOfTheQuadraticThroughTheTestPoints()
        {
            var ps = NewSensor();
            // For r = 1, 2, 3, U0 is 6, 15, 28 and Um is 1, 4, 9, so the fits must give 2r² + 3r +
            // 1 as {2, 3, 1} and r² as {1, 0, 0}, highest power first.
            for (int i = 0; i < 3; i++)
            {
                float r = i + 1;
                ps.FirstTestData[i].Rtp = r;
                ps.FirstTestData[i].U0 = 2 * r * r + 3 * r + 1;
                ps.FirstTestData[i].Um = r * r;
            }
            var coefs = ps.calcCoefs();
            Assert.Equal(new[] { 2.0, 3.0, 1.0 }, Array.ConvertAll(coefs[0], c => Math.Round(c, 9)));
            Assert.Equal(new[] { 1.0, 0.0, 0.0 }, Array.ConvertAll(coefs[1], c => Math.Round(c, 9)));
            Assert.Equal(new[] { 2.0, 3.0, 1.0 }, Array.ConvertAll(ps.calcCoef(new[] { 1.0, 2, 3 }, new[] { 6.0, 15, 28 }), c => Math.Round(c, 9)));

            // Two points with equal Rtp leave no single quadratic through them, and calcCoefs
            // throws with the message shown.
            ps.FirstTestData[2].Rtp = 2;
            Assert.Equal("Не получается расширить температурный диапазон", Assert.Throws<Exception>(() => ps.calcCoefs()).Message);
        }

        [Fact]
        public void FirstTestDataNonlinearityCorrectionAndBackup()
        {
            ISensor s = NewSensor();
            var row = s.FirstTestData[1];
            row.U0 = 0; row.U2 = 1.5f; row.U3 = 2; row.U4 = 3; row.Um = 4;
            s.CalcNelin();
            Assert.Equal(12.5m / 3m, s.Nelin);

            // SaveOriginalFTD keeps a copy that RestoreFirstTestData puts back; the correction
            // arrays take U0 from 0 to 1 and Um from 4 to 7.
            s.SaveOriginalFTD();
            s.CorrectDFirsTestData(new[] { 1.0, 1.5, 1.0 }, new[] { 1.0, 1.25, 1.0 });
            Assert.Equal(1f, row.U0);
            Assert.Equal(7f, row.Um);
            s.RestoreFirstTestData();
            Assert.Equal(0f, row.U0);
            Assert.Equal(4f, row.Um);

            // After FirstTestDataZero, a restore returns Um to 0, not to the 4 saved earlier, so
            // the zeroed values are what is brought back.
            s.FirstTestDataZero();
            Assert.Equal(0f, row.Um);
            row.Um = 9;
            s.RestoreFirstTestData();
            Assert.Equal(0f, row.Um);
        }

        [Fact]
        public void ZeroAndSpanCorrectionsAndRecovery()
        {
            // Log 20000 / 30000 / 50000 and Kkvz 20000 allow a zero from -0.775 to +0.55175 mA.
            using (var pga = new Pga309(Pga309.Sample(d => { d.Log[2].ZeroAdjustmentDAC = 50000; d.Kkvz = 20000; })))
            {
                // Read uses the reader the Pga309 above installed.
                var s = Read();
                s.V0 = 4.5;
                // A reading of 4.5 sets the zero code to 20000, equal to Log[0], counts one
                // zeroing at 220 and marks it in Log[3].
                s.correct0();
                Assert.Equal(20000, pga.Word(18));
                Assert.Equal(1, pga.Word(220));
                Assert.True(s.Log[3].SetNull);

                s.V0 = 2.5;
                // A reading of 2.5 is refused, and the zero code held in memory stays 20000.
                Assert.Throws<ApplicationException>(() => s.correct0());
                Assert.Equal(20000, s.TempPoints[0].ZeroAdjustmentDAC);

                s.V0 = 4; s.Vm = 18;
                // correctD writes the span code at byte 20, checked to one code either side for
                // rounding, and marks it in Log[3].
                s.correctD();
                Assert.InRange(pga.Word(20), 42129, 42130);
                Assert.True(s.Log[3].SetRange);

                Assert.True(s.recoveryZero());
                // recoveryZero reports success and writes 30000 back as the zero code.
                Assert.Equal(30000, pga.Word(18));
            }
            using (new Pga309(Pga309.Sample(d => d.DeviceType = DeviceType.PKN)))
            {
                var s = new PgaSensor(0);
                s.ReadAll();
                // PKN fails both corrections with the unknown-type message.
                Assert.StartsWith("Неизвестный тип датчика", Assert.Throws<ApplicationException>(() => s.correct0()).Message);
                Assert.StartsWith("Неизвестный тип датчика", Assert.Throws<ApplicationException>(() => s.correctD()).Message);
            }
        }

        [Fact]
        public void WritesReachTheEepromAndTheRegisters()
        {
            using (var pga = new Pga309(Pga309.Sample()))
            {
                var ps = new PgaSensor(0);
                ps.ReadAll();
                ps.Reg1.ZeroDAC = 12345;
                ps.Reg3.EXEN = false;
                // WriteInternalRegs sends the register objects to the live registers; readZeroDAC
                // and register 3 read through IPgaReader show what arrived.
                ps.WriteInternalRegs();
                Assert.Equal(12345, ps.readZeroDAC());
                Assert.Equal(ps.Reg3.GetRegister(), ((IPgaReader)pga.Reader).ReadFromPGARegister(3));

                ps.TpNumber = 999;
                ((ISensor)ps).WriteAll();
                // WriteAll puts the image in the file: TpNumber lands at byte 128 and register 3's
                // word at byte 6.
                Assert.Equal(999, pga.Word(128));
                Assert.Equal(ps.Reg3.GetRegister(), pga.Word(6));

                ps.ClearMemory();
                // ClearMemory fills the whole image with 0xFF.
                Assert.All(System.IO.File.ReadAllBytes(pga.ImagePath), b => Assert.Equal(0xFF, b));
            }
        }

        [Fact]
        public void SerializedMemoryRestoresOnAnotherSensor()
        {
            var first = NewSensor();
            // Fields are name=value pairs split by colons; Log entries and temperature points
            // carry their index in the name, as ZeroAdjustmentDAC0 and SetNullLog3.
            first.RestoreFromString("TpNum=12345:Kkvz=1000:ZeroAdjustmentDAC0=30000:ZeroAdjustmentDACLog1=31000:SetNullLog3=1:DeviceType=2:RT=1000.5:Reg4=4352");
            var text = first.Serialize();

            var second = new PgaSensor(1);
            // A sensor made with a different constructor argument takes the same text and
            // serializes it identically.
            second.RestoreFromString(text);
            Assert.Equal(text, second.Serialize());
            Assert.Equal(1000.5m, second.RT);
            Assert.True(second.Log[3].SetNull);

            // An unknown name throws with a message naming the field.
            Assert.Contains("не существует поля: Foo", Assert.Throws<Exception>(() => second.RestoreFromString("Foo=1")).Message);

            // The larger EepromData(true) layout round-trips through the same text, here through
            // point 8.
            var memory3D = new EepromData(true);
            memory3D.TempPoints[8].GainAdjustmentDAC = 777;
            var restored3D = new EepromData(true);
            restored3D.RestoreFromString(memory3D.Serialize());
            Assert.Equal(777, restored3D.TempPoints[8].GainAdjustmentDAC);
        }
    }
}
