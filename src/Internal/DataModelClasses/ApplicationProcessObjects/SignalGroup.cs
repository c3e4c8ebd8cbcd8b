/*
 * A signal container that nests inside another container. Parent points to the enclosing
 * container, so a group reached through GetSignalGroupsRecursively can lead back up the tree.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects
{
    internal class SignalGroup : SignalContainer, ISignalGroup
    {
        ISignalContainer parent;

        public ISignalContainer Parent
        {
            get { return parent; }
        }
        
        /// <summary>
        /// Stores the reference only. The enclosing container's SignalGroups collection is changed
        /// separately, through AddSignalGroup.
        /// </summary>
        internal void SetParent(ISignalContainer newParent)
        {
            parent = newParent;
        }
    }
}
