/*
 * Checks that a RegsReader form built on a sample Pga309's reader fills its label with the
 * register values. It pumps messages on the shared test UI thread until the label text changes.
 */
using System.Diagnostics;
using System.Windows.Forms;
using Oblador.PGASensor;
using Xunit;

namespace CorrectZeroPGAI.Tests
{
    public class RegsReaderTests
    {
        [Fact]
        public void ShowsTheRegistersOfThePga()
        {
            using (var pga = new Pga309(Pga309.Sample(), 1234))
            {
                // Window.Ui runs the body on the single test UI thread and rethrows any failed
                // assertion here.
                Window.Ui(() =>
                {
                    using (var form = new RegsReader(pga.Reader))
                    {
                        form.Show();
                        var label = form.Controls.Find("label1", true)[0];
                        var watch = Stopwatch.StartNew();
                        // The label keeps its designer text until the form writes the register
                        // values. DoEvents lets that happen on this thread, and the five-second
                        // limit ends the wait if it never does.
                        while (label.Text == "label1" && watch.ElapsedMilliseconds < 5000)
                            Application.DoEvents();
                        form.Close();
                        Assert.Equal("TempADC = 1234\r\nZeroDAC = 30000\r\nGainDAC = 32768", label.Text);
                    }
                });
            }
        }
    }
}
