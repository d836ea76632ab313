/*
 * Checks that the PGA309 register classes pack their fields into 16-bit words and unpack them, and
 * that ValueAttribute picks enum members by the number attached to each.
 */
using Oblador.PGASensor.Registers;
using Xunit;

namespace CorrectZeroPGAI.Tests
{
    public class RegisterTests
    {
        [Fact]
        public void RegisterWordsPackAndUnpackTheirFields()
        {
            var r4 = new Register4();
            r4.SetRegister(0xAA95);
            Assert.True(r4.OWD);
            Assert.Equal(GO.g3, r4.GO);
            Assert.True(r4.InputMux);
            Assert.Equal(GL.g16, r4.GL);
            Assert.Equal(CoarseOffsetAdjust.V_5, r4.OS);
            // Register4 gives back 0xAA15, not the 0xAA95 that was set: bit 7 (0x80) is not kept.
            Assert.Equal(0xAA15, r4.GetRegister());

            var r5 = new Register5 { CLK_CFG = CLK_CFG.kGz3_5_tp_rand_kGz7, INTEN = true, HL = (HL)5, LL = (LL)2 };
            Assert.Equal(0x342A, r5.GetRegister());

            var r3 = new Register3();
            r3.SetRegister(0x0485);
            Assert.True(r3.EXEN);
            // 0x0485 reads as -0.006484375, the positive value packs to 0x0405, and 0 packs to
            // 0x0480 rather than 0x0400.
            Assert.Equal(-0.006484375f, r3.LinearizationAdjust);
            r3.LinearizationAdjust = 0.006484375f;
            Assert.Equal(0x0405, r3.GetRegister());
            r3.LinearizationAdjust = 0;
            Assert.Equal(0x0480, r3.GetRegister());
        }

        [Fact]
        public void EnumsAreSetByTheirValues()
        {
            var gl = GL.g4;
            // For 19.5, SetEnumByValue takes the member below it (16) and MaxOne the one above
            // (23.27); Max takes 23.27 for 30, beyond every member, and 4 for 2, below every
            // member.
            Assert.Equal(16, ValueAttribute.SetEnumByValue(ref gl, 19.5));
            Assert.Equal(GL.g16, gl);
            Assert.Equal(23.27, ValueAttribute.SetEnumByValueMaxOne(ref gl, 19.5));
            Assert.Equal(GL.g23_27, gl);
            Assert.Equal(23.27, ValueAttribute.SetEnumByValueMax(ref gl, 30));
            Assert.Equal(4, ValueAttribute.SetEnumByValueMax(ref gl, 2));
            Assert.Equal(GL.g4, gl);
        }
    }
}
