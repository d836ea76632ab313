namespace Oblador.Instrument
{
    /// <summary>
    /// Интерфейс класса, предназначенного для считывания коэффициентов из
    /// PSi числового датчика положения и считывания их выходных
    /// напряжений и токов для различных температур нагрева рабочей камеры
    /// </summary>
    public interface ITermoStabARM
    {
        /// <summary>
        /// Измерение напряжений на группе пирометров
        /// </summary>
        /// <param name="count">Количество, как правило +2 к количеству пирометров,
        /// так как первые два датчика не выводятся на клемму регулятора</param>
        /// <returns></returns>
        float[] GetU(int count);

        /// <summary>
        /// Измерение сопротивлений на группе платиновых термометров (Pt1000)
        /// </summary>
        /// <param name="count">Количество, как правило +2 к реальному количеству термометров,
        /// так как первые два датчика не выводятся на клемму регулятора</param>
        /// <returns>Массив с сопротивлениями</returns>
        float[] GetR(int count);


        /// <summary>
        /// Returns both arrays from a single call.
        /// </summary>
        void GetUandR(int count, out float[] u, out float[] r);

        /// <summary>
        /// Инициализация АРМа
        /// </summary>
        void Initialize();

        bool IsInitialized { get; }
    }
}
