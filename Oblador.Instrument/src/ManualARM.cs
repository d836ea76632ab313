/*
 * Implements the calibration bench interface by having the operator do the work: sensor switching
 * and supply changes become confirmation dialogs, and each reading is typed in through
 * InputArmValueForm. The Invoke helper shows every dialog on OwnerForm's thread. A field changes
 * only after the operator presses OK, while Cancel throws from inside the delegate. Measure goes
 * through the sensors in order, asking the operator to connect each one and then to enter its
 * value.
 */
using System;
using System.Windows.Forms;

namespace Oblador.Instrument
{
    public class ManualARM : ICalibrateARM
    {
        #region IDigitPsiArm Members

        /// <summary>
        /// -1 means no sensor has been chosen yet, so the first assignment of any index 0 or above
        /// always shows the dialog.
        /// </summary>
        private int selectedSensor = -1;
        public int SelectedSensor
        {
            get { return selectedSensor; }
            set
            {
                // The dialog appears only when the number changes, so selecting the same sensor
                // again asks nothing.
                if (value != selectedSensor)
                {
                    Invoke(new MethodInvoker(() =>
                                                 {
                                                     // The dialog shows the number counted from 1, while
                                                     // the index is counted from 0.
                                                     if (MessageBox.Show(OwnerForm, string.Format("Подключите датчик № {0}",value + 1),
                                                                         Application.ProductName, MessageBoxButtons.OKCancel,
                                                                         MessageBoxIcon.Exclamation) ==  DialogResult.OK)
                                                         selectedSensor = value;
                                                     else
                                                         throw new OperationCanceledException("Невозможно включить датчик № " + (value+1));
                                                 }));
                }
            }
        }
        public Form OwnerForm { get; set; }
        private SensorPower powerVolts;
        /// <summary>
        /// This is an explicit implementation, so PowerVolts can be reached only through an
        /// IDigitPsiArm or ICalibrateARM reference, not through a ManualARM variable.
        /// </summary>
        SensorPower IDigitPsiArm.PowerVolts
        {
            get { return powerVolts; }
            set
            {
                // Asks the operator every time, even if the voltage is already set; Cancel leaves
                // powerVolts unchanged. The voltage is shown as its Description text, e.g. "3.3".
                var volts = ((System.ComponentModel.DescriptionAttribute)typeof(SensorPower).GetField(value.ToString())
                    .GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false)[0]).Description;
                // The Description lookup above takes element [0], so every SensorPower member
                // needs a Description attribute, as each member in the enum has.
                Invoke(new MethodInvoker(() =>
                                             {
                                                 
                                                 if (MessageBox.Show(OwnerForm, string.Format("Установите напряжение питания {0} Вольт", volts),
                                                                     Application.ProductName, MessageBoxButtons.OKCancel) == DialogResult.OK)
                                                     powerVolts = value;
                                                 else
                                                     throw new NotImplementedException("Невозможно установить требуемое напряжение питания");
                                             }));
            }
        }

        /// <summary>
        /// Runs the delegate on the form's UI thread when called from another thread, otherwise
        /// inline; an exception thrown inside the delegate reaches this method's caller either way.
        /// </summary>
        private void Invoke(MethodInvoker method)
        {
            if (OwnerForm != null && OwnerForm.InvokeRequired)
                OwnerForm.Invoke(method);
            else
                method();
        }

        /// <summary>
        /// For sensor i the operator first confirms connecting sensor i+1 and then types its value;
        /// Cancel at either step throws, so no partial array is returned. A count of 0 returns an
        /// empty array without any dialog.
        /// </summary>
        public float[] Measure(int count)
        {
            var values = new float[count];
            for (var i = 0; i < count; i++)
            {
                SelectedSensor = i;
                values[i] = MeasureSelected();
            }
            return values;
        }

        public float MeasurePower()
        {
            var res = float.NaN;
            Invoke(new MethodInvoker(() =>
                                   res = InputArmValueForm.ShowForm(OwnerForm)));
            // NaN is the sign that the operator gave no value, so it becomes an exception rather
            // than a reading.
            if (float.IsNaN(res))
                throw new NotImplementedException();
            return res;
        }

        /// <summary>
        /// Asks the operator exactly as MeasurePower does, so cable-end and regulator-output
        /// readings are not told apart here.
        /// </summary>
        public float MeasurePowerFromCable()
        {
            return MeasurePower();
        }

        /// <summary>
        /// Same fixed ten as the instrument-driven class, so sensor indices run from 0 to 9.
        /// </summary>
        public int SensorsCount
        {
            get { return 10; }
        }
        #endregion


        #region ICalibrateARM Members

        /// <summary>
        /// OutputMode is not consulted, so the typed value is returned unchanged, without the mA
        /// conversion the instrument class applies in current mode.
        /// </summary>
        public float MeasureSelected()
        {
            var res = float.NaN;
            Invoke(new MethodInvoker(() =>
                res = InputArmValueForm.ShowForm(OwnerForm)));
            if (float.IsNaN(res))
                throw new NotImplementedException();
            return res;
        }

        /// <summary>
        /// Only stored; nothing in this class reads it.
        /// </summary>
        public SensorOutputMode OutputMode { get; set; }

        /// <summary>
        /// Has nothing to monitor in manual mode.
        /// </summary>
        public void MonitorOutput(int sensorIndex)
        {
        }

        #endregion
    }
}
