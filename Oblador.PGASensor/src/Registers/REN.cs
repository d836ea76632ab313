/*
 * One-bit reference choice: the descriptions call 0 external and 1 internal.
 */
using System.ComponentModel;

namespace Oblador.PGASensor.Registers
{
  public enum REN
  {
    [Description("Внешнее опорное напряжение")]External = 0b0,
    [Description("Внутреннее опорное напряжение")]Internal = 0b1
  }
}
