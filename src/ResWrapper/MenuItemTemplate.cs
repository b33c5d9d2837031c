/*
 * Reads a menu's item tree from the binary MENU item layout. Each item has an option word, an id
 * word unless it opens a submenu, and a zero-terminated UTF-16 text. Items with children load
 * their submenu recursively into SubMenus until the item flagged IsEnd. Each item keeps its
 * original Text and an editable NewText.
 */
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.ComponentModel;

namespace PETranslator.ResWrapper
{
    public class MenuItemTemplate : IMenuItemTemplate
    {
        /// <summary>
        /// Filled by LoadSubMenus from the option word; ItemOption and HasId read the separate
        /// option field.
        /// </summary>
        internal MenuItemOption mtOption;
        ushort id;
        MenuItemOption option;
        string text;
        string newText;
        List<IMenuItemTemplate> popups = new List<IMenuItemTemplate>();
        [ReadOnly(true)]
        public ushort Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }
        [ReadOnly(true)]
        public MenuItemOption ItemOption
        {
            get
            {
                return this.option;
            }
            set
            {
                this.option = value;
            }
        }
        public bool HasId
        {
            get
            {
                // True for an item without children, and for a popup that has non-empty text.
                return (this.option & MenuItemOption.HasChildren) != MenuItemOption.HasChildren || !string.IsNullOrEmpty(this.text);
            }
        }
        [ReadOnly(true)]
        public string Text
        {
            get
            {
                return this.text ?? string.Empty;
            }
            set
            {
                this.text = value ?? string.Empty;
            }
        }
        public string NewText
        {
            get
            {
                // Until a replacement is set, the original text is returned, which may be null.
                if (this.newText == null)
                {
                    return this.text;
                }
                return this.newText;
            }
            set
            {
                // Example: setting "-" or "" stores an empty replacement, so NewText then returns
                // "" rather than the original.
                if (string.IsNullOrEmpty(value) || value == "-")
                {
                    this.newText = string.Empty;
                    return;
                }
                this.newText = value;
            }
        }
        [Browsable(false)]
        public List<IMenuItemTemplate> SubMenus
        {
            get
            {
                return this.popups;
            }
            set
            {
                this.popups = value;
            }
        }
        public override string ToString()
        {
            return this.text;
        }
        /// <summary>
        /// Replaces SubMenus with the items read from the current position until one carries IsEnd.
        /// Example: a popup "File" with children "Open" and "Exit" (IsEnd) reads both children in
        /// the nested call, and then this loop goes on with File's next sibling.
        /// </summary>
        internal void LoadSubMenus(BinaryReader br)
        {
            this.SubMenus.Clear();
            MenuItemTemplate menuItemTemplate;
            do
            {
                menuItemTemplate = new MenuItemTemplate();
                menuItemTemplate.mtOption = (MenuItemOption)br.ReadUInt16();
                StringBuilder stringBuilder = new StringBuilder(20);
                // Only items without children carry an id word.
                if ((menuItemTemplate.mtOption & MenuItemOption.HasChildren) == MenuItemOption.Nothing)
                {
                    menuItemTemplate.Id = br.ReadUInt16();
                }
                ushort c;
                // Reads UTF-16 code units until the zero terminator, which is not added to the
                // text.
                do
                {
                    c = br.ReadUInt16();
                    if (c != 0)
                    {
                        stringBuilder.Append((char)c);
                    }
                }
                while (c != 0);
                menuItemTemplate.Text = stringBuilder.ToString();
                // The nested call consumes the whole child list, so the reader is past it when
                // this item is added.
                if ((menuItemTemplate.mtOption & MenuItemOption.HasChildren) != MenuItemOption.Nothing)
                {
                    menuItemTemplate.LoadSubMenus(br);
                }
                this.SubMenus.Add(menuItemTemplate);
            }
            while ((menuItemTemplate.mtOption & MenuItemOption.IsEnd) == MenuItemOption.Nothing);
        }
    }
}
