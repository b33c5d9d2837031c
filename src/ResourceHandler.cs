/*
 * Holds a numeric id, a native handle, a resource type and a flag saying whether the handle may be
 * disposed; all are set in the constructor, and only Type can change later.
 */
using System;
using System.Runtime.InteropServices;

namespace PETranslator
{
    class ResourceHandler
    {
        private int id;
        /// <summary>
        /// HandleRef keeps its wrapper object alive while the handle is passed to platform calls.
        /// </summary>
        private HandleRef handler;
        private bool canDispose;
        private uint type;

        public ResourceHandler(int id, HandleRef handler, uint type, bool canDispose)
        {
            this.id = id;
            this.handler = handler;
            this.canDispose = canDispose;
            this.type = type;
        }

        public int Id
        {
            get { return id; }
        }

        public HandleRef Handler
        {
            get { return handler; }
        }

        public bool CanDispose
        {
            get { return canDispose; }
        }

        public uint Type
        {
            get { return type; }
            set { type = value; }
        }
    }
}
