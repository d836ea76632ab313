/*
 * Lazily creates one shared PgaReader; every GetReader call sets its port from the comPort setting
 * and opens it, rethrowing an open failure as a plain Exception carrying only the message.
 */
using BaseSensor_ns;
using Oblador.PGASensor;
using System;

namespace CorrectZeroPGAI
{
    internal class Factory
    {
        private static IReader reader;

        public static IReader GetReader()
        {
            if (reader == null)
            {
                reader = new PgaReader();
            }

            reader.setPort(Properties.Settings.Default.comPort);
            try
            {
                reader.Open();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }

            return reader;
        }
    }
}
