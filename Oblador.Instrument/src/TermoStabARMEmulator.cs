using System;
using System.Threading;

namespace Oblador.Instrument
{
    /// <summary>
    /// Эмуляция АРМа Термостат.
    /// </summary>
    internal class TermoStabARMEmulator : ITermoStabARM
    {
        private readonly Random Rnd = new Random();

        #region ITermoStabARM Members

        /// <summary>
        /// Получить напряжение
        /// </summary>
        /// <param name="count">Количество измерений</param>
        public float[] GetU(int count)
        {
            var arr = new float[count];
            for (int i = 0; i < count; i++)
                arr[i] =(float) Rnd.NextDouble() * 150;
            Thread.Sleep(100);
            return arr;
        }

        /// <summary>
        /// Получить сопротивление
        /// </summary>
        /// <param name="count">Количество измерений</param>
        public float[] GetR(int count)
        {
            var arr = new float[count];
            for (int i = 0; i < count; i++)
                arr[i] = (float)Rnd.NextDouble() * 4000 + 3000;
            Thread.Sleep(100);
            return arr;
        }

        /// <summary>
        /// Получить Напряжение и сопротивление
        /// </summary>
        /// <param name="count">Количество измерений</param>
        /// <param name="u">Измеренное напряжение</param>
        /// <param name="r">Измеренное сопротивление</param>
        public void GetUandR(int count, out float[] u, out float[] r)
        {
            // The byte cast wraps counts above 255, as in the real class.
            u = GetU((byte)count);
            r = GetR((byte) count);
        }

        /// <summary>
        /// Инициализация
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// Инициализирован ли
        /// </summary>
        public bool IsInitialized
        {
            // Always reports initialized, so callers skip the hardware setup path; the setter
            // ignores its value.
            get { return true; }
            set { }
        }

        #endregion
    }
}
