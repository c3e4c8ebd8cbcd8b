/*
 * Holds settable values: a URI part, file path, timestamp, hash algorithm name and hash value,
 * plus a link to a named entity that is null until the internal SetParent assigns it.
 */
using System;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects
{
    internal class SourceContainer : ImmutableObject, ISourceContainer
    {
        private INamedSimulationEntity parent;

        public virtual string UriPart
        {
            get;
            set;
        }

        public virtual Uri FilePath
        {
            get;
            set;
        }

        public virtual DateTime TimeStamp
        {
            get;
            set;
        }

        public virtual string HashAlgorithmName
        {
            get;
            set;
        }

        public virtual string HashValue
        {
            get;
            set;
        }

        public INamedSimulationEntity Parent => parent;

        internal void SetParent(INamedSimulationEntity newParent) => parent = newParent;
    }
}
