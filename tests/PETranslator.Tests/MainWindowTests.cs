using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PETranslator.ResWrapper;
using Xunit;

namespace PETranslator.Tests
{
    public class MainWindowTests
    {
        /// <summary>
        /// Walks the tree depth first and yields each node before its children, so nodes at every
        /// level are searched.
        /// </summary>
        static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (TreeNode child in AllNodes(node.Nodes))
                    yield return child;
            }
        }

        /// <summary>
        /// Finds the language node whose parent holds the id and whose grandparent holds the type,
        /// then selects it. First throws when there is no such node, which fails the test.
        /// </summary>
        static IResourceDataWrapper Select(Form1 form, TypeDirectoryTypes type, uint id)
        {
            TreeNode node = AllNodes(form.treeView1.Nodes).First(n => n.Tag is LanguageDirectoryEntry
                && (n.Parent.Tag as L2IdEntry)?.Id == id && (n.Parent.Parent.Tag as L1TypeDirectoryEntry)?.Type == type);
            form.treeView1.SelectedNode = node;
            return ((LanguageDirectoryEntry)node.Tag).DataWrapper;
        }

        [Fact]
        public void MainWindowTranslatesSavesReopensAndBuilds()
        {
            string pep = Fixture.TempPath(".pep"), bmp = Fixture.TempPath(".bmp"), output = Fixture.TempPath(".exe");
            using (Form1 form = new Form1())
            {
                // Shown so that selecting a node builds the view in CurrentView. The reopened form
                // below is only read through wrappers and is not shown.
                form.Show();
                Assert.True(form.NewProject(Fixture.PathOf(Fixture.Exe)));
                // Selecting each resource language in turn must always produce some view.
                foreach (TreeNode node in AllNodes(form.treeView1.Nodes).Where(n => n.Tag is LanguageDirectoryEntry).ToList())
                {
                    form.treeView1.SelectedNode = node;
                    Assert.NotNull(form.CurrentView);
                }
                Select(form, TypeDirectoryTypes.Version, 1);
                Assert.IsType<VersionPan>(form.CurrentView);
                Select(form, TypeDirectoryTypes.Bitmap, 300);
                Assert.IsType<PictureBox>(form.CurrentView);

                // Editing a cell in the string grid is enough to mark the form as changed.
                Select(form, TypeDirectoryTypes.String, 1);
                ((DataGridView)form.CurrentView)[2, 1].Value = "你好";
                Assert.True(form.Changed);
                var menu = (MenuTemplateHeader)Select(form, TypeDirectoryTypes.Menu, 100);
                menu.Menus[0].NewText = "文件(&F)";
                // Edits made directly on a wrapper are reported to the form through
                // ResourceEdited.
                form.ResourceEdited();
                var dialog = (DialogTemplate)Select(form, TypeDirectoryTypes.Dialog, 200);
                dialog.NewTitle = "关于";
                form.ResourceEdited();
                Select(form, TypeDirectoryTypes.Bitmap, 300);
                form.ExportTo(bmp);
                form.ImportFrom(bmp);
                // The copy in the new language becomes the selected node.
                form.CopyToLanguage(0x804);
                Assert.Equal(0x804u, ((LanguageDirectoryEntry)form.treeView1.SelectedNode.Tag).LangId);
                Assert.True(form.SaveProject(pep));
                // Saving the project clears Changed.
                Assert.False(form.Changed);
            }
            // The saved project heads the recent list, stored as a full path.
            Assert.Equal(Path.GetFullPath(pep), Form1.RecentProjects[0]);

            using (Form1 form = new Form1())
            {
                new WelcomeAgent(form).OpenRecent(pep);
                Assert.Equal("你好", ((StringTableItemWrapper)Select(form, TypeDirectoryTypes.String, 1))[1, false]);
                // Bitmap 300 now holds both its original language and the copy.
                Assert.Equal(2, form.Project.PEFile.GetTypeDirectory(TypeDirectoryTypes.Bitmap).GetL2IdDir(300).Languages.Count);
                Assert.True(form.BuildFile(output));
            }
            using (PEFile result = new PEFile(output))
            {
                Assert.Equal("你好", Fixture.Wrapper<StringTableItemWrapper>(result, TypeDirectoryTypes.String, 1)[1, true]);
                Assert.Equal("文件(&F)", Fixture.Wrapper<MenuTemplateHeader>(result, TypeDirectoryTypes.Menu, 100).Menus[0].Text);
                Assert.Equal("关于", Fixture.Wrapper<DialogTemplate>(result, TypeDirectoryTypes.Dialog, 200).Title);
                var copy = (BitmapWrapper)result.GetTypeDirectory(TypeDirectoryTypes.Bitmap).GetL2IdDir(300).GetLanguage(0x804).DataWrapper;
                Assert.Equal(new System.Drawing.Size(8, 8), copy.Bitmap.Size);
            }
            // These temp files are removed only when every assertion above has passed.
            foreach (string path in new[] { pep, bmp, output })
                File.Delete(path);
        }

        [Fact]
        public void MenuDictionaryAndDialogSchemaCarryTranslationsToAnotherProject()
        {
            string ped = Fixture.TempPath(".ped"), pds = Fixture.TempPath(".pds");
            using (Form1 form = new Form1())
            {
                form.Show();
                form.NewProject(Fixture.PathOf(Fixture.Exe));
                ((MenuTemplateHeader)Select(form, TypeDirectoryTypes.Menu, 100)).Menus[0].SubMenus[2].NewText = "退出(&X)";
                // The dictionary and the schema saved here are loaded into a project for another
                // fixture below.
                form.SaveMenuDictionary(ped);
                var dialog = (DialogTemplateExt)Select(form, TypeDirectoryTypes.Dialog, 201);
                dialog.NewTitle = "选项";
                dialog.NewFont.Typeface = "SimSun";
                dialog.Items[0].NewTitle = "启用";
                form.SaveDialogSchema(pds);
            }
            using (Form1 form = new Form1())
            {
                form.Show();
                form.NewProject(Fixture.PathOf(Fixture.RelocExe));
                var menu = (MenuTemplateHeader)Select(form, TypeDirectoryTypes.Menu, 100);
                form.LoadMenuDictionary(ped);
                Assert.Equal("退出(&X)", menu.Menus[0].SubMenus[2].NewText);
                // Items that are not in the dictionary keep their existing text.
                Assert.Equal("&New", menu.Menus[0].SubMenus[0].NewText);
                var dialog = (DialogTemplateExt)Select(form, TypeDirectoryTypes.Dialog, 201);
                // A schema loaded into a clone leaves the selected dialog unchanged, as the next
                // assert checks.
                using (FileStream schema = File.OpenRead(pds))
                    dialog.Clone().LoadSchema(schema);
                Assert.Equal("Tahoma", dialog.NewFont.Typeface);
                form.LoadDialogSchema(pds);
                Assert.Equal(new[] { "选项", "SimSun", "启用" }, new[] { dialog.NewTitle, dialog.NewFont.Typeface, dialog.Items[0].NewTitle });
                // Loading the schema marks both the dialog and the form as changed.
                Assert.True(dialog.Dirty && form.Changed);
                Select(form, TypeDirectoryTypes.Dialog, 200);
                // Dialog 200 is a plain template, so the schema saved from the extended dialog 201
                // is refused for it.
                Assert.Throws<InvalidDataException>(() => form.LoadDialogSchema(pds));
            }
            File.Delete(ped);
            File.Delete(pds);
        }

        [Fact]
        public void NonPEFileAndMissingRecentProjectAreReported()
        {
            string gone = Fixture.TempPath(".pep");
            // RecentProjects is static and shared by every form. OpenRecent takes this missing
            // entry out again.
            Form1.RecentProjects.Insert(0, gone);
            using (var form = new Fixture.PromptedForm())
            {
                form.Show();
                form.FileToPick = Fixture.PathOf("fixture.rc");
                // ProcessCmdKey is protected, so Ctrl+N is sent through reflection, the way the
                // form would receive it.
                Message key = Message.Create(form.Handle, 0x100, (System.IntPtr)Keys.N, System.IntPtr.Zero);
                Assert.True((bool)typeof(Form).GetMethod("ProcessCmdKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(form, new object[] { key, Keys.Control | Keys.N }));
                // The picked file is not a PE file, so no project opens and one error is reported.
                Assert.Null(form.Project);
                new WelcomeAgent(form).OpenRecent(gone);
                // The second error is for the missing recent project, which is also dropped from
                // the list.
                Assert.Equal(2, form.Errors.Count);
                Assert.Contains(gone, form.Errors[1]);
                Assert.DoesNotContain(gone, Form1.RecentProjects.Cast<string>());
            }
        }
    }
}
