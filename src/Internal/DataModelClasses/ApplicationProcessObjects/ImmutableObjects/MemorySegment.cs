/*
 * Describes one memory segment of an XcpService by name, continuous number, start address and
 * size. Its back-reference to the application process is passed down by XcpService.SetParent.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects
{
    internal class MemorySegment : ImmutableObject, IMemorySegment
    {
        public string SegmentName { get; set; }

        public byte ContinuousNumber { get; set; }

        /// <summary>
        /// Start address and size are both 32-bit unsigned values, and this class stores them
        /// exactly as given.
        /// </summary>
        public uint StartAddress { get; set; }

        public uint SizeInBytes { get; set; }


        IApplicationProcess parent;

        public IApplicationProcess Parent
        {
            get { return parent; }
        }

        internal void SetParent(IApplicationProcess newParent)
        {
            parent = newParent;
        }
    }
}
