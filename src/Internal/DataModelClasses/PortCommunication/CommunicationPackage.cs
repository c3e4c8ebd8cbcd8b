/*
 * Models a named communication package that carries a protocol, a package type, a set of signal
 * connections and a back-link to its executable application. Connections and the parent are
 * changed only through internal methods, so outside callers see read-only views.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;
using torneTec.Veos.Libraries.DataModel;
using System.Collections.Generic;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication {
	internal class CommunicationPackage : NamedSimulationEntity, ICommunicationPackage {
		public virtual CommunicationProtocol Protocol { get; set; }

		public virtual CommunicationPackageType PackageType { get; set; }

		private readonly ReadOnlyEntityCollection<ISignalConnection> signalConnections;

		public virtual IReadOnlyEntityCollection<ISignalConnection> SignalConnections
		{
			get
			{
				return signalConnections;
			}
		}

		internal void AddSignalConnection(ISignalConnection signalConnection)
		{
			signalConnections.Add(signalConnection);
		}

		internal void RemoveSignalConnection(ISignalConnection signalConnection)
		{
			signalConnections.Remove(signalConnection);
		}

		private IExecutableApplication parent;

		public IExecutableApplication Parent {
			get
			{
				return parent;
			}
		}

		/// <summary>
		/// Only stores the back-link and does not add this package to any collection of the
		/// application, so the caller must keep both sides in step.
		/// </summary>
		internal void SetParent(IExecutableApplication newParent)
		{
			parent = newParent;
		}

		internal static int UserCounter;

		internal override void Initialize()
		{
			base.Initialize();

			// Written after base.Initialize, so TCP is the last protocol value set during
			// initialization.
			Protocol = CommunicationProtocol.Tcp;
		}

		public CommunicationPackage()
		{
			signalConnections = new ReadOnlyEntityCollection<ISignalConnection>();
		}
	}
}
