/*
 * Two-bit clock settings. Each description pairs a switched-DAC coarse-adjust clock (typically 3.5
 * kHz) with a PGA input-to-output auto-zero clock (typically 7 kHz).
 */
using System.ComponentModel;
namespace Oblador.PGASensor.Registers
{
  public enum CLK_CFG
  {
    [Description("Грубая регулировка переключаемого ЦАП - 3,5 кГц типовое; Автоподстройка нуля PGA от входа к выходу - 7 кГц типовое")]
    kGz3_5_kGz7 = 0b00,
    [Description("Грубая регулировка переключаемого ЦАП - выключена; Автоподстройка нуля PGA от входа к выходу - 7 кГц типовое")]
    Off_kGz7 = 0b01,
    [Description("Грубая регулировка переключаемого ЦАП - 3,5 кГц типовое, Random Clocking; Автоподстройка нуля PGA от входа к выходу - 7 кГц типовое, Random Clocking")]
    kGz3_5_tp_rand_kGz7_rand = 0b10,
    [Description("Грубая регулировка переключаемого ЦАП - 3,5 кГц типовое, Random Clocking; Автоподстройка нуля PGA от входа к выходу - 7 кГц типовое")]
    kGz3_5_tp_rand_kGz7 = 0b11
  }
}
