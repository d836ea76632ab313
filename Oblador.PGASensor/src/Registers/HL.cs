/*
 * Three-bit codes whose descriptions give a level as a fraction of VREF. It falls from 0.9708 at
 * 0b000 to 0.5528 at 0b110, and 0b111 has no member.
 */
using System.ComponentModel;

namespace Oblador.PGASensor.Registers
{
  public enum HL
  {
    [Description("0,9708VREF")] c0_9708VREF = 0b000,
    [Description("0,9610VREF")] c0_9610VREF = 0b001,
    [Description("0,9394VREF")] c0_9394VREF = 0b010,
    [Description("0,9160VREF")] c0_9160VREF = 0b011,
    [Description("0,9102VREF")] c0_9102VREF = 0b100,
    [Description("0,7324VREF")] c0_7324VREF = 0b101,
    [Description("0,5528VREF")] c0_5528VREF = 0b110
  }
}
