/*
 * Shows a small window that polls the first three PGA registers through an IPgaReader. The Shown
 * event starts a background worker, which reads registers 0, 1 and 2 every 300 ms and pushes the
 * text to the label on the UI thread. Polling continues until FormClosing requests cancellation.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace Oblador.PGASensor
{
    public partial class RegsReader : Form
    {
        private readonly IPgaReader reader;

        public RegsReader(IPgaReader reader)
        {
            InitializeComponent();
            this.reader = reader;
        }

        /// <summary>
        /// Поток чтения значений регистров
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            while (!backgroundWorker1.CancellationPending)
            {
                string text;
                try
                {
                    text = string.Format("TempADC = {0}\r\nZeroDAC = {1}\r\nGainDAC = {2}",
                                         reader.ReadFromPGARegister(0),
                                         reader.ReadFromPGARegister(1),
                                         reader.ReadFromPGARegister(2)
                                        );
                }
                catch (Exception exc)
                {
                    // A read failure shows its message in place of the values, and polling
                    // continues.
                    text = exc.Message;
                }
                try
                {
                    // Label changes must run on the UI thread, and any Invoke failure is swallowed
                    // so the loop ends only on cancellation.
                    Invoke(new MethodInvoker(() => label1.Text = text));
                }
                catch
                {
                }
                Thread.Sleep(300);
            }
        }

        private void RegsReader_FormClosing(object sender, FormClosingEventArgs e)
        {
            backgroundWorker1.CancelAsync();
        }


        private void RegsReader_Shown(object sender, EventArgs e)
        {
            backgroundWorker1.RunWorkerAsync();
        }

        private void RegsReader_Load(object sender, EventArgs e)
        {

        }
    }
}
