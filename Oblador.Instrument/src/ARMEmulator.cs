using System;
using System.Runtime.CompilerServices;

namespace Oblador.Instrument
{
  /// <summary>
  /// Эмулятор ARM.
  /// </summary>
  public partial class ARMEmulator : ICalibrateARM, IDigitPsiArm
  {
    /// <summary>
    /// Unused in the members shown.
    /// </summary>
    private readonly Random rnd = new Random();

    /// <summary>
    /// Количество сенсоров.
    /// </summary>
    public int SensorsCount
    {
      // Fixed at 10 whatever PowerVolts or SelectedSensor hold.
      get { return 10; }
    }

    /// <summary>
    /// Напряжение сенсоров, В.
    /// </summary>
    public SensorPower PowerVolts { get; set; }
    public int SelectedSensor {get;set;}

    /// <summary>
    /// Мультиплексирует выходной сигнал датчика 
    /// и выведением давления на LCD экран.
    /// </summary>
    /// <param name="sensorIndex"></param>
    public void MonitorOutput(int sensorIndex)
    {
    }
  }
}
