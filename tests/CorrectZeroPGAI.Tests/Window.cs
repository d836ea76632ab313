using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace CorrectZeroPGAI.Tests
{
    /// <summary>
    /// Form1 with a Presenter, as Program joins them, shown on the tests' one UI thread. Message boxes
    /// that open meanwhile are answered with Answer, and their texts are kept in Boxes.
    /// </summary>
    sealed class Window
    {
        public readonly List<string> Boxes = new List<string>();
        public DialogResult Answer = DialogResult.OK;
        public Form1 Form;

        /// <summary>
        /// One UI thread for every test: Mono's WindowsFormsSynchronizationContext posts to the
        /// thread that first created it, so a second UI thread would never see ProgressWorker finish.
        /// </summary>
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static Window()
        {
            var thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
                foreach (var action in work.GetConsumingEnumerable())
                    action();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>
        /// Runs the action on the UI thread and throws what it threw.
        /// </summary>
        public static void Ui(Action action)
        {
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    done.Set();
                });
                done.Wait();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        public static Window Run(Action<Window> body)
        {
            var window = new Window();
            Ui(() =>
            {
                using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
                using (window.Form = new Form1())
                {
                    timer.Tick += (s, e) => window.AnswerBoxes();
                    timer.Start();
                    new Presenter(window.Form);
                    window.Form.Show();
                    body(window);
                }
            });
            return window;
        }

        public string Text(string control)
        {
            return Form.Controls.Find(control, true)[0].Text;
        }

        public void Type(string control, string text)
        {
            Form.Controls.Find(control, true)[0].Text = text;
        }

        /// <summary>
        /// Calls a button's Click handler, as a click on it does.
        /// </summary>
        public void Click(string handler)
        {
            typeof(Form1).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Form, new object[] { null, EventArgs.Empty });
        }

        private void AnswerBoxes()
        {
            foreach (Form f in Application.OpenForms)
            {
                var text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text == null || f.DialogResult != DialogResult.None)
                    continue;
                Boxes.Add(text.GetValue(f) as string);
                f.DialogResult = Answer;
                return;
            }
        }
    }
}
