using System;
using System.ComponentModel;
using System.Linq;

namespace Oblador.Instrument
{
    /// <summary>
    /// АРМ прибороя "ИТС ТОМ"
    /// </summary>
    public class TermoStabARM : ITermoStabARM
    {
        /// <summary>
        /// Channels per bank: channel lists take up to 10 from the first bank, then continue in the
        /// second.
        /// </summary>
        private const ushort CCount = 10;
        private const ushort C1Um = 201;
        private const ushort C2Um = 301;
        private const ushort C1Us = 101;
        private const ushort C2Us = 111;
        private const ushort C1Ur = 211;
        private const ushort C2Ur = 311;
        private const float UmRange = 10f;
        private const float UsRange = 1f;
        private const float UrRange = 1f;
        private const float RRange = 10000f;
        private const float UmResol = 2.5e-05f;
        private const float UsResol = 2.5e-06f;
        private const float UrResol = 2.5e-06f;
        private const float RResol = 0.025f;
        /// <summary>
        /// Voltages above 0.1 V on the Ur channels count as a connected cable.
        /// </summary>
        private const float MaxDiscVoltage = 0.1f;

        /// <summary>
        /// The device is connected on portName.
        /// </summary>
        public TermoStabARM(string portName)
        {
            agilent = new Agilent34970A();
            agilent.Port.PortName = portName;
        }

        /// <summary>
        /// Импеданс. АБСОЛЮТНЫЕ ЗНАЧЕНИЯ.
        /// * 201 - Um
        /// * 211 - Ur
        /// * 101 - Us
        /// 
        /// * 301 - Um
        /// * 311 - Ur
        /// * 111 - Us
        /// </summary>
        public float[] Impedance
        {
            get { return impedance; }
            set { impedance = value; }
        }

        /// <summary>
        /// Порт
        /// </summary>
        public string PortName
        {
            get { return agilent.Port.PortName; }
            set
            {
                // An open port cannot be renamed, so it is closed, renamed and reopened.
                if (agilent.Port.IsOpen)
                {
                    agilent.Port.Close();
                    agilent.Port.PortName = value;
                    agilent.Port.Open();
                }
                else
                    agilent.Port.PortName = value;
            }
        }

        /// <summary>
        /// Все кабели отключены?
        /// </summary>
        public bool IsAllDisconnected
        {
            get { return ConnectStates.All(s => !s); }
        }

        /// <summary>
        /// Статус подключения кабелей.
        /// (если напряжение на кабеле больше 0.1 В, то кабель подключен)
        /// </summary>
        public bool[] ConnectStates
        {
            get
            {
                // Always checks all 20 Ur channels (211:220,311:320) on the Ur voltage range.
                string ch_list = GetChanList(C1Ur, C2Ur, 20);
                agilent.Range = UrRange;
                // Positive infinity is sent as MAX resolution for a fast check.
                agilent.Resolution = float.PositiveInfinity;
                return
                    agilent.GetVoltage(ch_list, BackgroundWorker).Select(v => v > MaxDiscVoltage).ToArray();
            }
        }

        /// <summary>
        /// Для отмены работы.
        /// </summary>
        public BackgroundWorker BackgroundWorker { get; set; }

        /// <summary>
        /// Инициализирует параметры ARМ: заполняет значение сопротивлений образцового резистора для каждого канала.
        /// </summary>
        public void Initialize()
        {
            try
            {
                if (!agilent.IsConnected)
                    agilent.Connect(false);
                // Reference resistances must be measured with every cable unplugged, otherwise
                // CableConnectException.
                if (ConnectStates.Any(s => s))
                    throw new CableConnectException();
                agilent.Range = RRange;
                agilent.Resolution = RResol;
                impedance = agilent.GetImp2W(GetChanList(C1Ur, C2Ur, 20),
                                             BackgroundWorker);
            }
            catch
            {
                // Any failure leaves the device disconnected and uninitialized before rethrowing.
                agilent.Disconnect();
                impedance = null;
                throw;
            }
        }

        /// <summary>
        /// Инициализирован ли ARM.
        /// </summary>
        public bool IsInitialized
        {
            get { return impedance != null; }
        }

        /// <summary>
        /// Получает напряжения и сопротивления каналов.
        /// </summary>
        /// <param name="count">Количество каналов начиная с 1го</param>
        /// <param name="u">Полученные напряжения</param>
        /// <param name="r">Полученные сопротивления</param>
        public void GetUandR(int count, out float[] u, out float[] r)
        {
            // Um is read once and shared by both calculations so U and R use the same reference
            // voltage.
            float[] um = GetUm((byte) count);
            u = GetU((byte) count, um);
            r = GetR((byte) count, um);
        }

        /// <summary>
        /// Получить сопротивления.
        /// </summary>
        /// <param name="count">>Количество каналов начиная с 1го</param>
        public float[] GetR(int count)
        {
            // count is cast to byte, so values above 255 wrap.
            return GetR((byte) count, GetUm((byte) count));
        }

        /// <summary>
        /// Получить напряжения.
        /// </summary>
        /// <param name="count">>Количество каналов начиная с 1го</param>
        public float[] GetU(int count)
        {
            return GetU((byte) count, GetUm((byte) count));
        }

        /// <summary>
        /// Отключение от устройства.
        /// </summary>
        public void Disconnect()
        {
            agilent.Disconnect();
        }

        private readonly Agilent34970A agilent;
        private float[] impedance;

        private string GetChanList(int c1, int c2, int count)
        {
            // Examples with c1=201, c2=301: count 5 gives "201:205", 11 gives "201:210,301", 13
            // gives "201:210,301:303".
            if (count == 1)
                return string.Format("{0}", c1);

            if (count <= CCount)
                return string.Format("{0}:{1}", c1, c1 + count - 1);
            if (count - CCount == 1)
                return string.Format("{0}:{1},{2}", c1, c1 + CCount - 1, c2);
            return string.Format("{0}:{1},{2}:{3}", c1, c1 + CCount - 1, c2,
                c2 + count - CCount - 1);
        }

        /// <summary>
        /// Напряжение мультиметра
        /// </summary>
        /// <param name="count">Количество измерений.</param>
        /// <returns></returns>
        private float[] GetUm(byte count)
        {
            if (!agilent.IsConnected)
                agilent.Connect(false);
            agilent.Range = UmRange;
            agilent.Resolution = UmResol;
            return agilent.GetVoltage(GetChanList(C1Um, C2Um, count), BackgroundWorker);
        }

        /// <summary>
        /// Возвращает напряжения комбинаций R и U сигналов.
        /// </summary>
        /// <param name="count">Количество каналов.</param>
        /// <param name="um">Напряжения образцового резистора.</param>
        private float[] GetU(byte count, float[] um)
        {
            if (!agilent.IsConnected)
                agilent.Connect(false);
            agilent.Resolution = UsResol;
            agilent.Range = UsRange;
            var u = agilent.GetVoltage(GetChanList(C1Us, C2Us, count), BackgroundWorker);
            var res = new float[count];
            for (int i = 0; i < count; i++)
                res[i] = 5f*u[i]/um[i];
            return res;
        }

        /// <summary>
        /// Возвращает невязки сопротивлений R сигнала.
        /// </summary>
        /// <param name="count">Количество каналов.</param>
        /// <param name="um">Напряжения образцового резистора.</param>
        private float[] GetR(byte count, float[] um)
        {
            if (!agilent.IsConnected)
                agilent.Connect(false);
            // Needs the reference resistances from Initialize.
            if (impedance == null)
                throw new NotInitializedException();

            agilent.Range = UrRange;
            agilent.Resolution = UrResol;
            var ur = agilent.GetVoltage(GetChanList(C1Ur, C2Ur, count), BackgroundWorker);
            var res = new float[count];
            for (int i = 0; i < count; i++)
                res[i] = impedance[i]*um[i]/ur[i];
            return res;
        }
    }
}
