/*
 * Metadata record for an executable application that adds a back-reference to the owning
 * application on top of the shared metadata fields. The parent is null until SetParent is called.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects.ImmutableObjects
{
    internal class ExecutableApplicationMetaData : MetaDataInfo, IExecutableApplicationMetaData
    {
        private IExecutableApplication parent;

        public IExecutableApplication Parent
        {
            get { return this.parent; }
        }

        internal void SetParent(IExecutableApplication newParent)
        {
            this.parent = newParent;
        }
    }
}
