/*
 * Keeps an ordered, index-addressable list of PreResourceAction objects on top of CollectionBase,
 * with typed add, get, set and remove by index or item; it also stores the PEProject given to its
 * constructor.
 */
using System.Collections.Generic;
using System.Collections;

namespace PETranslator
{
    public class PreActionSet : CollectionBase
    {
        public PreActionSet(PEProject prj)
        {
            this.prj = prj;
        }

        private PEProject prj;

        public PreResourceAction this[int index]
        {
            get 
            { 
                // The as cast yields null rather than throwing for a non-matching item; a bad
                // index throws from the underlying list.
                return base.List[index] as PreResourceAction;
            }
            set
            {
                base.List[index] = value;
            }
        }

        public int Add(PreResourceAction action)
        {
            return base.List.Add(action); 
        }

        public void Remove(int index)
        {
            base.List.RemoveAt(index);
        }

        public void Remove(PreResourceAction action)
        {
            base.List.Remove(action);
        }
    }

}
