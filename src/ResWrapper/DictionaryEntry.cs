/*
 * A mutable value type that pairs a source string with its translation and an integer hint. The
 * menu code fills the hint with the item id and uses it to choose between entries whose source
 * text repeats. Being a struct, it is copied each time it is read from a list.
 */
namespace PETranslator.ResWrapper
{
    internal struct DictionaryEntry
    {
        private int hint;
        private string src;
        private string dest;

        public DictionaryEntry(int hint, string src, string dest)
        {
            this.hint = hint;
            this.src = src;
            this.dest = dest;
        }
		
        public int Hint
        {
            get
            {
                return this.hint;
            }
            set
            {
                this.hint = value;
            }
        }

        public string Source
        {
            get
            {
                return this.src;
            }
            set
            {
                this.src = value;
            }
        }

        public string Destination
        {
            get
            {
                return this.dest;
            }
            set
            {
                this.dest = value;
            }
        }


    }
}
