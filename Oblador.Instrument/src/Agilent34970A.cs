using System;
using System.ComponentModel;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;

namespace Oblador.Instrument
{
    public class Agilent34970A
    {
        #region Fields

        /// <summary>
        /// Fixes the decimal point for SCPI numbers regardless of the machine's culture, so 0.025
        /// is never sent or parsed as "0,025".
        /// </summary>
        private readonly IFormatProvider nf = CultureInfo.GetCultureInfo("en-GB").NumberFormat;
        private StringBuilder sb = new StringBuilder();
        private DateTime addTime;
        private bool isConnected;

        #endregion

        #region Constructor

        public Agilent34970A()
        {
            Port = new SerialPort();
            Port.BaudRate = 57600;
            Port.Handshake = Handshake.XOnXOff;
            Port.DtrEnable = true;
            Port.Parity = Parity.None;
            Port.StopBits = StopBits.One;
            Port.DataBits = 8;
            Port.ReadTimeout = 5000;
            // Replies are gathered by this handler into sb, not by SerialPort.ReadLine, so
            // ReadTimeout is only checked by ReadLine below.
            Port.DataReceived += Port_DataReceived;
        }

        #endregion

        #region Properties

        public SerialPort Port { get; set; }

        #endregion

        #region Public

        /// <summary>
        /// Подключение к прибору.
        /// </summary>
        /// <param name="block">Блокировать ли прибор для работы из терминала?</param>
        public void Connect(bool block)
        {
            if (!Port.IsOpen)
                Port.Open();
            // RWL also locks the front panel; REM only puts the instrument in remote mode.
            if (block)
                Port.WriteLine("SYST:RWL");
            else
                Port.WriteLine("SYST:REM");
            // Set without any reply from the instrument, so it means only that the commands were
            // written.
            isConnected = true;
        }


        /// <summary>
        /// Подключен ли прибор.
        /// </summary>
        public bool IsConnected
        {
            get { return isConnected; }
        }

        /// <summary>
        /// Выводит произвольный текст в лицевую панель прибора
        /// </summary>
        /// <param name="text">Текст для вывода в лицевую панель прибора</param>
        public void DisplayText(string text)
        {
            // A single quote would end the quoted DISP:TEXT argument early, so quotes are replaced
            // with spaces.
            text = text.Replace('\'', ' ');
            Port.WriteLine(string.Format("DISP:TEXT '{0}'", text));
        }

        /// <summary>
        /// Очищает текст на дисплее.
        /// </summary>
        public void ClearText()
        {
            Port.WriteLine("DISP:TEXT:CLE");
        }

        /// <summary>
        /// Отключение от прибора.
        /// </summary>
        public void Disconnect()
        {
            // Cleared first so IsConnected is false even if the write or close throws.
            isConnected = false;
            Port.WriteLine("SYST:LOC");
            Port.Close();
        }

        #endregion

        #region Измерения

        /// <summary>
        /// Диапазон измерений (Ом).
        /// </summary>
        public float Range { get; set; }

        /// <summary>
        /// Разрешение измерений (Ом).
        /// </summary>
        public float Resolution { get; set; }

        /// <summary>
        /// Получить список значений в диапазоне каналов.
        /// </summary>
        /// <param name="ch_list">Диапазоны каналов. В формате 101:120,201,210-215</param>
        /// <param name="bw">Для отслеживания в пользовательском интерфейсе.</param>
        public float[] GetImp2W(string ch_list, BackgroundWorker bw)
        {
            return ReadValues("RES", ch_list, bw);
        }

        /// <summary>
        /// Получить список значений в диапазоне каналов.
        /// </summary>
        /// <param name="ch_list">Диапазоны каналов. В формате 101:120,201,210-215</param>
        /// <param name="bw">Для отслеживания в пользовательском интерфейсе.</param>
        public float[] GetImp4W(string ch_list, BackgroundWorker bw)
        {
            return ReadValues("FRES", ch_list, bw);
        }

        /// <summary>
        /// Получить список значений в диапазоне каналов.
        /// </summary>
        /// <param name="ch_list">Диапазоны каналов. В формате 101:120,201,210-215</param>
        public float[] GetImp4W(string ch_list)
        {
            return GetImp4W(ch_list, null);
        }

        /// <summary>
        /// Получить список значений в диапазоне каналов.
        /// </summary>
        /// <param name="ch_list">Диапазоны каналов. В формате 101:120,201,210-215</param>
        public float[] GetImp2W(string ch_list)
        {
            return GetImp2W(ch_list, null);
        }

        /// <summary>
        /// Запускает измерения и сразу считывает показания канала.
        /// </summary>
        /// <param name="function">Функция измерения. Если введено полное имя функции оно будет использовано для измерения.</param>
        /// <param name="ch_list">Диапазоны каналов. В формате 101:120,201,210-215</param>
        /// <param name="bw">Для отслеживания в пользовательском интерфейсе.</param>
        public float[] ReadValues(string function, string ch_list, BackgroundWorker bw)
        {
            // Builds e.g. "MEAS:VOLT:DC? 10,2.5E-05," with the channel list appended by
            // SendFunction; the trailing comma separates resolution from "(@...)".
            return GetFunction(string.Format("MEAS:{0}? {1},{2},", function, Range.ToString(nf), GetTextResolution()),
                ch_list, bw);
        }

        /// <summary>
        /// Считывает значения с прибора.
        /// </summary>
        public float[] Read()
        {
            Port.DiscardInBuffer();
            lock (Port) sb = new StringBuilder();
            Port.WriteLine("READ?");
            // Any non-numeric field in the reply makes float.Parse throw; an empty reply throws
            // too.
            return ReadLine(null).Split(',').Select(v => float.Parse(v, nf)).ToArray();
        }

        /// <summary>
        /// Конфигурирует сканирование.
        /// </summary>
        public void ConfigureChannel(string function, string ch_list)
        {
            SendFunction(string.Format("CONF:{0} {1},{2},", function, Range.ToString(nf),
                GetTextResolution()), ch_list);
        }

        /// <summary>
        /// Возвращает записи в терминологии SCPI.
        /// </summary>
        /// <param name="fullFunction">Полная запись. Например MEAS:RES? AUTO,AUTO,(@101:120,201,210:215)</param>
        /// <param name="ch_list">Диапазоны каналов. В формате 101:120,201,210-215</param>
        /// <param name="bw">Для отслеживания в пользовательском интерфейсе.</param>
        /// <returns></returns>
        public float[] GetFunction(string fullFunction, string ch_list, BackgroundWorker bw)
        {
            SendFunction(fullFunction, ch_list);
            return ReadLine(bw).Split(',').Select(v => float.Parse(v, nf)).ToArray();
        }

        /// <summary>
        /// Возвращает записи в терминологии SCPI.
        /// </summary>
        /// <param name="fullFunction">Полная запись. Например, INIT или CONF:MEAS:RES? AUTO,AUTO,(@101:120,201,210:215)</param>
        /// <param name="ch_list">Диапазоны каналов. В формате 101:120,201,210-215</param>
        public void SendFunction(string fullFunction, string ch_list)
        {
            Port.DiscardInBuffer();
            // The reply buffer is reset before the write, so a quick reply is kept for ReadLine.
            lock (Port) sb = new StringBuilder();
            // The list is wrapped as (@list); "101:103" becomes "(@101:103)".
            Port.WriteLine(string.Format("{0} (@{1})", fullFunction, ch_list));
        }


        /// <summary>
        /// Получить список значений в диапазоне каналов.
        /// </summary>
        /// <param name="ch_list">Диапазоны каналов. В формате 101:120,201,210-215</param>
        /// <param name="bw">Для отслеживания в пользовательском интерфейсе.</param>
        public float[] GetVoltage(string ch_list, BackgroundWorker bw)
        {
            return ReadValues("VOLT:DC", ch_list, bw);
        }

        /// <summary>
        /// Получить список значений в диапазоне каналов.
        /// </summary>
        /// <param name="ch_list">Диапазоны каналов. В формате 101:120,201,210-215</param>
        public float[] GetVoltage(string ch_list)
        {
            return GetVoltage(ch_list, null);
        }

        /// <summary>
        /// Устанавливает цифровой мультиплексор в шину измерительного прибора.
        /// После установки входного сигнала вызывается Read()
        /// </summary>
        /// <param name="channel">Номер канала</param>
        public void Monitor(int channel)
        {
            // Only routes the channel to the monitor; values must then be fetched with Read().
            SendFunction("ROUT:MON", channel.ToString());
            Port.WriteLine("ROUT:MON:STATE ON");
        }

        #endregion

        #region Implementation

        private void Port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            lock (Port)
            {
                // Timestamp refreshed on each arrival, so the timeout counts from the last
                // received chunk, not from the request.
                sb.Append(Port.ReadExisting());
                addTime = DateTime.Now;
            }
        }

        private string ReadLine(BackgroundWorker bw)
        {
            lock (Port)
            {
                // The timeout counts from here; the buffer was reset when the query was written.
                addTime = DateTime.Now;
            }
            while (true)
            {
                lock (Port)
                {
                    // A reply is complete only when it ends with CR LF; one arriving without it
                    // waits until the timeout.
                    if (sb.ToString().EndsWith("\r\n"))
                        break;
                }
                if (bw != null && bw.CancellationPending)
                    throw new Exception("Отменено пользователем");
                // With the 5000 ms ReadTimeout, 5 s of silence raises TimeoutException.
                if ((DateTime.Now - addTime).TotalMilliseconds > Port.ReadTimeout)
                    throw new TimeoutException("Agilent не отвечает");
                Thread.Sleep(10);
            }
            return sb.ToString();
        }

        private string GetTextResolution()
        {
            // Infinities and NaN map to the SCPI keywords MIN, MAX and DEF; any other value is
            // sent as a number.
            if (float.IsNegativeInfinity(Resolution))
                return "MIN";
            if (float.IsPositiveInfinity(Resolution))
                return "MAX";
            if (float.IsNaN(Resolution))
                return "DEF";
            return Resolution.ToString(nf);
        }

        #endregion
    }
}
