using System;
using System.Drawing;
using System.Windows.Forms;

namespace PETranslator
{
    /// <summary>
    /// 非模式的搜索窗口：查找按钮引发DoSearch，由字符串编辑器执行搜索。
    /// </summary>
    public class EditSearchForm : Form
    {
        private TextBox txtSearch;
        private RadioButton rdoSource;
        private RadioButton rdoTarget;
        private CheckBox chkIgnoreCase;
        private CheckBox chkUpward;
        private CheckBox chkExactly;
        private Button btnFind;

        public event EventHandler DoSearch;

        public EditSearchForm()
        {
            txtSearch = new TextBox { Bounds = new Rectangle(12, 12, 260, 20) };
            rdoSource = new RadioButton { Text = "原文", Checked = true, Bounds = new Rectangle(12, 40, 80, 20) };
            rdoTarget = new RadioButton { Text = "译文", Bounds = new Rectangle(100, 40, 80, 20) };
            chkIgnoreCase = new CheckBox { Text = "忽略大小写", Bounds = new Rectangle(12, 64, 100, 20) };
            chkUpward = new CheckBox { Text = "向上", Bounds = new Rectangle(120, 64, 60, 20) };
            chkExactly = new CheckBox { Text = "全字匹配", Bounds = new Rectangle(190, 64, 90, 20) };
            btnFind = new Button { Text = "查找(&F)", Bounds = new Rectangle(197, 92, 75, 23) };
            btnFind.Click += delegate
            {
                if (DoSearch != null && SearchText.Length > 0)
                    DoSearch(this, EventArgs.Empty);
            };
            Controls.AddRange(new Control[] { txtSearch, rdoSource, rdoTarget, chkIgnoreCase, chkUpward, chkExactly, btnFind });
            AcceptButton = btnFind;
            ClientSize = new Size(284, 124);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            Text = "搜索";
        }

        public string SearchText
        {
            get { return txtSearch.Text; }
            set { txtSearch.Text = value; }
        }

        public bool SearchForSource
        {
            get { return rdoSource.Checked; }
            set { rdoSource.Checked = value; rdoTarget.Checked = !value; }
        }

        public bool IgnoreCase
        {
            get { return chkIgnoreCase.Checked; }
            set { chkIgnoreCase.Checked = value; }
        }

        public bool SearchUpward
        {
            get { return chkUpward.Checked; }
            set { chkUpward.Checked = value; }
        }

        public bool ExactlyMatch
        {
            get { return chkExactly.Checked; }
            set { chkExactly.Checked = value; }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
