using System.Windows.Forms;

namespace Oblador.Instrument
{
    /// <summary>
    /// Номиналы напряжений питания
    /// </summary>
    public enum SensorPower
    {
        /// <summary>
        /// The Description strings hold the voltage as text; "None" marks that every supply is off.
        /// </summary>
        [System.ComponentModel.Description("None")]
        none,
        [System.ComponentModel.Description("3.3")]
        v3_3,
        [System.ComponentModel.Description("5.0")]
        v5,
        [System.ComponentModel.Description("24.0")]
        v24,        
    }

    public interface IDigitPsiArm
    {
        int SensorsCount { get; }

        /// <summary>
        /// A setter may ask the operator for confirmation or refuse the value, depending on the
        /// implementation.
        /// </summary>
        SensorPower PowerVolts { get; set; }
        
        /// <summary>
        /// Устанавливается выбор датчика
        /// </summary>
        int SelectedSensor { get; set; }

        /// <summary>
        /// Измерение напряжения питания
        /// </summary>
        /// <returns>Измеренное напряжение питания</returns>
        float MeasurePower();

        /// <summary>
        /// Reads the supply at the end of the extension cable (channel 211) rather than at the
        /// regulator output.
        /// </summary>
        float MeasurePowerFromCable();
    }

    public interface ICalibrateARM : IDigitPsiArm
    {
        /// <summary>
        /// Измеряет в данный момент значение для выбранного датчика
        /// </summary>
        /// <returns>Измеренной данное для комплектного датчика</returns>
        float MeasureSelected();

        /// <summary>
        /// Current means the reading is a shunt voltage converted to mA; Voltage means the raw
        /// reading.
        /// </summary>
        SensorOutputMode OutputMode { get; set; }

        /// <summary>
        /// Points the unit's display at a sensor output without taking a reading.
        /// </summary>
        void MonitorOutput(int sensorIndex);
    }

    public enum SensorOutputMode
    {
        Voltage, Current
    }
}
