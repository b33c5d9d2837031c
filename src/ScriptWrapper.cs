/*
 * Exposes the owning TranslateForm's source and target text to COM-based script callers by reading
 * SourceText and assigning TargetText.
 */
using System.Runtime.InteropServices;

namespace PETranslator
{
    [ComVisible(true)]
    public class ScriptWrapper
    {
        private TranslateForm owner;

        public ScriptWrapper(TranslateForm owner)
        {
            this.owner = owner;
        }

        public string GetSourceText()
        {
            return owner.SourceText;
        }

        public void SetTargetText(string txt)
        {
            owner.TargetText = txt;
        }
    }
}
