/*
 * Resource-directory entry known by a numeric id rather than a name; ToString shows that id in
 * decimal.
 */
namespace PETranslator
{
    public class L2IdEntry : L2ResourceDirectoryBase
    {
        private uint id;

        public uint Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public L2IdEntry(uint id)
        {
            this.id = id;
        }

        public override string ToString()
        {
            return id.ToString();
        }
    }
}
