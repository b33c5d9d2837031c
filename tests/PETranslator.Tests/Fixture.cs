using System;
using System.IO;
using System.Linq;

// The tests drive WinForms controls and a shared settings store: one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PETranslator.Tests
{
    /// <summary>
    /// The fixture PE files under Data (built from fixture.rc and fixture.c), and temporary copies of them.
    /// </summary>
    static class Fixture
    {
        /// <summary>The main window with its file prompt answered and its error messages kept.</summary>
        public class PromptedForm : Form1
        {
            public string FileToPick;
            public readonly System.Collections.Generic.List<string> Errors = new System.Collections.Generic.List<string>();

            internal override string AskOpen(string filter) { return FileToPick; }

            internal override void ShowError(string message) { Errors.Add(message); }
        }

        public const string Exe = "fixture.exe";
        public const string RelocExe = "fixture-reloc.exe";
        public const string Exe64 = "fixture64.exe";

        public static string PathOf(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name);
        }

        public static string TempPath(string extension)
        {
            return Path.Combine(Path.GetTempPath(), "pet-" + Guid.NewGuid().ToString("N") + extension);
        }

        public static string Copy(string name)
        {
            string path = TempPath(Path.GetExtension(name));
            File.Copy(PathOf(name), path);
            return path;
        }

        /// <summary>
        /// Answers the next modal dialog of type T once it shows (the UI thread's message loop runs the timer).
        /// </summary>
        public static void AnswerDialog<T>(Action<T> answer) where T : System.Windows.Forms.Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                T dialog = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && f.Modal);
                if (dialog != null)
                {
                    timer.Dispose();
                    answer(dialog);
                }
            };
            timer.Start();
        }

        public static LanguageDirectoryEntry Lang(PEFile pe, TypeDirectoryTypes type, uint id)
        {
            return pe.GetTypeDirectory(type).GetL2IdDir(id).Languages.Single();
        }

        public static T Wrapper<T>(PEFile pe, TypeDirectoryTypes type, uint id) where T : class
        {
            return (T)(object)Lang(pe, type, id).DataWrapper;
        }
    }
}
