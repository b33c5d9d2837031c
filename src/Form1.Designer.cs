namespace PETranslator
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.ToolStripMenuItem AddMenuItem(System.Windows.Forms.ToolStripMenuItem parent, string text, System.EventHandler click, System.Windows.Forms.Keys shortcut = System.Windows.Forms.Keys.None)
        {
            System.Windows.Forms.ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem(text, null, click);
            // Mono registers a shortcut only when it is set before the item is added to its menu.
            item.ShortcutKeys = shortcut;
            parent.DropDownItems.Add(item);
            return item;
        }

        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileMenu = new System.Windows.Forms.ToolStripMenuItem("文件(&F)");
            this.resourceMenu = new System.Windows.Forms.ToolStripMenuItem("资源(&R)");
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.viewPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.fileMenu, this.resourceMenu });
            this.AddMenuItem(this.fileMenu, "新建(&N)...", this.NewClick, System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N);
            this.AddMenuItem(this.fileMenu, "打开(&O)...", this.OpenClick, System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O);
            this.saveItem = this.AddMenuItem(this.fileMenu, "保存(&S)", this.SaveClick, System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S);
            this.saveAsItem = this.AddMenuItem(this.fileMenu, "另存为(&A)...", this.SaveAsClick);
            this.buildItem = this.AddMenuItem(this.fileMenu, "生成(&B)...", this.BuildClick);
            this.fileMenu.DropDownItems.Add(new System.Windows.Forms.ToolStripSeparator());
            this.AddMenuItem(this.fileMenu, "欢迎屏幕(&W)", this.WelcomeClick);
            this.fileMenu.DropDownItems.Add(new System.Windows.Forms.ToolStripSeparator());
            this.AddMenuItem(this.fileMenu, "退出(&X)", this.ExitClick);
            this.exportItem = this.AddMenuItem(this.resourceMenu, "导出(&E)...", this.ExportClick);
            this.importItem = this.AddMenuItem(this.resourceMenu, "导入(&I)...", this.ImportClick);
            this.resetItem = this.AddMenuItem(this.resourceMenu, "重置(&R)", this.ResetClick);
            this.copyItem = this.AddMenuItem(this.resourceMenu, "复制到语言(&C)...", this.CopyClick);
            this.resourceMenu.DropDownItems.Add(new System.Windows.Forms.ToolStripSeparator());
            this.saveDictionaryItem = this.AddMenuItem(this.resourceMenu, "导出菜单字典...", this.SaveDictionaryClick);
            this.loadDictionaryItem = this.AddMenuItem(this.resourceMenu, "导入菜单字典...", this.LoadDictionaryClick);
            this.testMenuItem = this.AddMenuItem(this.resourceMenu, "测试菜单(&M)", this.TestMenuClick);
            this.resourceMenu.DropDownItems.Add(new System.Windows.Forms.ToolStripSeparator());
            this.saveSchemaItem = this.AddMenuItem(this.resourceMenu, "保存对话框模式...", this.SaveSchemaClick);
            this.loadSchemaItem = this.AddMenuItem(this.resourceMenu, "加载对话框模式...", this.LoadSchemaClick);
            this.testDialogItem = this.AddMenuItem(this.resourceMenu, "测试对话框(&D)", this.TestDialogClick);
            this.resourceMenu.DropDownItems.Add(new System.Windows.Forms.ToolStripSeparator());
            this.analyseItem = this.AddMenuItem(this.resourceMenu, "分析区段(&A)", this.AnalyseClick);
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.treeView1);
            this.splitContainer1.Panel2.Controls.Add(this.viewPanel);
            this.splitContainer1.SplitterDistance = 220;
            // 
            // treeView1
            // 
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.HideSelection = false;
            this.treeView1.Name = "treeView1";
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeAfterSelect);
            // 
            // viewPanel
            // 
            this.viewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewPanel.Name = "viewPanel";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 600);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileMenu;
        private System.Windows.Forms.ToolStripMenuItem resourceMenu;
        private System.Windows.Forms.ToolStripMenuItem saveItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsItem;
        private System.Windows.Forms.ToolStripMenuItem buildItem;
        private System.Windows.Forms.ToolStripMenuItem exportItem;
        private System.Windows.Forms.ToolStripMenuItem importItem;
        private System.Windows.Forms.ToolStripMenuItem resetItem;
        private System.Windows.Forms.ToolStripMenuItem copyItem;
        private System.Windows.Forms.ToolStripMenuItem saveDictionaryItem;
        private System.Windows.Forms.ToolStripMenuItem loadDictionaryItem;
        private System.Windows.Forms.ToolStripMenuItem testMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveSchemaItem;
        private System.Windows.Forms.ToolStripMenuItem loadSchemaItem;
        private System.Windows.Forms.ToolStripMenuItem testDialogItem;
        private System.Windows.Forms.ToolStripMenuItem analyseItem;
        private System.Windows.Forms.SplitContainer splitContainer1;
        internal System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.Panel viewPanel;
    }
}
