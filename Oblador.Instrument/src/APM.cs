using System;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using log4net;
using Oblador.Instrument;

namespace Oblador.Instrument
{
    /// <summary>
    /// Представляет собой класс, управляющий Automatic Regulation Meter (AMR, APM).
    /// Управление осуществляется с помощью прибора Agilent 34970A, подключенного
    /// к интерфейсному адаптеру 34950A. Этот прибор кроме измерения напряжений
    /// по 16 каналам может формировать сигнал с помощью цифровых выходов, что
    /// используется в данном приборе для управления 3 стабилизаторами напряжения (3.3, 5 и 24 В),
    /// один из которых подключается к мультиплексору и через него к прибору.
    /// В разное время к исследуемому прибору можно подключать только один стабилизатор напряжения,
    /// получая его с соответствующего порта. Также с помощью мультиплексора осуществляется
    /// подаче в систему напряжения опорного штатного датчика.
    /// </summary>
    public class Agilent34970ARM : IDigitPsiArm
    {
        /// <summary>
        /// Set only at the end of Connect or by ConnectWithoutTest; a failed check leaves it false.
        /// </summary>
        private bool isConnected;
        /// <summary>
        /// Set only by the 3.3 V check in Connect; PowerVolts refuses 3.3 V while it is false.
        /// </summary>
        private bool power3_3Ok = false;
        protected readonly Agilent34970A agilent = new Agilent34970A();

        protected static readonly ILog LOG = LogManager.GetLogger(typeof(Agilent34970ARM));

        /// <summary>
        /// Last value passed to SetPower, so it reflects the requested supply rather than a reading
        /// from the unit.
        /// </summary>
        private SensorPower powerVolts;

        /// <summary>
        /// Максимальное отклонение напряжения от эталонного (задействуется в процедуре
        /// начальной инициализации)
        /// </summary>
        private const double maxDeviation = 0.1;

        #region Номера каналов

        /// <summary>
        /// Измерение напряжения питания 24В с выхода стабилизатора
        /// </summary>
        protected const int cnMeasPowerFromCable = 211;

        /// <summary>
        /// Измерение напряжения питания с выхода стабилизатора (3.3, 5 или 24В)
        /// </summary>
        protected const int cnMeasPower = 213;

        /// <summary>
        /// Включить стабилизатор 5В
        /// </summary>
        protected const int cnSet5V = 311;
        /// <summary>
        /// Включить стабилизатор 24В
        /// </summary>
        protected const int cnSet24V = 312;
        /// <summary>
        /// Включить стабилизатор 3.3В
        /// </summary>
        protected const int cnSet3_3V = 313;
        /// <summary>
        /// Отключить все стабилизаторы
        /// </summary>
        protected const int cnNoPower = 319;

        /// <summary>
        /// Включить датчик
        /// </summary>
        protected const int cnSensorSelect = 301;

        /// <summary>
        /// Измерение напряжения каналов с выходов датчиков (от 201 до 210)
        /// </summary>
        protected const int cnMeasureVoltage = 201;

        /// <summary>
        /// Измерение тока каналов с выходов датчиков (от 101 до 110)
        /// </summary>
        protected const int cnMeasureCurrent = 101;

        #endregion

        /// <summary>
        /// Ссылка на родительский обект <see cref="Form"/> для управления потоками
        /// при выводе сообщений на экран, когда управление осуществляется непосредственно
        /// из формы.
        /// </summary>
        public Form OwnerForm { get; set; }

        /// <summary>
        /// Fixed at ten because the sensor channels span 101..110, 201..210 and 301..310.
        /// </summary>
        public int SensorsCount { get { return 10; } }

        /// <summary>
        /// Written by the SelectedSensor setter but never read; the getter asks the unit instead.
        /// </summary>
        private int selectedSensor = -1;

        public Agilent34970ARM()
        {
            // Must be set before Connect opens the port.
            agilent.Port.BaudRate = 57600;
        }

        public bool Is3_3powerOK
        {
            get { return power3_3Ok; }
        }

        /// <summary>
        /// Инициализация. Выполнение процедуры проверки работоспособности всех
        /// источников напряжения и сравнения полученных значений с данными
        /// от эталонного стенда. В случае расхождения выводится сообщение.
        /// </summary>
        /// <exception cref="Exception"></exception>
        public virtual void Connect()
        {
            LOG.Info("Начата инициализация АРМ");

            try
            {
                agilent.Connect(false);
                agilent.DisplayText("INIT ARM");

                const string notValidErrorFormat = "Напряжение питания {0} В вне нормы - {1} (отклонение {2})";

                #region Проверка питания 3.3, 5 и 24В

                // Order matters: 3.3 V and 5 V are checked first, the harness check runs next, and
                // 24 V comes last so that the final step can switch it straight off.
                SetPower(SensorPower.v3_3);
                float value = MeasurePower();
                LOG.InfoFormat("3.3V = {0}", value);
                
                // Relative deviation: with maxDeviation 0.1 a reading of 3.0 V gives 0.3/3.3 ≈
                // 0.09 and passes, while 2.9 V gives ≈ 0.12 and fails.
                if (Math.Abs(value - 3.3) / 3.3 > maxDeviation)
                {
                    power3_3Ok = false;
                    Invoke(new MethodInvoker(
                                  () =>
                                  MessageBox.Show(OwnerForm, string.Format(notValidErrorFormat, 3.3, value, value - 3.3), string.Empty,
                                                  MessageBoxButtons.OK,MessageBoxIcon.Exclamation))
                        );
                }
                else
                {
                    power3_3Ok = true;
                }


                SetPower(SensorPower.v5);
                value = MeasurePower();
                LOG.InfoFormat("5V = {0}", value);
                if (Math.Abs(value - 5) / 5 > maxDeviation)
                    throw new Exception(String.Format(notValidErrorFormat, 5, value, value - 5));
                
                 
                #endregion;

                #region Проверка отсутствия напряжения на каналах 101-110
                // 5 V is still switched on here; the readings below must stay under 0.05 V, so any
                // voltage on the current inputs or the cable channel means a harness is still
                // attached.
                agilent.Monitor(cnMeasPower);

                agilent.Range = 10;
                agilent.Resolution = 0.00001f;

                // Builds "101:110,211", so values holds ten current-channel readings followed by
                // channel 211 at index 10.
                var channels = string.Concat(cnMeasureCurrent, ":", cnMeasureCurrent + 9, ",", cnMeasPowerFromCable);
                var values = agilent.GetVoltage(channels);
                
                LOG.Info("Напряжения на каналах " + channels + " - " + 
                    values.Aggregate(new StringBuilder(), ((sb, v) => sb.Append(v).Append(" "))));
                
                // Index 0..9 maps to channel 101..110; index 10 maps to 211, hence the maxIndex >
                // 9 test below.
                var maxIndex = Array.IndexOf(values, values.Max());
                
                if (values.Any(val => val > 0.05))
                {
                    throw new Exception("Оключите жгуты. Напряжение на канале " +
                                        (maxIndex > 9 ? cnMeasPowerFromCable : cnMeasureCurrent + maxIndex) + " - "
                                        + values.Max());
                }
                #endregion

                #region Проверка на напряжение 24В (в последнюю очередь, чтобы точно потом отключить напряжение)

                SetPower(SensorPower.v24);
                value = MeasurePower();
                LOG.InfoFormat("24V = {0}", value);
                if (Math.Abs(value - 24) / 24 > maxDeviation)
                    throw new Exception(String.Format(notValidErrorFormat, 24, value, value - 24));
                #endregion

                // Goes through the property rather than SetPower; with none this skips the 24 V
                // confirmation and switches every supply off.
                PowerVolts = SensorPower.none;
                agilent.ClearText();
                isConnected = true;
            }
            catch (Exception x)
            {
                agilent.Disconnect();
                throw new Exception(x.Message);
            }
        }

        /// <summary>
        /// Opens the link without any supply checks, so power3_3Ok stays false and 3.3 V cannot be
        /// switched on.
        /// </summary>
        public virtual void ConnectWithoutTest()
        {
            LOG.Info("Начата инициализация АРМ");

            try
            {
                agilent.Connect(false);
                isConnected = true;
            }
            catch (Exception x)
            {
                agilent.Disconnect();
                throw new Exception(x.Message);
            }
        }

        /// <summary>
        /// Находиться в состоянии подключения к Пси АЦЛ
        /// </summary>
        public bool IsConnected
        {
            get { return isConnected; }
        }

        /// <summary>
        /// Отключение, сброс переменных (isInitialized) и перевод 
        /// прибора в локальный режим управления.
        /// </summary>
        public void DisConnect()
        {
            // Disconnect is called only while the port is open; isConnected is cleared in either
            // case.
            if (agilent.Port.IsOpen)
                agilent.Disconnect();
            isConnected = false;
        }

        public SerialPort Port
        {
            get { return agilent.Port; }
        }

        /// <summary>
        /// Измерение напряжения питания
        /// </summary>
        /// <returns></returns>
        public float MeasurePower()
        {
            agilent.Range = 50;
            agilent.Resolution = 0.0001f;
            return agilent.GetVoltage(cnMeasPower.ToString(CultureInfo.InvariantCulture))[0];
        }

        /// <summary>
        /// Измерение напряжения питания выходного с удлинительного кабеля
        /// </summary>
        /// <returns></returns>
        public float MeasurePowerFromCable()
        {
            agilent.Range = 50;
            agilent.Resolution = 0.0001f;
            return agilent.GetVoltage(cnMeasPowerFromCable.ToString(CultureInfo.InvariantCulture))[0];
        }

        /// <summary>
        /// Установка режима работы коммутатора (3.3, 5, 24В, отключить)
        /// </summary>
        /// <param name="value"></param>
        private void SetPower(SensorPower value)
        {
            LOG.InfoFormat("SetPower {0}", value);

            switch (value)
            {
                case SensorPower.none:
                    agilent.SendFunction("ROUT:CLOS:EXCL", cnNoPower.ToString(CultureInfo.InvariantCulture));
                    break;
                case SensorPower.v5:
                    agilent.SendFunction("ROUT:CLOS:EXCL", cnSet5V.ToString(CultureInfo.InvariantCulture));
                    break;
                case SensorPower.v24:
                    agilent.SendFunction("ROUT:CLOS:EXCL", cnSet24V.ToString(CultureInfo.InvariantCulture));
                    break;
                // 3.3 V needs two relays: 311 is closed exclusively, then 313 is added without
                // opening 311.
                case SensorPower.v3_3:
                    agilent.SendFunction("ROUT:CLOS:EXCL", cnSet5V.ToString(CultureInfo.InvariantCulture));
                    agilent.SendFunction("ROUT:CLOS", cnSet3_3V.ToString(CultureInfo.InvariantCulture));
                    break;
            }
            // Gives the supply time to settle before anything measures it.
            Thread.Sleep(500);
            powerVolts = value;

            agilent.Range = 50;
            agilent.Resolution = 0.0001f;
            // Reconfigures channel 213 for DC volts and monitors it after every switch, so the
            // front panel shows the supply that is now selected.
            agilent.ConfigureChannel("VOLT:DC", cnMeasPower.ToString(CultureInfo.InvariantCulture));

            agilent.Monitor(cnMeasPower);
        }

        /// <summary>
        /// Установка напряжреняи питания в ходовой канал для подключения
        /// исследуемого прибора
        /// </summary>
        public SensorPower PowerVolts
        {
            get { return powerVolts; }

            set
            {
                // The operator must confirm 24 V first; cancelling switches every supply off
                // rather than leaving the previous one on.
                if (value == SensorPower.v24)
                {
                    DialogResult res = DialogResult.Cancel;
                    Invoke(new MethodInvoker(
                               () => res =
                                     MessageBox.Show(OwnerForm, "Вы уверены, что хотите включить 24 вольта?",string.Empty,
                                                     MessageBoxButtons.OKCancel,
                                                     MessageBoxIcon.Exclamation)));
                    if (res == DialogResult.Cancel)
                    {
                        SetPower(SensorPower.none);
                        return;
                    }
                } else if (value == SensorPower.v3_3 && !Is3_3powerOK)
                {
                    // Every supply is switched off before the exception is thrown, so nothing
                    // stays powered after a refused request.
                    SetPower(SensorPower.none);
                    throw new NotImplementedException("Напряжение 3,3В не прошло проверку при инициализации и не может быть включено");
                }

                SetPower(value);
            }
        }

        /// <summary>
        /// Установка текущего датчика, измерение тока которого будет осуществляться
        /// </summary>
        public int SelectedSensor
        {
            get
            {
                // Queries relays 301..310; index i in the result stands for sensor i, and -1 means
                // none is closed.
                var values = agilent.GetFunction("ROUT:CLOS?", "301:310", null);
                var activeChannelsCount = values.Count(i => i > 0);
                
                // More than one closed relay is treated as a fault instead of returning the first
                // one.
                if (activeChannelsCount > 1)
                    throw new Exception("Должно быть активно не более одного датчика. А активно - " + activeChannelsCount);

                for (int i = 0; i < values.Length; i++)
                    if (values[i] == 1)
                        return i;
                return -1;
            }

            set
            {
                var values = agilent.GetFunction("ROUT:CLOS?", "301:310", null);
                // Opens every other closed sensor relay before closing the new one, so two sensors
                // are never connected together. A negative value only opens relays.
                for (int i = 0; i < values.Length; i++ )
                    if (values[i] == 1 && i != value)
                        agilent.SendFunction("ROUT:OPEN", (cnSensorSelect + i).ToString());

                if (value >= 0)
                    agilent.SendFunction("ROUT:CLOS", (cnSensorSelect + value).ToString());
                selectedSensor = value;
                Thread.Sleep(10);
            }
        }

        private void Invoke(MethodInvoker method)
        {
            if (OwnerForm != null && OwnerForm.InvokeRequired)
                OwnerForm.Invoke(method);
            else
                method();
        }
    }

    public class Agilent34970ArmMeas : Agilent34970ARM, ICalibrateARM
    {
        /// <summary>
        /// Four-wire resistances of channels 101..110, read in Connect; MeasureSelected divides by
        /// them in current mode.
        /// </summary>
        private float[] Impedance;

        public Agilent34970ArmMeas()
        {
        }

        /// <summary>
        /// Инициализация. Выполнение процедуры проверки работоспособности всех
        /// источников напряжения и сравнения полученных значений с данными
        /// от эталонного стенда. В случае расхождения выводится сообщение.
        /// </summary>
        /// <exception cref="Exception"></exception>
        public override void Connect()
        {
            // Errors from base.Connect reach the caller; an error in the resistance step
            // disconnects the unit and reaches the caller too.
            base.Connect();
            try
            {
                agilent.DisplayText("INIT ARM");

                agilent.Range = 1000;
                agilent.Resolution = 0.001f;
                Impedance = agilent.GetImp4W("101:110");

                LOG.Info("Значения резисторов: " + Impedance.Aggregate(new StringBuilder(), ((sb, v) => sb.Append(v.ToString("0.000")).Append(" "))));

                agilent.ClearText();
            }
            catch
            {
                DisConnect();
                throw;
            }
        }

        /// <summary>
        /// Измерение выходных значений электронных датчиков. Значения, полученные
        /// для датчиков с выходным током, предварительно преобразуются.
        /// </summary>
        /// <param name="count">Количество.</param>
        /// <returns>Массив значений.</returns>
        public float[] Measure(int count)
        {
            // Moves through sensors 0..count-1, so count should not exceed SensorsCount.
            var values = new float[count];
            for (var i = 0; i < count; i++)
            {
                SelectedSensor = i;
                values[i] = MeasureSelected();
            }
            return values;
        }

        /// <summary>
        /// Измерение выходного значения текущего электронного датчика. В случае
        /// необходимости полученное значение будет преобразовано.
        /// </summary>
        /// <returns>Скорректированное выходное значение текущего комплектного датчика.</returns>
        public float MeasureSelected()
        {
            // SelectedSensor is read from the unit twice here and again below, and each read is a
            // query; -1 gives channel 100 or 200.
            var channel = OutputMode == SensorOutputMode.Current ? cnMeasureCurrent + SelectedSensor : cnMeasureVoltage + SelectedSensor;

            agilent.Range = 10;
            agilent.Resolution = 0.00001f;

            agilent.ConfigureChannel("VOLT:DC", channel.ToString(CultureInfo.InvariantCulture));
            // Sets a 0.2 s delay on the channel before Read, giving the relay time to settle.
            agilent.SendFunction("ROUT:CHAN:DELAY 0.2,", channel.ToString(CultureInfo.InvariantCulture));
            var value = agilent.Read();
            agilent.Monitor(channel);
            if (OutputMode == SensorOutputMode.Current)
                return value[0]/Impedance[SelectedSensor]*1000; //   Метод вернет значение в мА
            return value[0];

        }

        /// <summary>
        /// Sets up the same channel as MeasureSelected but only monitors it, without reading or
        /// changing the relays.
        /// </summary>
        public void MonitorOutput(int sensorIndex)
        {
            var channel = OutputMode == SensorOutputMode.Current ? cnMeasureCurrent + sensorIndex : cnMeasureVoltage + sensorIndex;

            agilent.Range = 10;
            agilent.Resolution = 0.00001f;

            agilent.ConfigureChannel("VOLT:DC", channel.ToString(CultureInfo.InvariantCulture));
            agilent.SendFunction("ROUT:CHAN:DELAY 0.2,", channel.ToString(CultureInfo.InvariantCulture));
            agilent.Monitor(channel);

        }

        /// <summary>
        /// На прибор может подаваться выходное напряжение или ток
        /// </summary>
        public SensorOutputMode OutputMode { get; set; }

        /// <summary>
        /// Channel 213 is the supply channel, the same one as cnMeasPower.
        /// </summary>
        public float MeasureVref()
        {
            agilent.Range = 50;
            agilent.Resolution = 0.00001f;
            return agilent.GetVoltage(cnMeasPower.ToString(CultureInfo.InvariantCulture))[0];
        }
    }
}
