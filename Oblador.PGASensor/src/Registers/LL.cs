/*
 * Three-bit codes whose descriptions give a level as a fraction of VREF. It rises from 0.0254 at
 * 0b000 to 0.0605 at 0b110, and 0b111 has no member.
 */
using System.ComponentModel;

namespace Oblador.PGASensor.Registers
{
  public enum LL
  {
    [Description("0,0254VREF")] c0_0254VREF = 0b000,
    [Description("0,0293VREF")] c0_0293VREF = 0b001,
    [Description("0,0352VREF")] c0_0352VREF = 0b010,
    [Description("0,0449VREF")] c0_0449VREF = 0b011,
    [Description("0,0508VREF")] c0_0508VREF = 0b100,
    [Description("0,0547VREF")] c0_0547VREF = 0b101,
    [Description("0,0605VREF")] c0_0605VREF = 0b110
  }
}
