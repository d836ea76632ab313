/*
 * Inverted flag: 0 is described as on and 1 as off.
 */
using System.ComponentModel;

namespace Oblador.PGASensor.Registers
{
  public enum SD
  {
    [Description("Включен")]Enabled = 0,
    [Description("Выключен")]Disabled = 1
  }
}
