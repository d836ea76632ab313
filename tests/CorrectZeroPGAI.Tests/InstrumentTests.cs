using System;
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
                Assert.Equal(7, port.DataBits);
                Assert.True(settings.EqualsTo(port));
                port.DtrEnable = true;
                Assert.False(settings.EqualsTo(port));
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
