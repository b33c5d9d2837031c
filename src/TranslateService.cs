/*
 * Abstract translation back end: a display name, supported language codes, names for given codes,
 * and one-text translation between two codes; ToString returns the display name.
 */
using System.Collections.Generic;

namespace PETranslator
{
    // 翻译服务
    internal abstract class TranslateService
    {
        public abstract string ServiceName
        {
            get;
        }

        public abstract IList<string> GetLanguagesCodes();

        public abstract IList<string> GetLanguageNames(IList<string> langCodes);

        public abstract string Translate(string src, string srcLang, string destLang);

        
        public override string ToString()
        {
            return this.ServiceName;
        }
    }
}
