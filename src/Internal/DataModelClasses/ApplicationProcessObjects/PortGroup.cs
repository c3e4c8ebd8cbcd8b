/*
 * A PortContainer that can itself sit inside another port container. Parent points to the
 * enclosing container and is set through SetParent.
 */
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects
{
    internal class PortGroup : PortContainer, IPortGroup
    {
        IPortContainer parent;

        public IPortContainer Parent
        {
            get { return parent; }
        }

        internal void SetParent(IPortContainer newParent)
        {
            parent = newParent;
        }
    }
}
