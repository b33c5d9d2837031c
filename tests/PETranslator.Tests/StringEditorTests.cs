/*
 * Drives the string editor UI end to end through a Fixture.PromptedForm. It creates a new project
 * over the fixture and analyses .rdata into the EditorPan grid, then filters, edits, pads and
 * machine-translates entries, calling a local HTTP listener for the translation. It then writes
 * into a copy of the PE file, adds regions, and finally reopens the copy to check what was
 * written. Toolbar commands are found by their displayed text and clicked, and modal dialogs are
 * answered by Fixture.AnswerDialog callbacks registered before the click that opens them. A second
 * test checks LengthDetectForm.Detect against bytes written into a copy.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace PETranslator.Tests
{
    public class StringEditorTests
    {
        /// <summary>
        /// Yields toolbar items depth-first, each parent before the items of its drop-down, so
        /// commands nested in menus can be found by text.
        /// </summary>
        static IEnumerable<ToolStripItem> Items(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                yield return item;
                if (item is ToolStripDropDownItem)
                    foreach (ToolStripItem child in Items(((ToolStripDropDownItem)item).DropDownItems))
                        yield return child;
            }
        }

        /// <summary>
        /// Returns the first item anywhere in the editor's toolbars whose text matches, and throws
        /// if none does.
        /// </summary>
        static ToolStripItem Command(EditorPan editor, string text)
        {
            return editor.Controls.OfType<ToolStrip>().SelectMany(t => Items(t.Items)).First(i => i.Text == text);
        }

        static DataGridView Grid(EditorPan editor)
        {
            return editor.Controls.OfType<DataGridView>().Single();
        }

        static int Row(EditorPan editor, string source)
        {
            // Returns the index of the entry that decodes to source, or -1, skipping entries whose
            // bytes fail to decode. Indices shift when entries are added, so callers look rows up
            // again after that.
            return editor.DataSource.ToList().FindIndex(e => { try { return e.SourceText == source; } catch { return false; } });
        }

        [Fact]
        public void AnalysedSectionIsCleanedTranslatedAndWrittenIntoAPEFile()
        {
            string copy = Fixture.Copy(Fixture.Exe);
            using (var form = new Fixture.PromptedForm())
            {
                form.Show();
                Assert.True(form.NewProject(Fixture.PathOf(Fixture.Exe)));
                // The second root node lists the sections, and selecting .rdata before
                // AnalyseSection picks the section to scan.
                form.treeView1.SelectedNode = form.treeView1.Nodes[1].Nodes.Cast<TreeNode>().Single(n => n.Text == ".rdata");
                form.AnalyseSection();
                EditorPan editor = form.Editor;
                Assert.Same(editor, form.CurrentView);
                int analysed = editor.DataSource.Count;

                Command(editor, "初选").PerformClick();
                // The "初选" command drops part of the analysed list but keeps at least one entry,
                // and every remaining entry is longer than one byte.
                Assert.InRange(editor.DataSource.Count, 1, analysed - 1);
                Assert.All(editor.DataSource, e => Assert.True(e.Size > 1));
                Assert.True(Row(editor, "Goodbye and thanks") >= 0);

                DataGridView grid = Grid(editor);
                int row = Row(editor, "Welcome to the fixture");
                grid.CurrentCell = grid[6, row];
                // The TextForm answer is set up before the click that opens the form, and it puts
                // "欢迎" into the current row's translation.
                Fixture.AnswerDialog<TextForm>(dlg => { dlg.EditText = "欢迎"; dlg.DialogResult = DialogResult.OK; });
                ((ToolStripSplitButton)Command(editor, "编辑文本")).PerformButtonClick();
                Assert.Equal("欢迎", editor.DataSource[row].TargetText);
                bool changed = false;
                // Padding the selected row must raise DirtyStateChanged.
                editor.DirtyStateChanged += delegate { changed = true; };
                grid.Rows[row].Selected = true;
                Command(editor, "填充空格").PerformClick();
                Assert.True(changed);

                int other = Row(editor, "Goodbye and thanks");
                grid.CurrentCell = grid[6, other];
                HttpListener stub = TranslatorStub.Program.Start(18124);
                string address = Properties.Settings.Default.TranslatorAddress;
                // The translator setting points at the local listener only for this command and is
                // restored right after it.
                Properties.Settings.Default["TranslatorAddress"] = "http://127.0.0.1:18124/";
                Fixture.AnswerDialog<TranslateForm>(dlg =>
                {
                    dlg.Controls.OfType<Button>().Single(b => b.Text == "翻译(&T)").PerformClick();
                    dlg.DialogResult = DialogResult.OK;
                });
                ((ToolStripItem)typeof(EditorPan).GetField("toolTranslate", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor)).PerformClick();
                Properties.Settings.Default["TranslatorAddress"] = address;
                stub.Close();
                Assert.Equal("[zh-CHS] Goodbye and thanks", editor.DataSource[other].TargetText);

                form.FileToPick = copy;
                Command(editor, "写入PE文件(&W)...").PerformClick();
                // The "Goodbye" row's translation is now longer than its source, so the write
                // reports an error naming its offset in eight hex digits.
                Assert.Contains(editor.DataSource[other].Offset.ToString("X8"), form.Errors.Single());
                grid.CurrentCell = grid[6, row];
                Command(editor, "写入PE文件(&W)...").PerformClick();
                // With the current cell back on the welcome row, the second write adds no error.
                Assert.Single(form.Errors);

                // Finds the first index whose previous entry ends before it starts, which leaves a
                // free byte just before entry gap.
                int gap = Enumerable.Range(1, editor.DataSource.Count - 1).First(i => editor.DataSource[i - 1].Offset + editor.DataSource[i - 1].Size < editor.DataSource[i].Offset);
                // A 1-byte region on that free byte sorts into index gap, and the grid must show
                // the same list, with that entry bound to the same row.
                Fixture.AnswerDialog<AddRegionForm>(dlg => { dlg.Offset = editor.DataSource[gap].Offset - 1; dlg.EntrySize = 1; dlg.DialogResult = DialogResult.OK; });
                Command(editor, "添加").PerformClick();
                Assert.Equal(editor.DataSource.Count, grid.RowCount);
                Assert.Same(editor.DataSource[gap], grid.Rows[gap].DataBoundItem);
                // An entry at the first entry's offset overlaps it and is refused.
                int count = editor.DataSource.Count;
                // The message box shown on refusal is closed from inside the form's answer.
                Fixture.AnswerDialog<AddRegionForm>(dlg =>
                {
                    dlg.Offset = editor.DataSource[0].Offset; dlg.EntrySize = 1; dlg.DialogResult = DialogResult.OK;
                    Fixture.AnswerDialog<Form>(box => box.Close());
                });
                Command(editor, "添加").PerformClick();
                Assert.Equal(count, editor.DataSource.Count);

                // In UTF-16 each space fills two bytes: 18 source bytes less 4 leave 7 spaces.
                other = Row(editor, "Goodbye and thanks");
                editor.DataSource[other].TargetCodePage = 1200;
                editor.DataSource[other].TargetText = "ab";
                // Only the selected rows are padded, so the earlier selection is cleared first.
                grid.ClearSelection();
                grid.Rows[other].Selected = true;
                Command(editor, "填充空格").PerformClick();
                Assert.Equal("ab" + new string(' ', 7), editor.DataSource[other].TargetText);

                editor.DataSource = new List<Entry>();
                // Each command is clicked with an empty list and must not throw.
                foreach (string command in new[] { "向右按DWORD对齐", "右移", "左移", "检测大小", "查看数据" })
                    Command(editor, command).PerformClick();
            }
            using (PEProject result = new PEProject(copy))
            {
                // The copy is analysed again; "Goodbye and thanks" is still the source text there
                // because its too-long translation was refused.
                Entry written = result.AnalyseSection(".rdata").First(e => { try { return e.SourceText == "Goodbye and thanks"; } catch { return false; } });
                Entry before = result.Sections[".rdata"][result.Sections[".rdata"].IndexOf(written) - 1];
                before.SourceCodePage = Entry.DefaultTargetCodePage;
                // The entry just before it is the welcome string, which, read with the target code
                // page, is the translation followed by its padding spaces.
                Assert.Equal("欢迎" + new string(' ', 16), before.SourceText);
            }
            File.Delete(copy);
        }

        [Fact]
        public void LengthDetectionFollowsTheSpec()
        {
            string copy = Fixture.Copy(Fixture.Exe);
            using (FileStream fs = new FileStream(copy, FileMode.Open))
            {
                // Same layout as in ProjectTests, except that the bytes after "xyz" are nonzero.
                fs.Seek(0x23A0, SeekOrigin.Begin);
                byte[] data = { 0x61, 0x62, 0x63, 0, 0, 0, 0, 0, 0x61, 0, 0x62, 0, 0, 0, 0, 0, 3, 0x78, 0x79, 0x7A, 9, 9, 9, 9 };
                fs.Write(data, 0, data.Length);
            }
            using (PEProject prj = new PEProject(copy))
            using (var bytes = new Be.Windows.Forms.FileByteProvider(copy))
            {
                // Detect counts the terminator: "abc" and its zero give 4, and passing 2 in place
                // of -1 gives 2.
                Assert.Equal(4, LengthDetectForm.Detect(bytes, new Entry(prj) { Offset = 0x23A0, Spec = EntrySpecification.Ansi }, -1));
                Assert.Equal(2, LengthDetectForm.Detect(bytes, new Entry(prj) { Offset = 0x23A0, Spec = EntrySpecification.Ansi }, 2));
                // UTF-16 "ab" plus a two-byte zero gives 6.
                Assert.Equal(6, LengthDetectForm.Detect(bytes, new Entry(prj) { Offset = 0x23A8, Spec = EntrySpecification.WordZeroFinal }, -1));
                // The prefix byte plus its count of 3 gives 4.
                Assert.Equal(4, LengthDetectForm.Detect(bytes, new Entry(prj) { Offset = 0x23B0, Spec = EntrySpecification.ByteSizePrefix }, -1));
                // Starting one byte early, the word read is 00 03, that is 0x0300, and the two
                // prefix bytes bring it to 0x0302.
                Assert.Equal(0x0302, LengthDetectForm.Detect(bytes, new Entry(prj) { Offset = 0x23AF, Spec = EntrySpecification.WordSizePrefix }, -1));
            }
            File.Delete(copy);
        }
    }
}
