using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using WelraRix.Installer.Helpers;

namespace WelraRix.Installer.Tests
{
    /// <summary>
    /// Runs a window in its own message loop as a user would meet it: the wait dialog is answered
    /// with No at once (install now), and each message box is noted by its caption (and whether it
    /// came up off the UI thread) and closed.
    /// The window is closed once a message box has come up and gone, or after a time limit.
    /// Every window runs on one UI thread, since Mono's WinForms marshals background work back to
    /// the first thread that made a control.
    /// </summary>
    internal static class FormDriver
    {
        private static readonly BlockingCollection<Action> UiWork = StartUiThread();

        private static BlockingCollection<Action> StartUiThread()
        {
            var work = new BlockingCollection<Action>();
            var thread = new Thread(() =>
            {
                foreach (Action action in work.GetConsumingEnumerable())
                    action();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return work;
        }

        public static List<string> Run(Func<Form> createForm, Action<Form> onShown = null)
        {
            List<string> captions = new List<string>();
            Exception failure = null;

            using (var finished = new ManualResetEvent(false))
            {
                UiWork.Add(() =>
                {
                    try
                    {
                        RunOnUiThread(createForm(), onShown, captions);
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                    }
                    finished.Set();
                });
                finished.WaitOne();
            }
            if (failure != null)
                throw new Exception("The window failed: " + failure.Message, failure);
            return captions;
        }

        private static void RunOnUiThread(Form form, Action<Form> onShown, List<string> captions)
        {
            DateTime giveUp = DateTime.Now.AddSeconds(60);
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    // A dialog's own loop must end before the window is closed: one step a tick.
                    List<Form> dialogs = Application.OpenForms.Cast<Form>().Where(f => f != form).ToList();
                    foreach (Form open in dialogs)
                    {
                        if (open is WaitDialog)
                            open.DialogResult = DialogResult.No;
                        else if (open.GetType().Name == "MessageBoxForm")
                        {
                            captions.Add(open.InvokeRequired ? open.Text + " (off the UI thread)" : open.Text);
                            open.Close();
                        }
                    }
                    if (dialogs.Count == 0 && (captions.Count > 0 || DateTime.Now > giveUp))
                        form.Close();
                };
                if (onShown != null)
                    form.Shown += (sender, e) => onShown(form);
                timer.Start();
                Application.Run(form);
            }
            if (DateTime.Now > giveUp)
                captions.Add("(timed out)");
        }

        /// <summary>A control of the window, by its designer name.</summary>
        public static T Control<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }
    }
}
