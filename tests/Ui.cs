/*
 * Helpers that reset the database and album folder, reach controls and private fields by name, and
 * run an action while a WinForms timer watches for newly opened forms. Run is the core: its timer
 * answers message boxes and passes other new forms to a callback, so modal dialogs opened by a
 * click do not block the test. The database path comes from PublicClass's connection string, so
 * the tests and the forms share one file.
 */
namespace DigitalPhotoManagementSystem.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using Mono.Data.Sqlite;

    // Drives the forms as a user would: finds controls by name, clicks buttons, answers message boxes.
    internal static class Ui
    {
        public static readonly PublicClass Pc = new PublicClass();
        /// <summary>
        /// Fresh deletes this folder with everything in it.
        /// </summary>
        public static readonly string Album = Pc.applicationPath + @"\PilyAlbum";

        // The database file, as the connection string's last part (Data Source=...) names it.
        public static readonly string Database = Pc.connectionString.Split('=').Last();

        public static T Get<T>(Form form, string name) where T : Control
        {
            // Only controls placed directly on the form are found; an unknown name gives null.
            return (T) form.Controls[name];
        }

        public static void Click(Form form, string button)
        {
            Get<Button>(form, button).PerformClick();
        }

        public static object Field(object target, string name)
        {
            // Only non-public instance fields are found; for an unknown name GetField gives null
            // and the call throws.
            return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        // Runs act while a timer answers each message box that opens (with answers in turn, then OK)
        // and hands every other form that opens to visit once; returns the message boxes' texts.
        public static List<string> Run(Action act, Action<Form> visit, params DialogResult[] answers)
        {
            List<string> texts = new List<string>();
            // Forms already open are marked seen, so only those opening during act are handled.
            HashSet<Form> seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // seen.Add is false for forms handled before, so each form is handled once; ToList
                // copies because handling can change OpenForms.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && seen.Add(f)).ToList())
                {
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        texts.Add((string) Field(form, "msgbox_text"));
                        // Example: with answers {Yes}, the first box gets Yes and the second OK;
                        // setting DialogResult closes the modal box.
                        form.DialogResult = texts.Count <= answers.Length ? answers[texts.Count - 1] : DialogResult.OK;
                    }
                    else if (visit != null)
                    {
                        // Later, not inside this tick: the timer does not tick again until the tick returns.
                        form.BeginInvoke(visit, form);
                    }
                }
            };
            timer.Start();
            try
            {
                // A modal form shown by act runs its own message loop, which keeps the timer
                // ticking.
                act();
            }
            finally
            {
                // Disposing stops the timer even when act throws.
                timer.Dispose();
            }
            return texts;
        }

        public static List<string> Run(Action act, params DialogResult[] answers)
        {
            return Run(act, null, answers);
        }

        // Application.Exit and ExitThread leave a quit in the queue that would end the next message box
        // at once: a test that quits takes it out after.
        public static void Quitting(Action act)
        {
            act();
            Application.DoEvents();
        }

        public static T Open<T>() where T : Form
        {
            // Throws if no visible form of type T is open.
            return Application.OpenForms.OfType<T>().Last(f => f.Visible);
        }

        // A fresh database, no album folder, and the given SQL run on it.
        public static void Fresh(params string[] sql)
        {
            // Disposing forms left by earlier tests keeps Run's seen set and Open from finding
            // them.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                form.Dispose();
            }
            File.Delete(Database);
            if (Directory.Exists(Album))
            {
                Directory.Delete(Album, true);
            }
            // Without SQL the database file stays absent; with SQL the schema from Schema.sql runs
            // before the given statements.
            if (sql.Length > 0)
            {
                Sql(File.ReadAllText(Path.Combine(Pc.applicationPath, "Schema.sql")));
                Sql(sql);
            }
        }

        public static object Sql(params string[] sql)
        {
            object result = null;
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + Database))
            {
                connection.Open();
                foreach (string text in sql)
                {
                    // Statements run in order; result keeps only the last one's scalar, e.g.
                    // COUNT(*) gives 1 as a long.
                    result = new SqliteCommand(text, connection).ExecuteScalar();
                }
            }
            // DBNull is turned into null for callers.
            return result == DBNull.Value ? null : result;
        }
    }
}
