/*
 * A signal container that also records, through SetParent, the port container it belongs to.
 */
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication {
	internal class Port : SignalContainer, IPort {
		private IPortContainer parent;

		public IPortContainer Parent {
			get
			{
				return parent;
			}
		}

		internal void SetParent(IPortContainer newParent)
		{
			parent = newParent;
		}
	}
}
