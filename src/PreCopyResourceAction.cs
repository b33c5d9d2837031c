/*
 * A pending action that copies one language version of a resource to another language within the
 * same level-two directory, and adds the target language when the action is written as XML.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using PETranslator;
using PETranslator.ResWrapper;

namespace PETranslator
{
    public class PreCopyResourceAction : PreResourceAction
    {
        UInt32 target;

        public PreCopyResourceAction(
            L1ResourceDirectoryBase l1,
            L2ResourceDirectoryBase l2,
            UInt32 sourceLang, UInt32 targetLang)
            : base(l1, l2, sourceLang)
        {
            this.target = targetLang;
        }

        public UInt32 TargetLang
        {
            get { return target; }
            set { target = value; }
        }

        /// <summary>
        /// Adds the resource in the target language, its data wrapper a copy of the source's.
        /// </summary>
        public override void Apply()
        {
            LanguageDirectoryEntry src = L2.GetLanguage(SourceLang);
            LanguageDirectoryEntry copy = new LanguageDirectoryEntry(target, L2);
            copy.CodePage = src.CodePage;
            // MakeCopy receives the new entry, so the copied wrapper is bound to the target
            // language; DataSize is then taken from the copy's own bytes.
            copy.DataWrapper = (IResourceDataWrapper)src.DataWrapper.MakeCopy(copy);
            copy.DataSize = copy.DataWrapper.GetData().Length;
            int i = 0;
            // Inserts before the first entry whose LangId is not smaller, which keeps Languages
            // ascending. With ids 1033 and 2052, a target of 1041 lands at index 1, and an
            // existing entry with the same id ends up after the copy.
            while (i < L2.Languages.Count && L2.Languages[i].LangId < target)
                i++;
            L2.Languages.Insert(i, copy);
        }

        protected override string GetTypeName()
        {
            return "copy";
        }

        protected override void WriteElemData(XmlWriter writer)
        {
            base.WriteElemData(writer);
            writer.WriteStartElement("targetLang");
            writer.WriteValue(target);
            writer.WriteEndElement();
        }
    }
  

}
