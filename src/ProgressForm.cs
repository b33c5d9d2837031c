/*
 * A modal progress dialog built in code, with a progress bar and a cancel button. It has no close
 * box, so it goes away only when code closes it. OnShown signals WaitEvent, which lets a worker
 * thread wait until the dialog is on screen before it reports progress or closes the dialog.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace PETranslator
{
    /// <summary>
    /// 模式进度对话框。显示后WaitEvent被置位，后台任务等待它之后才开始报告进度和关闭窗体。
    /// </summary>
    public class ProgressForm : Form
    {
        private ProgressBar progressBar1;
        private Button btnCancel;
        private ManualResetEvent waitEvent = new ManualResetEvent(false);

        public event EventHandler Cancel;

        public ProgressForm()
        {
            progressBar1 = new ProgressBar { Bounds = new Rectangle(12, 12, 300, 20) };
            btnCancel = new Button { Text = "取消", Bounds = new Rectangle(237, 42, 75, 23) };
            btnCancel.Click += delegate
            {
                // Disabling the button first means the button raises Cancel at most once per
                // dialog.
                btnCancel.Enabled = false;
                if (Cancel != null)
                    Cancel(this, EventArgs.Empty);
            };
            Controls.AddRange(new Control[] { progressBar1, btnCancel });
            ClientSize = new Size(324, 76);
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "正在处理...";
        }

        public WaitHandle WaitEvent
        {
            get { return waitEvent; }
        }

        public void SetPercentage(int percent)
        {
            // The value is clamped to the bar's 0–100 range, so 150 shows as 100 and -5 as 0. It
            // touches the control directly, so calls from another thread must go through Invoke.
            progressBar1.Value = Math.Max(0, Math.Min(100, percent));
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            waitEvent.Set();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                waitEvent.Close();
            base.Dispose(disposing);
        }
    }
}
