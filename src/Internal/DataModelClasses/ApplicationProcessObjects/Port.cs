/*
 * A signal container that also knows the port container it belongs to. The parent starts as null
 * and changes only through SetParent, which overwrites it without any check, so passing null
 * detaches the port.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;

using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects
{
  internal class Port : SignalContainer, IPort
  {
    #region Fields

    private IPortContainer parent;

    #endregion Fields

    #region Properties

    public IPortContainer Parent { get { return parent; } }

    #endregion Properties

    #region Methods


    internal void SetParent(IPortContainer newParent)
    {
      parent = newParent;
    }

    #endregion Methods
  }
}
