using System;
using System.IO.Ports;

namespace Oblador.Instrument
{
  /// <summary>
  /// Структура, определяющая настройки порта Agilent.
  /// </summary>
  public struct AgilentSettings
  {
    /// <summary>
    /// Настройки порта Agilent по умолчанию.
    /// </summary>
    public static AgilentSettings Default
    {
      get
      {
        // A new value is built on every read, so callers may change the returned copy freely. DTR
        // is off here, unlike the Agilent34970A constructor, which turns it on.
        return new AgilentSettings
        {
          BaudRate = 57600,
          Parity = Parity.None,
          PortName = "COM1",
          FlowControl = Handshake.XOnXOff,
          DTREnabled = false
        };
      }
    }

    /// <summary>
    /// Все доступные варианты скоростей порта.
    /// </summary>
    public static int[] SupportedBaudRate
    {
      // A fresh array is returned each time, so changing it does not affect later calls.
      get { return new[] {1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200}; }
    }

    /// <summary>
    /// Имя порта.
    /// </summary>
    public string PortName;
    /// <summary>
    /// Контроль четности порта.
    /// </summary>
    public Parity Parity;
    /// <summary>
    /// Метод управления потоком данных.
    /// </summary>
    public Handshake FlowControl;
    /// <summary>
    /// Скорость порта.
    /// </summary>
    public Int32 BaudRate;
    /// <summary>
    /// Признак включения DTR.
    /// </summary>
    public Boolean DTREnabled;

    /// <summary>
    /// Устанавливает настройки в последовательный порт.
    /// </summary>
    /// <param name="port">Последовательный порт, которому требуется присвоить настройки</param>
    public void ConfigurePort(SerialPort port)
    {
      port.PortName = PortName;
      port.BaudRate = BaudRate;
      port.Parity = Parity;
      // Data bits follow parity: 8 with no parity, 7 otherwise. EqualsTo must derive them the same
      // way or a port set here will not compare equal.
      port.DataBits = (Parity == Parity.None) ? 8 : 7;
      port.Handshake = FlowControl;
      port.DtrEnable = DTREnabled;
    }

    /// <summary>
    /// Сравнивает настройки последовательного порта с текущими настройками struct.
    /// </summary>
    /// <param name="port">Последовательный порт, настройки которого требуется сравнить</param>
    /// <returns>Совпадают ли настройки последовательного порта с текущими настройками struct.</returns>
    public bool EqualsTo(SerialPort port)
    {
      // Stop bits, timeouts and encoding are not compared, so ports differing only there count as
      // equal.
      return port.PortName == PortName
             && port.BaudRate == BaudRate
             && port.Parity == Parity
             && port.DataBits == ((Parity == Parity.None) ? 8 : 7)
             && port.Handshake == FlowControl
             && port.DtrEnable == DTREnabled;
    }
  }
}
