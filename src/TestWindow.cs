/*
 * A small form for previewing a native menu: SetMenu stores a menu handle, and when the form loads
 * it attaches that handle to its window through Win32.SetMenu. A zero handle leaves the form
 * without a menu.
 */
using System;
using System.Windows.Forms;

namespace PETranslator
{
    public class TestWindow : Form
    {
        private System.ComponentModel.IContainer components;

        private IntPtr hMenu = IntPtr.Zero;

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            base.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(511, 266);
            base.Name = "TestWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "菜单测试窗口";
            base.ResumeLayout(false);
        }

        public TestWindow()
        {
            this.InitializeComponent();
        }

        public void SetMenu(IntPtr menu)
        {
            this.hMenu = menu;
        }

        /// <summary>
        /// The handle is attached only here, so SetMenu must be called before the form first loads.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (this.hMenu != IntPtr.Zero)
            {
                Win32.SetMenu(this.Handle, this.hMenu);
            }
        }
    }
}
