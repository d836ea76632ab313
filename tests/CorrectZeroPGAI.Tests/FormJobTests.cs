/*
 * Drives the main window through Window.Run against a Pga309 process serving an image file, then
 * checks the labels, the message boxes raised and the words written to the file. Clicks go by
 * handler name, typed text by control name, and x.Answer sets the DialogResult given to a question
 * box. Each Pga309 sits in a using block, so its process is stopped and its image deleted when the
 * test ends.
 */
using System.Windows.Forms;
using BaseSensor_ns;
using Xunit;

namespace CorrectZeroPGAI.Tests
{
    /// <summary>
    /// The window's jobs, each from its button or callback, against the PGA309 stand-in on the
    /// sample image: TP 12345, OBLADOR15, zero code 30000 at word 18, Kkvz 1000, firstkVz 30000.
    /// </summary>
    public class FormJobTests
    {
        [Fact]
        public void ReadShowsTheSensor()
        {
            using (new Pga309(Pga309.Sample()))
            {
                var w = Window.Run(x =>
                {
                    x.Click("btnRead_Click");
                    Assert.Equal("Номер ТП: 12345", x.Text("lbTPnum"));
                    Assert.Equal("Тип датчика: OBLADOR15", x.Text("lbSensorType"));
                    Assert.Equal("Количество обнулений: 0", x.Text("lbZeroCount"));
                    Assert.StartsWith("Последнее обнуление: ", x.Text("lbLastZero"));
                    Assert.Equal("1000", x.Text("tbKkvz"));
                    // Zero code and firstkVz are both 30000 in the sample, and the bracketed shift
                    // reads 0.000.
                    Assert.Equal("Возможная корректировка нуля: -0.800 +0.800 (0.000)", x.Text("lbZeroCorrect"));
                    Assert.Equal(3, ((DataGridView)x.Form.Controls.Find("dataGridView1", true)[0]).Rows.Count);

                    // The refresh after a recalculation touches the window from its own thread only.
                    Control.CheckForIllegalCrossThreadCalls = true;
                    try
                    {
                        // The flag is static and shared by every test, so finally puts it back
                        // even when UpCalc throws.
                        x.Form.UpCalc();
                    }
                    finally
                    {
                        Control.CheckForIllegalCrossThreadCalls = false;
                    }
                });
                // Neither reading nor refreshing raises any message box.
                Assert.Empty(w.Boxes);
            }
        }

        [Fact]
        public void ReadReportsAFailedChecksumAndAnUnknownType()
        {
            var image = Pga309.Sample();
            // A flipped bit at byte 20 fails the second checksum group; the window shows it in one
            // box instead of letting the exception escape.
            image[20] ^= 1;
            using (new Pga309(image))
                Assert.EndsWith("Ошибка контрольной суммы 2", Assert.Single(Window.Run(x => x.Form.ReadAll()).Boxes));
            // PGA309new is a type the window does not handle, so reading ends in the unknown-type
            // box.
            using (new Pga309(Pga309.Sample(d => d.DeviceType = DeviceType.PGA309new)))
                Assert.EndsWith("Неизвестный тип датчика", Assert.Single(Window.Run(x => x.Form.ReadAll()).Boxes));
        }

        [Fact]
        public void CorrectByVoltmeterWritesTheZero()
        {
            using (var pga = new Pga309(Pga309.Sample()))
            {
                var w = Window.Run(x =>
                {
                    x.Form.ReadAll();
                    // Both a comma and a dot are taken as the decimal separator: 3,8 and 4.0 parse
                    // to 3.8 and 4.0.
                    x.Type("tbCurrent", "3,8");
                    x.Type("tbNecessary", "4.0");
                    x.Click("btnCorrect_Click");
                });
                Assert.Empty(w.Boxes);
                // The 0.2 difference moves the zero code from 30000 to 30200, matching 0.2 × Kkvz
                // 1000, and the word at 220 goes from 0 to 1.
                Assert.Equal(30200, pga.Word(18));
                Assert.Equal(1, pga.Word(220));
                // Only their sum is checked: at least one of the words at 222, 224 and 226 is
                // written along with the correction.
                Assert.NotEqual(0, pga.Word(222) + pga.Word(224) + pga.Word(226));
            }
        }

        [Fact]
        public void CorrectionOutsideTheRangeIsRefusedAndAnotherSensorAsksFirst()
        {
            using (var pga = new Pga309(Pga309.Sample()))
            {
                var w = Window.Run(x =>
                {
                    x.Form.ReadAll();
                    // An empty field is refused as an invalid value; a current of 3 puts the zero
                    // outside the allowed range, so word 18 stays 30000 after both clicks.
                    x.Type("tbCurrent", "");
                    x.Click("btnCorrect_Click");
                    x.Type("tbCurrent", "3");
                    x.Click("btnCorrect_Click");
                    Assert.Equal(30000, pga.Word(18));

                    // Writing 54321 at byte 128 changes the TP number on the sensor behind the
                    // window, so the next correction asks whether to go on with another sensor;
                    // answering No writes nothing.
                    pga.Reader.WriteToEEPROM(54321, 128);
                    x.Answer = DialogResult.No;
                    x.Type("tbCurrent", "3.9");
                    x.Click("btnCorrect_Click");
                });
                // Three boxes in order: the invalid value, the out-of-range zero and the TP
                // question, with the count at 220 still 0.
                Assert.Equal(3, w.Boxes.Count);
                Assert.Equal("Некорректное значение", w.Boxes[0]);
                Assert.EndsWith("ноль выходит за допустимые пределы.", w.Boxes[1]);
                Assert.StartsWith("Номер ТП подключенного датчика не соответствует", w.Boxes[2]);
                Assert.Equal(30000, pga.Word(18));
                Assert.Equal(0, pga.Word(220));
            }
        }

        [Fact]
        public void ManualStepsAreWritten()
        {
            using (var pga = new Pga309(Pga309.Sample()))
            {
                Window.Run(x =>
                {
                    x.Form.ReadAll();
                    x.Click("btnFineUp_Click");
                    x.Click("btnCoarseDown_Click");
                });
                // A fine step is 4 codes and a coarse step 64, so 30000 + 4 - 64 = 29940, and each
                // step adds one to the word at 220.
                Assert.Equal(30000 + 4 - 64, pga.Word(18));
                Assert.Equal(2, pga.Word(220));
            }
            // With the zero code at 60, a coarse step down would go below zero (60 - 64); it is
            // refused with the out-of-range message and neither word 18 nor the count changes.
            using (var pga = new Pga309(Pga309.Sample(d => d.TempPoints[0].ZeroAdjustmentDAC = 60)))
            {
                var w = Window.Run(x =>
                {
                    x.Form.ReadAll();
                    x.Click("btnCoarseDown_Click");
                });
                Assert.EndsWith("ноль выходит за допустимые пределы.", Assert.Single(w.Boxes));
                Assert.Equal(60, pga.Word(18));
                Assert.Equal(0, pga.Word(220));
            }
        }

        [Fact]
        public void KkvzIsWrittenAndABadValueRefused()
        {
            using (var pga = new Pga309(Pga309.Sample()))
            {
                var w = Window.Run(x =>
                {
                    x.Form.ReadAll();
                    // 65536 does not fit in a 16-bit word and is refused without a write; 1234 is
                    // then written at byte 216.
                    x.Type("tbKkvz", "65536");
                    x.Click("btnWriteKkvz_Click");
                    Assert.Equal(1000, pga.Word(216));
                    x.Type("tbKkvz", "1234");
                    x.Click("btnWriteKkvz_Click");
                });
                Assert.Equal(new[] { "Некорректное значение" }, w.Boxes);
                Assert.Equal(1234, pga.Word(216));
            }
        }

        [Fact]
        public void FactoryZeroIsRestored()
        {
            // The zero code is set to 31000; restoring puts back 30000, the value firstkVz holds
            // in the sample.
            using (var pga = new Pga309(Pga309.Sample(d => d.TempPoints[0].ZeroAdjustmentDAC = 31000)))
            {
                var w = Window.Run(x =>
                {
                    x.Form.ReadAll();
                    x.Click("btnResetZero_Click");
                });
                Assert.Equal(new[] { "Восстановление нуля прошло успешно" }, w.Boxes);
                Assert.Equal(30000, pga.Word(18));
            }
        }
    }
}
