/*
 * Derives three zero-offset values for a PgaSensor from the zero-adjustment DAC readings in its
 * Log and TempPoints, scaled by Kkvz. getZeros calls getZeroDACEdge to get the margins around the
 * middle log reading. It then caps the lower and upper values at 5% of the span returned by
 * DeviceTypeToRange. The sensor must have at least three Log entries and one TempPoints entry.
 */
using System;
using System.Windows.Forms;
using BaseSensor_ns;
using Oblador.AnalogCalibrator;
using Oblador.Controls;

namespace CorrectZeroPGAI
{
    class PgaCalculator
    {
        /// <summary>
        /// Maps a device type to its output span as { low, high }, and throws for any type not
        /// listed here.
        /// </summary>
        private static double[] DeviceTypeToRange(DeviceType dt)
        {
            switch (dt)
            {
                case DeviceType.OBLADOR13:
                case DeviceType.OBLADOR13_deph:
                case DeviceType.OBLADOR15:
                case DeviceType.OBLADOR13_R3SMD:
                case DeviceType.OBLADOR15_R3SMD:
                    return new[] { 4.0, 20.0 };
                case DeviceType.OBLADOR15_051_054:
                case DeviceType.OBLADOR15_051:
                case DeviceType.OBLADOR15_055:
                case DeviceType.OBLADOR15_058:
                    return new[] { 0.4, 2 };
                case DeviceType.OBLADOR15_052_054:
                case DeviceType.OBLADOR15_052:
                case DeviceType.OBLADOR15_057:
                case DeviceType.OBLADOR15_059:
                case DeviceType.OBLADOR13_078_0545V:
                case DeviceType.OBLADOR13_0545V:
                    return new[] { 0.5, 4.5 };
                case DeviceType.OBLADOR13_078_16V:
                    return new[] { 1.0, 6.0 };
                case DeviceType.OBLADOR13_078_15V:
                    return new[] { 1.0, 5.0 };
                case DeviceType.OBLADOR13_078_05V:
                    return new[] { 0, 5.0 };
                case DeviceType.OBLADOR13_078_010V:
                    return new[] { 0, 10.0 };
                default:
                    throw new ApplicationException(LangVisualizer.UnknownSensorType);
            }
        }

        /// <summary>
        /// Index 0 is the negative offset, 1 is the temperature-point offset and 2 is the positive
        /// offset.
        /// </summary>
        public static double[] getZeros(PgaSensor ps)
        {
            double[] zeros = new double[3];
            double[] zeroDACEdge = getZeroDACEdge(ps);

            // With Log DACs 1000, 1500 and 2000, the edge is 650, so this gives -(1500-650)/Kkvz =
            // -850/Kkvz.
            zeros[0] = -(ps.Log[1].ZeroAdjustmentDAC - zeroDACEdge[0])/ps.Kkvz;
            zeros[2] = (65535 - ps.Log[1].ZeroAdjustmentDAC - zeroDACEdge[1])/ps.Kkvz;
            zeros[1] = (double) (ps.TempPoints[0].ZeroAdjustmentDAC - ps.firstkVz)/ps.Kkvz;
            
            double[] range = DeviceTypeToRange(ps.DeviceType);
            // For a 4–20 span the cap is 16*0.05 = 0.8.
            double max95 = (range[1] - range[0])*0.05;
            // Only the lower bound of zeros[0] and the upper bound of zeros[2] are capped, and
            // zeros[1] is left as computed.
            if (zeros[0] < -max95) zeros[0] = -max95;
            if (zeros[2] > max95) zeros[2] = max95;
            return zeros;
        }

        private static double[] getZeroDACEdge(PgaSensor ps)
        {
            double[] zeroDACEdge = new double[2];
            // Widening margin equal to 15% of the spread between the first and third log readings.
            double sizeOfDeltaZeroDAC = Math.Abs(ps.Log[2].ZeroAdjustmentDAC - ps.Log[0].ZeroAdjustmentDAC)*0.15;
            // The two edges are the distances from Log[1] to the smaller and to the larger of
            // Log[0] and Log[2], in that order.
            if (ps.Log[0].ZeroAdjustmentDAC > ps.Log[2].ZeroAdjustmentDAC)
            {
                zeroDACEdge[0] = ps.Log[1].ZeroAdjustmentDAC - ps.Log[2].ZeroAdjustmentDAC;
                zeroDACEdge[1] = ps.Log[0].ZeroAdjustmentDAC - ps.Log[1].ZeroAdjustmentDAC;
            }
            else
            {
                zeroDACEdge[0] = ps.Log[1].ZeroAdjustmentDAC - ps.Log[0].ZeroAdjustmentDAC;
                zeroDACEdge[1] = ps.Log[2].ZeroAdjustmentDAC - ps.Log[1].ZeroAdjustmentDAC;
            }

            zeroDACEdge[0] += sizeOfDeltaZeroDAC;
            zeroDACEdge[1] += sizeOfDeltaZeroDAC;
            return zeroDACEdge;
        }
    }
}
