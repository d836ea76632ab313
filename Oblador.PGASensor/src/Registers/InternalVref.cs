/*
 * Internal reference choice whose Value is 4.096 for code 0 and 2.5 for code 1.
 */
using Oblador.PGASensor.Registers;

namespace Oblador.PGASensor.Registers
{
  public enum InternalVref
  {
    [Value(4.096)] V4_096 = 0x00,
    [Value(2.5)] V2_5 = 0x01
  }
}
