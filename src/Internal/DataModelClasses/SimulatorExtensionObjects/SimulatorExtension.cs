/*
 * Models a simulator extension as a VPU that owns ports, nested port groups, bus connectors,
 * optional extension data and a set of file references, and walks its port tree the same way
 * PortGroup does. Initialize builds default process metadata and an empty set of file references,
 * linking each one back to this extension before storing it. The traversal methods are deferred
 * iterators. Groups come out in post-order, ports come from the top level first and then from each
 * flattened group, and signals are collected port by port.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;
using System;
using System.Collections.Generic;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects {
	internal class SimulatorExtension : Vpu, ISimulatorExtension {
		public virtual double? StepSize { get; set; }

		public virtual string ExtensionType { get; set; }

		public virtual ISimulatorExtensionFileReferences FileReferences { get; set; }

		private readonly ReadOnlyNamedEntityCollection<IPort> ports;

		/// <summary>
		/// Settable directly, unlike the collections below, which change only through the internal
		/// Add and Remove methods.
		/// </summary>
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

		public virtual IReadOnlyNamedEntityCollection<IBusConnector> BusConnectors
		{
			get
			{
				return busConnectors;
			}
		}

		internal void AddBusConnector(IBusConnector busConnector)
		{
			busConnectors.Add(busConnector);
		}

		internal void RemoveBusConnector(IBusConnector busConnector)
		{
			busConnectors.Remove(busConnector);
		}

		private readonly ReadOnlyNamedEntityCollection<IPortGroup> portGroups;
		private readonly ReadOnlyNamedEntityCollection<IBusConnector> busConnectors;

		private readonly SimulationObjectNullable<IExtensionDataDictionary> extensionData;

		public virtual ISimulationObjectNullable<IExtensionDataDictionary> ExtensionData
		{
			get
			{
				return extensionData;
			}
		}

		internal void SetExtensionData(IExtensionDataDictionary extensionData) 
		{
			this.extensionData.Value = extensionData;
		}

		internal void ResetExtensionData()
		{
			extensionData.Value = null;
		}

		internal override void Initialize()
		{
			base.Initialize();

			// The two timestamps each call DateTime.UtcNow separately, so they can differ
			// slightly; Author is the operating system user running the process.
			ProcessMetaData metaData = new ProcessMetaData
			{
				CreationDateTimeUtc = DateTime.UtcNow,
				Description = string.Empty,
				Author = Environment.UserName,
				ExportingTool = Properties.Resources.DefaultString,
				ModelCreationDateTimeUtc = DateTime.UtcNow,
				SourceType = Properties.Resources.DefaultString,
				SourceVersion = Properties.Resources.DefaultString,
			};

			metaData.SetParent(this);

			MetaData = metaData;

			// ResourceFiles is still empty at this point, so SetParent only stores the parent and
			// its loop does nothing; files added later are not re-parented by this call.
			SimulatorExtensionFileReferences fileReferences = new SimulatorExtensionFileReferences();

			fileReferences.SetParent(this);

			FileReferences = fileReferences;
		}

		/// <summary>
		/// The collections and the extension data wrapper are created here, so Add, Remove and
		/// SetExtensionData work even before Initialize runs.
		/// </summary>
		public SimulatorExtension()
		{
			ports = new ReadOnlyNamedEntityCollection<IPort>();
			portGroups = new ReadOnlyNamedEntityCollection<IPortGroup>();
			busConnectors = new ReadOnlyNamedEntityCollection<IBusConnector>();
			extensionData = new SimulationObjectNullable<IExtensionDataDictionary>();
		}

		public IEnumerable<IPort> GetPortsRecursively()
		{
			foreach (IPort port in Ports)
			{
				yield return port;
			}

			// Only direct Ports are read, because GetPortGroupsRecursively already lists groups at
			// every depth; if top-level group A holds B, B's ports come out before A's.
			foreach (IPortGroup portGroup in GetPortGroupsRecursively())
			{
				foreach (IPort port in portGroup.Ports)
				{
					yield return port;
				}
			}
		}

		public IEnumerable<IPortGroup> GetPortGroupsRecursively()
		{
			foreach (IPortGroup portGroup in PortGroups)
			{
				foreach (IPortGroup childPortGroup in portGroup.GetPortGroupsRecursively())
				{
					yield return childPortGroup;
				}

				yield return portGroup;
			}
		}

		/// <summary>
		/// Each port supplies its own in signals through GetInSignalsRecursively, so the order of
		/// signals follows the port order produced above.
		/// </summary>
		public IEnumerable<IInSignal> GetInSignalsRecursively()
		{
			foreach (IPort port in GetPortsRecursively())
			{
				foreach (IInSignal inSignal in port.GetInSignalsRecursively())
				{
					yield return inSignal;
				}
			}
		}

		public IEnumerable<IOutSignal> GetOutSignalsRecursively()
		{
			foreach (IPort port in GetPortsRecursively())
			{
				foreach (IOutSignal outSignal in port.GetOutSignalsRecursively())
				{
					yield return outSignal;
				}
			}
		}
	}
}
