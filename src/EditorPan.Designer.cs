namespace PETranslator
{
	partial class EditorPan
	{
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.DataGridView dataGridView1;
		private System.Windows.Forms.BindingSource entryBindingSource;
		private System.Windows.Forms.BindingSource bindingSource1;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem viewHexToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem viewSourceToolStripMenuItem;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
		private System.Windows.Forms.ToolStripMenuItem shiftLeftToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem shiftRightToolStripMenuItem;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip3;
		private System.Windows.Forms.ToolStripMenuItem editTextToolStripMenuItem;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.ToolStripMenuItem toolTranslate;
		private System.Windows.Forms.ToolStripMenuItem AlignRightToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem 查看数据DToolStripMenuItem;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip4;
		private System.Windows.Forms.ToolStripMenuItem 删除DToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem toolSplit;
		private System.Windows.Forms.ToolStripMenuItem toolWriteEntry;
		private System.Windows.Forms.ToolStripMenuItem 以上全选UToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem 以下全选BToolStripMenuItem;
		private System.Windows.Forms.BindingSource namedEntrySpecificationBindingSource;
		private System.Windows.Forms.DataGridViewComboBoxColumn dataGridViewComboBoxColumn1;
		private System.Windows.Forms.DataGridViewComboBoxColumn dataGridViewComboBoxColumn2;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip5;
		private System.Windows.Forms.ToolStripMenuItem unicodeToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip6;
		private System.Windows.Forms.ToolStripMenuItem toolDetectSize;
		private System.Windows.Forms.ToolStripMenuItem toolMergeUnicode;
		private System.Windows.Forms.ToolStripMenuItem toolMergeTo;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip7;
		private System.Windows.Forms.ToolStripMenuItem toolExclude;
		private System.Windows.Forms.ToolStripMenuItem toolInclude;
		private System.Windows.Forms.ToolStripMenuItem toolSysCP;
		private System.Windows.Forms.ToolStripMenuItem toolMergeUnicode2;
		private System.Windows.Forms.ToolStripMenuItem resetToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem toolClearTarget;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton toolAutoRemove;
		private System.Windows.Forms.ToolStripButton toolAdd;
		private System.Windows.Forms.ToolStripButton toolImportDic;
		private System.Windows.Forms.ToolStripButton toolExportDic;
		private System.Windows.Forms.ToolStripButton chkHex;
		private System.Windows.Forms.ToolStripButton toolSearch;
		private System.Windows.Forms.ToolStripButton toolCheckAlign;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton toolUnicodeMerge;
		private System.Windows.Forms.ToolStripButton toolAlignDword;
		private System.Windows.Forms.ToolStripButton toolShiftRight;
		private System.Windows.Forms.ToolStripButton toolShiftLeft;
		private System.Windows.Forms.ToolStripButton toolDetectLength;
		private System.Windows.Forms.ToolStripButton toolViewData;
		private System.Windows.Forms.ToolStripDropDownButton toolMergeMenu;
		private System.Windows.Forms.ToolStripMenuItem toolWriteToFile;
		private System.Windows.Forms.ToolStripMenuItem toolMergeToFile;
		private System.Windows.Forms.ToolStripMenuItem toolResetToFile;
		private System.Windows.Forms.ToolStripButton toolDelete;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripLabel toolStripLabel1;
		private System.Windows.Forms.ToolStripLabel lblRowCount;
		private System.Windows.Forms.ToolStripSplitButton toolEdit;
		private System.Windows.Forms.ToolStripMenuItem toolClearText;
		private System.Windows.Forms.ToolStripLabel toolStripLabel2;
		private System.Windows.Forms.ToolStripTextBox txtIndex;
		private System.Windows.Forms.DataGridViewComboBoxColumn SourceCodePage;
		private System.Windows.Forms.DataGridViewComboBoxColumn targetCodePageDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn offsetDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn sizeDataGridViewTextBoxColumn;
		private System.Windows.Forms.DataGridViewComboBoxColumn WithSizePrefix;
		private System.Windows.Forms.DataGridViewTextBoxColumn SourceText;
		private System.Windows.Forms.DataGridViewTextBoxColumn TargetText;
		private System.Windows.Forms.DataGridViewCheckBoxColumn Ignore;
		private System.Windows.Forms.ToolStripButton toolFillBlank;
		private System.Windows.Forms.ToolStripMenuItem toolCFillBlank;

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		/// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region 组件设计器生成的代码

		/// <summary> 
		/// 设计器支持所需的方法 - 不要
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			this.dataGridView1 = new System.Windows.Forms.DataGridView();
			this.SourceCodePage = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.contextMenuStrip5 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.unicodeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolSysCP = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
			this.targetCodePageDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.offsetDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.查看数据DToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.AlignRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.shiftRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.shiftLeftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.sizeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.contextMenuStrip6 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolDetectSize = new System.Windows.Forms.ToolStripMenuItem();
			this.WithSizePrefix = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.namedEntrySpecificationBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.SourceText = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.viewHexToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewSourceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolMergeUnicode2 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolTranslate = new System.Windows.Forms.ToolStripMenuItem();
			this.TargetText = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.contextMenuStrip3 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.editTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolClearTarget = new System.Windows.Forms.ToolStripMenuItem();
			this.toolCFillBlank = new System.Windows.Forms.ToolStripMenuItem();
			this.Ignore = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.contextMenuStrip7 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolExclude = new System.Windows.Forms.ToolStripMenuItem();
			this.toolInclude = new System.Windows.Forms.ToolStripMenuItem();
			this.entryBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.contextMenuStrip4 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolMergeUnicode = new System.Windows.Forms.ToolStripMenuItem();
			this.以上全选UToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.以下全选BToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.删除DToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolSplit = new System.Windows.Forms.ToolStripMenuItem();
			this.toolWriteEntry = new System.Windows.Forms.ToolStripMenuItem();
			this.toolMergeTo = new System.Windows.Forms.ToolStripMenuItem();
			this.resetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.dataGridViewComboBoxColumn1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.dataGridViewComboBoxColumn2 = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolAutoRemove = new System.Windows.Forms.ToolStripButton();
			this.toolCheckAlign = new System.Windows.Forms.ToolStripButton();
			this.toolAdd = new System.Windows.Forms.ToolStripButton();
			this.toolDelete = new System.Windows.Forms.ToolStripButton();
			this.toolImportDic = new System.Windows.Forms.ToolStripButton();
			this.toolExportDic = new System.Windows.Forms.ToolStripButton();
			this.chkHex = new System.Windows.Forms.ToolStripButton();
			this.toolSearch = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolUnicodeMerge = new System.Windows.Forms.ToolStripButton();
			this.toolAlignDword = new System.Windows.Forms.ToolStripButton();
			this.toolShiftRight = new System.Windows.Forms.ToolStripButton();
			this.toolShiftLeft = new System.Windows.Forms.ToolStripButton();
			this.toolDetectLength = new System.Windows.Forms.ToolStripButton();
			this.toolEdit = new System.Windows.Forms.ToolStripSplitButton();
			this.toolClearText = new System.Windows.Forms.ToolStripMenuItem();
			this.toolViewData = new System.Windows.Forms.ToolStripButton();
			this.toolMergeMenu = new System.Windows.Forms.ToolStripDropDownButton();
			this.toolWriteToFile = new System.Windows.Forms.ToolStripMenuItem();
			this.toolMergeToFile = new System.Windows.Forms.ToolStripMenuItem();
			this.toolResetToFile = new System.Windows.Forms.ToolStripMenuItem();
			this.toolFillBlank = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
			this.lblRowCount = new System.Windows.Forms.ToolStripLabel();
			this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
			this.txtIndex = new System.Windows.Forms.ToolStripTextBox();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
			this.contextMenuStrip5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
			this.contextMenuStrip2.SuspendLayout();
			this.contextMenuStrip6.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.namedEntrySpecificationBindingSource)).BeginInit();
			this.contextMenuStrip1.SuspendLayout();
			this.contextMenuStrip3.SuspendLayout();
			this.contextMenuStrip7.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.entryBindingSource)).BeginInit();
			this.contextMenuStrip4.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// dataGridView1
			// 
			this.dataGridView1.AutoGenerateColumns = false;
			this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SourceCodePage,
            this.targetCodePageDataGridViewTextBoxColumn,
            this.offsetDataGridViewTextBoxColumn,
            this.sizeDataGridViewTextBoxColumn,
            this.WithSizePrefix,
            this.SourceText,
            this.TargetText,
            this.Ignore});
			this.dataGridView1.DataSource = this.entryBindingSource;
			this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridView1.Location = new System.Drawing.Point(0, 25);
			this.dataGridView1.Name = "dataGridView1";
			this.dataGridView1.RowTemplate.Height = 23;
			this.dataGridView1.Size = new System.Drawing.Size(683, 355);
			this.dataGridView1.TabIndex = 0;
			this.dataGridView1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellValueChanged);
			this.dataGridView1.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseDown);
			this.dataGridView1.UserDeletedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.dataGridView1_UserDeletedRow);
			this.dataGridView1.CellParsing += new System.Windows.Forms.DataGridViewCellParsingEventHandler(this.dataGridView1_CellParsing);
			this.dataGridView1.RowValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_RowValidated);
			this.dataGridView1.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseDoubleClick);
			this.dataGridView1.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridView1_CurrentCellDirtyStateChanged);
			this.dataGridView1.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView1_DataError);
			this.dataGridView1.Paint += new System.Windows.Forms.PaintEventHandler(this.dataGridView1_Paint);
			this.dataGridView1.RowHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_RowHeaderMouseClick);
			// 
			// SourceCodePage
			// 
			this.SourceCodePage.ContextMenuStrip = this.contextMenuStrip5;
			this.SourceCodePage.DataPropertyName = "SourceCodePage";
			this.SourceCodePage.DataSource = this.bindingSource1;
			this.SourceCodePage.DisplayMember = "DisplayName";
			this.SourceCodePage.HeaderText = "源代码页";
			this.SourceCodePage.Name = "SourceCodePage";
			this.SourceCodePage.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.SourceCodePage.ValueMember = "CodePage";
			// 
			// contextMenuStrip5
			// 
			this.contextMenuStrip5.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.unicodeToolStripMenuItem,
            this.toolSysCP,
            this.toolStripMenuItem1});
			this.contextMenuStrip5.Name = "contextMenuStrip5";
			this.contextMenuStrip5.Size = new System.Drawing.Size(137, 54);
			this.contextMenuStrip5.Opened += new System.EventHandler(this.contextMenuStrip5_Opened);
			this.contextMenuStrip5.Opening += new System.ComponentModel.CancelEventHandler(this.EntryMenuOpening);
			// 
			// unicodeToolStripMenuItem
			// 
			this.unicodeToolStripMenuItem.Name = "unicodeToolStripMenuItem";
			this.unicodeToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
			this.unicodeToolStripMenuItem.Text = "&Unicode";
			this.unicodeToolStripMenuItem.Click += new System.EventHandler(this.unicodeToolStripMenuItem_Click);
			// 
			// toolSysCP
			// 
			this.toolSysCP.Name = "toolSysCP";
			this.toolSysCP.Size = new System.Drawing.Size(136, 22);
			this.toolSysCP.Text = "系统默认(&S)";
			this.toolSysCP.Click += new System.EventHandler(this.toolSysCP_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(133, 6);
			// 
			// bindingSource1
			// 
			this.bindingSource1.DataSource = typeof(System.Text.EncodingInfo);
			// 
			// targetCodePageDataGridViewTextBoxColumn
			// 
			this.targetCodePageDataGridViewTextBoxColumn.ContextMenuStrip = this.contextMenuStrip5;
			this.targetCodePageDataGridViewTextBoxColumn.DataPropertyName = "TargetCodePage";
			this.targetCodePageDataGridViewTextBoxColumn.DataSource = this.bindingSource1;
			this.targetCodePageDataGridViewTextBoxColumn.DisplayMember = "DisplayName";
			this.targetCodePageDataGridViewTextBoxColumn.HeaderText = "目标代码页";
			this.targetCodePageDataGridViewTextBoxColumn.Name = "targetCodePageDataGridViewTextBoxColumn";
			this.targetCodePageDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.targetCodePageDataGridViewTextBoxColumn.ValueMember = "CodePage";
			// 
			// offsetDataGridViewTextBoxColumn
			// 
			this.offsetDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.offsetDataGridViewTextBoxColumn.ContextMenuStrip = this.contextMenuStrip2;
			this.offsetDataGridViewTextBoxColumn.DataPropertyName = "Offset";
			dataGridViewCellStyle1.NullValue = "N/A";
			this.offsetDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle1;
			this.offsetDataGridViewTextBoxColumn.HeaderText = "偏移";
			this.offsetDataGridViewTextBoxColumn.MaxInputLength = 8;
			this.offsetDataGridViewTextBoxColumn.Name = "offsetDataGridViewTextBoxColumn";
			this.offsetDataGridViewTextBoxColumn.Width = 54;
			// 
			// contextMenuStrip2
			// 
			this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.查看数据DToolStripMenuItem,
            this.AlignRightToolStripMenuItem,
            this.shiftRightToolStripMenuItem,
            this.shiftLeftToolStripMenuItem});
			this.contextMenuStrip2.Name = "contextMenuStrip2";
			this.contextMenuStrip2.Size = new System.Drawing.Size(179, 92);
			this.contextMenuStrip2.Opening += new System.ComponentModel.CancelEventHandler(this.ShiftMenuOpening);
            // 
            // 查看数据DToolStripMenuItem
            // 
            this.查看数据DToolStripMenuItem.Image = global::PETranslator.Properties.Resources.ActualSizeHS;
            this.查看数据DToolStripMenuItem.Name = "查看数据DToolStripMenuItem";
			this.查看数据DToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
			this.查看数据DToolStripMenuItem.Text = "查看数据(&D)";
			this.查看数据DToolStripMenuItem.Click += new System.EventHandler(this.viewHexToolStripMenuItem_Click);
			// 
			// AlignRightToolStripMenuItem
			// 
			this.AlignRightToolStripMenuItem.Image = global::PETranslator.Properties.Resources.DoubleRightArrowHS;
			this.AlignRightToolStripMenuItem.Name = "AlignRightToolStripMenuItem";
            this.AlignRightToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
			this.AlignRightToolStripMenuItem.Text = "向右按4字节对齐(&A)";
			this.AlignRightToolStripMenuItem.Click += new System.EventHandler(this.ShiftAlignClick);
			// 
			// shiftRightToolStripMenuItem
			// 
			this.shiftRightToolStripMenuItem.Image = global::PETranslator.Properties.Resources.RightArrowHS;
			this.shiftRightToolStripMenuItem.Name = "shiftRightToolStripMenuItem";
			this.shiftRightToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
			this.shiftRightToolStripMenuItem.Text = "右移(&R)";
			this.shiftRightToolStripMenuItem.Click += new System.EventHandler(this.ShiftRightClick);
			// 
			// shiftLeftToolStripMenuItem
			// 
			this.shiftLeftToolStripMenuItem.Image = global::PETranslator.Properties.Resources.LeftArrowHS;
			this.shiftLeftToolStripMenuItem.Name = "shiftLeftToolStripMenuItem";
			this.shiftLeftToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
			this.shiftLeftToolStripMenuItem.Text = "左移(&L)";
			this.shiftLeftToolStripMenuItem.Click += new System.EventHandler(this.ShiftLeftClick);
			// 
			// sizeDataGridViewTextBoxColumn
			// 
			this.sizeDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.sizeDataGridViewTextBoxColumn.ContextMenuStrip = this.contextMenuStrip6;
			this.sizeDataGridViewTextBoxColumn.DataPropertyName = "Size";
			this.sizeDataGridViewTextBoxColumn.HeaderText = "大小";
			this.sizeDataGridViewTextBoxColumn.MaxInputLength = 8;
			this.sizeDataGridViewTextBoxColumn.Name = "sizeDataGridViewTextBoxColumn";
			this.sizeDataGridViewTextBoxColumn.Width = 54;
			// 
			// contextMenuStrip6
			// 
			this.contextMenuStrip6.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolDetectSize});
			this.contextMenuStrip6.Name = "contextMenuStrip6";
			this.contextMenuStrip6.Size = new System.Drawing.Size(155, 26);
			this.contextMenuStrip6.Opening += new System.ComponentModel.CancelEventHandler(this.EntryMenuOpening);
            // 
            // toolDetectSize
            // 
            this.toolDetectSize.Image = global::PETranslator.Properties.Resources.RulerHS;
            this.toolDetectSize.Name = "toolDetectSize";
			this.toolDetectSize.Size = new System.Drawing.Size(154, 22);
			this.toolDetectSize.Text = "检测大小(&D)...";
			this.toolDetectSize.Click += new System.EventHandler(this.toolDetectSize_Click);
			// 
			// WithSizePrefix
			// 
			this.WithSizePrefix.DataPropertyName = "Spec";
			this.WithSizePrefix.DataSource = this.namedEntrySpecificationBindingSource;
			this.WithSizePrefix.DisplayMember = "Name";
			this.WithSizePrefix.HeaderText = "特性";
			this.WithSizePrefix.Name = "WithSizePrefix";
			this.WithSizePrefix.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.WithSizePrefix.ValueMember = "Spec";
			// 
			// namedEntrySpecificationBindingSource
			// 
			this.namedEntrySpecificationBindingSource.DataSource = typeof(PETranslator.NamedEntrySpecification);
			// 
			// SourceText
			// 
			this.SourceText.ContextMenuStrip = this.contextMenuStrip1;
			this.SourceText.DataPropertyName = "SourceText";
			this.SourceText.HeaderText = "源文本";
			this.SourceText.Name = "SourceText";
			this.SourceText.ReadOnly = true;
			this.SourceText.Width = 150;
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewHexToolStripMenuItem,
            this.viewSourceToolStripMenuItem,
            this.toolMergeUnicode2,
            this.toolTranslate});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(191, 114);
			this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.EntryMenuOpening);
            // 
            // viewHexToolStripMenuItem
            // 
            this.viewHexToolStripMenuItem.Image = global::PETranslator.Properties.Resources.ActualSizeHS;
            this.viewHexToolStripMenuItem.Name = "viewHexToolStripMenuItem";
			this.viewHexToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
			this.viewHexToolStripMenuItem.Text = "查看数据(&H)";
			this.viewHexToolStripMenuItem.Click += new System.EventHandler(this.viewHexToolStripMenuItem_Click);
			// 
			// viewSourceToolStripMenuItem
			// 
			this.viewSourceToolStripMenuItem.Image = global::PETranslator.Properties.Resources.CopyHS;
			this.viewSourceToolStripMenuItem.Name = "viewSourceToolStripMenuItem";
			this.viewSourceToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
			this.viewSourceToolStripMenuItem.Text = "复制原始文字(&C)";
			this.viewSourceToolStripMenuItem.Click += new System.EventHandler(this.viewSourceToolStripMenuItem_Click);
			// 
			// toolMergeUnicode2
			// 
			this.toolMergeUnicode2.Image = global::PETranslator.Properties.Resources.UnicodeDown;
			this.toolMergeUnicode2.Name = "toolMergeUnicode2";
			this.toolMergeUnicode2.Size = new System.Drawing.Size(190, 22);
			this.toolMergeUnicode2.Text = "以下合并为&Unicode...";
			this.toolMergeUnicode2.Click += new System.EventHandler(this.toolMergeUnicode_Click);
			// 
			// toolTranslate
			// 
			this.toolTranslate.Name = "toolTranslate";
			this.toolTranslate.Size = new System.Drawing.Size(190, 22);
			this.toolTranslate.Text = "翻译(&T)...";
			this.toolTranslate.Click += new System.EventHandler(this.TranslateItClick);
			// 
			// TargetText
			// 
			this.TargetText.ContextMenuStrip = this.contextMenuStrip3;
			this.TargetText.DataPropertyName = "TargetText";
			dataGridViewCellStyle2.NullValue = "<<未设置>>";
			this.TargetText.DefaultCellStyle = dataGridViewCellStyle2;
			this.TargetText.HeaderText = "目标文本";
			this.TargetText.Name = "TargetText";
			this.TargetText.Width = 150;
			// 
			// contextMenuStrip3
            // 
            this.contextMenuStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editTextToolStripMenuItem,
            this.toolClearTarget,
            this.toolCFillBlank});
			this.contextMenuStrip3.Name = "contextMenuStrip3";
			this.contextMenuStrip3.Size = new System.Drawing.Size(155, 70);
			this.contextMenuStrip3.Opening += new System.ComponentModel.CancelEventHandler(this.EntryMenuOpening);
            // 
            // editTextToolStripMenuItem
            // 
            this.editTextToolStripMenuItem.Image = global::PETranslator.Properties.Resources.EditTableHS;
            this.editTextToolStripMenuItem.Name = "editTextToolStripMenuItem";
			this.editTextToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
			this.editTextToolStripMenuItem.Text = "编辑文本(&E)...";
			this.editTextToolStripMenuItem.Click += new System.EventHandler(this.EditTextClick);
            // 
            // toolClearTarget
            // 
            this.toolClearTarget.Image = global::PETranslator.Properties.Resources.Clear;
            this.toolClearTarget.Name = "toolClearTarget";
			this.toolClearTarget.Size = new System.Drawing.Size(154, 22);
			this.toolClearTarget.Text = "清除文本(&C)";
			this.toolClearTarget.Click += new System.EventHandler(this.ClearTextClick);
			// 
			// toolCFillBlank
			// 
			this.toolCFillBlank.Name = "toolCFillBlank";
			this.toolCFillBlank.Size = new System.Drawing.Size(154, 22);
			this.toolCFillBlank.Text = "空格填充(&F)";
			this.toolCFillBlank.Click += new System.EventHandler(this.toolCFillBlank_Click);
			// 
			// Ignore
			// 
			this.Ignore.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.Ignore.ContextMenuStrip = this.contextMenuStrip7;
			this.Ignore.DataPropertyName = "Ignore";
			this.Ignore.HeaderText = "排除";
			this.Ignore.Name = "Ignore";
			this.Ignore.Width = 35;
			// 
			// contextMenuStrip7
			// 
			this.contextMenuStrip7.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolExclude,
            this.toolInclude});
			this.contextMenuStrip7.Name = "contextMenuStrip7";
			this.contextMenuStrip7.Size = new System.Drawing.Size(137, 48);
			this.contextMenuStrip7.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip7_Opening);
			// 
			// toolExclude
			// 
			this.toolExclude.Name = "toolExclude";
			this.toolExclude.Size = new System.Drawing.Size(136, 22);
			this.toolExclude.Text = "排除所选(&E)";
			this.toolExclude.Click += new System.EventHandler(this.ExcludeClick);
			// 
			// toolInclude
			// 
			this.toolInclude.Name = "toolInclude";
			this.toolInclude.Size = new System.Drawing.Size(136, 22);
			this.toolInclude.Text = "包含所选(&I)";
			this.toolInclude.Click += new System.EventHandler(this.IncludeClick);
			// 
			// entryBindingSource
			// 
			this.entryBindingSource.DataSource = typeof(PETranslator.Entry);
			this.entryBindingSource.PositionChanged += new System.EventHandler(this.entryBindingSource_PositionChanged);
			this.entryBindingSource.ListChanged += new System.ComponentModel.ListChangedEventHandler(this.entryBindingSource_ListChanged);
			// 
			// contextMenuStrip4
			// 
			this.contextMenuStrip4.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolMergeUnicode,
            this.以上全选UToolStripMenuItem,
            this.以下全选BToolStripMenuItem,
            this.删除DToolStripMenuItem,
            this.toolSplit,
            this.toolWriteEntry,
            this.toolMergeTo,
            this.resetToolStripMenuItem});
			this.contextMenuStrip4.Name = "contextMenuStrip4";
			this.contextMenuStrip4.Size = new System.Drawing.Size(191, 180);
            // 
            // toolMergeUnicode
            // 
            this.toolMergeUnicode.Image = global::PETranslator.Properties.Resources.UnicodeDown;
            this.toolMergeUnicode.Name = "toolMergeUnicode";
			this.toolMergeUnicode.Size = new System.Drawing.Size(190, 22);
			this.toolMergeUnicode.Text = "以下合并为&Unicode...";
			this.toolMergeUnicode.Click += new System.EventHandler(this.toolMergeUnicode_Click);
			// 
			// 以上全选UToolStripMenuItem
			// 
			this.以上全选UToolStripMenuItem.Name = "以上全选UToolStripMenuItem";
			this.以上全选UToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
			this.以上全选UToolStripMenuItem.Text = "以上全选(&A)";
			this.以上全选UToolStripMenuItem.Click += new System.EventHandler(this.SelectAboveClick);
			// 
			// 以下全选BToolStripMenuItem
			// 
			this.以下全选BToolStripMenuItem.Name = "以下全选BToolStripMenuItem";
			this.以下全选BToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
			this.以下全选BToolStripMenuItem.Text = "以下全选(&B)";
			this.以下全选BToolStripMenuItem.Click += new System.EventHandler(this.SelectBelowClick);
			// 
			// 删除DToolStripMenuItem
			// 
			this.删除DToolStripMenuItem.Image = global::PETranslator.Properties.Resources.bin_closed;
			this.删除DToolStripMenuItem.Name = "删除DToolStripMenuItem";
			this.删除DToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
			this.删除DToolStripMenuItem.Text = "删除(&D)";
			this.删除DToolStripMenuItem.Click += new System.EventHandler(this.DeleteClick);
			// 
			// toolSplit
			// 
			this.toolSplit.Name = "toolSplit";
			this.toolSplit.Size = new System.Drawing.Size(190, 22);
			this.toolSplit.Text = "分割(&S)...";
			this.toolSplit.Click += new System.EventHandler(this.SplitClick);
			// 
			// toolWriteEntry
			// 
			this.toolWriteEntry.Name = "toolWriteEntry";
			this.toolWriteEntry.Size = new System.Drawing.Size(190, 22);
			this.toolWriteEntry.Text = "写入到PE文件(&W)...";
			this.toolWriteEntry.Click += new System.EventHandler(this.WriteExeClick);
			// 
			// toolMergeTo
			// 
			this.toolMergeTo.Name = "toolMergeTo";
			this.toolMergeTo.Size = new System.Drawing.Size(190, 22);
			this.toolMergeTo.Text = "合并到PE文件(&M)...";
			this.toolMergeTo.Click += new System.EventHandler(this.WriteMergeFileClick);
			// 
			// resetToolStripMenuItem
			// 
			this.resetToolStripMenuItem.Name = "resetToolStripMenuItem";
			this.resetToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
			this.resetToolStripMenuItem.Text = "重置到PE文件(&R)...";
			this.resetToolStripMenuItem.Click += new System.EventHandler(this.ResetFileClick);
			// 
			// dataGridViewComboBoxColumn1
			// 
			this.dataGridViewComboBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
			this.dataGridViewComboBoxColumn1.DataPropertyName = "Sepc";
			this.dataGridViewComboBoxColumn1.HeaderText = "特性";
			this.dataGridViewComboBoxColumn1.Name = "dataGridViewComboBoxColumn1";
			this.dataGridViewComboBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			// 
			// dataGridViewComboBoxColumn2
			// 
			this.dataGridViewComboBoxColumn2.DataPropertyName = "Sepc";
			this.dataGridViewComboBoxColumn2.HeaderText = "特性";
			this.dataGridViewComboBoxColumn2.Name = "dataGridViewComboBoxColumn2";
			this.dataGridViewComboBoxColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridViewComboBoxColumn2.Width = 40;
			// 
			// toolStrip1
			// 
			this.toolStrip1.AllowItemReorder = true;
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolAutoRemove,
            this.toolCheckAlign,
            this.toolAdd,
            this.toolDelete,
            this.toolImportDic,
            this.toolExportDic,
            this.chkHex,
            this.toolSearch,
            this.toolStripSeparator1,
            this.toolUnicodeMerge,
            this.toolAlignDword,
            this.toolShiftRight,
            this.toolShiftLeft,
            this.toolDetectLength,
            this.toolEdit,
            this.toolViewData,
            this.toolMergeMenu,
            this.toolFillBlank,
            this.toolStripSeparator2,
            this.toolStripLabel1,
            this.lblRowCount,
            this.toolStripLabel2,
            this.txtIndex});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(683, 25);
			this.toolStrip1.TabIndex = 7;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// toolAutoRemove
			// 
			this.toolAutoRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolAutoRemove.Image = global::PETranslator.Properties.Resources.Filter2HS;
			this.toolAutoRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolAutoRemove.Name = "toolAutoRemove";
			this.toolAutoRemove.Size = new System.Drawing.Size(23, 22);
			this.toolAutoRemove.Text = "初选";
			this.toolAutoRemove.Click += new System.EventHandler(this.btnAutoRemove_Click);
			// 
			// toolCheckAlign
			// 
			this.toolCheckAlign.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolCheckAlign.Image = global::PETranslator.Properties.Resources.ConflictHS;
			this.toolCheckAlign.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolCheckAlign.Name = "toolCheckAlign";
			this.toolCheckAlign.Size = new System.Drawing.Size(23, 22);
			this.toolCheckAlign.Text = "检查对齐";
			this.toolCheckAlign.Click += new System.EventHandler(this.toolCheckAlign_Click);
			// 
			// toolAdd
			// 
			this.toolAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolAdd.Image = global::PETranslator.Properties.Resources.AddTableHS;
			this.toolAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolAdd.Name = "toolAdd";
			this.toolAdd.Size = new System.Drawing.Size(23, 22);
			this.toolAdd.Text = "添加";
			this.toolAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// toolDelete
			// 
			this.toolDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolDelete.Image = global::PETranslator.Properties.Resources.bin_closed;
			this.toolDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolDelete.Name = "toolDelete";
			this.toolDelete.Size = new System.Drawing.Size(23, 22);
			this.toolDelete.Text = "删除";
			this.toolDelete.Click += new System.EventHandler(this.DeleteClick);
			// 
			// toolImportDic
			// 
			this.toolImportDic.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolImportDic.Image = global::PETranslator.Properties.Resources.ImportDic;
			this.toolImportDic.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolImportDic.Name = "toolImportDic";
			this.toolImportDic.Size = new System.Drawing.Size(23, 22);
			this.toolImportDic.Text = "导入字典";
			this.toolImportDic.Click += new System.EventHandler(this.Import_Click);
			// 
			// toolExportDic
			// 
			this.toolExportDic.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolExportDic.Image = global::PETranslator.Properties.Resources.ExportDic;
			this.toolExportDic.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolExportDic.Name = "toolExportDic";
			this.toolExportDic.Size = new System.Drawing.Size(23, 22);
			this.toolExportDic.Text = "导出字典";
			this.toolExportDic.Click += new System.EventHandler(this.Export_Click);
			// 
			// chkHex
			// 
			this.chkHex.CheckOnClick = true;
			this.chkHex.Image = global::PETranslator.Properties.Resources.Hex;
			this.chkHex.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.chkHex.Name = "chkHex";
			this.chkHex.Size = new System.Drawing.Size(73, 22);
			this.chkHex.Text = "十六进制";
			this.chkHex.CheckedChanged += new System.EventHandler(this.chkHex_CheckedChanged);
			// 
			// toolSearch
			// 
			this.toolSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolSearch.Image = global::PETranslator.Properties.Resources.FindHS;
			this.toolSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolSearch.Name = "toolSearch";
			this.toolSearch.Size = new System.Drawing.Size(23, 22);
			this.toolSearch.Text = "搜索";
			this.toolSearch.Click += new System.EventHandler(this.toolSearch_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// toolUnicodeMerge
			// 
			this.toolUnicodeMerge.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolUnicodeMerge.Image = global::PETranslator.Properties.Resources.UnicodeDown;
			this.toolUnicodeMerge.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolUnicodeMerge.Name = "toolUnicodeMerge";
			this.toolUnicodeMerge.Size = new System.Drawing.Size(23, 22);
			this.toolUnicodeMerge.Text = "向下合并为Unicode";
			this.toolUnicodeMerge.Click += new System.EventHandler(this.toolMergeUnicode_Click);
			// 
			// toolAlignDword
			// 
			this.toolAlignDword.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolAlignDword.Image = global::PETranslator.Properties.Resources.DoubleRightArrowHS;
			this.toolAlignDword.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolAlignDword.Name = "toolAlignDword";
			this.toolAlignDword.Size = new System.Drawing.Size(23, 22);
			this.toolAlignDword.Text = "向右按DWORD对齐";
			this.toolAlignDword.Click += new System.EventHandler(this.toolAlignDword_Click);
			// 
			// toolShiftRight
			// 
			this.toolShiftRight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolShiftRight.Image = global::PETranslator.Properties.Resources.RightArrowHS;
			this.toolShiftRight.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolShiftRight.Name = "toolShiftRight";
			this.toolShiftRight.Size = new System.Drawing.Size(23, 22);
			this.toolShiftRight.Text = "右移";
			this.toolShiftRight.Click += new System.EventHandler(this.toolShiftRight_Click);
			// 
			// toolShiftLeft
			// 
			this.toolShiftLeft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolShiftLeft.Image = global::PETranslator.Properties.Resources.LeftArrowHS;
			this.toolShiftLeft.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolShiftLeft.Name = "toolShiftLeft";
			this.toolShiftLeft.Size = new System.Drawing.Size(23, 22);
			this.toolShiftLeft.Text = "左移";
			this.toolShiftLeft.Click += new System.EventHandler(this.toolShiftLeft_Click);
			// 
			// toolDetectLength
			// 
			this.toolDetectLength.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolDetectLength.Image = global::PETranslator.Properties.Resources.RulerHS;
			this.toolDetectLength.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolDetectLength.Name = "toolDetectLength";
			this.toolDetectLength.Size = new System.Drawing.Size(23, 22);
			this.toolDetectLength.Text = "检测大小";
			this.toolDetectLength.Click += new System.EventHandler(this.toolDetectLength_Click);
			// 
			// toolEdit
			// 
			this.toolEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolClearText});
			this.toolEdit.Image = global::PETranslator.Properties.Resources.EditTableHS;
			this.toolEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolEdit.Name = "toolEdit";
			this.toolEdit.Size = new System.Drawing.Size(32, 22);
			this.toolEdit.Text = "编辑文本";
			this.toolEdit.ButtonClick += new System.EventHandler(this.EditTextClick);
			// 
			// toolClearText
			// 
			this.toolClearText.Image = global::PETranslator.Properties.Resources.Clear;
			this.toolClearText.Name = "toolClearText";
			this.toolClearText.Size = new System.Drawing.Size(112, 22);
			this.toolClearText.Text = "清除(&C)";
			this.toolClearText.Click += new System.EventHandler(this.ClearTextClick);
			// 
			// toolViewData
			// 
			this.toolViewData.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolViewData.Image = global::PETranslator.Properties.Resources.ActualSizeHS;
			this.toolViewData.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolViewData.Name = "toolViewData";
			this.toolViewData.Size = new System.Drawing.Size(23, 22);
			this.toolViewData.Text = "查看数据";
			this.toolViewData.Click += new System.EventHandler(this.toolViewData_Click);
			// 
			// toolMergeMenu
			// 
			this.toolMergeMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolMergeMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolWriteToFile,
            this.toolMergeToFile,
            this.toolResetToFile});
			this.toolMergeMenu.Image = global::PETranslator.Properties.Resources.Flag_blueHS;
			this.toolMergeMenu.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolMergeMenu.Name = "toolMergeMenu";
			this.toolMergeMenu.Size = new System.Drawing.Size(29, 22);
			this.toolMergeMenu.Text = "写入条目到文件";
			// 
			// toolWriteToFile
			// 
			this.toolWriteToFile.Image = global::PETranslator.Properties.Resources.Flag_redHS;
			this.toolWriteToFile.Name = "toolWriteToFile";
			this.toolWriteToFile.Size = new System.Drawing.Size(178, 22);
			this.toolWriteToFile.Text = "写入PE文件(&W)...";
			this.toolWriteToFile.Click += new System.EventHandler(this.WriteExeClick);
			// 
			// toolMergeToFile
			// 
			this.toolMergeToFile.Image = global::PETranslator.Properties.Resources.Flag_greenHS;
			this.toolMergeToFile.Name = "toolMergeToFile";
			this.toolMergeToFile.Size = new System.Drawing.Size(178, 22);
			this.toolMergeToFile.Text = "合并到PE文件(&M)...";
			this.toolMergeToFile.Click += new System.EventHandler(this.WriteMergeFileClick);
			// 
			// toolResetToFile
			// 
			this.toolResetToFile.Name = "toolResetToFile";
			this.toolResetToFile.Size = new System.Drawing.Size(178, 22);
			this.toolResetToFile.Text = "重置PE文件(&R)...";
			this.toolResetToFile.Click += new System.EventHandler(this.ResetFileClick);
			// 
			// toolFillBlank
			// 
			this.toolFillBlank.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolFillBlank.Image = global::PETranslator.Properties.Resources.PageWidthHS;
			this.toolFillBlank.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolFillBlank.Name = "toolFillBlank";
			this.toolFillBlank.Size = new System.Drawing.Size(23, 22);
			this.toolFillBlank.Text = "填充空格";
			this.toolFillBlank.Click += new System.EventHandler(this.toolFillBlank_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripLabel1
			// 
			this.toolStripLabel1.Name = "toolStripLabel1";
			this.toolStripLabel1.Size = new System.Drawing.Size(41, 22);
			this.toolStripLabel1.Text = "条目数";
			// 
			// lblRowCount
			// 
			this.lblRowCount.Name = "lblRowCount";
			this.lblRowCount.Size = new System.Drawing.Size(11, 22);
			this.lblRowCount.Text = "0";
			// 
			// toolStripLabel2
			// 
			this.toolStripLabel2.Name = "toolStripLabel2";
			this.toolStripLabel2.Size = new System.Drawing.Size(29, 22);
			this.toolStripLabel2.Text = "当前";
			// 
			// txtIndex
			// 
			this.txtIndex.MaxLength = 5;
			this.txtIndex.Name = "txtIndex";
			this.txtIndex.Size = new System.Drawing.Size(50, 25);
			this.txtIndex.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtIndex_KeyDown);
			this.txtIndex.Validating += new System.ComponentModel.CancelEventHandler(this.txtIndex_Validating);
			// 
			// EditorPan
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.dataGridView1);
			this.Controls.Add(this.toolStrip1);
			this.Name = "EditorPan";
			this.Size = new System.Drawing.Size(683, 380);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
			this.contextMenuStrip5.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
			this.contextMenuStrip2.ResumeLayout(false);
			this.contextMenuStrip6.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.namedEntrySpecificationBindingSource)).EndInit();
			this.contextMenuStrip1.ResumeLayout(false);
			this.contextMenuStrip3.ResumeLayout(false);
			this.contextMenuStrip7.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.entryBindingSource)).EndInit();
			this.contextMenuStrip4.ResumeLayout(false);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

	}
}
