using System.Collections.Generic;

namespace PETranslator
{
    /// <summary>
    /// 1级目录（资源类型）：其下是按名称和按ID的2级入口。
    /// </summary>
    public abstract class L1ResourceDirectoryBase : ResourceDirectoryBase
    {
        private List<L2NamedEntry> namedEntries = new List<L2NamedEntry>();
        private List<L2IdEntry> idEntries = new List<L2IdEntry>();

        public List<L2NamedEntry> NamedEntries
        {
            get { return namedEntries; }
        }

        public List<L2IdEntry> IdEntries
        {
            get { return idEntries; }
        }

        public L2IdEntry GetL2IdDir(uint id)
        {
            foreach (L2IdEntry item in idEntries)
            {
                if (item.Id == id)
                {
                    return item;
                }
            }
            return null;
        }
    }

    public class L1NamedDirectoryEntry : L1ResourceDirectoryBase
    {
        private string name;

        public L1NamedDirectoryEntry(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class L1TypeDirectoryEntry : L1ResourceDirectoryBase
    {
        private TypeDirectoryTypes type;

        public L1TypeDirectoryEntry(TypeDirectoryTypes type)
        {
            this.type = type;
        }

        public TypeDirectoryTypes Type
        {
            get { return type; }
        }

        public override string ToString()
        {
            return type.ToString();
        }
    }
}
