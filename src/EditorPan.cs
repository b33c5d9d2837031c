/*
 * Hosts the grid editor for a list of text entries. Each entry gives an offset, size,
 * specification and source and target code page inside a binary whose raw bytes are read through
 * ByteProvider. The host sets DataSource and ByteProvider and answers the events: AddEntry
 * supplies a new entry, ShowHex and the three file events receive the chosen entry, and
 * DirtyStateChanged reports edits. Context-menu handlers find their row either through the menu's
 * Tag, stored by the Opening handlers, or through the grid's current row, which a right-click
 * first moves to the clicked row. mouseHitColumn, set on each mouse-down in a cell, tells the
 * code-page handlers which column a menu was opened over. The initial filter runs on a worker
 * thread while a modal progress dialog blocks the UI, and the two share the percent, progressForm
 * and asyncOperation fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace PETranslator
{
	/// <summary>
	/// 编辑器用户控件
	/// </summary>
	public sealed partial class EditorPan : UserControl
	{
		#region 事件

		/// <summary>
		/// 显示十六进制选定区域事件
		/// </summary>
		public event EventHandler<EntryEventArgs> ShowHex;
		/// <summary>
		/// 在目标文本前插入条目事件
		/// </summary>
		public event EventHandler<EntryEventArgs> AddEntry;
		/// <summary>
		/// 写入条目到PE文件事件
		/// </summary>
		public event EventHandler<EntryEventArgs> WriteEntryToFile;

		/// <summary>
		/// 合并写入条目到PE文件事件
		/// </summary>
		public event EventHandler<EntryEventArgs> MergeEntryToFile;

		/// <summary>
		/// 重置条目到PE文件事件
		/// </summary>
		public event EventHandler<EntryEventArgs> ResetEntryToFile;

		/// <summary>
		/// 脏状态发生变更时引发
		/// </summary>
		public event EventHandler DirtyStateChanged;

		#endregion

		/// <summary>
		/// 初始化编辑器用户控件
		/// </summary>
		public EditorPan()
		{
			// InitializeComponent must run first, because every control and binding source used
			// below is created there.
			InitializeComponent();
			// The code-page combo columns list every encoding the runtime reports, sorted by
			// display name. Their ValueMember is CodePage, so cell values are int code pages.
			EncodingInfo[] encs = Encoding.GetEncodings();
			Array.Sort(encs, delegate(EncodingInfo a, EncodingInfo b) { return a.DisplayName.CompareTo(b.DisplayName); });
			bindingSource1.DataSource = encs;
			// The spec combo column takes its choices from the fixed list of named specifications;
			// its ValueMember is "Spec", so the cell value is the specification itself.
			// A copy in a List: Mono's grid paints no row when the combo column is bound to the
			// read-only collection itself.
			namedEntrySpecificationBindingSource.DataSource = new List<NamedEntrySpecification>(NamedEntrySpecification.Items);
			// The toolbar stays disabled until a list is bound, and the DataSource setter keeps it
			// in step.
			toolStrip1.Enabled = (DataSource != null);
			// Rows are added only through the AddEntry event, never through the grid's empty new
			// row.
			dataGridView1.AllowUserToAddRows = false;
			dataGridView1.MouseDown += dataGridView1_MouseDown;
			// Checking the button fires chkHex_CheckedChanged, so offsets and sizes start out
			// shown and parsed as hexadecimal.
			chkHex.Checked = true;
			// Seeds the code-page menu with the default source and target pages, so they can be
			// chosen before any cell uses them.
			UpdateCodePageMenu(Entry.DefaultSourceCodePage);
			UpdateCodePageMenu(Entry.DefaultTargetCodePage);
		}


		/// <summary>
		/// 二进制数据源
		/// </summary>
		public Be.Windows.Forms.IByteProvider ByteProvider
		{
			get { return byteProvider; }
			set { byteProvider = value; }
		}

		/// <summary>
		/// 文本条目数据源
		/// </summary>
		public IList<Entry> DataSource
		{
			// Returns null when nothing is bound or when the bound object is not an IList<Entry>.
			get { return entryBindingSource.DataSource as IList<Entry>; }
			set
			{
				entryBindingSource.DataSource = value;
				// Rebuilds the grid rows from the new list and keeps the column layout.
				entryBindingSource.ResetBindings(false);
				toolStrip1.Enabled = (value != null);
			}
		}

		private void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			// Edits to columns 0–4 change how the bytes are read, so the decoded source text in
			// column 5 is refreshed. Edits to columns 5–7 need nothing here.
			if (dataGridView1.RowCount > 0)
			{
				if (e.ColumnIndex < 2)	//修改了代码页
				{
					// Columns 0 and 1 are the code-page combos, whose value is the int CodePage.
					// The new page is added to the menu if it is not there yet.
					int cp = (int)dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
					UpdateCodePageMenu(cp);
					dataGridView1.UpdateCellValue(5, e.RowIndex); //刷新文本
				}
				else if (e.ColumnIndex < 5 /*修改了偏移或长度*/)
				{
					dataGridView1.UpdateCellValue(5, e.RowIndex); //刷新文本
				}
			}
		}

		/// <summary>
		/// Appends a menu item for codePage to the code-page context menu unless one already
		/// exists. The first three items (Unicode, system default, separator) carry no EncodingInfo
		/// tag, so the scan starts at index 3. Matching is by CodePage, so each page appears once.
		/// </summary>
		private void UpdateCodePageMenu(int codePage)
		{
			int itemCount = contextMenuStrip5.Items.Count;
			bool found = false;
			for (int i = 3; i < itemCount; ++i)
			{
				EncodingInfo enc = contextMenuStrip5.Items[i].Tag as EncodingInfo;
				if (enc != null && enc.CodePage == codePage)
				{
					found = true;
					break;
				}
			}
			if (!found)
			{
				EncodingInfo enc = Common.GetEncodingInfo(codePage);
				ToolStripMenuItem item = new ToolStripMenuItem(enc.DisplayName);
				// Every added item shares SetCodePageMenu_Click, which reads the encoding back
				// from Tag.
				item.Click += SetCodePageMenu_Click;
				item.Tag = enc;
				contextMenuStrip5.Items.Add(item);
			}
		}

		/// <summary>
		/// Writes the chosen code page into each selected cell of columns 0 and 1, but only when
		/// the menu was opened over one of those columns. Selected cells in other columns are left
		/// alone.
		/// </summary>
		private void SetCodePageMenu_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			EncodingInfo newEncoding = (EncodingInfo)item.Tag;
			bool changed = false;
			if (mouseHitColumn < 2)
			{
				foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
				{
					if (cell.ColumnIndex < 2)
					{
						cell.Value = newEncoding.CodePage;
						changed = true;
					}
				}
			}
			if (changed)
			{
				OnDirtyStateChanged(e);
				// EndEdit commits the written values to the bound entries.
				dataGridView1.EndEdit();
			}
		}

		/// <summary>
		/// 执行自动废项初步过滤
		/// </summary>
		private void btnAutoRemove_Click(object sender, EventArgs e)
		{
			IList<Entry> entries = entryBindingSource.DataSource as IList<Entry>;
			// The threshold only triggers a warning, and the user can go on with any count.
			if (entries.Count > 4000)
			{
				if (MessageBox.Show(this, "条目超过4000，这可能会花费较多时间和内存。" + Environment.NewLine + "建议先手工清理开头和末尾的无效条目。" + Environment.NewLine + "尽管如此，现在仍然可以继续。", "提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
					return;
			}
			// The list stays unbound for the whole run, so the grid does not read entries while
			// the worker changes and removes them.
			entryBindingSource.DataSource = null;
			entryBindingSource.SuspendBinding();
			bool cancel = false;
			autoRemoveWorker = null;
			using (ProgressForm pf = new ProgressForm())
			{
				progressForm = pf;
				// The worker checks this flag before each entry. A cancel therefore stops after
				// the current entry, and the removals found so far are still applied.
				pf.Cancel += delegate { cancel = true; };
				// This delegate runs on a thread-pool thread through BeginInvoke. Progress and
				// closing the dialog are marshalled back through asyncOperation.Post, which is created
				// on the UI thread before the worker starts.
				autoRemoveWorker = delegate(object o)
				{
					int total = entries.Count;
					int current = 0;
					// The worker waits on the dialog's WaitEvent before it touches the list or
					// posts progress.
					pf.WaitEvent.WaitOne();
					// Removals are collected here and applied after the loop, since the list
					// cannot change while foreach walks it.
					List<Entry> removed = new List<Entry>(entries.Count / 4);
					foreach (Entry entry in entries)
					{
						if (cancel)
							break;
						// Entries of zero or one byte are dropped.
						if (entry.Size <= 1)
						{
							removed.Add(entry);
						}
						//先检查用ANSI解码
						try
						{
							// Reading SourceText decodes the bytes with the entry's source code
							// page. If it throws, the bytes do not decode, and the catch below
							// searches for a better start.
							string text = entry.SourceText;
							// Short decoded text that holds a control character is taken as noise,
							// for example a two-char string containing a tab.
							if (text.Length <= 4 /*控制符了*/ && ContainsControl(text))
							{
								removed.Add(entry);
							}
						}
						catch
						{
							//尝试确定ANSI的正确长度
							long oldOffset = entry.Offset;
							// The original values are kept so that each outcome below can restore
							// them or choose between them.
							int oldSize = entry.Size;
							int oldSrcEnc = entry.SourceCodePage;
							int oldTrgEnc = entry.TargetCodePage;
							EntrySpecification oldSpec = entry.Spec;
							//调整到4字节对齐
							if (oldOffset % 4 != 0)
							{
								// Moves the start up to the next multiple of 4 and shrinks the
								// size by the same amount, so the end stays fixed. Example: offset
								// 0x103 gives a step of 1, so the offset becomes 0x104 and the
								// size one smaller.
								long offset = 4 - (oldOffset % 4);
								entry.Offset = oldOffset + offset;
								entry.Size = oldSize - (int)offset;
							}
							bool foundAnsi = false, foundUnicode = false;
							long ansiOffset = 0, unicodeOffset = 0; int ansiSize = 0;
							// Tries the entry's own code page, then steps forward 4 bytes at a
							// time. It stops when the text decodes without control characters or
							// when the size drops to 1 or below.
							while (entry.Size > 1)
							{
								if (TryAnsi(entry))
								{
									foundAnsi = true;
									ansiOffset = entry.Offset;
									ansiSize = entry.Size;
									break;
								}
								entry.Offset += 4;
								entry.Size -= 4;
							}
							entry.Offset = oldOffset;
							entry.Size = oldSize;
							// The second pass reads the data as UTF-16 with a two-byte zero
							// terminator, starting again from the original offset and size.
							entry.SourceCodePage = entry.TargetCodePage = Encoding.Unicode.CodePage;
							entry.Spec = EntrySpecification.WordZeroFinal;
							// The Unicode pass runs only when the data ends in at least two zero
							// bytes, as reported by GetEndNullBytesCount.
							bool fixDword = entry.GetEndNullBytesCount() >= 2;
							//试试Unicode，看看能不能侦测出来更适合的
							if (fixDword)
							{
								if (oldOffset % 4 != 0)
								{
									long offset = 4 - (oldOffset % 4);
									entry.Offset = oldOffset + offset;
									entry.Size = oldSize - (int)offset;
								}
								// Uses the same 4-byte stepping as the ANSI pass but stops at a
								// size of 2. On success the entry is left at that offset and size
								// as UTF-16.
								while (entry.Size > 2)
								{
									if (TryUnicode(entry))
									{
										foundUnicode = true;
										unicodeOffset = entry.Offset;
										break;
									}
									entry.Offset += 4;
									entry.Size -= 4;
								}
							}
							//恢复并尝试定。
							if (foundAnsi)
							{
								// ANSI wins when the Unicode pass was not tried, found nothing, or
								// found a later start than the ANSI one. Otherwise the entry stays
								// as the Unicode pass left it. Example: ANSI at 0x108 and Unicode
								// at 0x104 keep the Unicode result.
								if (!fixDword || !foundUnicode || unicodeOffset > ansiOffset)
								{	//设为ANSI效果更好
									entry.Offset = ansiOffset;
									entry.Size = ansiSize;
									entry.SourceCodePage = oldSrcEnc;
									entry.TargetCodePage = oldTrgEnc;
									entry.Spec = oldSpec;
								}
							}
							else if (!(fixDword && foundUnicode))
							{	//啥都没找到，恢复
								// When neither pass succeeded, the original values come back, and
								// entries under 6 bytes are dropped.
								entry.Offset = oldOffset;
								entry.Size = oldSize;
								entry.Spec = oldSpec;
								entry.TargetCodePage = oldTrgEnc;
								entry.SourceCodePage = oldSrcEnc;
								if (entry.Size < 6) //啥都没发现，说明残缺了，又太小，就干掉好了
									removed.Add(entry);
							}
						}
						current++;
						// Percent is integer division, so 3 of 200 entries gives 1. A post happens
						// only when the value changes, so the UI thread does not get one post per
						// entry.
						int percent = current * 100 / total;
						if (percent != this.percent)
						{
							this.percent = percent;
							// Without an operation, the call runs directly on the worker thread.
							if (asyncOperation != null)
								asyncOperation.Post(ReportPercentage, null);
							else
								ReportPercentage(null);
						}
					}
					// Removals are applied after a cancel too, for the entries already processed.
					foreach (Entry rem in removed)
						entries.Remove(rem);
					if (asyncOperation != null)
					{
						// Closing the dialog from the UI thread ends the ShowDialog call below.
						asyncOperation.Post(delegate { pf.Close(); GC.Collect(); }, null);
					}
					else
					{
						pf.Close();
					}
				};
				// Created here on the UI thread, so that Post marshals calls back to this thread.
				asyncOperation = AsyncOperationManager.CreateOperation(null);
				autoRemoveWorker.BeginInvoke(null, null, null);
				// Blocks the UI until the worker closes the dialog through asyncOperation.
				pf.ShowDialog(this);
				// Completes the operation and clears the shared fields, so a later run starts
				// fresh.
				asyncOperation.OperationCompleted();
				asyncOperation = null;
				autoRemoveWorker = null;
			}
			// The list is bound again, and binding resumed, whether or not the run was cancelled.
			// Entries already processed keep their new offsets.
			entryBindingSource.DataSource = entries;
			entryBindingSource.ResumeBinding();
			entryBindingSource.ResetBindings(false);
		}

		/// <summary>
		/// Posted from the worker. It reads the shared percent field, so it shows the latest value
		/// even when several posts are queued.
		/// </summary>
		private void ReportPercentage(object o)
		{
			progressForm.SetPercentage(percent);
		}

		/// <summary>
		/// Shared between btnAutoRemove_Click and its worker for one run. These fields are set
		/// before the worker starts and cleared after the dialog closes.
		/// </summary>
		private WaitCallback autoRemoveWorker = null;
		private ProgressForm progressForm = null;
		private AsyncOperation asyncOperation = null;
		/// <summary>
		/// Last percentage reported. The worker compares against it so it posts only on a change.
		/// </summary>
		private int percent = 0;

		/// <summary>
		/// Both this helper and TryAnsi decode with whatever code page the entry holds at call
		/// time, so the caller chooses ANSI or UTF-16 by setting SourceCodePage first. A decode
		/// failure counts as not found.
		/// </summary>
		private bool TryUnicode(Entry ent)
		{
			try
			{
				string s = ent.SourceText;
				return !ContainsControl(s);
			}
			catch { return false; }
		}

		private bool TryAnsi(Entry ent)
		{
			try
			{
				string s = ent.SourceText;
				return !ContainsControl(s);
			}
			catch { return false; }
		}

		/// <summary>
		/// Returns true when any char is a control character by char.IsControl, such as tab, CR or
		/// NUL. An empty string gives false.
		/// </summary>
		private bool ContainsControl(string t)
		{
			foreach (char c in t)
			{
				if (char.IsControl(c))
					return true;
			}
			return false;
		}

		private void dataGridView1_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			// Errors appear as row error text instead of a dialog. RowValidated clears that text.
			e.ThrowException = false;
			// A FormatException comes from a value that would not parse, such as bad hex in the
			// offset. Any other error is treated as the source text failing to decode.
			if (e.Exception is FormatException)
			{
				dataGridView1.Rows[e.RowIndex].ErrorText = e.Exception.Message;
			}
			else
			{
				dataGridView1.Rows[e.RowIndex].ErrorText = "无法使用该源代码页将数据转换成合适的文本。请调整偏移和大小后再试一次。或者修改源代码页";
			}
		}

		private void viewSourceToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// EntryMenuOpening stored this row in Tag when the menu opened.
			DataGridViewRow row = contextMenuStrip1.Tag as DataGridViewRow;
			if (row != null)
			{
				Entry ent = row.DataBoundItem as Entry;
				if (ent != null)
				{
					Clipboard.SetText(ent.SourceText, TextDataFormat.UnicodeText);
				}
			}
		}

		private void viewHexToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Uses the current row, which a right-click has already moved to the clicked row.
			Entry ent = dataGridView1.CurrentRow.DataBoundItem as Entry;
			if (ent != null)
			{
				EntryEventArgs ea = new EntryEventArgs(ent);
				OnShowHex(ea);
			}
		}

		/// <summary>
		/// Raised with the chosen entry so the host can show its bytes.
		/// </summary>
		private void OnShowHex(EntryEventArgs ea)
		{
			if (ShowHex != null)
				ShowHex(this, ea);
		}

		private void chkHex_CheckedChanged(object sender, EventArgs e)
		{
			// Offset (column 2) and size (column 3) share one format. "X" shows the value 416 as
			// 1A0, and null restores plain decimal. CellParsing reads input to match.
			dataGridView1.Columns[3].DefaultCellStyle.Format = dataGridView1.Columns[2].DefaultCellStyle.Format = chkHex.Checked ? "X" : null;
		}

		private void dataGridView1_CellParsing(object sender, DataGridViewCellParsingEventArgs e)
		{
			// While hex display is on, typed offsets and sizes are parsed as hex, so "100" becomes
			// 256. When TryParse fails, ParsingApplied is false and the grid's own conversion runs
			// instead; if that also fails, the error reaches DataError.
			switch (e.ColumnIndex)
			{
				case 2:
					if (chkHex.Checked)
					{
						long val;
						// Offset is parsed as a long and size, below, as an int, to match the two
						// columns.
						if (long.TryParse(e.Value.ToString(), System.Globalization.NumberStyles.HexNumber, null, out val))
						{
							e.Value = val;
							e.ParsingApplied = true;
						}
						else
						{
							e.ParsingApplied = false;
						}
					}
					break;
				case 3:
					if (chkHex.Checked)
					{
						int val;
						if (int.TryParse(e.Value.ToString(), System.Globalization.NumberStyles.HexNumber, null, out val))
						{
							e.Value = val;
							e.ParsingApplied = true;
						}
						else
						{
							e.ParsingApplied = false;
						}
					}
					break;
			}
		}

		private void dataGridView1_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
		{
			// Deleting a row through the grid counts as an edit.
			OnDirtyStateChanged(e);
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			// The current entry's offset is passed as a hint. The AddEntry handler sets ea.Entry
			// to the new entry, or leaves it null to add nothing.
			EntryEventArgs ea = new EntryEventArgs(null);
			Entry cur = entryBindingSource.Current as Entry;
			if (cur != null) ea.Offset = cur.Offset;
			OnAddEntry(ea);
			Entry added = ea.Entry;
			if (added != null)
			{
				int count = DataSource.Count;
				int insertIndex = count;
				// The list is kept sorted by offset. Insertion goes before the first entry whose
				// offset is at or after the new one, or at the end when there is none.
				for (int i = 0; i < count; i++)
				{
					if (DataSource[i].Offset >= added.Offset)
					{
						insertIndex = i;
						break;
					}
				}
				// Overlap is checked against each neighbour that exists. Example: the previous
				// entry at 0x100 with size 0x10 ends at 0x110, so a new entry at 0x108 is rejected.
				if (insertIndex < count)
				{
					Entry next = DataSource[insertIndex];
					if (next.Offset < added.Offset + added.Size)
					{
						MessageBox.Show(this, "添加失败，添加的项目与后一项数据存在重叠。", "错误", MessageBoxButtons.OK, MessageBoxIcon.Stop);
						return;
					}
				}
				if (insertIndex > 0)
				{
					Entry previous = DataSource[insertIndex - 1];
					if (previous.Offset + previous.Size > added.Offset)
					{
						MessageBox.Show(this, "添加失败，添加的项目与前一项数据存在重叠。", "错误", MessageBoxButtons.OK, MessageBoxIcon.Stop);
						return;
					}
				}
				// The entry goes straight into the bound list, and the bindings are then reset so
				// the grid shows the new row.
				DataSource.Insert(insertIndex, added);
				entryBindingSource.ResetBindings(false);
				OnDirtyStateChanged(EventArgs.Empty);
			}
		}

		private void OnAddEntry(EntryEventArgs ea)
		{
			if (AddEntry != null)
				AddEntry(this, ea);
		}

		private void dataGridView1_Paint(object sender, PaintEventArgs e)
		{
			// With no list bound, a prompt is painted over the empty grid.
			if (DataSource == null)
			{
				Point drawPoint = new Point(100, 100);
				e.Graphics.DrawString("区段分析数据尚不存在，如果需要提取区段中的字符串，请先重新分析区段数据。", SystemFonts.IconTitleFont, SystemBrushes.HighlightText, drawPoint);
			}
		}

		/// <summary>
		/// Stores the current row in the menu's Tag, so the menu's item handlers act on the row the
		/// menu opened for. When there is no bound entry row, Tag keeps its earlier value.
		/// </summary>
		private void EntryMenuOpening(object sender, CancelEventArgs e)
		{
			if (!(dataGridView1.CurrentRow == null || !(dataGridView1.CurrentRow.DataBoundItem is Entry)))
			{
				(sender as ContextMenuStrip).Tag = dataGridView1.CurrentRow;
			}
		}

		/// <summary>
		/// Also enables the shift items using the limits the shift handlers check: left needs a
		/// positive offset, and right needs more than one byte.
		/// </summary>
		private void ShiftMenuOpening(object sender, CancelEventArgs e)
		{
			if (!(dataGridView1.CurrentRow == null || !(dataGridView1.CurrentRow.DataBoundItem is Entry)))
			{
				(sender as ContextMenuStrip).Tag = dataGridView1.CurrentRow;
				Entry ent = dataGridView1.CurrentRow.DataBoundItem as Entry;
				if (ent != null)
				{
					shiftLeftToolStripMenuItem.Enabled = ent.Offset > 0;
					shiftRightToolStripMenuItem.Enabled = ent.Size > 1;
				}
			}
		}

		private void dataGridView1_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			// Columns 2–4 (offset, size, specification) start editing, column 5 (source text)
			// shows the bytes, and column 6 (target text) opens the text editor.
			if (e.Button == MouseButtons.Left && e.Clicks == 2)
			{
				switch (e.ColumnIndex)
				{
					case 2:
					case 3:
					case 4:
						dataGridView1.BeginEdit(false);
						break;
					case 5:
						viewHexToolStripMenuItem_Click(this, e);
						break;
					case 6:
						EditTextClick(this, e);
						break;
				}
			}
		}

		private void dataGridView1_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{
			// Remembered for the code-page handlers and for contextMenuStrip5_Opened. A row-header
			// click gives -1.
			mouseHitColumn = e.ColumnIndex;
			if (e.Button == MouseButtons.Right)
			{
				int rowIndex = e.RowIndex;
				if (dataGridView1.CurrentRow == null || dataGridView1.CurrentRow.Index != rowIndex)
				{
					// Moving the binding position makes the right-clicked row current before its
					// menu opens, because the menu handlers read CurrentRow or the Tag set from
					// it.
					entryBindingSource.Position = rowIndex;
				}
			}
		}

		/// <summary>
		/// The menu of the column under the mouse (the row header's, left of the columns) also
		/// serves as the grid's own: Mono's grid opens only that one, and Windows' grid prefers
		/// the cell's. The clicked row becomes current, as CellMouseDown does for the cells.
		/// </summary>
		private void dataGridView1_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				DataGridView.HitTestInfo hit = dataGridView1.HitTest(e.X, e.Y);
				if (hit.RowIndex >= 0)
					entryBindingSource.Position = hit.RowIndex;
				dataGridView1.ContextMenuStrip = hit.ColumnIndex >= 0 ? dataGridView1.Columns[hit.ColumnIndex].ContextMenuStrip
					: hit.Type == DataGridViewHitTestType.RowHeader ? contextMenuStrip4 : null;
			}
		}

		private void ShiftLeftClick(object sender, EventArgs e)
		{
			// Grows the entry one byte to the left while its end stays fixed: offset 0x100 with
			// size 8 becomes 0xFF with size 9.
			DataGridViewRow row = contextMenuStrip2.Tag as DataGridViewRow;
			if (row != null)
			{
				Entry ent = row.DataBoundItem as Entry;
				if (ent.Offset > 0)
				{
					ent.Offset -= 1;
					ent.Size += 1;
					row.DataGridView.InvalidateRow(row.Index);
					OnDirtyStateChanged(e);
				}
			}
		}

		/// <summary>
		/// Drops the first byte while the end stays fixed. A size of 1 is the floor.
		/// </summary>
		private void ShiftRightClick(object sender, EventArgs e)
		{
			DataGridViewRow row = contextMenuStrip2.Tag as DataGridViewRow;
			if (row != null)
			{
				Entry ent = row.DataBoundItem as Entry;
				if (ent.Size > 1)
				{
					ent.Offset += 1;
					ent.Size -= 1;
					row.DataGridView.InvalidateRow(row.Index);
					OnDirtyStateChanged(e);
				}
			}
		}

		/// <summary>
		/// Moves the start to the next multiple of 4 and drops the skipped bytes; when the start is
		/// already aligned, it moves a full 4 bytes. Example: offset 0x102 with size 0x10 becomes
		/// 0x104 with size 0x0E, and offset 0x104 becomes 0x108. Nothing changes unless more bytes
		/// remain than are skipped.
		/// </summary>
		private void ShiftAlignClick(object sender, EventArgs e)
		{
			DataGridViewRow row = contextMenuStrip2.Tag as DataGridViewRow;
			if (row != null)
			{
				Entry ent = row.DataBoundItem as Entry;
				long offset = ent.Offset;
				int align = (int)offset % 4;
				int expect = 4 - align;
				if (align == 0)
				{
					align = 4;
					expect = 4;
				}
				if (ent.Size > expect)
				{
					ent.Offset += expect;
					ent.Size -= expect;
					row.DataGridView.InvalidateRow(row.Index);
					OnDirtyStateChanged(e);
				}
			}
		}

		#region 加载和保存单词
		/// <summary>
		/// Writes the whole bound list through Entry.SaveDictionary. Any error is shown in a
		/// message, and the list is not changed.
		/// </summary>
		private void Export_Click(object sender, EventArgs e)
		{
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.Filter = Common.FilterDictionary;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					try
					{
						using (Stream stm = dlg.OpenFile())
						{
							Entry.SaveDictionary(DataSource, stm);
						}
					}
					catch (Exception ex)
					{
						MessageBox.Show(this, "无法保存文件" + Environment.NewLine + ex.Message, "保存出错", MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
				}
			}
		}

		/// <summary>
		/// Applies a dictionary that maps source text to target text. Each entry whose decoded
		/// source text is a key gets the mapped target text.
		/// </summary>
		private void Import_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = Common.FilterDictionary;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					IList<Entry> oldSrc = DataSource;
					try
					{
						Dictionary dict;
						using (Stream stm = dlg.OpenFile())
						{
							dict = Entry.GetDictionary(stm);
						}
						int processed = 0, equivocal = 0;
						{
							// The list is unbound while target texts change, so the grid does not
							// refresh for each entry. The finally block rebinds it even if the
							// loop throws.
							DataSource = null;
							foreach (Entry ent in oldSrc)
							{
								string val;
								try
								{
									// Entries whose bytes do not decode have no key to look up and
									// are skipped.
									val = ent.SourceText;
								}
								catch { continue; }
								if (dict.ContainsKey(val))
								{
									string newTgt = dict[val];
									// A null value marks an ambiguous key. It is counted, and the
									// entry's target is left as it was.
									if (newTgt != null)
									{
										ent.TargetText = newTgt;
										processed++;
									}
									else
									{
										equivocal++;
									}
								}
							}
							DataSource = oldSrc;
						}
						// DirtyStateChanged is raised only when at least one target changed.
						if (processed > 0)
							OnDirtyStateChanged(e);
						MessageBox.Show(this, string.Format("已成功应用字典项目{0}个，跳过{1}个不明确的项目。", processed, equivocal), "摘要", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					catch (Exception ex)
					{
						MessageBox.Show(this, "无法导入" + Environment.NewLine + ex.Message, "导入出错", MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
					finally
					{
						DataSource = oldSrc;
					}
				}
			}
		}
		#endregion

		private void TranslateItClick(object sender, EventArgs e)
		{
			DataGridViewRow row = dataGridView1.CurrentRow;
			if (row != null)
			{
				Entry ent = row.DataBoundItem as Entry;
				TranslateForm dlg = new TranslateForm();
				dlg.SourceText = ent.SourceText;
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					// Accepting a translation also clears Ignore, so the entry is included again.
					// Columns 6 and 7 are refreshed to show both changes.
					ent.TargetText = dlg.TargetText;
					ent.Ignore = false;
					row.DataGridView.UpdateCellValue(6, row.Index);
					row.DataGridView.UpdateCellValue(7, row.Index);
					OnDirtyStateChanged(e);
				}
			}
		}

		private void EditTextClick(object sender, EventArgs e)
		{
			DataGridViewRow row = dataGridView1.CurrentRow;
			if (row != null)
			{
				Entry ent = row.DataBoundItem as Entry;
				if (ent != null)
				{
					// The editor receives the current target text, the entry's byte size and the
					// target encoding.
					TextForm dlg = new TextForm(ent.TargetText, ent.Size, Encoding.GetEncoding(ent.TargetCodePage));
					if (dlg.ShowDialog() == DialogResult.OK)
					{
						ent.TargetText = dlg.EditText;
						dataGridView1.InvalidateRow(row.Index);
						OnDirtyStateChanged(e);
					}
				}
			}
		}

		private void ClearTextClick(object sender, EventArgs e)
		{
			DataGridViewRow row = dataGridView1.CurrentRow;
			if (row != null)
			{
				Entry ent = row.DataBoundItem as Entry;
				if (ent != null)
				{
					// A null target shows as the column's "<<未设置>>" placeholder.
					ent.TargetText = null;
					dataGridView1.InvalidateRow(row.Index);
					OnDirtyStateChanged(e);
				}
			}
		}

		private void dataGridView1_RowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				// Shows the row menu at the cursor. contextMenuStrip4 has no Opening handler, so
				// its items act on the current row.
				contextMenuStrip4.Show(Cursor.Position);
			}
		}

		private void dataGridView1_RowValidated(object sender, DataGridViewCellEventArgs e)
		{
			// Clears any error text that DataError set once the row validates.
			dataGridView1.Rows[e.RowIndex].ErrorText = null;
		}

		private void DeleteClick(object sender, EventArgs e)
		{
			if (dataGridView1.RowCount == 0) return;
			DataGridViewSelectedRowCollection selRows = dataGridView1.SelectedRows;
			int curRow = dataGridView1.CurrentRow.Index;
			if (selRows == null || selRows.Count == 0) return;
			// Entries are collected first, because removing them from the list changes the grid's
			// selected rows.
			List<Entry> delEnts = new List<Entry>(selRows.Count);
			foreach (DataGridViewRow row in selRows)
			{
				delEnts.Add(row.DataBoundItem as Entry);
			}
			if (delEnts.Count == 0 && dataGridView1.CurrentRow != null)
			{
				delEnts.Add(dataGridView1.CurrentRow.DataBoundItem as Entry);
			}
			entryBindingSource.SuspendBinding();
			{
				int remCnt = delEnts.Count;
				foreach (Entry ent in delEnts)
					DataSource.Remove(ent);

				entryBindingSource.ResumeBinding();
				entryBindingSource.ResetBindings(false);
				OnDirtyStateChanged(e);
				// Moves the position back by the number of entries removed when the result stays
				// at or above 0, so position 10 with 3 removed goes to 7. Otherwise the position
				// stays where the reset put it.
				if (entryBindingSource.Position - remCnt >= 0)
					entryBindingSource.Position = entryBindingSource.Position - remCnt;
			}
		}

		/// <summary>
		/// Splits the current entry in two at a length the user confirms; LengthDetectForm
		/// proposes the first string's length, and the second part takes the rest of the bytes.
		/// </summary>
		private void SplitClick(object sender, EventArgs e)
		{
			Entry ent = dataGridView1.CurrentRow == null ? null : dataGridView1.CurrentRow.DataBoundItem as Entry;
			if (ent == null || ent.Size < 2)
				return;
			LengthDetectForm dlg = new LengthDetectForm();
			dlg.ByteProvider = byteProvider;
			// The form receives the entry and ent.Size - 1 as the limit. A returned length at or
			// beyond the size does nothing.
			if (dlg.Show(this, ent, ent.Size - 1) == DialogResult.OK && dlg.Length < ent.Size)
			{
				// Example: offset 0x200, size 0x20 and length 0x0C leave this entry with 0x0C
				// bytes and add one at 0x20C with 0x14 bytes. The new entry copies the
				// specification and both code pages but is not given the target text.
				Entry rest = new Entry(ent.prj);
				rest.Offset = ent.Offset + dlg.Length;
				rest.Size = ent.Size - dlg.Length;
				rest.Spec = ent.Spec;
				rest.SourceCodePage = ent.SourceCodePage;
				rest.TargetCodePage = ent.TargetCodePage;
				ent.Size = dlg.Length;
				// Inserted right after the original, so the list stays in offset order.
				DataSource.Insert(DataSource.IndexOf(ent) + 1, rest);
				entryBindingSource.ResetBindings(false);
				OnDirtyStateChanged(e);
			}
		}

		/// <summary>
		/// Write, merge and reset only pass the current entry to the host through their events; the
		/// file work is left to the handler.
		/// </summary>
		private void WriteExeClick(object sender, EventArgs e)
		{
			if (dataGridView1.CurrentRow != null)
			{
				Entry ent = dataGridView1.CurrentRow.DataBoundItem as Entry;
				if (ent != null)
				{
					EntryEventArgs ea = new EntryEventArgs(ent);
					OnWriteEntryToFile(ea);
				}
			}
		}

		private void WriteMergeFileClick(object sender, EventArgs e)
		{
			if (dataGridView1.CurrentRow != null)
			{
				Entry ent = dataGridView1.CurrentRow.DataBoundItem as Entry;
				if (ent != null)
				{
					EntryEventArgs ea = new EntryEventArgs(ent);
					OnWriteMergeEntryToFile(ea);
				}
			}
		}

		private void ResetFileClick(object sender, EventArgs e)
		{
			if (dataGridView1.CurrentRow != null)
			{
				Entry ent = dataGridView1.CurrentRow.DataBoundItem as Entry;
				if (ent != null)
				{
					EntryEventArgs ea = new EntryEventArgs(ent);
					OnResetEntryToFile(ea);
				}
			}
		}

		private void OnResetEntryToFile(EntryEventArgs ea)
		{
			if (ResetEntryToFile != null)
				ResetEntryToFile(this, ea);
		}

		private void OnWriteMergeEntryToFile(EntryEventArgs ea)
		{
			if (MergeEntryToFile != null)
				MergeEntryToFile(this, ea);
		}

		private void OnWriteEntryToFile(EntryEventArgs ea)
		{
			if (WriteEntryToFile != null)
				WriteEntryToFile(this, ea);
		}

		/// <summary>
		/// Selects every row before the current one but not the current row. Rows that were already
		/// selected stay selected.
		/// </summary>
		private void SelectAboveClick(object sender, EventArgs e)
		{
			if (dataGridView1.CurrentRow != null)
			{
				int cr = dataGridView1.CurrentRow.Index;
				for (int i = 0; i < cr; i++)
				{
					dataGridView1.Rows[i].Selected = true;
				}
			}
		}

		/// <summary>
		/// Selects the current row and every row after it.
		/// </summary>
		private void SelectBelowClick(object sender, EventArgs e)
		{
			if (dataGridView1.CurrentRow != null)
			{
				int cr = dataGridView1.CurrentRow.Index;
				int rc = dataGridView1.Rows.Count;
				for (int i = cr; i < rc; i++)
				{
					dataGridView1.Rows[i].Selected = true;
				}
			}
		}

		private void AddRangeClick(object sender, EventArgs e)
		{
			new AddRegionForm().ShowDialog();
		}

		private void dataGridView1_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			// Any pending cell edit is reported as dirty, before the value is committed.
			OnDirtyStateChanged(e);
		}

		private void OnDirtyStateChanged(EventArgs e)
		{
			if (DirtyStateChanged != null)
				DirtyStateChanged(this, e);
		}

		/// <summary>
		/// Sets UTF-16 (Encoding.Unicode, code page 1200) on the selected code-page cells, with the
		/// same column check as SetCodePageMenu_Click.
		/// </summary>
		private void unicodeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			bool changed = false;
			int codePage = Encoding.Unicode.CodePage;
			if (dataGridView1.SelectedCells.Count > 0)
			{
				if (mouseHitColumn < 2)
				{
					foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
					{
						if (cell.ColumnIndex < 2)	//修改了代码页
						{
							cell.Value = codePage;
							changed = true;
						}
					}
				}
				if (changed)
				{
					OnDirtyStateChanged(e);
					dataGridView1.EndEdit();
				}
			}
		}

		/// <summary>
		/// Works like the Unicode item but uses the system's default code page from
		/// Encoding.Default.
		/// </summary>
		private void toolSysCP_Click(object sender, EventArgs e)
		{
			bool changed = false;
			int codePage = Encoding.Default.CodePage;
			if (dataGridView1.SelectedCells.Count > 0)
			{
				if (mouseHitColumn < 2)
				{
					foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
					{
						if (cell.ColumnIndex < 2)	//修改了代码页
						{
							cell.Value = codePage;
							changed = true;
						}
					}
				}
				if (changed)
				{
					OnDirtyStateChanged(e);
					dataGridView1.EndEdit();
				}
			}
		}

		private void toolDetectSize_Click(object sender, EventArgs e)
		{
			// EntryMenuOpening stored this row in Tag.
			DataGridViewRow row = contextMenuStrip6.Tag as DataGridViewRow;
			if (row != null)
			{
				DetectLength(row);
			}
		}

		/// <summary>
		/// Lets LengthDetectForm propose a size, limited to the gap before the next row's entry; -1
		/// is passed for the last row. Example: an entry at 0x100 with the next at 0x118 gets a
		/// limit of 0x18.
		/// </summary>
		private void DetectLength(DataGridViewRow row)
		{
			DataGridViewRow nextRow = null;
			if (row.Index < row.DataGridView.Rows.Count - 1)
			{
				nextRow = row.DataGridView.Rows[row.Index + 1];
				// The grid's empty new row carries no entry, so it is not used as a limit.
				if (nextRow.IsNewRow)
				{
					nextRow = null;
				}
			}
			Entry ent = row.DataBoundItem as Entry;
			int maxLength = nextRow == null ? -1 : (int)((nextRow.DataBoundItem as Entry).Offset - ent.Offset);
			LengthDetectForm dlg = new LengthDetectForm();
			dlg.ByteProvider = byteProvider;
			if (dlg.Show(this, ent, maxLength) == DialogResult.OK)
			{
				ent.Size = dlg.Length;
				OnDirtyStateChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Rewrites the current entry as a zero-terminated UTF-16 string that takes in every
		/// following entry it overlaps. It then repeats with the next row, asking each time, and
		/// stops on Cancel, on a decode failure or at the last row.
		/// </summary>
		private void toolMergeUnicode_Click(object sender, EventArgs e)
		{
			DataGridViewRow row = dataGridView1.CurrentRow;
			if (row != null)
			{
				Entry ent = row.DataBoundItem as Entry;
				Decoder decoder = Encoding.Unicode.GetDecoder();
				// ExceptionFallback makes invalid UTF-16 in the bytes throw, which ends the merge.
				decoder.Fallback = DecoderFallback.ExceptionFallback;
				while (true)
				{
					if (ent != null)
					{
						const int maxBuff = 20;
						long offset = ent.Offset;
						byte b1, b2;
						bool end;
						int index = 0;
						List<byte> res = new List<byte>(maxBuff);
						// Reads 2-byte units from the entry's offset until it reaches a 00 00
						// unit, ignoring the entry's current size. The terminator is kept in res.
						do
						{
							b1 = byteProvider.ReadByte(offset + (index++));
							b2 = byteProvider.ReadByte(offset + (index++));
							res.Add(b1);
							res.Add(b2);
							end = (b2 | b1) == 0;
						}
						while (!end);
						// index is always even, so this branch handles a length 2 past a multiple
						// of 4. A following 00 00 unit is taken in as padding; otherwise the size
						// stays as read. Example: "A\0B\0\0\0" gives 6, and a further zero pair
						// makes it 8.
						if (index % 4 != 0 && index % 2 == 0 /*dword对齐，非4字节对齐*/)
						{	//加上4字节对齐
							b1 = byteProvider.ReadByte(offset + (index++));
							b2 = byteProvider.ReadByte(offset + (index++));
							if ((b1 | b2) != 0)
							{	//回退
								index -= 2;
							}
						}
						byte[] actualBytes = res.ToArray();
						string resText = null;
						bool r = true;
						try
						{
							// This call only validates the bytes; the string is built from them
							// next.
							decoder.GetCharCount(actualBytes, 0, actualBytes.Length);
							unsafe
							{
								fixed (byte* pBuff = actualBytes)
								{
									// Reads chars up to the first NUL, which the terminator places
									// inside res.
									resText = new string((char*)pBuff);
								}
							}
						}
						catch
						{
							r = false;
							MessageBox.Show(this, "转换已终止", "转换终止", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
						if (!r || MessageBox.Show(this, "将合并为以下内容，是否确定？" + Environment.NewLine + resText, "合并为Unicode", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) != DialogResult.OK)
							break;

						// Later entries that start before endOffset are removed, since the merged
						// string now covers their bytes.
						long endOffset = index + offset;
						entryBindingSource.SuspendBinding();
						int idx = DataSource.IndexOf(ent) + 1;
						ent.Spec = EntrySpecification.WordZeroFinal;
						ent.Size = index;
						ent.TargetCodePage = ent.SourceCodePage = Encoding.Unicode.CodePage;
						// The list is in offset order, so removal stops at the first entry at or
						// past endOffset.
						while (DataSource.Count > idx)
						{
							ent = DataSource[idx];
							if (ent.Offset >= endOffset)
							{
								break;
							}
							entryBindingSource.Remove(ent);
						}
						entryBindingSource.ResumeBinding();
						OnDirtyStateChanged(e);
						// The next position is the row after the merged one, which the loop then
						// processes.
						int newIdx = row.Index + 1;
						if (newIdx < entryBindingSource.Count)
							entryBindingSource.Position = newIdx;
						else
							break;
						row = dataGridView1.CurrentRow;
						ent = row.DataBoundItem as Entry;
						continue;
					}
					break;
				}
			}
		}

		#region 定位
		/// <summary>
		/// Makes ent's row current by its index in the bound list and repaints the grid.
		/// </summary>
		public void MoveTo(Entry ent)
		{
			entryBindingSource.MoveFirst();
			entryBindingSource.Position = entryBindingSource.List.IndexOf(ent);
			dataGridView1.Invalidate();
		}
		#endregion

		#region 包含排除比较目标

		/// <summary>
		/// Clears Ignore for the selected cells in column 7 (the exclude checkbox). Other selected
		/// cells are skipped.
		/// </summary>
		private void IncludeClick(object sender, EventArgs e)
		{
			bool changed = false;
			if (dataGridView1.SelectedCells.Count > 0)
			{
				Entry ent;
				foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
				{
					if (cell.ColumnIndex == 7)
					{
						ent = (Entry)cell.OwningRow.DataBoundItem;
						ent.Ignore = false;
						dataGridView1.InvalidateRow(cell.RowIndex);
						changed = true;
					}
				}
				if (changed)
				{
					OnDirtyStateChanged(e);
					dataGridView1.EndEdit();
				}
			}
		}

		/// <summary>
		/// Sets Ignore on the selected column 7 cells, the reverse of IncludeClick.
		/// </summary>
		private void ExcludeClick(object sender, EventArgs e)
		{
			bool changed = false;
			if (dataGridView1.SelectedCells.Count > 0)
			{
				Entry ent;
				foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
				{
					if (cell.ColumnIndex == 7)
					{
						ent = (Entry)cell.OwningRow.DataBoundItem;
						ent.Ignore = true;
						dataGridView1.InvalidateRow(cell.RowIndex);
						changed = true;
					}
				}
				if (changed)
				{
					OnDirtyStateChanged(e);
					dataGridView1.EndEdit();
				}
			}
		}

		#endregion

		private void contextMenuStrip7_Opening(object sender, CancelEventArgs e)
		{

		}

		private void contextMenuStrip5_Opened(object sender, EventArgs e)
		{
			// If the right-clicked code-page cell is not selected, the selection shrinks to that
			// one cell, so the code-page handlers, which walk SelectedCells, change only that
			// cell. A cell already in a selection keeps the whole selection.
			if (!dataGridView1.CurrentRow.Cells[mouseHitColumn].Selected)
			{
				dataGridView1.ClearSelection();
				dataGridView1.CurrentRow.Cells[mouseHitColumn].Selected = true;
			}
		}

		#region 字符查找

		/// <summary>
		/// A single search window is reused while it is open and created again once it has been
		/// closed and disposed.
		/// </summary>
		EditSearchForm searchWin;

		private void toolSearch_Click(object sender, EventArgs e)
		{
			if (searchWin == null || searchWin.IsDisposed)
			{
				searchWin = new EditSearchForm();
				// Owned by the parent form, so it stays above that form.
				searchWin.Owner = ParentForm;
				// Subscribed once, when the window is created, so each search runs one handler.
				searchWin.DoSearch += searchWin_DoSearch;
			}
			searchWin.Show();
		}

		/// <summary>
		/// Searches down or up starting from the row next to the current one, without wrapping, and
		/// selects the first match. Source texts that fail to decode and null targets are skipped.
		/// Exact matching uses string.Compare with the case option; partial matching lowers both
		/// sides with ToLowerInvariant when case is ignored.
		/// </summary>
		private void searchWin_DoSearch(object sender, EventArgs e)
		{
			int currentPos = entryBindingSource.Position;
			string text = searchWin.SearchText;
			if (searchWin.SearchForSource)
			{
				bool ignCase = searchWin.IgnoreCase;
				string loweredText = ignCase ? text.ToLowerInvariant() : null;
				if (!searchWin.SearchUpward)
				{
					for (int i = currentPos + 1; i < entryBindingSource.Count; i++)
					{
						string par;
						try
						{
							par = DataSource[i].SourceText;
						}
						catch { continue; }
						if (searchWin.ExactlyMatch)
						{
							if (string.Compare(par, text, ignCase) == 0)
							{
								entryBindingSource.Position = i;
								return;
							}
						}
						else
						{
							if (ignCase)
							{
								par = par.ToLowerInvariant();
								if (par.Contains(loweredText))
								{
									entryBindingSource.Position = i;
									return;
								}
							}
							else
							{
								if (par.Contains(text))
								{
									entryBindingSource.Position = i;
									return;
								}
							}
						}
					}
					MessageBox.Show(this, "已搜索到尾部", "搜索完成", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else
				{
					for (int i = currentPos - 1; i >= 0; i--)
					{
						string par;
						try
						{
							par = DataSource[i].SourceText;
						}
						catch { continue; }
						if (searchWin.ExactlyMatch)
						{
							if (string.Compare(par, text, ignCase) == 0)
							{
								entryBindingSource.Position = i;
								return;
							}
						}
						else
						{
							if (ignCase)
							{
								par = par.ToLowerInvariant();
								if (par.Contains(loweredText))
								{
									entryBindingSource.Position = i;
									return;
								}
							}
							else
							{
								if (par.Contains(text))
								{
									entryBindingSource.Position = i;
									return;
								}
							}
						}
					}
					MessageBox.Show(this, "已搜索到顶部", "搜索完成", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			else
			{
				bool ignCase = searchWin.IgnoreCase;
				string loweredText = ignCase ? text.ToLowerInvariant() : null;
				if (!searchWin.SearchUpward)
				{
					for (int i = currentPos + 1; i < entryBindingSource.Count; i++)
					{
						string par = DataSource[i].TargetText;
						if (par == null)
							continue;
						if (searchWin.ExactlyMatch)
						{
							if (string.Compare(par, text, ignCase) == 0)
							{
								entryBindingSource.Position = i;
								return;
							}
						}
						else
						{
							if (ignCase)
							{
								par = par.ToLowerInvariant();
								if (par.Contains(loweredText))
								{
									entryBindingSource.Position = i;
									return;
								}
							}
							else
							{
								if (par.Contains(text))
								{
									entryBindingSource.Position = i;
									return;
								}
							}
						}
					}
					MessageBox.Show(this, "已搜索到尾部", "搜索完成", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else
				{
					for (int i = currentPos - 1; i >= 0; i--)
					{
						string par = DataSource[i].TargetText;
						if (par == null)
							continue;
						if (searchWin.ExactlyMatch)
						{
							if (string.Compare(par, text, ignCase) == 0)
							{
								entryBindingSource.Position = i;
								return;
							}
						}
						else
						{
							if (ignCase)
							{
								par = par.ToLowerInvariant();
								if (par.Contains(loweredText))
								{
									entryBindingSource.Position = i;
									return;
								}
							}
							else
							{
								if (par.Contains(text))
								{
									entryBindingSource.Position = i;
									return;
								}
							}
						}
					}
					MessageBox.Show(this, "已搜索到顶部", "搜索完成", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}

		#endregion

		/// <summary>
		/// Column of the latest mouse-down in a cell, or -1 for the row header.
		/// </summary>
		private int mouseHitColumn;
		/// <summary>
		/// Raw bytes that the entries point into, read by the length form and the Unicode merge.
		/// </summary>
		private Be.Windows.Forms.IByteProvider byteProvider;

		/// <summary>
		/// Finds the next entry after the current one whose offset is not a multiple of 4. After
		/// the last row it can restart from the first row, up to and including the current one.
		/// </summary>
		private void toolCheckAlign_Click(object sender, EventArgs e)
		{
			IList<Entry> rows = DataSource;
			int cPos = entryBindingSource.Position;
			for (int i = cPos + 1; i < rows.Count; i++)
			{
				if (rows[i].Offset % 4 != 0)
				{
					entryBindingSource.Position = i;
					return;
				}
			}
			DialogResult dr = MessageBox.Show(this, "已经检查到记录末端，是否从头开始搜索？", "对齐检查", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (dr == DialogResult.Yes)
			{
				for (int i = 0; i <= cPos; i++)
				{
					if (rows[i].Offset % 4 != 0)
					{
						entryBindingSource.Position = i;
						return;
					}
				}
				MessageBox.Show(this, "检查已经完成", "对齐检查", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Toolbar version of ShiftAlignClick, acting on the current row instead of the menu's Tag.
		/// </summary>
		private void toolAlignDword_Click(object sender, EventArgs e)
		{
			DataGridViewRow row = dataGridView1.CurrentRow;
			if (row == null)
				return;
			Entry ent = row.DataBoundItem as Entry;
			long offset = ent.Offset;
			int align = (int)offset % 4;
			int expect = 4 - align;
			if (align == 0)
			{
				align = 4;
				expect = 4;
			}
			if (ent.Size > expect)
			{
				ent.Offset += expect;
				ent.Size -= expect;
				row.DataGridView.InvalidateRow(row.Index);
				OnDirtyStateChanged(e);
			}
		}

		/// <summary>
		/// Toolbar version of ShiftRightClick, acting on the current row.
		/// </summary>
		private void toolShiftRight_Click(object sender, EventArgs e)
		{
			DataGridViewRow row = dataGridView1.CurrentRow;
			if (row == null)
				return;
			Entry ent = row.DataBoundItem as Entry;
			if (ent.Size > 1)
			{
				ent.Offset += 1;
				ent.Size -= 1;
				row.DataGridView.InvalidateRow(row.Index);
				OnDirtyStateChanged(e);
			}
		}

		/// <summary>
		/// Toolbar version of ShiftLeftClick, acting on the current row.
		/// </summary>
		private void toolShiftLeft_Click(object sender, EventArgs e)
		{
			DataGridViewRow row = dataGridView1.CurrentRow;
			if (row == null)
				return;
			Entry ent = row.DataBoundItem as Entry;
			if (ent.Offset > 0)
			{
				ent.Offset -= 1;
				ent.Size += 1;
				row.DataGridView.InvalidateRow(row.Index);
				OnDirtyStateChanged(e);
			}
		}

		private void toolViewData_Click(object sender, EventArgs e)
		{
			Entry ent = dataGridView1.CurrentRow == null ? null : dataGridView1.CurrentRow.DataBoundItem as Entry;
			if (ent != null)
			{
				EntryEventArgs ea = new EntryEventArgs(ent);
				OnShowHex(ea);
			}
		}

		private void toolDetectLength_Click(object sender, EventArgs e)
		{
			if (dataGridView1.CurrentRow != null)
				DetectLength(dataGridView1.CurrentRow);
		}

		private void entryBindingSource_ListChanged(object sender, ListChangedEventArgs e)
		{
			// Row count, refreshed on every list change.
			lblRowCount.Text = entryBindingSource.Count.ToString();
		}

		private void entryBindingSource_PositionChanged(object sender, EventArgs e)
		{
			// Shown 1-based, so position 0 shows 1.
			txtIndex.Text = (entryBindingSource.Position + 1).ToString();
		}

		/// <summary>
		/// Accepts a 1-based index from 1 to the row count, so "5" moves to position 4. Empty,
		/// non-numeric or out-of-range text is replaced by the current index.
		/// </summary>
		private void txtIndex_Validating(object sender, CancelEventArgs e)
		{
			string text = txtIndex.Text;
			if (string.IsNullOrEmpty(text))
			{
				txtIndex.Text = (entryBindingSource.Position + 1).ToString();
				return;
			}
			int ind;
			if (int.TryParse(text, out ind) && ind > 0 && ind <= entryBindingSource.Count)
			{
				entryBindingSource.Position = ind - 1;
				return;
			}
			else
			{
				txtIndex.Text = (entryBindingSource.Position + 1).ToString();
			}
		}

		private void txtIndex_KeyDown(object sender, KeyEventArgs e)
		{
			// Escape restores the current index. Enter moves focus to the grid, so the box loses
			// focus and its Validating handler jumps to the typed row.
			if (e.KeyCode == Keys.Escape)
			{
				txtIndex.Text = (1 + entryBindingSource.Position).ToString();
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Return)
			{
				e.Handled = true;
				dataGridView1.Focus();
			}
		}

		private void toolFillBlank_Click(object sender, EventArgs e)
		{
			Entry ent;
			// Acts on whole selected rows.
			foreach (DataGridViewRow row in dataGridView1.SelectedRows)
			{
				ent = (Entry)row.DataBoundItem;
				try
				{
					// Pads the target with spaces to match the source's encoded byte count.
					// Example: 10 source bytes and 7 target bytes add 3 spaces (one space for
					// every 2 bytes in UTF-16). Entries that fail to encode or have no target
					// text are skipped.
					int srcCnt = Encoding.GetEncoding(ent.SourceCodePage).GetByteCount(ent.SourceText);
					Encoding target = Encoding.GetEncoding(ent.TargetCodePage);
					int trgCnt = target.GetByteCount(ent.TargetText);
					int fillCount = (srcCnt - trgCnt) / target.GetByteCount(" ");
					if (fillCount > 0)
					{
						ent.TargetText += new string(' ', fillCount);
						dataGridView1.InvalidateRow(row.Index);
						OnDirtyStateChanged(e);
					}
				}
				catch { continue; }
			}
		}

		/// <summary>
		/// Same padding as toolFillBlank_Click, but for selected target-text cells (column 6)
		/// instead of whole rows.
		/// </summary>
		private void toolCFillBlank_Click(object sender, EventArgs e)
		{
			Entry ent;
			foreach (DataGridViewCell cell in dataGridView1.SelectedCells)
			{
				if (cell.ColumnIndex == 6)
				{
					ent = (Entry)cell.OwningRow.DataBoundItem;
					try
					{
						int srcCnt = Encoding.GetEncoding(ent.SourceCodePage).GetByteCount(ent.SourceText);
						Encoding target = Encoding.GetEncoding(ent.TargetCodePage);
						int trgCnt = target.GetByteCount(ent.TargetText);
						int fillCount = (srcCnt - trgCnt) / target.GetByteCount(" ");
						if (fillCount > 0)
						{
							ent.TargetText += new string(' ', fillCount);
							dataGridView1.InvalidateRow(cell.RowIndex);
							OnDirtyStateChanged(e);
						}
					}
					catch { continue; }
				}
			}
		}

	}
}
