using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ActionpointUpdate.Tests
{
    /// <summary>
    /// Answers the message boxes that the code under test shows on this thread with the button of the
    /// given text. Once the time is up it cancels every form still open, or closes it where it has no
    /// Cancel button, so that no test hangs.
    /// </summary>
    sealed class DialogAnswerer : IDisposable
    {
        private readonly Timer timer = new Timer();
        private readonly HashSet<Form> answered = new HashSet<Form>();
        private readonly HashSet<Form> cancelled = new HashSet<Form>();
        private readonly string button;
        private readonly DateTime deadline;

        public DialogAnswerer(string button, int seconds = 30)
        {
            this.button = button;
            deadline = DateTime.Now.AddSeconds(seconds);
            timer.Interval = 100;
            timer.Tick += Tick;
            timer.Start();
        }

        public int Answered
        {
            get { return answered.Count; }
        }

        private void Tick(object sender, EventArgs e)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (DateTime.Now > deadline)
                {
                    if (cancelled.Add(form) && !Click(form, "Cancel"))
                        form.Close();
                }
                else if (form.GetType().Name == "MessageBoxForm" && answered.Add(form))
                {
                    Click(form, button);
                }
            }
        }

        private static bool Click(Form form, string text)
        {
            Button found = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text == text);
            if (found != null)
                found.PerformClick();
            return found != null;
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
