/*
 * Three-bit gain codes with Values from 2 to 9. The all-ones code 0b111 carries NaN and is named
 * Disabled.
 */
using Oblador.PGASensor.Registers;

namespace Oblador.PGASensor.Registers
{
  public enum GO
  {
    [Value(2d)] g2 = 0b000,
    [Value(2.4)] g2_4 = 0b001,
    [Value(3d)] g3 = 0b010,
    [Value(3.6)] g3_6 = 0b011,
    [Value(4.5)] g4_5 = 0b100,
    [Value(6d)] g6 = 0b101,
    [Value(9d)] g9 = 0b110,
    [Value(double.NaN)] Disabled = 0b111
  }
}
