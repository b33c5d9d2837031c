using System.Collections.Generic;

namespace PETranslator
{
    /// <summary>
    /// 2级目录（资源的ID或名称）：其下是各个语言的入口。
    /// </summary>
    public abstract class L2ResourceDirectoryBase : ResourceDirectoryBase
    {
        private List<LanguageDirectoryEntry> languages = new List<LanguageDirectoryEntry>();

        public List<LanguageDirectoryEntry> Languages
        {
            get { return languages; }
        }

        public LanguageDirectoryEntry GetLanguage(uint langId)
        {
            foreach (LanguageDirectoryEntry lang in languages)
            {
                if (lang.LangId == langId)
                {
                    return lang;
                }
            }
            return null;
        }
    }

    public class L2NamedEntry : L2ResourceDirectoryBase
    {
        private string name;

        public L2NamedEntry(string name)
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
}
