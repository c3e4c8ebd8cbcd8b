/*
 * Holds the top-level model of an executable application: one source container, one standard
 * communication package, and named collections of application processes, target machines,
 * simulator extensions, communication packages and bus clusters. Each wrapper and collection is
 * created once in the constructor and kept in a readonly field. Callers read them through the
 * public properties and change them only through the internal Add/Remove and Set/Reset methods.
 * The Vpus, PortContainers and BusConnectorContainers properties combine several of these
 * collections into a new collection on every read. Initialize, which the constructor does not
 * call, fills in MetaData with the creation time and the current user.
 */
using System;
using System.Collections.Generic;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ExecutableApplicationObjects
{
    internal class ExecutableApplication : NamedSimulationEntity, IExecutableApplication
    {
        /// <summary>
        /// The wrapper object itself is never replaced, so SourceContainer returns the same
        /// instance for the life of this application. Only its Value changes, between a container
        /// and null.
        /// </summary>
        private readonly SimulationObjectNullable<ISourceContainer> sourceContainer;
        private readonly SimulationObjectReference<ICommunicationPackage> standardCommunicationPackage;
        /// <summary>
        /// These collections are changed in place by the internal Add/Remove methods, while the
        /// public properties expose them only through the read-only interface type.
        /// </summary>
        private readonly ReadOnlyNamedEntityCollection<IApplicationProcess> applicationProcesses;
        private readonly ReadOnlyNamedEntityCollection<ITargetMachine> targetMachines;
        private readonly ReadOnlyNamedEntityCollection<ISimulatorExtension> simulatorExtensions;
        private readonly ReadOnlyNamedEntityCollection<ICommunicationPackage> communicationPackages;
        private readonly ReadOnlyNamedEntityCollection<IBusCluster> busClusters;

        /// <summary>
        /// Runs the base initialization first, then assigns a fresh metadata record. Calling it
        /// again discards the earlier record along with its creation time.
        /// </summary>
        internal override void Initialize()
        {
            base.Initialize();

            // The creation time is stamped in UTC, and the author is the name reported by
            // Environment.UserName. Description starts as an empty string rather than null.
            this.MetaData = new ExecutableApplicationMetaData
            {
                CreationDateTimeUtc = DateTime.UtcNow,
                Author = Environment.UserName,
                Description = string.Empty
            };
        }

        /// <summary>
        /// A plain settable property that nothing in this class reads or writes; the same holds for
        /// IsDestroyed.
        /// </summary>
        internal ServiceProvider ServiceProvider { get; set; }

        internal bool IsDestroyed { get; set; }

        public IReadOnlyNamedEntityCollection<IVpu> Vpus
        {
            get
            {
                // A new combined collection is built over the three source collections on every
                // get. Repeated reads therefore return different collection objects.
                return new ReadOnlyNamedEntityCollection<IVpu>(this.ApplicationProcesses, this.TargetMachines,
                    this.SimulatorExtensions);
            }
        }

        public IReadOnlyNamedEntityCollection<IPortContainer> PortContainers
        {
            get
            {
                // Only application processes and simulator extensions are included here. Target
                // machines are left out, unlike in Vpus and BusConnectorContainers.
                return new ReadOnlyNamedEntityCollection<IPortContainer>(this.ApplicationProcesses,
                    this.SimulatorExtensions);
            }
        }

        public IReadOnlyNamedEntityCollection<IBusConnectorContainer> BusConnectorContainers
        {
            get
            {
                return new ReadOnlyNamedEntityCollection<IBusConnectorContainer>(this.ApplicationProcesses,
                    this.TargetMachines, this.SimulatorExtensions);
            }
        }

        /// <summary>
        /// Null until Initialize runs.
        /// </summary>
        public virtual IExecutableApplicationMetaData MetaData { get; set; }

        public virtual ISimulationObjectNullable<ISourceContainer> SourceContainer
        {
            get { return this.sourceContainer; }
        }

        /// <summary>
        /// Reset writes null into the wrapper instead of dropping the wrapper. As a result,
        /// SourceContainer itself is never null; only its Value can be.
        /// </summary>
        internal void SetSourceContainer(ISourceContainer sourceContainer)
        {
            this.sourceContainer.Value = sourceContainer;
        }

        internal void ResetSourceContainer()
        {
            this.sourceContainer.Value = null;
        }

        public virtual ISimulationObjectReference<ICommunicationPackage> StandardCommunicationPackage
        {
            get { return this.standardCommunicationPackage; }
        }

        /// <summary>
        /// Follows the same Set/Reset pattern as the source container, but through a reference
        /// wrapper. ResetStandardCommunicationPackage stores null in its Value.
        /// </summary>
        internal void SetStandardCommunicationPackage(ICommunicationPackage standardCommunicationPackage)
        {
            this.standardCommunicationPackage.Value = standardCommunicationPackage;
        }

        internal void ResetStandardCommunicationPackage()
        {
            this.standardCommunicationPackage.Value = null;
        }

        public virtual IReadOnlyNamedEntityCollection<IApplicationProcess> ApplicationProcesses
        {
            get { return this.applicationProcesses; }
        }

        internal void AddApplicationProcess(IApplicationProcess applicationProcess)
        {
            this.applicationProcesses.Add(applicationProcess);
        }

        internal void RemoveApplicationProcess(IApplicationProcess applicationProcess)
        {
            this.applicationProcesses.Remove(applicationProcess);
        }

        public virtual IReadOnlyNamedEntityCollection<ITargetMachine> TargetMachines
        {
            get { return this.targetMachines; }
        }

        internal void AddTargetMachine(ITargetMachine targetMachine)
        {
            this.targetMachines.Add(targetMachine);
        }

        internal void RemoveTargetMachine(ITargetMachine targetMachine)
        {
            this.targetMachines.Remove(targetMachine);
        }

        public virtual IReadOnlyNamedEntityCollection<ISimulatorExtension> SimulatorExtensions
        {
            get { return this.simulatorExtensions; }
        }

        internal void AddSimulatorExtension(ISimulatorExtension simulatorExtension)
        {
            this.simulatorExtensions.Add(simulatorExtension);
        }

        internal void RemoveSimulatorExtension(ISimulatorExtension simulatorExtension)
        {
            this.simulatorExtensions.Remove(simulatorExtension);
        }

        public virtual IReadOnlyNamedEntityCollection<ICommunicationPackage> CommunicationPackages
        {
            get { return this.communicationPackages; }
        }

        internal void AddCommunicationPackage(ICommunicationPackage communicationPackage)
        {
            this.communicationPackages.Add(communicationPackage);
        }

        internal void RemoveCommunicationPackage(ICommunicationPackage communicationPackage)
        {
            this.communicationPackages.Remove(communicationPackage);
        }

        public virtual IReadOnlyNamedEntityCollection<IBusCluster> BusClusters
        {
            get { return this.busClusters; }
        }

        internal void AddBusCluster(IBusCluster busCluster)
        {
            this.busClusters.Add(busCluster);
        }

        internal void RemoveBusCluster(IBusCluster busCluster)
        {
            this.busClusters.Remove(busCluster);
        }

        public virtual string FileSystemIdentifier { get; set; }

        /// <summary>
        /// Creates every wrapper and collection empty. MetaData is not set here and stays null
        /// until Initialize is called.
        /// </summary>
        public ExecutableApplication()
        {
            this.sourceContainer = new SimulationObjectNullable<ISourceContainer>();
            this.standardCommunicationPackage = new SimulationObjectReference<ICommunicationPackage>();
            this.applicationProcesses = new ReadOnlyNamedEntityCollection<IApplicationProcess>();
            this.targetMachines = new ReadOnlyNamedEntityCollection<ITargetMachine>();
            this.simulatorExtensions = new ReadOnlyNamedEntityCollection<ISimulatorExtension>();
            this.communicationPackages = new ReadOnlyNamedEntityCollection<ICommunicationPackage>();
            this.busClusters = new ReadOnlyNamedEntityCollection<IBusCluster>();
        }
    }
}
