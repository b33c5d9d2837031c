/*
 * Shows a version resource in a two-column name/value list. The fixed version fields go into one
 * group. Each string table gets its own group, headed by a language name. Assigning Version stores
 * the wrapper and rebuilds the whole list from scratch.
 */
using System;
using System.Windows.Forms;
using PETranslator.ResWrapper;
using PETranslator.Resource;

namespace PETranslator
{
    public partial class VersionPan : ResourcePanel
    {
        /// <summary>
        /// Created once and re-added after every Groups.Clear, so the same group object is reused
        /// on each refresh.
        /// </summary>
        private ListViewGroup grpFixed;

        public VersionPan()
        {
            InitializeComponent();

            grpFixed = new ListViewGroup("固定");
        }

        private VersionInfoWrapper version;
        public VersionInfoWrapper Version
        {
            get { return version; }
            set
            {
                version = value;
                UpdateView();
            }
        }

        private void UpdateView()
        {
            // BeginUpdate and EndUpdate bracket the rebuild so the list does not redraw for every
            // added item.
            listView1.BeginUpdate();
            listView1.Items.Clear();
            // Clearing groups also discards the string-table groups from the previous version.
            listView1.Groups.Clear();
            listView1.Groups.Add(grpFixed);

            // With a null version only the empty fixed group remains.
            if (version != null)
            {
                if (version.FixedFileInfo != null)
                {
                    VsFixedFileInfo pFileInfo = version.FixedFileInfo;
                    // Each version string joins the formatted most- and least-significant halves
                    // with a dot.
                    string str = VsFixedFileInfo.GetVersionString(pFileInfo.FileVersionMS) 
                        + '.' + VsFixedFileInfo.GetVersionString(pFileInfo.FileVersionLS);
                    AddItem("FILEVERSION", str, grpFixed);

                    str = VsFixedFileInfo.GetVersionString(pFileInfo.ProductVersionMS)
                        + '.' + VsFixedFileInfo.GetVersionString(pFileInfo.ProductVersionLS);
                    AddItem("PRODUCTVERSION", str, grpFixed);

                    // Masks and flags are shown as uppercase hex without a prefix; for example, 63
                    // becomes "3F".
                    str = pFileInfo.FileFlagMask.ToString("X");
                    AddItem("FILEFLAGMASK", str, grpFixed);

                    str = pFileInfo.FileFlags.ToString("X");
                    AddItem("FILEFLAGS", str, grpFixed);

                    str = VsFixedFileInfo.GetVersionString(pFileInfo.FileDateMS)
                        + '.' + VsFixedFileInfo.GetVersionString(pFileInfo.FileDateLS);
                    AddItem("FILEDATE", str, grpFixed);
                    // OS, type and subtype are shown with their default ToString form.
                    str = pFileInfo.FileOS.ToString();
                    AddItem("FILEOS", str, grpFixed);

                    str = pFileInfo.FileType.ToString();
                    AddItem("FILETYPE", str, grpFixed);

                    str = pFileInfo.FileSubtype.ToString();
                    AddItem("FILESUBTYPE", str, grpFixed);
                }

                if (version.StringFile != null)
                {
                    StringFileInfo info = version.StringFile;
                    foreach (StringTable block in info.StringTableEntry)
                    {
                        ListViewGroup grp = new ListViewGroup();
                        // The header comes from the first four characters of the block key (offset
                        // 0, length 4), converted to a number and then to a language name.
                        grp.Header = Common.GetLangName(Common.GetUIntFromUnicode(block.szKey, 0, 4));
                        listView1.Groups.Add(grp);
                        foreach (StringItem item in block.Items)
                        {
                            AddItem(item.Key, item.Value, grp);
                        }
                    }
                }
            }
            listView1.EndUpdate();
        }

        /// <summary>
        /// The name fills the first column and the value is added as a subitem for the second; the
        /// item is placed in the given group.
        /// </summary>
        private ListViewItem AddItem(string name, string value, ListViewGroup grp)
        {
            ListViewItem item = new ListViewItem(name, grp);
            item.SubItems.Add(value);
            listView1.Items.Add(item);
            return item;
        }
    }

}
