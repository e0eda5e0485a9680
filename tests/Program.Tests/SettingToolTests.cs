/*
 * Tests the setting tool by running its own Main twice on one root, each time in a job process
 * that loads its shipped config. The first start writes the grid rows to rows.txt, edits three
 * rows and clicks registration. It then records the text cell colours and reads the saved values
 * straight from the registry key. The second start reports the text that row 0 shows, so the value
 * saved by the first start must come back. Drive handles both starts: an Application.Idle handler
 * acts once on the form, closes it, and answers the closing dialog.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using static Program.Tests.ToolsHost;
using SettingForm = FaceAuthReaderSettingTool.FaceAuthReaderSettingTool;

namespace Program.Tests
{
    // FaceAuthReaderSettingTool (017) from its start with its shipped app.config, in its own
    // process (SettingToolJobs): the grid of messages, registration with the width and line
    // checks, and the saved text read back on the next start.
    [Collection("Install tools")]
    public class SettingToolTests
    {
        /// <summary>
        /// Passed to Job so the child process runs with the tool's own app.config.
        /// </summary>
        static string Config => Path.Combine(Bin, "FaceAuthReaderSettingTool.exe.config");

        [Fact]
        public void ListsTheMessagesSavesACheckedTextAndRefusesTooWideOrTooManyLines() => InChild(typeof(SettingToolTests), nameof(ListsTheMessagesSavesACheckedTextAndRefusesTooWideOrTooManyLinesBody));

        internal static void ListsTheMessagesSavesACheckedTextAndRefusesTooWideOrTooManyLinesBody()
        {
            string t = NewRoot();
            var first = Job(t, true, nameof(SettingToolJobs), nameof(SettingToolJobs.FirstStart), Config);
            Assert.True(File.Exists(Path.Combine(t, "rows.txt")), first.Output);
            string[] rows = File.ReadAllLines(Path.Combine(t, "rows.txt"));
            // Each row lists cells 1, 2, 7, 4, 5 and 3 joined by "|"; cell 3, the text, is still
            // empty at the first start.
            Assert.Equal(19, rows.Length);
            Assert.Equal("01|待機画面|StandbyTitle|28|3|", rows[0]);
            // Row 0 is accepted (White), while the three-line text and the 30-unit text are
            // refused (Red).
            Assert.Equal(new[] { "White", "Red", "Red" }, File.ReadAllLines(Path.Combine(t, "colors.txt")));
            Assert.Equal(new[] { @"ようこそ\n〇〇病院", "", "" }, File.ReadAllLines(Path.Combine(t, "saved.txt")));

            Job(t, true, nameof(SettingToolJobs), nameof(SettingToolJobs.NextStart), Config);
            // The verbatim "\n" is stored and shown as two characters, not as a line break.
            Assert.Equal(@"ようこそ\n〇〇病院", File.ReadAllText(Path.Combine(t, "shown.txt")));
        }
    }

    public static class SettingToolJobs
    {
        const string Key = @"Software\Lorvolin\FaceAuthReader\VariableMessage\ja";

        // Runs the program's Main; once its form is shown, `act` runs on it, then the form is
        // closed and the closing dialog answered "exit" (which ends the process).
        static int Drive(Action<SettingForm, DataGridView> act)
        {
            // Idle fires again and again while the loop runs; done makes act run only on the first
            // pass that finds the form.
            bool done = false;
            Application.Idle += (s, e) =>
            {
                // The dialog check comes first, because the dialog appears only after form.Close,
                // on a later Idle pass.
                var box = Application.OpenForms.OfType<FaceAuthReaderSettingTool.CustomMessageBox>().FirstOrDefault();
                if (box != null) { ((Button)box.Controls.Find("btnAppExi", true)[0]).PerformClick(); return; }
                var form = Application.OpenForms.OfType<SettingForm>().FirstOrDefault();
                if (form == null || done) return;
                done = true;
                act(form, (DataGridView)form.Controls.Find("gridMessageList", true)[0]);
                form.Close();
            };
            // Main is static and non-public, so it is found by reflection; its message loop runs
            // on this thread and raises the Idle events above.
            typeof(SettingForm).Assembly.GetType("FaceAuthReaderSettingTool.Program")
                .GetMethod("Main", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Invoke(null, null);
            return 0;
        }

        static void Edit(DataGridView grid, int row, string text)
        {
            // Cell 3 holds the text, and setting cell 0 to true checks the row for registration.
            grid.Rows[row].Cells[3].Value = text;
            grid.Rows[row].Cells[0].Value = true;
        }

        public static int FirstStart() => Drive((form, grid) =>
        {
            File.WriteAllLines("rows.txt", grid.Rows.Cast<DataGridViewRow>().Select(r =>
                string.Join("|", new[] { 1, 2, 7, 4, 5, 3 }.Select(c => r.Cells[c].Value?.ToString()))));
            Edit(grid, 0, @"ようこそ\n〇〇病院");
            // 2 lines allowed: three are refused.
            Edit(grid, 1, @"一\n二\n三");
            // 13 kana and "、。": 30 half-width units, past 28.
            Edit(grid, 2, "あいうえおかきくけこさしす、。");
            ((Button)form.Controls.Find("btnRegistration", true)[0]).PerformClick();
            // The DataGridView indexer takes column then row, so this reads the back colour of
            // column 3 in rows 0 to 2.
            File.WriteAllLines("colors.txt", Enumerable.Range(0, 3).Select(i => grid[3, i].Style.BackColor.Name));
            // CreateSubKey opens the key, or creates it if registration wrote nothing, so GetValue
            // then returns null.
            using (var key = Registry.LocalMachine.CreateSubKey(Key))
                File.WriteAllLines("saved.txt", new[] { "StandbyTitle", "ConfirmationCompleteMessage", "CancelMessage" }
                    .Select(n => key.GetValue(n) as string ?? ""));
        });

        /// <summary>
        /// A fresh process reads row 0's text as loaded from the registry at start.
        /// </summary>
        public static int NextStart() => Drive((form, grid) => File.WriteAllText("shown.txt", grid.Rows[0].Cells[3].Value.ToString()));
    }
}
