/*
 * A port group that can hold further groups and flattens that tree on demand.
 * GetPortGroupsRecursively produces the list of groups, GetPortsRecursively builds on that list,
 * and the two signal methods build on the ports. All of these are deferred iterators that run only
 * when they are enumerated.
 */
using torneTec.Veos.Libraries.DataModel;
using System.Collections.Generic;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication {
	internal class PortGroup : PortContainer, IPortGroup {
		public override IEnumerable<IPort> GetPortsRecursively()
		{
			foreach (IPort port in Ports)
			{
				yield return port;
			}

			// Only the direct Ports of each flattened group are read here, because
			// GetPortGroupsRecursively already reaches every depth; recursing again would yield
			// ports more than once.
			foreach (IPortGroup portGroup in GetPortGroupsRecursively())
			{
				foreach (IPort port in portGroup.Ports)
				{
					yield return port;
				}
			}
		}

		public override IEnumerable<IPortGroup> GetPortGroupsRecursively()
		{
			// Post-order: if A holds B and B holds C, this yields C, then B, then A; the group the
			// method is called on is not included.
			foreach (IPortGroup portGroup in PortGroups)
			{
				foreach (IPortGroup childPortGroup in portGroup.GetPortGroupsRecursively())
				{
					yield return childPortGroup;
				}

				yield return portGroup;
			}
		}

		public override IEnumerable<IInSignal> GetInSignalsRecursively()
		{
			foreach (IPort port in GetPortsRecursively())
			{
				foreach (IInSignal inSignal in port.GetInSignalsRecursively())
				{
					yield return inSignal;
				}
			}
		}

		public override IEnumerable<IOutSignal> GetOutSignalsRecursively()
		{
			foreach (IPort port in GetPortsRecursively())
			{
				foreach (IOutSignal outSignal in port.GetOutSignalsRecursively())
				{
					yield return outSignal;
				}
			}
		}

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
