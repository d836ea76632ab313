/*
 * Two-bit source choice among VREF, VEXC and VSA; code 0b11 has no member.
 */
using Oblador.PGASensor.Registers;

namespace Oblador.PGASensor.Registers
{
  public enum TempAdcExtRef
  {
    VREF = 0b00,
    VEXC = 0b01,
    VSA = 0b10
  }
}
