/*
 * Runs a background job and, only if it is still busy after a short grace period, shows a modal
 * progress form until it finishes. RunProgressWork starts the worker, waits while pumping
 * messages, then builds the form and blocks in ShowDialog or Application.Run. Progress reports are
 * posted to the captured UI context to update the form, and completion records the outcome and
 * closes the form, which unblocks the caller and returns that outcome.
 */
namespace Oblador.Controls
{
    using System;
    using System.ComponentModel;
    using System.Threading;
    using System.Windows.Forms;

    public class ProgressWorker : BackgroundWorker
    {
        /// <summary>
        /// Handler passed to a RunProgressWork overload; when null, OnDoWork raises the ordinary
        /// DoWork event instead.
        /// </summary>
        private DoWorkEventHandler Work;

        /// <summary>
        /// Grace period before the form appears, checked in 10 ms steps.
        /// </summary>
        public ushort QuickActionMs { get; set; }

        public int positionTop;
        public int positionLeft;
        public FormStartPosition startPosition = FormStartPosition.CenterParent;
        private ProgressForm Pf;
        private Exception _Error;
        private ProgressWorkResult Result;
        /// <summary>
        /// Set only while the form is shown, so progress reports made before or after that are not
        /// forwarded to a form.
        /// </summary>
        private volatile SynchronizationContext UIContext;

        public ProgressWorker()
        {
            QuickActionMs = 50;
            WorkerSupportsCancellation = true;
            WorkerReportsProgress = true;
            Style = ProgressBarStyle.Blocks;
        }

        public Exception Error
        {
            get { return _Error; }
        }

        public bool TopMost { get; set; }

        public ProgressBarStyle Style { get; set; }

        public Form OwnerForm { get; set; }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            if (Work != null)
            {
                Work(this, e);
            }
            else
            {
                base.OnDoWork(e);
            }
        }

        public ProgressWorkResult RunProgressWork(string caption)
        {
            return RunProgressWork(caption, false);
        }

        public ProgressWorkResult RunProgressWork(string caption, bool useAppRun)
        {
            RunWorkerAsync();

            // With the default 50 ms this gives 5 sleeps of 10 ms; values under 10 give no wait at
            // all.
            var c = QuickActionMs / 10;

            while (IsBusy && c-- > 0)
            {
                Thread.Sleep(10);
                // Pumping messages lets callbacks posted to this thread, such as completion, run
                // while waiting.
                Application.DoEvents();                
            }

            // Work that finished during the wait never shows the form and returns the Result set
            // on completion.
            if (IsBusy)
            {
                UIContext = SynchronizationContext.Current;
                Pf = new ProgressForm(caption);
                Pf.StartPosition = startPosition;
                Pf.Top = positionTop;
                Pf.Left = positionLeft;
                Pf.Height = 120;
                Pf.TopMost = TopMost;
                Pf.Style = Style;
                Pf.CancelClick += pf_CancelClick;
                Pf.SupportsCancellation = WorkerSupportsCancellation;

                if (useAppRun)
                {
                    Application.Run(Pf);
                }
                else
                {
                    if (OwnerForm == null)
                    {
                        Pf.ShowDialog();
                    }
                    else
                    {
                        Pf.ShowDialog(OwnerForm);
                    }    
                }


                // A closed dialog keeps its window handle until it is disposed.
                Pf.Dispose();
                Pf = null;
                UIContext = null;
            }

            return Result;
        }


        public ProgressWorkResult RunProgressWork(DoWorkEventHandler work, string caption)
        {
            Work = work;
            return RunProgressWork(caption);
        }


        public ProgressWorkResult RunProgressWork(DoWorkEventHandler work, string caption, bool useAppRun)
        {
            Work = work;
            return RunProgressWork(caption, useAppRun);
        }


        protected override void OnProgressChanged(ProgressChangedEventArgs e)
        {
            if (UIContext != null)
            {
                // Post is asynchronous, so the form may already be closed and Pf cleared when this
                // runs; the local copy and null check cover that.
                UIContext.Post(g => { 
                    var pf = Pf;
                    if (pf == null)
                    {
                        return;
                    }
                    pf.Progress = e.ProgressPercentage;
                    if (e.UserState != null)
                    {
                        pf.Label = e.UserState.ToString();
                    }
                }, null);
            }

            base.OnProgressChanged(e);
        }

        private void pf_CancelClick(object sender, EventArgs e)
        {
            CancelAsync();
            // Disables the cancel button after the first click; the work itself must check
            // CancellationPending to stop.
            Pf.SupportsCancellation = false;
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // Clearing the handler makes a later call without a handler fall back to the DoWork
            // event.
            Work = null;

            _Error = e.Error;

            if (e.Cancelled)
            {
                Result = ProgressWorkResult.Canceled;
            }
            else if (e.Error != null)
            {
                Result = ProgressWorkResult.Error;
            }
            else
            {
                Result = ProgressWorkResult.Success;
            }

            if (Pf != null)
            {
                // Closing the form ends ShowDialog or Application.Run, letting RunProgressWork
                // dispose it and return Result.
                Pf.Invoke(new MethodInvoker(() => Pf.Close()));
            }

            base.OnRunWorkerCompleted(e);
        }

    }

    /// <summary>
    /// Canceled takes precedence over Error when both apply.
    /// </summary>
    public enum ProgressWorkResult
    {
        Success,
        Error,
        Canceled
    }		
}
