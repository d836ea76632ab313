/*
 * Direction bit, described as upward for 1 and downward for 0.
 */
using System.ComponentModel;

namespace Oblador.PGASensor.Registers
{
  public enum UpDown
  {
    [Description("Кверху")]Up = 1,
    [Description("Книзу")]Down = 0
  }
}
