/*
 * Two-bit gain code in which code n carries a Value of 2^n, from 1 to 8.
 */
using Oblador.PGASensor.Registers;

namespace Oblador.PGASensor.Registers
{
  public enum TempAdcPgaGain
  {
    [Value(1)]x1 = 0b00,
    [Value(2)]x2 = 0b01,
    [Value(4)]x4 = 0b10,
    [Value(8)]x8 = 0b11
  }
}
