/*
 * Defines an exception whose message is always the same fixed text asking for system
 * initialization.
 */
using System;

namespace Oblador.Instrument
{
    /// <summary>
    /// Необходимо провести инициализацию
    /// </summary>
    public class NotInitializedException : Exception
    {
        /// <summary>
        /// Overriding Message means any text passed to a base constructor is never shown here.
        /// </summary>
        public override string Message
        {
            get { return "Необходимо выполнить инициализацию системы"; }
        }
    }
}
