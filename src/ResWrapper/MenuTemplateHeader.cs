/*
 * Wraps a menu resource. The constructor checks the header and parses the item tree into
 * MenuItemTemplate objects, each keeping its original Text and an editable NewText. GetData turns
 * the tree back into bytes using the NewText values and works out the popup and last-item flags
 * again from the tree's shape. Translations arrive in one of three ways: a dictionary stream
 * matched by text and id, an XML element tree that mirrors the menu order, or direct edits to
 * NewText. MakeCopy reparses the original bytes, so a copy starts with the untranslated texts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace PETranslator.ResWrapper
{
    public class MenuTemplateHeader : IMenuTemplateHeader, IResourceDataWrapper
    {
        #region fields
        
        private byte[] srcData;              
        private List<IMenuItemTemplate> menus = new List<IMenuItemTemplate>();
        private UInt16 off;
        private bool isCopy = false;
        private bool isDirty = false;
        #endregion 
        public MenuTemplateHeader(byte[] data)
        {
            MemoryStream ms = new MemoryStream(data);
            BinaryReader br = new BinaryReader(ms);
            srcData = data;
            // The header is two UInt16 values: a version that must be 0, and the count of extra
            // bytes before the first item. The reader skips those bytes from its current position,
            // which is just past the header.
            UInt16 version = br.ReadUInt16();
            if (version != 0)
            {
                throw new PEFormatException("该数据不是有效的MenuTemplateHeader");
            }

            off = br.ReadUInt16();
            ms.Seek(off, SeekOrigin.Current);
            LoadItems(br, menus);

            
        }
        public List<IMenuItemTemplate> Menus
        {
            get { return menus; }
        }
        /// <summary>
        /// Reads sibling items until one carries the Final flag. A plain item is option, id, then
        /// text; a popup is option and text with no id, followed at once by its own child list,
        /// which the recursion reads into SubMenus. Clearing the list first makes each load start
        /// from empty.
        /// </summary>
        private void LoadItems(BinaryReader br, List<IMenuItemTemplate> menus)
        {
            menus.Clear();
            MenuItemTemplate templ;
            do
            {
                templ = new MenuItemTemplate();
                
                MenuItemOption optn = (MenuItemOption)br.ReadUInt16();
                templ.ItemOption = optn;
                if ((optn & MenuItemOption.PopupMenu) == 0)
                {
                    templ.Id = br.ReadUInt16();
                    templ.NewText = templ.Text = Common.GetUnicodeString(br);
                }
                else
                {
                    templ.NewText = templ.Text = Common.GetUnicodeString(br);
                    LoadItems(br, templ.SubMenus);
                }
                menus.Add(templ);
            } while ((templ.ItemOption & MenuItemOption.Final)==0);
        }
    
        #region ResWrapper 成员

        public byte[] SourceData
        {
            get { return srcData; }
        }

        public byte[] GetData()
        {
            using (MemoryStream ms = new MemoryStream(srcData.Length))
            {
                BinaryWriter bw = new BinaryWriter(ms);
                bw.Write((UInt16)0);
                bw.Write(off);
                // Seeking past the end and then writing makes the MemoryStream fill the skipped
                // bytes after the header with zeros.
                ms.Seek(off, SeekOrigin.Current);
                SaveMenus(menus, bw);
                return ms.ToArray();
            }
        }
        /// <summary>
        /// An empty list writes nothing. Otherwise only the last item gets the Final flag, which is
        /// how LoadItems knows where a sibling list ends.
        /// </summary>
        private void SaveMenus(List<IMenuItemTemplate> list, BinaryWriter bw)
        {
            if (list.Count < 1)
            {
                return;
            }

            int last = list.Count - 1;
            for (int i = 0; i < last; i++)
            {
                MenuItemTemplate templ = list[i] as MenuItemTemplate;
                WriteTemplate(templ, bw, false);
            }
            MenuItemTemplate t = list[last] as MenuItemTemplate;
            WriteTemplate(t, bw, true);
        }

        /// <summary>
        /// The flags come from the tree, not the stored option. PopupMenu is set only when the item
        /// has children, and Final only when the caller says the item is last, so moving or
        /// removing items still gives a layout LoadItems can read. The id is written only for
        /// non-popup items, matching LoadItems.
        /// </summary>
        private void WriteTemplate(MenuItemTemplate tpl, BinaryWriter bw, bool final)
        {
            MenuItemOption option = tpl.ItemOption;

            bool hasChild = tpl.SubMenus.Count > 0;
            //Write option;
            if(hasChild)
            {
                option |= MenuItemOption.PopupMenu;
            }
            else
            {
                option &= ~MenuItemOption.PopupMenu;
            }

            if (final)
            {
                option |= MenuItemOption.Final;
            }
            else
            {
                option &= ~MenuItemOption.Final;
            }
            bw.Write((UInt16)option);

            //Write Id;
            if ((option & MenuItemOption.PopupMenu) == 0)
            {
                bw.Write(tpl.Id);
            }
            //Write Menu Name;
            Common.WriteUnicodeString(tpl.NewText, bw);
            if (hasChild)
            {
                SaveMenus(tpl.SubMenus, bw);
            }
        }

        public void SaveDictionary(Stream stream)
        {
            List<DictionaryEntry> lst = new List<DictionaryEntry>();
            PrepareDictionary(lst, menus);
            Common.SaveDictionary(stream, lst);
        }

        /// <summary>
        /// Collects one entry, with the hint set to the item's id, for each item whose original
        /// text is non-empty. An item with empty text is left out together with its submenus,
        /// because submenus are only visited below an item that has text.
        /// </summary>
        private void PrepareDictionary(List<DictionaryEntry> dic, List<IMenuItemTemplate> list )
        {
            for (int i = 0; i < list.Count; i++)
            {
                //检测是否带有字符串
                MenuItemTemplate template = list[i] as MenuItemTemplate;
                if (template.Text != string.Empty)
                {
                    dic.Add(new DictionaryEntry(template.Id, template.Text, template.NewText));
                    if (template.SubMenus.Count > 0)
                    {
                        PrepareDictionary(dic, template.SubMenus);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a map from source text to its entry index and replaces the index with -1 when the
        /// text occurs more than once. For example, "Open" at indexes 2 and 7 maps to -1, which
        /// forces the id check in ApplyToMenus.
        /// </summary>
        public void LoadDictionary(Stream st)
        {
            List<DictionaryEntry> lst = new List<DictionaryEntry>();
            Common.LoadDictionary(st, lst);
            Dictionary<string, int> dic = new Dictionary<string, int>();
            //消除重复项 为-1。
            for (int i = 0; i < lst.Count; i++)
            {
                DictionaryEntry entry = lst[i];
                if (dic.ContainsKey(entry.Source))
                {
                    dic[entry.Source] = -1;
                }
                else
                {
                    dic.Add(entry.Source, i);
                }
            }
            ApplyToMenus(menus, lst,dic);
        }
        /// <summary>
        /// A source text that occurs once replaces NewText directly. A repeated one falls back to a
        /// scan for an entry with the same text and a Hint equal to the item's id; if none matches,
        /// NewText is left alone. Submenus are visited for every item, whether it matched or not.
        /// </summary>
        private void ApplyToMenus(List<IMenuItemTemplate> menus, List<DictionaryEntry> lst, Dictionary<string, int> dic)
        {
            if (menus == null || menus.Count == 0)
            {
                return;
            }
            for (int i = 0; i < menus.Count; i++)
            {
                IMenuItemTemplate templ = menus[i];
                if (dic.ContainsKey(templ.Text))
                {
                   int index = dic[templ.Text];
                    //只有非重复项才能替换。
                   if (index >= 0)
                   {
                       templ.NewText = lst[index].Destination;
                   }
                    //如果文本重复，则从字典中逐一比较id。
                   else
                   {
                       for (int j = 0; j < lst.Count; j++)
                       {
                           if (lst[j].Source == templ.Text)
                           {
                               if (lst[j].Hint == templ.Id)
                               {
                                   templ.NewText = lst[j].Destination;
                                   break;
                               }
                           }
                       }
                   }
                   
                    
                }
			
                //递归子菜单
                ApplyToMenus(templ.SubMenus, lst, dic);
            }
        }
        public bool CanSave
        {
            get { return true; }
        }

        public void Save(XmlWriter writer)
        {
           WriteMenusXml(writer,menus);
        }

        /// <summary>
        /// Writes one nested menu element per item in tree order, with an id attribute only when
        /// the item has one and a newText attribute always. XmlWriter closes each open attribute
        /// when the next attribute or element starts.
        /// </summary>
        private void WriteMenusXml(XmlWriter writer, List<IMenuItemTemplate> menus)
        {
            foreach (IMenuItemTemplate menu in menus)
            {
                writer.WriteStartElement("menu");
                //写id,除非是菜单项;
                if (menu.HasId)
                {
                    writer.WriteStartAttribute("id");
                    writer.WriteValue(menu.Id);
                }

                //写newText;
                writer.WriteStartAttribute("newText");
                writer.WriteValue(menu.NewText);
                
                if (menu.SubMenus != null && menu.SubMenus.Count > 0)
                {
                    WriteMenusXml(writer, menu.SubMenus);
                }
                writer.WriteEndElement();
            }
        }

        public void Load(XmlReader reader)
        {
            LoadMenusXml(reader, menus);
        }

        /// <summary>
        /// Walks the existing tree and the XML in step, so the XML has to list the same items in
        /// the same order. Each element is checked to be a menu and its id must equal the item's
        /// id; a non-empty newText replaces NewText, while an empty one keeps the current text. For
        /// a popup the reader moves to the first child menu and recurses, and Skip then moves past
        /// the current element toward the next sibling.
        /// </summary>
        private static void LoadMenusXml(XmlReader reader, List<IMenuItemTemplate> m)
        {//注意！此处假设menu之间的顺序是有效的。
            foreach (IMenuItemTemplate menu in m)
            {


                if (reader.Name != "menu")
                {
                    throw new InvalidDataException("元素不是menu");
                }
              
                if (menu.HasId)
                {
                    reader.MoveToAttribute("id");
                    int id = reader.ReadContentAsInt();
                    if (id != menu.Id)
                    {
                        throw new InvalidDataException("ID不一致");
                    }
                }
                //读newText;
                if (!reader.MoveToAttribute("newText"))
                {
                    throw new InvalidDataException("未找到newText属性");
                }
                if (!string.IsNullOrEmpty(reader.Value))//允许文本为空
                {
                     menu.NewText = reader.Value;
                }
               
               
                //如果有子菜单，迭代下去
                if (menu.SubMenus != null && menu.SubMenus.Count > 0)
                {
                    reader.MoveToElement();//无论如何先回到父菜单元素；
                    if (!reader.ReadToDescendant("menu"))
                    {
                        throw new InvalidDataException("无法匹配弹出式菜单。");
                        
                    }
               
                     LoadMenusXml(reader, menu.SubMenus);
                }
                reader.Skip();
            }


        }
        #endregion

        public bool IsCopy
        {
            get { return isCopy; }
        }

        public object MakeCopy(LanguageDirectoryEntry lang)
        {
            MenuTemplateHeader hdr = new MenuTemplateHeader(srcData);
            hdr.isCopy = true;
            return hdr;
        }

        #region IResourceDataWrapper 成员

        public bool Dirty
        {
            get
            {
                return isDirty;
            }
            set
            {
                isDirty = value;
            }
        }

        #endregion
    }
}
