/*
 * Shows a sensor's calibration data and turns each button click into a call on a delegate property
 * that another object assigns, so the form holds no sensor logic of its own. Read fills the form
 * through ShowData, and the tabs stay disabled until then. The voltmeter tab turns two typed
 * readings into a difference for AutoCorrectZero. The manual tab sends fixed steps to CorrectZero,
 * and the other tabs write Kkvz or restore the zero. Every delegate must be assigned before a
 * click, since the handlers invoke them without a null check.
 */
using System;
using System.Windows.Forms;
using Oblador.AnalogCalibrator;

namespace CorrectZeroPGAI
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// These delegates are the form's only route to the sensor; the two Func properties return
        /// a check result so a handler can warn the user.
        /// </summary>
        public System.Func<bool> checkNumTp{get; set;}
        public System.Func<bool> checkZero { get; set; }
        public System.Action ReadAll { get; set; }
        public System.Action UpCalc { get; set; }
        public System.Action<int> CorrectZero { get; set; }
        public System.Action<double> AutoCorrectZero { get; set; }
        public System.Action<UInt16> WriteKkvz { get; set; }
        public System.Action ResetZero { get; set; }

        /// <summary>
        /// Overwrites every label and the grid from the sensor passed in, so it can be called after
        /// any read or write.
        /// </summary>
        public void ShowData(PgaSensor ps)
        {
            // The tabs start disabled until the first successful read, so nothing can be written
            // before sensor data is loaded.
            tabControl1.Enabled = true;
            lbTPnum.Text = "Номер ТП: " + ps.TpNumber.ToString();
            lbSensorType.Text = "Тип датчика: " + ps.DeviceType;
            lbZeroCount.Text = "Количество обнулений: " + ps.zeroCount.ToString();
            string dt = "";
            // The stored date is a file time; if converting it throws, file time 0 is shown
            // instead and the rest of the display still fills.
            try{
                dt=DateTime.FromFileTime(ps.date).ToString();
            }
            catch{
                dt=DateTime.FromFileTime(0).ToString();
            }
            lbLastZero.Text = "Последнее обнуление: " + dt;
            tbKkvz.Text = ps.Kkvz.ToString();
            // The label shows l[0] and l[2] as the limits and l[1] in parentheses; the presenter
            // rejects an automatic correction when l[1] falls outside those limits.
            var l = PgaCalculator.getZeros(ps);
            lbZeroCorrect.Text = "Возможная корректировка нуля: " + l[0].ToString("F3") + " +" + l[2].ToString("F3");
            lbZeroCorrect.Text += " (" + l[1].ToString("F3") + ")";

            // Rebinds to the FirstTestData list of the sensor passed in. Columns come from the
            // designer, with AutoGenerateColumns off. The array itself is bound, since Mono's grid
            // binds only lists, not an object with a DataMember.
            dataGridView1.DataBindings.Clear();
            dataGridView1.DataSource = ps.FirstTestData;
        }

        public Form1()
        {
            InitializeComponent();
            
            // With this off, the grid shows only the four designer columns, matched to
            // Temperature, Rtp, U0 and Um by DataPropertyName.
            dataGridView1.AutoGenerateColumns = false;
        }

        private void btnCorrect_Click(object sender, EventArgs e)
        {
            // The dialog appears only when the check fails, and the handler returns only on No.
            if (!checkNumTp() && 
                MessageBox.Show("Номер ТП подключенного датчика не соответствует номеру ТП в программе. \n Вы уверены что хотите продолжить?", "Внимание", MessageBoxButtons.YesNo,MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.No)
                    return;

            // Normalises both '.' and ',' to the current culture's separator, so "4,2" and "4.2"
            // both parse as 4.2. Text that still isn't a number is reported and nothing is written.
            var localDecimalSeparator = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            double current, necessary;
            try {
                current = System.Convert.ToDouble(localDecimalSeparator.Equals(".") ? tbCurrent.Text.Replace(",",localDecimalSeparator) : tbCurrent.Text.Replace(".",localDecimalSeparator));
                necessary = System.Convert.ToDouble(localDecimalSeparator.Equals(".") ? tbNecessary.Text.Replace(",", localDecimalSeparator) : tbNecessary.Text.Replace(".", localDecimalSeparator));
            }
            catch{
                MessageBox.Show("Некорректное значение", "Ошибка", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }
            // The shift passed is necessary minus current; for example, current 3.8 and necessary
            // 4 sends about 0.2.
            AutoCorrectZero.Invoke(necessary - current);

            // Runs after the write and compares the stored zero with the value read back from the
            // sensor.
            if (!checkZero())
            {
                MessageBox.Show("Ошибка записи нуля");
            }
        }

        private void btnRead_Click(object sender, EventArgs e)
        {
            ReadAll.Invoke();
        }

        private void btnFineUp_Click(object sender, EventArgs e)
        {
            // Fine steps add ±4 and coarse steps ±64 to the zero DAC; the presenter refuses any
            // result outside 0..65535.
            CorrectZero.Invoke(4);
        }

        private void btnFineDown_Click(object sender, EventArgs e)
        {
            CorrectZero.Invoke(-4);
        }

        private void btnCoarseUp_Click(object sender, EventArgs e)
        {
            CorrectZero.Invoke(64);
        }

        private void btnCoarseDown_Click(object sender, EventArgs e)
        {
            CorrectZero.Invoke(-64);
        }

        private void btnWriteKkvz_Click(object sender, EventArgs e)
        {
            UInt16 val = 0;
            try {
                // Non-numeric text and values outside 0..65535, such as "70000" or "-1", throw
                // here, so nothing is written.
                val = System.Convert.ToUInt16(tbKkvz.Text);
            }
            catch{
                MessageBox.Show("Некорректное значение", "Ошибка", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }
            WriteKkvz.Invoke(val);
        }

        private void btnResetZero_Click(object sender, EventArgs e)
        {
            ResetZero.Invoke();
            
        }
    }
}
