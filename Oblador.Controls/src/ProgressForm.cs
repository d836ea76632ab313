/*
 * A fixed dialog with a caption, a label, a progress bar and a cancel button, whose properties
 * write straight through to those controls; a click on the button is passed on as CancelClick. The
 * button starts disabled, so it can be clicked only after SupportsCancellation is set true.
 */
namespace Oblador.Controls
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Окно хода выполнения задачи, которое показывает <see cref="ProgressWorker"/>.
    /// </summary>
    public partial class ProgressForm : Form
    {
        public ProgressForm(string caption)
        {
            InitializeComponent();
            Text = caption;
        }

        /// <summary>
        /// Нажата кнопка «Отмена».
        /// </summary>
        public event EventHandler CancelClick;

        public ProgressBarStyle Style
        {
            get { return progressBar.Style; }
            set { progressBar.Style = value; }
        }

        public int Progress
        {
            get { return progressBar.Value; }
            // A value outside the bar's Minimum and Maximum, 0 and 100 unless changed, throws as
            // ProgressBar.Value does.
            set { progressBar.Value = value; }
        }

        public string Label
        {
            get { return label.Text; }
            set { label.Text = value; }
        }

        /// <summary>
        /// Доступна ли кнопка «Отмена».
        /// </summary>
        public bool SupportsCancellation
        {
            get { return btnCancel.Enabled; }
            set { btnCancel.Enabled = value; }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // With no subscriber the click does nothing.
            if (CancelClick != null)
            {
                CancelClick(this, e);
            }
        }
    }
}
