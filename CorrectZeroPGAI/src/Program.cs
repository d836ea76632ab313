using System;
using System.Windows.Forms;
using BaseSensor_ns;

namespace CorrectZeroPGAI
{
    static class Program
    {
        /// <summary>
        /// Opens the reader on the configured port, hands it to every sensor memory and shows the
        /// window. A port that cannot be opened is reported and the program ends.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                BaseMemory.setReader(Factory.GetReader());
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            var form = new Form1();
            new Presenter(form);
            Application.Run(form);
        }
    }
}
