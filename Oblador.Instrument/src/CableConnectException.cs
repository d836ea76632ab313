using System;

namespace Oblador.Instrument
{
    /// <summary>
    /// Исключение при обрыве (некачественной пайке, также подпайке выводов) проводов жгута подключения измерительного прибора ARM
    /// </summary>
    public class CableConnectException : Exception
    {
        public override string Message
        {
            // The message is fixed, whatever the constructor was given.
            get { return "Отключите жгуты";}
        }
    }
}
