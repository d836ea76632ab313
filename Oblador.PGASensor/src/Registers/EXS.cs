/*
 * One-bit setting that chooses Range1 as 0 or Range2 as 1.
 */
using Oblador.PGASensor.Registers;

namespace Oblador.PGASensor.Registers
{
  public enum EXS
  {
    Range1 = 0b0,
    Range2 = 0b1
  }
}
