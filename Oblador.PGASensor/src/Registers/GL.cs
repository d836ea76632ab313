/*
 * Three-bit gain codes whose Value rises from 4 to 128, including the non-power-of-two steps 23.27
 * and 42.67.
 */
using Oblador.PGASensor.Registers;

namespace Oblador.PGASensor.Registers
{
  public enum GL
  {
    [Value(4)] g4 = 0b000, 
    [Value(8)] g8 = 0b001, 
    [Value(16)] g16 = 0b010, 
    [Value(23.27)] g23_27 = 0b011, 
    [Value(32)] g32 = 0b100, 
    [Value(42.67)] g42_67 = 0b101, 
    [Value(64)] g64 = 0b110, 
    [Value(128)] g128 = 0b111
  }
}
