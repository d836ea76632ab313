/*
 * A plain value struct that pairs a point index with zero and gain DAC codes and two boolean
 * flags.
 */
namespace Oblador.PGASensor
{
    /// <summary>
    /// Точка калибровочной таблицы
    /// </summary>
    public struct LogPoint
    {
        public ushort Index;
        public ushort ZeroAdjustmentDAC;
        public ushort GainAdjustmentDAC;
        public bool SetNull;
        public bool SetRange;
    }
}
