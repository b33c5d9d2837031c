using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PETranslator.ResWrapper;

namespace PETranslator
{
    /// <summary>
    /// 主窗口：项目的资源与区段树，所选资源的视图，以及文件和资源的命令。
    /// </summary>
    public partial class Form1 : Form
    {
        private PEProject project;
        private string projectPath;
        private bool changed;
        private LanguageDirectoryEntry currentLang;
        private PEFile.ImageSectionHeader currentSection;
        private WelcomeScreen welcome;
        private EditorPan editor;
        private Be.Windows.Forms.FileByteProvider bytes;

        public Form1()
        {
            InitializeComponent();
            welcome = new WelcomeScreen(this);
            welcome.DocumentCompleted += delegate
            {
                RefreshWelcome();
                welcome.SetCopyright();
            };
            editor = new EditorPan();
            editor.AddEntry += EditorAddEntry;
            editor.ShowHex += EditorShowHex;
            editor.WriteEntryToFile += delegate(object sender, EntryEventArgs e) { WriteEntriesToFile(new[] { e.Entry }, false); };
            editor.MergeEntryToFile += delegate { WriteEntriesToFile(editor.DataSource, false); };
            editor.ResetEntryToFile += delegate(object sender, EntryEventArgs e) { WriteEntriesToFile(new[] { e.Entry }, true); };
            editor.DirtyStateChanged += delegate { SetChanged(true); };
            UpdateTitle();
            UpdateCommands();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            splitContainer1.SplitterDistance = 220;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            welcome.Show();
        }

        internal PEProject Project
        {
            get { return project; }
        }

        internal bool Changed
        {
            get { return changed; }
        }

        /// <summary>
        /// 当前显示在右侧的视图。
        /// </summary>
        internal EditorPan Editor
        {
            get { return editor; }
        }

        internal Control CurrentView
        {
            get { return viewPanel.Controls.Count > 0 ? viewPanel.Controls[0] : null; }
        }

        private IResourceDataWrapper Current
        {
            get { return currentLang == null ? null : currentLang.DataWrapper; }
        }

        #region 项目命令

        public void DoNew()
        {
            string path = AskOpen(Common.FilterExeDll);
            if (path != null && ConfirmSave())
                NewProject(path);
        }

        public void DoOpen()
        {
            string path = AskOpen(Common.FilterPEProject);
            if (path != null && ConfirmSave())
                OpenProject(path);
        }

        public void DoRecent(string path)
        {
            if (!File.Exists(path))
            {
                ShowError("项目文件不存在，已从最近的项目中移除：" + path);
                RecentProjects.Remove(path);
                Properties.Settings.Default.Save();
                RefreshWelcome();
                return;
            }
            if (ConfirmSave())
                OpenProject(path);
        }

        public void DoExit()
        {
            Close();
        }

        internal bool NewProject(string peFile)
        {
            try
            {
                SetProject(new PEProject(peFile), null);
                return true;
            }
            catch (Exception ex)
            {
                ShowError("无法打开PE文件：" + ex.Message);
                return false;
            }
        }

        internal bool OpenProject(string path)
        {
            try
            {
                SetProject(PEProject.Open(path), path);
                AddRecent(path);
                return true;
            }
            catch (Exception ex)
            {
                ShowError("无法打开项目：" + ex.Message);
                return false;
            }
        }

        internal bool SaveProject(string path)
        {
            try
            {
                project.Save(path);
                projectPath = path;
                SetChanged(false);
                AddRecent(path);
                return true;
            }
            catch (Exception ex)
            {
                ShowError("无法保存项目：" + ex.Message);
                return false;
            }
        }

        internal bool BuildFile(string path)
        {
            try
            {
                project.Build(path);
                return true;
            }
            catch (Exception ex)
            {
                ShowError("无法生成文件：" + ex.Message);
                return false;
            }
        }

        private bool DoSave()
        {
            if (projectPath == null)
                return DoSaveAs();
            return SaveProject(projectPath);
        }

        private bool DoSaveAs()
        {
            string path = AskSave(Common.FilterPEProject, ".pep");
            return path != null && SaveProject(path);
        }

        /// <summary>
        /// 项目修改过时询问是否保存；返回false表示取消。
        /// </summary>
        private bool ConfirmSave()
        {
            if (project == null || !changed)
                return true;
            DialogResult r = MessageBox.Show(this, "项目已被修改，是否保存？", Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (r == DialogResult.Yes)
                return DoSave();
            return r == DialogResult.No;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (!e.Cancel && !ConfirmSave())
                e.Cancel = true;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (project != null)
                project.Dispose();
            if (bytes != null)
                bytes.Dispose();
        }

        private void SetProject(PEProject prj, string path)
        {
            if (project != null)
                project.Dispose();
            if (bytes != null)
                bytes.Dispose();
            project = prj;
            bytes = new Be.Windows.Forms.FileByteProvider(prj.FileName);
            editor.ByteProvider = bytes;
            projectPath = path;
            changed = false;
            welcome.Hide();
            FillTree();
            UpdateTitle();
            UpdateCommands();
        }

        private void SetChanged(bool value)
        {
            changed = value;
            UpdateTitle();
        }

        private void UpdateTitle()
        {
            string name = project == null ? null : Path.GetFileName(projectPath ?? project.FileName);
            Text = name == null ? "PETranslator" : "PETranslator - " + name + (changed ? "*" : "");
        }

        internal static StringCollection RecentProjects
        {
            get
            {
                if (Properties.Settings.Default.RecentProjects == null)
                    Properties.Settings.Default.RecentProjects = new StringCollection();
                return Properties.Settings.Default.RecentProjects;
            }
        }

        private void AddRecent(string path)
        {
            path = Path.GetFullPath(path);
            RecentProjects.Remove(path);
            RecentProjects.Insert(0, path);
            while (RecentProjects.Count > 10)
                RecentProjects.RemoveAt(10);
            Properties.Settings.Default.Save();
            RefreshWelcome();
        }

        private void RefreshWelcome()
        {
            if (welcome.IsLoaded)
            {
                welcome.ClearRecent();
                foreach (string path in RecentProjects)
                    welcome.AddRecent(path);
            }
        }

        #endregion

        #region 资源树与视图

        private void FillTree()
        {
            treeView1.BeginUpdate();
            treeView1.Nodes.Clear();
            ShowView(null);
            TreeNode resNode = treeView1.Nodes.Add("资源");
            if (project.PEFile.Resources != null)
            {
                foreach (L1NamedDirectoryEntry l1 in project.PEFile.Resources.NamedEntrylist)
                    AddL1(resNode, l1, l1.Name);
                foreach (L1TypeDirectoryEntry l1 in project.PEFile.Resources.IdEntrylist)
                    AddL1(resNode, l1, l1.Type.ToString());
            }
            TreeNode secNode = treeView1.Nodes.Add("区段");
            foreach (PEFile.ImageSectionHeader sec in project.PEFile.Sections)
                secNode.Nodes.Add(new TreeNode(sec.SectionName) { Tag = sec });
            resNode.Expand();
            secNode.Expand();
            treeView1.EndUpdate();
        }

        private void AddL1(TreeNode parent, L1ResourceDirectoryBase l1, string text)
        {
            TreeNode node = parent.Nodes.Add(text);
            node.Tag = l1;
            foreach (L2NamedEntry l2 in l1.NamedEntries)
                node.Nodes.Add(FillLanguages(new TreeNode(l2.ToString()) { Tag = l2 }));
            foreach (L2IdEntry l2 in l1.IdEntries)
                node.Nodes.Add(FillLanguages(new TreeNode(l2.ToString()) { Tag = l2 }));
        }

        private static TreeNode FillLanguages(TreeNode node)
        {
            node.Nodes.Clear();
            foreach (LanguageDirectoryEntry lang in ((L2ResourceDirectoryBase)node.Tag).Languages)
                node.Nodes.Add(new TreeNode(lang.ToString()) { Tag = lang });
            return node;
        }

        private void TreeAfterSelect(object sender, TreeViewEventArgs e)
        {
            currentLang = e.Node.Tag as LanguageDirectoryEntry;
            currentSection = e.Node.Tag as PEFile.ImageSectionHeader;
            RefreshView();
        }

        private void RefreshView()
        {
            if (currentSection != null)
            {
                List<Entry> entries;
                project.Sections.TryGetValue(currentSection.SectionName, out entries);
                ShowView(editor);
                editor.DataSource = entries;
            }
            else
            {
                ShowView(Current == null ? null : CreateView(Current));
            }
            UpdateCommands();
        }

        private void ShowView(Control view)
        {
            foreach (Control old in viewPanel.Controls.Cast<Control>().ToArray())
            {
                if (old == editor)
                    viewPanel.Controls.Remove(old);
                else
                    old.Dispose();
            }
            if (view != null)
            {
                view.Dock = DockStyle.Fill;
                viewPanel.Controls.Add(view);
            }
        }

        /// <summary>
        /// 所选资源被编辑：标记资源与项目已修改。
        /// </summary>
        internal void ResourceEdited()
        {
            if (Current != null)
                Current.Dirty = true;
            SetChanged(true);
        }

        private Control CreateView(IResourceDataWrapper w)
        {
            if (w is StringTableItemWrapper)
                return CreateStringTableView((StringTableItemWrapper)w);
            if (w is IMenuTemplateHeader)
                return CreateItemView(MenuNodes(((IMenuTemplateHeader)w).Menus));
            if (w is IDialogTemplate)
            {
                IDialogTemplate dlg = (IDialogTemplate)w;
                TreeNode root = new TreeNode(NodeText(dlg)) { Tag = dlg };
                foreach (IDialogItemTemplate item in dlg.Items)
                    root.Nodes.Add(new TreeNode(NodeText(item)) { Tag = item });
                return CreateItemView(new[] { root });
            }
            if (w is DialogInitializationWrapper)
                return CreateGrid(((DialogInitializationWrapper)w).Entries, "ControlId:控件ID", "Message:消息", "Display:文本:", "CodePage:代码页:");
            if (w is AccelTableWrapper)
                return CreateGrid(((AccelTableWrapper)w).Entries, "Flags:标志", "KeyCode:键码", "Id:命令ID");
            if (w is ToolBarWrapper)
                return new Label { Text = "工具栏按钮：" + string.Join(", ", ((ToolBarWrapper)w).Items), TextAlign = ContentAlignment.MiddleCenter };
            if (w is VersionInfoWrapper)
                return new VersionPan { Version = (VersionInfoWrapper)w };
            Image image = GetImage(w);
            if (image != null)
                return new PictureBox { Image = image, SizeMode = PictureBoxSizeMode.CenterImage };
            return new Label { Text = string.Format("{0}字节的数据", w.GetData().Length), TextAlign = ContentAlignment.MiddleCenter };
        }

        private Image GetImage(IResourceDataWrapper w)
        {
            if (w is BitmapWrapper)
                return ((BitmapWrapper)w).Bitmap;
            if (w is PngWrapper)
                return ((PngWrapper)w).Image;
            if (w is IconWrapper)
                return ((IconWrapper)w).Bitmap;
            IconGroupWrapper group = w as IconGroupWrapper;
            if (group != null && group.GetGroupEntries().Length > 0)
            {
                L2IdEntry icon = project.PEFile.GetTypeDirectory(TypeDirectoryTypes.Icon).GetL2IdDir(group.GetGroupEntries()[0]);
                LanguageDirectoryEntry lang = icon == null ? null : icon.GetLanguage(currentLang.LangId);
                if (lang != null)
                    return ((IconWrapper)lang.DataWrapper).Bitmap;
            }
            return null;
        }

        private Control CreateStringTableView(StringTableItemWrapper table)
        {
            DataGridView grid = new DataGridView { AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
            grid.Columns.Add("id", "ID");
            grid.Columns.Add("source", "原文");
            grid.Columns.Add("target", "译文");
            grid.Columns[0].ReadOnly = grid.Columns[1].ReadOnly = true;
            uint first = (((L2IdEntry)currentLang.Owner).Id - 1) * 16;
            for (int i = 0; i < 16; i++)
                grid.Rows.Add(first + i, table[i, true], table[i, false]);
            grid.CellValueChanged += delegate(object sender, DataGridViewCellEventArgs e)
            {
                table[e.RowIndex, false] = grid[e.ColumnIndex, e.RowIndex].Value as string;
                ResourceEdited();
            };
            return grid;
        }

        /// <summary>
        /// 列的格式为“属性:标题”，以“:”结尾的列可编辑。
        /// </summary>
        private DataGridView CreateGrid(object source, params string[] columns)
        {
            DataGridView grid = new DataGridView { AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
            foreach (string column in columns)
            {
                string[] parts = column.Split(':');
                grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = parts[0], HeaderText = parts[1], ReadOnly = parts.Length < 3 });
            }
            grid.DataSource = source;
            grid.CellValueChanged += delegate { ResourceEdited(); };
            return grid;
        }

        private Control CreateItemView(TreeNode[] nodes)
        {
            SplitContainer split = new SplitContainer();
            TreeView tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
            PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill };
            tree.Nodes.AddRange(nodes);
            tree.ExpandAll();
            tree.AfterSelect += delegate(object sender, TreeViewEventArgs e) { grid.SelectedObject = e.Node.Tag; };
            grid.PropertyValueChanged += delegate
            {
                ResourceEdited();
                if (tree.SelectedNode != null)
                    tree.SelectedNode.Text = NodeText(tree.SelectedNode.Tag);
            };
            split.Panel1.Controls.Add(tree);
            split.Panel2.Controls.Add(grid);
            if (nodes.Length > 0)
                tree.SelectedNode = nodes[0];
            return split;
        }

        private static TreeNode[] MenuNodes(List<IMenuItemTemplate> items)
        {
            return items.Select(m => new TreeNode(NodeText(m), MenuNodes(m.SubMenus)) { Tag = m }).ToArray();
        }

        private static string NodeText(object item)
        {
            IMenuItemTemplate menu = item as IMenuItemTemplate;
            if (menu != null)
                return string.IsNullOrEmpty(menu.NewText) ? "-" : menu.NewText;
            IDialogItemTemplate ctrl = item as IDialogItemTemplate;
            if (ctrl != null)
                return ctrl.GetWindowClassName() + " " + ctrl.Id + ": " + ctrl.NewTitle;
            return ((IDialogTemplate)item).NewTitle;
        }

        #endregion

        #region 资源命令

        private void UpdateCommands()
        {
            IResourceDataWrapper w = Current;
            saveItem.Enabled = saveAsItem.Enabled = buildItem.Enabled = project != null;
            exportItem.Enabled = w is ISupportExport;
            importItem.Enabled = w is ISupportImport;
            resetItem.Enabled = w is ISupportImport || w is DialogInitializationWrapper;
            copyItem.Enabled = w != null;
            saveDictionaryItem.Enabled = loadDictionaryItem.Enabled = testMenuItem.Enabled = w is IMenuTemplateHeader;
            saveSchemaItem.Enabled = loadSchemaItem.Enabled = testDialogItem.Enabled = w is IDialogTemplate;
            analyseItem.Enabled = currentSection != null;
        }


        internal void ExportTo(string path)
        {
            using (FileStream fs = File.Create(path))
                ((ISupportExport)Current).Save(fs);
        }

        internal void ImportFrom(string path)
        {
            using (FileStream fs = File.OpenRead(path))
                ((ISupportImport)Current).Load(fs);
            ResourceEdited();
            RefreshView();
        }

        internal void ResetResource()
        {
            if (Current is ISupportImport)
                ((ISupportImport)Current).Reset();
            else
                ((DialogInitializationWrapper)Current).Reset();
            ResourceEdited();
            RefreshView();
        }

        /// <summary>
        /// 把所选资源复制为另一种语言，树中随即显示新语言。
        /// </summary>
        internal void CopyToLanguage(uint langId)
        {
            TreeNode l2Node = treeView1.SelectedNode.Parent;
            if (currentLang.Owner.GetLanguage(langId) != null)
                throw new InvalidOperationException("该资源已有语言：" + Common.GetLangName(langId));
            project.AddAction(new PreCopyResourceAction((L1ResourceDirectoryBase)l2Node.Parent.Tag, currentLang.Owner, currentLang.LangId, langId));
            SetChanged(true);
            FillLanguages(l2Node);
            treeView1.SelectedNode = l2Node.Nodes.Cast<TreeNode>().First(n => ((LanguageDirectoryEntry)n.Tag).LangId == langId);
        }

        internal void SaveMenuDictionary(string path)
        {
            using (FileStream fs = File.Create(path))
                ((IMenuTemplateHeader)Current).SaveDictionary(fs);
        }

        internal void LoadMenuDictionary(string path)
        {
            using (FileStream fs = File.OpenRead(path))
                ((IMenuTemplateHeader)Current).LoadDictionary(fs);
            ResourceEdited();
            RefreshView();
        }

        internal void SaveDialogSchema(string path)
        {
            using (FileStream fs = File.Create(path))
                ((IDialogTemplate)Current).SaveSchema(fs);
        }

        internal void LoadDialogSchema(string path)
        {
            using (FileStream fs = File.OpenRead(path))
                ((IDialogTemplate)Current).LoadSchema(fs);
            ResourceEdited();
            RefreshView();
        }

        /// <summary>
        /// 由菜单模板创建菜单句柄，显示在测试窗口上（需要Windows的user32）。
        /// </summary>
        private void TestMenu()
        {
            byte[] data = Current.GetData();
            IntPtr template = Marshal.AllocHGlobal(data.Length);
            try
            {
                Marshal.Copy(data, 0, template, data.Length);
                IntPtr hMenu = Win32.LoadMenuIndirect(template);
                if (hMenu == IntPtr.Zero)
                    throw new Win32Exception();
                using (TestWindow window = new TestWindow())
                {
                    window.SetMenu(hMenu);
                    window.ShowDialog(this);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(template);
            }
        }

        /// <summary>
        /// 在测试窗口中创建对话框（需要Windows的user32），图片控件显示文件中的位图和图标。
        /// </summary>
        private void TestDialog()
        {
            IDialogTemplate dlg = (IDialogTemplate)Current;
            byte[] data = Current.GetData();
            IntPtr template = Marshal.AllocHGlobal(data.Length);
            List<ResourceHandler> handlers = new List<ResourceHandler>();
            try
            {
                Marshal.Copy(data, 0, template, data.Length);
                foreach (IDialogItemTemplate item in dlg.Items)
                {
                    if (item.WindowClass.IsPredefined && item.WindowClass.WinClassId == PredefinedWindowClassType.Static && item.WindowCaption.IsOrdinalId)
                    {
                        ResourceHandler handler = CreateImageHandler((int)item.Id, ((uint)item.Style & 0x1F), item.WindowCaption.Id);
                        if (handler != null)
                            handlers.Add(handler);
                    }
                }
                // user32 is called first here, so that a system without it is reported before
                // the empty test window opens.
                Win32.GetWindow(Handle, Win32.GW_CHILD);
                using (DialogTest test = new DialogTest())
                {
                    test.Handlers = handlers;
                    test.TestChild(this, Marshal.GetHINSTANCE(typeof(Form1).Module), dlg.NewFont, template);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(template);
                foreach (ResourceHandler handler in handlers)
                {
                    if (handler.CanDispose)
                        Win32.DeleteObject(handler.Handler.Handle);
                }
            }
        }

        private const uint SS_ICON = 0x03;
        private const uint SS_BITMAP = 0x0E;

        private ResourceHandler CreateImageHandler(int ctrlId, uint staticType, ushort resId)
        {
            if (staticType == SS_BITMAP)
            {
                L1TypeDirectoryEntry bitmaps = project.PEFile.GetTypeDirectory(TypeDirectoryTypes.Bitmap);
                L2IdEntry l2 = bitmaps == null ? null : bitmaps.GetL2IdDir(resId);
                BitmapWrapper bmp = l2 == null ? null : l2.Languages[0].DataWrapper as BitmapWrapper;
                if (bmp != null)
                    return new ResourceHandler(ctrlId, new HandleRef(bmp.Bitmap, bmp.Bitmap.GetHbitmap()), Win32.IMAGE_BITMAP, true);
            }
            else if (staticType == SS_ICON)
            {
                L1TypeDirectoryEntry groups = project.PEFile.GetTypeDirectory(TypeDirectoryTypes.GroupIcon);
                L2IdEntry l2 = groups == null ? null : groups.GetL2IdDir(resId);
                IIdResourceGroup group = l2 == null ? null : l2.Languages[0].DataWrapper as IIdResourceGroup;
                if (group != null && group.GetGroupEntries().Length > 0)
                {
                    L2IdEntry icon = project.PEFile.GetTypeDirectory(TypeDirectoryTypes.Icon).GetL2IdDir(group.GetGroupEntries()[0]);
                    IconWrapper ico = icon == null ? null : icon.Languages[0].DataWrapper as IconWrapper;
                    if (ico != null && ico.Icon != null)
                        return new ResourceHandler(ctrlId, new HandleRef(ico.Icon, ico.Icon.Handle), Win32.IMAGE_ICON, false);
                }
            }
            return null;
        }

        #endregion

        #region 区段字符串

        /// <summary>
        /// 分析所选区段，在字符串编辑器中显示其条目。
        /// </summary>
        internal void AnalyseSection()
        {
            project.AnalyseSection(currentSection.SectionName);
            SetChanged(true);
            RefreshView();
        }

        internal static string HexDump(long offset, byte[] data)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < data.Length; i += 16)
            {
                sb.AppendFormat("{0:X8} ", offset + i);
                for (int j = i; j < i + 16 && j < data.Length; j++)
                    sb.AppendFormat(" {0:X2}", data[j]);
                sb.AppendLine();
            }
            return sb.ToString();
        }

        private void EditorShowHex(object sender, EntryEventArgs e)
        {
            using (Form dlg = new Form { Text = "查看数据", ClientSize = new Size(480, 240), StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false })
            {
                dlg.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9), Text = HexDump(e.Entry.Offset, e.Entry.GetBytes()) });
                dlg.ShowDialog(this);
            }
        }

        private void EditorAddEntry(object sender, EntryEventArgs e)
        {
            using (AddRegionForm dlg = new AddRegionForm())
            {
                dlg.Offset = e.Offset;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    Entry entry = new Entry(project);
                    entry.Offset = dlg.Offset;
                    entry.Size = dlg.EntrySize;
                    e.Entry = entry;
                }
            }
        }

        /// <summary>
        /// 把条目的译文（restore为真时为原始字节）写入用户选择的PE文件。
        /// </summary>
        private void WriteEntriesToFile(IEnumerable<Entry> entries, bool restore)
        {
            string path = AskOpen(Common.FilterExeDll);
            if (path != null)
                Try("无法写入PE文件：", () => project.WriteEntries(path, entries, restore));
        }

        #endregion

        #region 界面事件

        internal virtual void ShowError(string message)
        {
            MessageBox.Show(this, message, "PETranslator", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void Try(string failure, Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                ShowError(failure + ex.Message);
            }
        }

        internal virtual string AskOpen(string filter)
        {
            using (OpenFileDialog dlg = new OpenFileDialog { Filter = filter })
                return dlg.ShowDialog(this) == DialogResult.OK ? dlg.FileName : null;
        }

        internal virtual string AskSave(string filter, string defaultExt)
        {
            using (SaveFileDialog dlg = new SaveFileDialog { Filter = filter, DefaultExt = defaultExt })
                return dlg.ShowDialog(this) == DialogResult.OK ? dlg.FileName : null;
        }

        /// <summary>
        /// 让用户从Common.langs中选择一种语言。
        /// </summary>
        private uint? AskLanguage()
        {
            using (Form dlg = new Form { Text = "复制到语言", FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(260, 70) })
            {
                ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Bounds = new Rectangle(10, 10, 240, 20) };
                combo.Items.AddRange(Common.langs.Select(id => (object)Common.GetLangName(id)).ToArray());
                combo.SelectedIndex = Array.IndexOf(Common.langs, 0x0804u);
                Button ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Bounds = new Rectangle(94, 40, 75, 23) };
                Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(175, 40, 75, 23) };
                dlg.Controls.AddRange(new Control[] { combo, ok, cancel });
                dlg.AcceptButton = ok;
                dlg.CancelButton = cancel;
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return null;
                return Common.langs[combo.SelectedIndex];
            }
        }

        private void NewClick(object sender, EventArgs e) { DoNew(); }

        private void OpenClick(object sender, EventArgs e) { DoOpen(); }

        private void SaveClick(object sender, EventArgs e) { DoSave(); }

        private void SaveAsClick(object sender, EventArgs e) { DoSaveAs(); }

        private void ExitClick(object sender, EventArgs e) { DoExit(); }

        private void WelcomeClick(object sender, EventArgs e) { welcome.Show(); }

        private void BuildClick(object sender, EventArgs e)
        {
            string path = AskSave(Common.FilterExeDll, Path.GetExtension(project.FileName));
            if (path != null && BuildFile(path))
                MessageBox.Show(this, "已生成文件：" + path, "PETranslator", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void ExportClick(object sender, EventArgs e)
        {
            ISupportExport export = (ISupportExport)Current;
            string path = AskSave(export.FileFilter, export.DefaultExt);
            if (path != null)
                Try("无法导出资源：", () => ExportTo(path));
        }

        private void ImportClick(object sender, EventArgs e)
        {
            string path = AskOpen(Current is ISupportExport ? ((ISupportExport)Current).FileFilter : "所有文件(*.*)|*.*");
            if (path != null)
                Try("无法导入资源：", () => ImportFrom(path));
        }

        private void ResetClick(object sender, EventArgs e) { Try("无法重置资源：", ResetResource); }

        private void CopyClick(object sender, EventArgs e)
        {
            uint? lang = AskLanguage();
            if (lang != null)
                Try("无法复制资源：", () => CopyToLanguage(lang.Value));
        }

        private void SaveDictionaryClick(object sender, EventArgs e)
        {
            string path = AskSave(Common.FilterDictionary, ".ped");
            if (path != null)
                Try("无法保存字典：", () => SaveMenuDictionary(path));
        }

        private void LoadDictionaryClick(object sender, EventArgs e)
        {
            string path = AskOpen(Common.FilterDictionary);
            if (path != null)
                Try("无法加载字典：", () => LoadMenuDictionary(path));
        }

        private void SaveSchemaClick(object sender, EventArgs e)
        {
            string path = AskSave(Common.FilterDialog, ".pds");
            if (path != null)
                Try("无法保存对话框模式：", () => SaveDialogSchema(path));
        }

        private void LoadSchemaClick(object sender, EventArgs e)
        {
            string path = AskOpen(Common.FilterDialog);
            if (path != null)
                Try("无法加载对话框模式：", () => LoadDialogSchema(path));
        }

        private void AnalyseClick(object sender, EventArgs e) { Try("无法分析区段：", AnalyseSection); }

        private void TestMenuClick(object sender, EventArgs e) { Try("无法测试菜单（需要Windows）：", TestMenu); }

        private void TestDialogClick(object sender, EventArgs e) { Try("无法测试对话框（需要Windows）：", TestDialog); }

        #endregion
    }
}
