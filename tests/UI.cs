/*
 * Shows a modal window and drives it from a 100 ms WinForms timer that ticks inside that window's
 * own message loop. On each tick a message box on top is recorded and answered first. Failing
 * that, all forms are closed once 30 seconds have passed. Otherwise the next step whose Ready
 * holds is posted to run. Messages is cleared at the start of each Run, and Answer stays as set
 * until a test restores it; both are static, like the open-form list. Field reads private fields
 * of WinForms objects, and Get, Click and Pick build on it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Drives modal windows from a WinForms timer: each step runs once its condition holds, and every
    /// message box that opens is recorded in Messages and answered with Answer before the next step.
    /// After 30 s every open window is closed, so no test hangs.
    /// </summary>
    static class UI
    {
        /// <summary>
        /// Texts of the message boxes seen during the last Run, in order. A "timeout" entry marks a
        /// run that was cut off.
        /// </summary>
        public static List<string> Messages = new List<string>();
        public static DialogResult Answer = DialogResult.OK;

        public static void Run(Action show, params Step[] steps)
        {
            Messages.Clear();
            int next = 0;
            // True while a step is posted but has not yet run, so a later tick cannot post the
            // same step twice.
            bool queued = false;
            // Holds the first exception thrown by a step; later ones are dropped, and it is
            // rethrown wrapped once show returns.
            Exception failure = null;
            Stopwatch clock = Stopwatch.StartNew();
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault();
                    if (top == null)
                        return;
                    // Message boxes are recognised by their runtime type name, and their text and
                    // buttons are read from private fields.
                    if (top.GetType().Name == "MessageBoxForm")
                    {
                        Messages.Add((string)Field(top, "msgbox_text"));
                        // Setting DialogResult closes the box. Answer OK on a YesNo box gives Yes;
                        // Answer No gives No on any box.
                        top.DialogResult = Answer == DialogResult.OK && Field(top, "msgbox_buttons").ToString() == "YesNo" ? DialogResult.Yes : Answer;
                    }
                    else if (clock.Elapsed.TotalSeconds > 30)
                    {
                        // Forms are closed from the top down, which ends show() and lets the
                        // assertion below fail the test.
                        Messages.Add("timeout");
                        Console.WriteLine("timeout at step " + next + " of " + steps.Length + ", on top: " + top.Name + " '" + top.Text + "'");
                        foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToList())
                            f.Close();
                    }
                    else if (!queued && next < steps.Length && steps[next].Ready())
                    {
                        queued = true;
                        // BeginInvoke runs the step after this handler returns. A step that opens
                        // a modal dialog then waits in that dialog's loop while the timer keeps
                        // ticking to handle it.
                        top.BeginInvoke((Action)(() =>
                        {
                            queued = false;
                            // next advances before Act runs, so a step that throws is not tried
                            // again.
                            try { steps[next++].Act(); }
                            catch (Exception ex) { failure = failure ?? ex; }
                        }));
                    }
                };
                timer.Start();
                show();
                timer.Stop();
            }
            if (failure != null)
                throw new Exception("step failed", failure);
            // Checked after failure, so a step's own exception is reported in preference to the
            // timeout.
            Assert.DoesNotContain("timeout", Messages);
        }

        /// <summary>A step that runs at once.</summary>
        public static Step Do(Action act) => new Step { Ready = () => true, Act = act };

        /// <summary>A step that waits for the window with this name or title to be the top one.</summary>
        public static Step On(string name, Action<Form> act) => new Step
        {
            Ready = () => Application.OpenForms.Cast<Form>().LastOrDefault() is Form f && (f.Name == name || f.Text == name),
            Act = () => act(Application.OpenForms.Cast<Form>().Last())
        };

        /// <summary>A step that answers the open file or folder dialog: OK with choice, or cancel when choice is null.</summary>
        public static Step Pick(string choice) => new Step
        {
            Ready = () => Application.OpenForms.Cast<Form>().LastOrDefault()?.GetType().Name == "DialogForm",
            Act = () =>
            {
                Form f = Application.OpenForms.Cast<Form>().Last();
                // The dialog form's owner field holds the file or folder dialog object that opened
                // it.
                object dlg = Field(f, "owner");
                if (choice == null)
                    f.DialogResult = DialogResult.Cancel;
                else if (dlg is FolderBrowserDialog)
                {
                    // The folder path is written straight into the private field and accepted with
                    // OK.
                    typeof(FolderBrowserDialog).GetField("selectedPath", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dlg, choice);
                    f.DialogResult = DialogResult.OK;
                }
                else
                {
                    // For a file dialog the name is typed and the open/save button pressed, so the
                    // dialog applies its own handling to the name.
                    Get<ComboBox>(dlg, "fileNameComboBox").Text = choice;
                    Click(dlg, "openSaveButton");
                }
            }
        };

        /// <summary>
        /// Ready is polled on each tick until it holds; Act then runs once, on the UI thread.
        /// </summary>
        public class Step
        {
            public Func<bool> Ready;
            public Action Act;
        }

        public static object Field(object o, string name)
        {
            // Walks up the base types, because private fields declared in a base class are not
            // found through the derived type. Throws MissingFieldException naming the type and
            // field when none match.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                    return f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        public static T Get<T>(object o, string name) => (T)Field(o, name);

        public static void Click(object form, string button) => Get<Button>(form, button).PerformClick();

        public static string Script(string dir, string name, string body)
        {
            string path = Path.Combine(dir, name);
            // The #!/bin/sh line and chmod +x let the file be run directly as a program.
            File.WriteAllText(path, "#!/bin/sh\n" + body + "\n");
            Process.Start("chmod", "+x " + path).WaitForExit();
            return path;
        }

        /// <summary>
        /// Returns the first PATH entry that holds the file; First throws when none does.
        /// </summary>
        public static string OnPath(string name) =>
            Environment.GetEnvironmentVariable("PATH").Split(':').Select(p => Path.Combine(p, name)).First(File.Exists);

        public static string TempDir()
        {
            // A new GUID in N form keeps each directory unique, and these directories are not
            // removed afterwards.
            string dir = Path.Combine(Path.GetTempPath(), "obnerex-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
