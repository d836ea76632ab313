/*
 * Two-bit input selection; each description names the positive and negative inputs of the pair,
 * such as +VOUT -GNDA.
 */
using System.ComponentModel;
namespace Oblador.PGASensor.Registers
{
  public enum M
  {
    [Description("+TEMPIN -GNDA")] TEMPIN_GNDA = 0b00,
    [Description("+VEXC -TEMPIN")] VEXC_TEMPIN = 0b01,
    [Description("+VOUT -GNDA")] VOUT_GNDA = 0b10,
    [Description("+VREF -TEMPIN")] VREF_TEMPIN = 0b11
  }
}
