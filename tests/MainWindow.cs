using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DataAnalysis;

namespace ChargerDataAnalysis.Tests
{
    /// <summary>
    /// The main window as Program starts it, on a fresh data folder, and access to its parts.
    /// </summary>
    static class MainWindow
    {
        public static DataAnalysisMainForm Open(string accessLevel = "dev")
        {
            Program.dataFolder = TestFiles.NewFolder();
            DataAnalysisMainForm form = new DataAnalysisMainForm(false, accessLevel);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Imports through the window's own import worker, as its import buttons do, and waits
        /// for the refresh that follows. Returns the messages the window showed meanwhile, which
        /// are answered with reply.
        /// </summary>
        public static List<string> Import(Form form, string importMode, string path, DialogResult reply = DialogResult.OK)
        {
            BackgroundWorker worker = (BackgroundWorker)Call(form, "GetImportAndRefreshBackgroundWorker", importMode, new[] { path });
            bool done = false;
            worker.RunWorkerCompleted += (sender, e) => done = true;
            worker.RunWorkerAsync();
            return AnswerMessagesUntil(() => done, reply);
        }

        /// <summary>
        /// Runs the message loop until the condition holds, answering the message boxes that
        /// appear meanwhile.
        /// </summary>
        public static List<string> AnswerMessagesUntil(Func<bool> condition, DialogResult reply = DialogResult.OK)
        {
            DateTime deadline = DateTime.Now.AddSeconds(60);
            return Answering(() =>
            {
                while (!condition())
                {
                    if (DateTime.Now > deadline)
                    {
                        throw new TimeoutException();
                    }
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
            }, null, reply);
        }

        /// <summary>
        /// Runs the action while each modal form it opens is answered once: message boxes with
        /// reply (their captions and texts are returned), any other dialog by answer, or with OK.
        /// The answered forms are disposed after, so that no finalizer takes them from their
        /// owners later.
        /// </summary>
        public static List<string> Answering(Action action, Action<Form> answer = null, DialogResult reply = DialogResult.OK)
        {
            List<string> messages = new List<string>();
            HashSet<Form> answered = new HashSet<Form>();
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && answered.Add(f)).ToList())
                    {
                        if (dialog.GetType().Name == "MessageBoxForm")
                        {
                            messages.Add(dialog.Text + ": " + dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog));
                            dialog.DialogResult = reply;
                        }
                        else if (answer != null)
                        {
                            answer(dialog);
                        }
                        else
                        {
                            dialog.DialogResult = DialogResult.OK;
                        }
                    }
                };
                timer.Start();
                action();
            }
            foreach (Form dialog in answered)
            {
                dialog.Dispose();
            }
            return messages;
        }

        public static T Get<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                {
                    return (T)field.GetValue(owner);
                }
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        public static object Call(object owner, string name, params object[] args)
        {
            try
            {
                return owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }
    }
}
