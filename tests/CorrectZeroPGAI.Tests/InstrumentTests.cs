/*
 * Tests instrument pieces: AgilentSettings applied to a SerialPort and compared back with it,
 * TermoStabARM's start-up commands sent over a pseudo-terminal opened by a python3 child process,
 * and ComboBoxPairs filled from a two-column array. The pseudo-terminal test needs python3 on the
 * path and a system with pty support.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;
using Oblador.Instrument;
using Xunit;

namespace CorrectZeroPGAI.Tests
{
    public class InstrumentTests
    {
        [Fact]
        public void SettingsConfigureAPortThatThenEqualsThem()
        {
            var settings = AgilentSettings.Default;
            settings.Parity = Parity.Even;
            settings.BaudRate = 9600;
            using (var port = new SerialPort())
            {
                settings.ConfigurePort(port);
                // Seven data bits were not set by the test, so ConfigurePort takes them from the
                // default settings.
                Assert.Equal(7, port.DataBits);
                Assert.True(settings.EqualsTo(port));
                // EqualsTo also compares DtrEnable, so changing it alone makes the port differ.
                port.DtrEnable = true;
                Assert.False(settings.EqualsTo(port));
            }
        }

        [Fact]
        public void ThermostatArmConnectsOnItsPortAndChecksCablesOnTheVoltRange()
        {
            // A pseudo-terminal stands for the instrument's port and prints what was written to it.
            // Nothing answers, so Initialize ends in the instrument's timeout and disconnects.
            var port = Process.Start(new ProcessStartInfo("python3", "-")
                { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
            try
            {
                // The script prints the slave device name, then collects what arrives on the
                // master until SYST:LOC is seen or ten seconds pass without data, and prints it
                // with carriage returns removed.
                port.StandardInput.Write(
                    "import os, pty, select\n" +
                    "m, s = pty.openpty()\n" +
                    "print(os.ttyname(s), flush=True)\n" +
                    "text = b''\n" +
                    "while b'SYST:LOC' not in text and select.select([m], [], [], 10)[0]: text += os.read(m, 256)\n" +
                    "print(text.decode().replace('\\r', ''))\n");
                // Closing stdin ends the script text, so python3 starts running it.
                port.StandardInput.Close();
                // The first output line is the device path, read before Initialize opens it.
                var arm = new TermoStabARM(port.StandardOutput.ReadLine());

                Assert.Equal("Agilent не отвечает", Assert.Throws<TimeoutException>(() => arm.Initialize()).Message);
                // Initialize sends SYST:REM and a DC voltage query on channels 211–220 and
                // 311–320, and on the timeout still sends SYST:LOC before throwing.
                Assert.Equal(new[] { "SYST:REM", "MEAS:VOLT:DC? 1,MAX, (@211:220,311:320)", "SYST:LOC" },
                    port.StandardOutput.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
            }
            finally
            {
                // Kills the script only if it is still waiting, as after an early failed
                // assertion.
                if (!port.HasExited)
                    port.Kill();
            }
        }

        [Fact]
        public void ComboBoxPairsTakeValueAndTextColumns()
        {
            Window.Ui(() =>
            {
                using (var combo = new ComboBoxPairs())
                using (var form = new System.Windows.Forms.Form())
                {
                    form.Controls.Add(combo);
                    // Each row is a value and its text: SelectedValue gives the first column and
                    // Text the second, and an array whose second dimension is not 2 throws
                    // ArgumentException.
                    combo.AddItems(new object[,] { { 4800, "4800 бод" }, { 9600, "9600 бод" } });
                    form.Show();
                    combo.SelectedIndex = 1;
                    Assert.Equal(9600, combo.SelectedValue);
                    Assert.Equal("9600 бод", combo.Text);
                    Assert.Throws<ArgumentException>(() => combo.AddItems(new object[1, 3]));
                }
            });
        }
    }
}
