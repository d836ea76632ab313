/*
 * Five-bit coarse offset codes, each tagged with a signed Value from -14 to 14; bit 4 set marks a
 * negative step and the low four bits carry its size.
 */
using Oblador.PGASensor.Registers;

namespace Oblador.PGASensor.Registers
{
  public enum CoarseOffsetAdjust
  {
    [Value(-14)] V_14 = 0b11111,
    [Value(-13)] V_13 = 0b11110,
    [Value(-12)] V_12 = 0b11101,
    [Value(-11)] V_11 = 0b11100,
    [Value(-10)] V_10 = 0b11011,
    [Value(-9)] V_9 = 0b11010,
    [Value(-8)] V_8 = 0b11001,
    [Value(-7)]  V_7 = 0b11000,
    [Value(-7)]  V_7x = 0b10111,
    [Value(-6)]  V_6 = 0b10110,
    [Value(-5)]  V_5 = 0b10101,
    [Value(-4)]  V_4 = 0b10100,
    [Value(-3)]  V_3 = 0b10011,
    [Value(-2)]  V_2 = 0b10010,
    [Value(-1)]  V_1 = 0b10001,
    [Value(0)] V0 = 0b00000,
    [Value(1)]  V1 = 0b00001,
    [Value(2)]  V2 = 0b00010,
    [Value(3)]  V3 = 0b00011,
    [Value(4)]  V4 = 0b00100,
    [Value(5)]  V5 = 0b00101,
    [Value(6)]  V6 = 0b00110,
    [Value(7)]  V7 = 0b00111,
    /// <summary>
    /// The low bits equal the size up to 7, then run one above it: V9 = 0b01010 holds 10. So 7 and
    /// -7 each have two codes.
    /// </summary>
    [Value(7)]  V7x = 0b01000,
    [Value(8)]  V8 = 0b01001,
    [Value(9)]  V9 = 0b01010,
    [Value(10)]  V10 = 0b01011,
    [Value(11)]  V11 = 0b01100,
    [Value(12)]  V12 = 0b01101,
    [Value(13)]  V13 = 0b01110,
    [Value(14)]  V14 = 0b01111
  }
}
