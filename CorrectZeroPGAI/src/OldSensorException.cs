/*
 * An application exception type, with an empty constructor and one that passes a message to its
 * base.
 */
using System;
using System.CodeDom.Compiler;

namespace CorrectZeroPGAI
{
    class OldSensorException : ApplicationException
    {
        public OldSensorException() {}

        public OldSensorException(string message) : base(message) {}
    }
}
