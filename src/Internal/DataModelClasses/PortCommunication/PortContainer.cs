/*
 * Abstract base for named entities that own ports and nested port groups. It exposes both as
 * read-only named collections and leaves the recursive traversal to subclasses. Membership changes
 * go through the internal Add and Remove methods. The collections are created in the constructor,
 * so they exist before any initialization runs.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;
using torneTec.Veos.Libraries.DataModel;
using System.Collections.Generic;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication {
	internal abstract class PortContainer : NamedSimulationEntity, IPortContainer
	{
		private readonly ReadOnlyNamedEntityCollection<IPort> ports;
		private readonly ReadOnlyNamedEntityCollection<IPortGroup> portGroups;

		/// <summary>
		/// Each subclass chooses how to walk nested groups; PortGroup, for example, flattens all
		/// groups first and then collects each group's direct ports.
		/// </summary>
		public abstract IEnumerable<IPort> GetPortsRecursively();
		public abstract IEnumerable<IInSignal> GetInSignalsRecursively();
		public abstract IEnumerable<IOutSignal> GetOutSignalsRecursively();
		public abstract IEnumerable<IPortGroup> GetPortGroupsRecursively();

		public virtual IVpu ParentProcess { get; set; }

		public virtual IReadOnlyNamedEntityCollection<IPort> Ports
		{
			get
			{
				return ports;
			}
		}

		internal void AddPort(IPort port)
		{
			ports.Add(port);
		}

		internal void RemovePort(IPort port)
		{
			ports.Remove(port);
		}

		public virtual IReadOnlyNamedEntityCollection<IPortGroup> PortGroups
		{
			get
			{
				return portGroups;
			}
		}

		internal void AddPortGroup(IPortGroup portGroup)
		{
			portGroups.Add(portGroup);
		}

		internal void RemovePortGroup(IPortGroup portGroup)
		{
			portGroups.Remove(portGroup);
		}

		public PortContainer()
		{
			ports = new ReadOnlyNamedEntityCollection<IPort>();
			portGroups = new ReadOnlyNamedEntityCollection<IPortGroup>();
		}
	}
}
