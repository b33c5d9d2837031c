/*
 * Holds two small either-or values. WindowClass is a predefined control class or a class name, and
 * DialogMenu is a menu given by ordinal or by name. In both, a flag records which form is active,
 * and the display string is built from that form.
 */
using System;

namespace PETranslator.ResWrapper
{
    public class WindowClass
    {

        /// <summary>
        /// 用于窗口过程的预定义系统窗口类。
        /// </summary>
        PredefinedWindowClassType winClassId;
        /// <summary>
        /// 用于窗口过程的窗口类。
        /// 若此数据以小写Unicode字符\窗口类名长度:限于WNDCLASS 中“lpszClassName”字段允许的长度内。 写入的字节数必须为 2 的倍数,并以 “空”字符终止。 
        /// </summary>
        string className;
        bool isPredefined;
        /// <summary>
        /// Assigning an id switches the instance to the predefined form; the stored className is
        /// kept but is no longer returned.
        /// </summary>
        public PredefinedWindowClassType WinClassId
        {
            get { return winClassId; }
            set
            {
                winClassId = value;
                isPredefined = true;
            }
        }
        public WindowClass(PredefinedWindowClassType classType)
        {
            isPredefined = true;
            winClassId = classType;
        }

        public WindowClass(string className)
        {
            isPredefined = false;
            this.className = className;
        }

        public bool IsPredefined
        {
            get { return isPredefined; }
        }
        public string ClassName
        {
            get
            {
                // Predefined classes come back as bracketed labels, and any id not listed falls to
                // a fixed unknown label; named classes are returned as stored.
                if (isPredefined)
                {
                    switch (winClassId)
                    {
                        case PredefinedWindowClassType.Other:
                            return "其他";
                        case PredefinedWindowClassType.Button:
                            return "[Button]";
                        case PredefinedWindowClassType.Edit:
                            return "[Edit]";
                        case PredefinedWindowClassType.Static:
                            return "[Static]";
                        case PredefinedWindowClassType.ListBox:
                            return "[ListBox]";
                        case PredefinedWindowClassType.ScrollBar:
                            return "[ScrollBar]";
                        case PredefinedWindowClassType.ComboBox:
                            return "[ComboBox]";
                        default:
                            return "[未知]";
                    }
                }
                else
                {
                    return className;
                }
            }
            set
            {
                // A null or empty name is rejected; any other name switches the instance to the
                // named form.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value");
                }
                className = value;
                isPredefined = false;
            }
        }
        public override string ToString()
        {
            return ClassName;
        }

    }
    public class DialogMenu
    {
        string _idString;
        bool isId;
        UInt16 ord;
        string menuName;

        public DialogMenu(string menuName)
        {
            isId = false;
            this.menuName = menuName;
        }

        public DialogMenu(UInt16 ordinal)
        {

            isId = true;
            ord = ordinal;
            _idString = null;
    
        }

        public bool IsOrdinalId
        {
            get { return isId; }
        }
        public UInt16 OrdinalId
        {
            get { return ord; }
            // For a named menu the ordinal is ignored. In either case the cached display string is
            // cleared, so MenuName rebuilds it.
            set
            {
                if (IsOrdinalId)
                {
                    ord = value;
                }
                _idString = null;
            }

        }
        public string MenuName
        {
            get
            {
                if (isId)
                {
                    // The ordinal's display string is built once in hex and cached until OrdinalId
                    // is set again; for example, ordinal 255 gives "[FF]".
                    if (_idString == null)
                    {
                        _idString = "[" + ord.ToString("X") + "]";
                    }
                    return _idString;
                }
                else
                {
                    return menuName;
                }
            }
            set
            {
                // For an ordinal menu the assignment is ignored and the hex form stays in use.
                if (!isId)
                {
                    menuName = value;
                    _idString = menuName;
                }
            }
        }
        public override string ToString()
        {
            return MenuName;
        }
    }
}
