/*
 * Holds the XcpService's TCP port and its memory segments. The segment collection is created once
 * in the constructor and exposed read-only, while AddMemorySegment and RemoveMemorySegment change
 * it from inside the assembly. SetParent stores the owning process and then re-parents every
 * segment present at that moment. A segment added afterwards has no parent until SetParent is
 * called again.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects
{
    internal class XcpService : ImmutableObject, IXcpService
    {
        /// <summary>
        /// Unsigned 16-bit, so the port ranges from 0 to 65535.
        /// </summary>
        public ushort TcpPort { get; set; }

        readonly ReadOnlyObjectCollection<IMemorySegment> memorySegments;

        public IReadOnlyObjectCollection<IMemorySegment> MemorySegments
        {
            get { return memorySegments; }
        }

        internal void AddMemorySegment(IMemorySegment memorySegment)
        {
            memorySegments.Add(memorySegment);
        }

        internal void RemoveMemorySegment(IMemorySegment memorySegment)
        {
            memorySegments.Remove(memorySegment);
        }


        IApplicationProcess parent;

        public IApplicationProcess Parent
        {
            get { return parent; }
        }

        internal void SetParent(IApplicationProcess newParent)
        {
            parent = newParent;

            // The loop variable is typed MemorySegment, so each element is cast. A segment that is
            // another implementation of IMemorySegment makes this loop throw InvalidCastException.
            foreach (MemorySegment memorySegment in MemorySegments)
            {
                memorySegment.SetParent(parent);
            }
        }

        public XcpService()
        {
            memorySegments = new ReadOnlyObjectCollection<IMemorySegment>();
        }
    }
}
