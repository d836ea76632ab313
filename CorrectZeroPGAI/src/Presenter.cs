/*
 * Owns one PgaSensor and plugs its private operations into Form1's delegate properties, so the
 * form drives the sensor only through this class. Each operation is a lambda passed to Do, which
 * runs it on a ProgressWorker against the same shared sensor object. Do then redraws the form from
 * that sensor, or shows the error in a dialog. Writes first change fields of the in-memory sensor
 * and then call WriteAllChanges, so a rejected change must be undone in memory before it throws.
 */
using System;
using Oblador.AnalogCalibrator;
using Oblador.Controls;
using System.Windows.Forms;
using System.Threading;

namespace CorrectZeroPGAI
{
    class Presenter
    {
        Form1 View;
        private PgaSensor sensor;

        
        /// <summary>
        /// Assigns every delegate the form invokes, so the form must be passed here before any
        /// button is used.
        /// </summary>
        public Presenter(Form1 view)
        {
            sensor = new PgaSensor(0);
            View = view;
            View.ReadAll = new Action(ReadAll);
            View.CorrectZero = new Action<int>(CorrectZero);
            View.AutoCorrectZero = new Action<double>(AutoCorrectZero);
            View.WriteKkvz = new Action<UInt16>(WriteKkvz);
            View.UpCalc = new Action(UpCalc);
            View.checkNumTp = new Func<bool>(checkNumTp);
            View.checkZero = new Func<bool>(checkZero);
            View.ResetZero = new Action(ResetZero);
        }

        private void ResetZero()
        {
            Do(sens =>
            {
                Thread.Sleep(500);
                // Copies readCalibratedkVz into the first temperature point, writes it, then
                // succeeds only if readkVz differs from it by at most 1.
                sens.TempPoints[0].ZeroAdjustmentDAC = sens.readCalibratedkVz();
                sens.WriteAllChanges();
                if (Math.Abs(sens.TempPoints[0].ZeroAdjustmentDAC - sens.readkVz()) < 2)
                    MessageBox.Show("Восстановление нуля прошло успешно", "Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Information);
                else MessageBox.Show("Ошибка восстановления нуля", "Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }, "Восстановление заводского нуля");
        }

        private bool checkNumTp()
        {
            bool ret = false;
            Do(sens => {
                // Compares the TP number held in memory with the one read from the device.
                if (sens.TpNumber == sens.readNumTp())
                    ret = true;
                else ret =  false;
            }, "Проверка номера ТП pga");
            return ret;
        }

        private bool checkZero()
        {
            bool ret = false;
            Do(sens => { 
                // Accepts a difference below 3, so a stored 1000 passes with a read of 1002 but
                // fails with 1003.
                if (Math.Abs(sens.TempPoints[0].ZeroAdjustmentDAC - sens.readkVz()) < 3)
                    ret = true;
                else ret = false;
            }, "Проверка скорректированного нуля в pga");
            return ret;
        }

        private void ReadAll()
        {
            
            Do(sens => {
                Thread.Sleep(500);
                sens.ReadAll();
            }, "Чтение всей eeprom pga");
        }

        private void UpCalc()
        {
        
            Do(sens => { 
                Thread.Sleep(500);
                sens.FirstTestData[0].Rtp = 520;
                View.Invoke(new MethodInvoker(() => View.ShowData(sens)));
            },"Чтение всей eeprom pga");
        }

        private void CorrectZero(int step)
        {
            Do(sens => {
                Thread.Sleep(500);
                // A step that leaves the DAC range 0..65535 is refused before anything changes.
                int zero = sens.TempPoints[0].ZeroAdjustmentDAC + step;
                if (zero < 0 || zero > UInt16.MaxValue)
                    throw new ApplicationException("Корректировка не возможна: ноль выходит за допустимые пределы.");
                // The count and the file-time date change only after the range check passes;
                // ShowData converts the date back for display.
                sens.zeroCount++;
                sens.date = DateTime.Now.ToFileTime();
                sens.TempPoints[0].ZeroAdjustmentDAC = (UInt16)zero;
                sens.WriteAllChanges();
            },"Запись изменений");
        }

        private void AutoCorrectZero(double value)
        {
            Do(sens => {
                // Scales the needed shift by Kkvz; with DAC 30000, Kkvz 100 and value 0.255 this
                // gives 30025.5, which the cast truncates to 30025.
                UInt16 zero_start = (UInt16)(sens.TempPoints[0].ZeroAdjustmentDAC + sens.Kkvz * value);
                UInt16 zero_prev = sens.TempPoints[0].ZeroAdjustmentDAC;
                // getZeros reads the candidate from the sensor, so it is set first; on rejection
                // the previous value is restored, so memory matches the device.
                sens.TempPoints[0].ZeroAdjustmentDAC = zero_start;
                double[] zeros = PgaCalculator.getZeros(sens);
                if (zeros[1] < zeros[0] || zeros[1] > zeros[2])
                {
                    sens.TempPoints[0].ZeroAdjustmentDAC = zero_prev;
                    throw new ApplicationException("Корректировка не возможна: ноль выходит за допустимые пределы.");
                }
                sens.zeroCount++;
                sens.date = DateTime.Now.ToFileTime();
                sens.WriteAllChanges();
            },"Запись изменений");
        }

        private void WriteKkvz(UInt16 val)
        {
            Do(sens => {
                Thread.Sleep(500);
                sens.Kkvz = val;
                sens.WriteAllChanges();
            },"Запись Kkvz");
        }

        /// <summary>
        /// Runs the action on the worker with the given caption. Because ShowData touches controls,
        /// both the redraw and the error dialog go through View.Invoke. Any exception from the
        /// action ends in the dialog, including the range errors, and the dialog names the sensor
        /// as Index+1 together with its TP.
        /// </summary>
        private void Do(Action<PgaSensor> action, string caption)
        {
            var worker = new ProgressWorker
            {
                OwnerForm = View,
                WorkerSupportsCancellation = true
            };

            worker.RunProgressWork((x, y) =>
            {
                try
                {
                    action(sensor);
                    View.Invoke(new MethodInvoker(() =>
                    {
                        View.ShowData(sensor);
                    }));
                }
                catch (Exception e)
                {
                    // Mono's Invoke wraps what ShowData throws; the message shown is the sensor's own.
                    if (e is System.Reflection.TargetInvocationException)
                        e = e.InnerException;
                    View.Invoke(new MethodInvoker(() =>
                    {
                        MessageBox.Show(View, string.Format("Ошибка датчика №{0} (ТП {1}): {2}", sensor.Index + 1, sensor.TpNumber, e.Message), "",
                                                MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error);
                    }));
                }
            }, caption);
        }
    }
}
