using System;
using System.Windows.Forms;
using Oblador.PGASensor;

namespace RegsReaderExample
{
    /// <summary>
    /// Shows the live registers 0–2 of the PGA309 on the port named on the command line.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            IPgaReader reader = new PgaReader(args[0]);
            reader.Open();
            Application.Run(new RegsReader(reader));
            reader.Close();
        }
    }
}
