/*
 * Shows a Win32 dialog, built from an in-memory dialog template, inside a modal WinForms form.
 * TestChild stores the instance handle, template pointer and font, then calls ShowDialog. OnLoad
 * reads them to create the dialog, resize the form to the template's size, load the images from
 * Handlers into controls with matching IDs and show every child control. OnClosing destroys the
 * dialog window.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using PETranslator.ResWrapper;

namespace PETranslator
{
	public class DialogTest : Form
	{
		/// <summary>
		/// ShowWindow 的正常显示方式
		/// </summary>
		private const int SW_SHOWNORMAL = 1;

		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(652, 380);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DialogTest";
			this.Text = "对话框测试";
			this.ResumeLayout(false);
		}
		public DialogTest()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 窗口句柄
		/// </summary>
		IntPtr hWndChild;

		/// <summary>
		/// 实例句柄
		/// </summary>
		IntPtr hInstance;

		/// <summary>
		/// 对话框模版指针
		/// </summary>
		IntPtr pTemplate;

		/// <summary>
		/// 对话框中字体设置
		/// </summary>
		FontInfo fontInfo;

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (fontInfo != null)
				Font = new Font(fontInfo.Typeface, fontInfo.Pointsize);

			// The form's handle is passed as the parent, so the dialog is created inside this
			// form. A zero handle raises Win32Exception carrying the last Win32 error.
			hWndChild = Win32.CreateDialogIndirectParam(hInstance, pTemplate, this.Handle, null, IntPtr.Zero);
			if (hWndChild == IntPtr.Zero)
			{
				throw new System.ComponentModel.Win32Exception();
			}
			// The template's cx and cy (at 14 in DLGTEMPLATE, at 22 in DLGTEMPLATEEX, whose
			// signature word is 0xFFFF) are dialog units; converting them with the dialog's own
			// font metrics resizes the host to the dialog's layout.
			int cxOffset = Marshal.ReadInt16(pTemplate, 2) == -1 ? 22 : 14;
			Rectangle rect = new Rectangle(0, 0, Marshal.ReadInt16(pTemplate, cxOffset), Marshal.ReadInt16(pTemplate, cxOffset + 2));
			// If MapDialogRect fails, the client size stays at the 652x380 set in
			// InitializeComponent.
			if (Win32.MapDialogRect(hWndChild, ref rect))
				this.ClientSize = rect.Size;
			//图片控件设置
			if (this.Handlers != null)
			{
				IntPtr hCtrl;
				foreach (ResourceHandler h in hImgs)
				{
					// GetDlgItem finds only the first control with this ID. The loop below walks
					// the following siblings so that every control sharing the ID gets the same
					// image.
					hCtrl = Win32.GetDlgItem(hWndChild, h.Id);
					if (hCtrl != IntPtr.Zero)
					{
						Win32.SendMessage(hCtrl, Win32.STM_SETIMAGE, new IntPtr(h.Type), h.Handler.Handle);

						while ((hCtrl = Win32.GetWindow(hCtrl, Win32.GW_HWNDNEXT)) != IntPtr.Zero)
						{
							if (Win32.GetDlgCtrlID(hCtrl) == h.Id)
								Win32.SendMessage(hCtrl, Win32.STM_SETIMAGE, new IntPtr(h.Type), h.Handler.Handle);
						}
					}
				}
			}
			Win32.ShowWindow(hWndChild, SW_SHOWNORMAL);
			ViewAll();
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			Win32.DestroyWindow(hWndChild);
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			base.OnHandleDestroyed(e);
		}

		/// <summary>
		/// Set Handlers before calling this, because OnLoad reads it along with these fields during
		/// ShowDialog, which blocks until the form closes.
		/// </summary>
		public void TestChild(IWin32Window owner, IntPtr hInstance, FontInfo font, IntPtr pTemplate)
		{
			this.hInstance = hInstance;
			this.pTemplate = pTemplate;
			this.fontInfo = font;
			this.ShowDialog(owner);
		}

		/// <summary>
		/// 图片句柄列表
		/// </summary>
		List<ResourceHandler> hImgs;
		internal List<ResourceHandler> Handlers
		{
			set
			{
				this.hImgs = value;
			}
			get
			{
				return this.hImgs;
			}
		}

		/// <summary>
		/// Shows each direct child of the dialog, walking siblings from the first child until
		/// GetWindow returns zero.
		/// </summary>
		private void ViewAll()
		{
			if (hWndChild != IntPtr.Zero)
			{
				IntPtr pCtrl = Win32.GetWindow(hWndChild, Win32.GW_CHILD);
				while (pCtrl != IntPtr.Zero)
				{
					Win32.ShowWindow(pCtrl, SW_SHOWNORMAL);
					pCtrl = Win32.GetWindow(pCtrl, Win32.GW_HWNDNEXT);
				}
			}
		}
	}
}
