// ReSharper disable once CheckNamespace
namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses
{
    using System;
    using Libraries.DataModel;
    using ModelController.Internal.DataModelClasses.Base;
    using ModelController.Internal.DataModelClasses.Collections;
    using ModelController.Internal.DataModelClasses.ImmutableObjects;
    using ModelController.Internal.ServiceClasses;

    /// <summary>
    /// Aggregate for one executable application: an optional source container, a standard
    /// communication package, and collections of application processes, communication packages, bus
    /// clusters, runtime configurations and target machines. Public members expose only read-only
    /// views and wrappers. All changes go through the internal Add, Remove, Set and Reset methods,
    /// which update the same wrapper and collection instances created in the constructor.
    /// </summary>
    internal class ExecutableApplication : NamedSimulationEntity, IExecutableApplication
    {
        /// <summary>
        /// Nullable wrapper around the source container; ResetSourceContainer clears it by writing
        /// null into the same wrapper.
        /// </summary>
        private readonly SimulationObjectNullable<ISourceContainer> sourceContainer;

        /// <summary>
        /// Wrapper around the standard communication package; ResetStandardCommunicationPackage
        /// writes null into it.
        /// </summary>
        private readonly SimulationObjectReference<ICommunicationPackage> standardCommunicationPackage;

        private readonly ReadOnlyNamedEntityCollection<IApplicationProcess> applicationProcesses;

        private readonly ReadOnlyNamedEntityCollection<ICommunicationPackage> communicationPackages;

        private readonly ReadOnlyNamedEntityCollection<IBusCluster> busClusters;

        /// <summary>
        /// Runtime configurations are kept in a plain object collection, while the other lists here
        /// are named-entity collections.
        /// </summary>
        private readonly ReadOnlyObjectCollection<IRuntimeConfiguration> runtimeConfigurations;

        private readonly ReadOnlyNamedEntityCollection<ITargetMachine> targetMachines;

        /// <summary>
        /// Calls the base first, then always replaces MetaData with a fresh record stamped with the
        /// current UTC time and the operating-system user name. Any MetaData assigned before this
        /// call is overwritten. The new record's parent link is not set here.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            MetaData = new MetaDataInfo
            {
                CreationDateTimeUtc = DateTime.UtcNow,
                Author = Environment.UserName,
                Description = string.Empty
            };
        }

        internal ServiceProvider ServiceProvider { get; set; }

        internal bool IsDestroyed { get; set; }

        public IMetaDataInfo MetaData { get; set; }

        /// <summary>
        /// Returns the wrapper itself rather than its value, so callers that keep it see later Set
        /// or Reset calls.
        /// </summary>
        public ISimulationObjectNullable<ISourceContainer> SourceContainer => sourceContainer;

        /// <summary>
        /// Writes into the existing readonly wrapper instead of replacing it, so references already
        /// handed out stay attached to this application.
        /// </summary>
        internal void SetSourceContainer(ISourceContainer sourceContainer)
        {
            this.sourceContainer.Value = sourceContainer;
        }

        internal void ResetSourceContainer()
        {
            this.sourceContainer.Value = null;
        }

        public ISimulationObjectReference<ICommunicationPackage> StandardCommunicationPackage => standardCommunicationPackage;

        internal void SetStandardCommunicationPackage(ICommunicationPackage standardCommunicationPackage)
        {
            this.standardCommunicationPackage.Value = standardCommunicationPackage;
        }

        internal void ResetStandardCommunicationPackage()
        {
            this.standardCommunicationPackage.Value = null;
        }

        /// <summary>
        /// Read-only view; the list changes only through AddApplicationProcesse and
        /// RemoveApplicationProcesse.
        /// </summary>
        public IReadOnlyNamedEntityCollection<IApplicationProcess> ApplicationProcesses => applicationProcesses;

        internal void AddApplicationProcesse(IApplicationProcess applicationProcesse)
        {
            this.applicationProcesses.Add(applicationProcesse);
        }

        internal void RemoveApplicationProcesse(IApplicationProcess applicationProcesse)
        {
            this.applicationProcesses.Remove(applicationProcesse);
        }

        public IReadOnlyNamedEntityCollection<ICommunicationPackage> CommunicationPackages => communicationPackages;

        internal void AddCommunicationPackage(ICommunicationPackage communicationPackage)
        {
            this.communicationPackages.Add(communicationPackage);
        }

        internal void RemoveCommunicationPackage(ICommunicationPackage communicationPackage)
        {
            this.communicationPackages.Remove(communicationPackage);
        }

        public IReadOnlyNamedEntityCollection<IBusCluster> BusClusters => busClusters;

        internal void AddBusCluster(IBusCluster busCluster)
        {
            this.busClusters.Add(busCluster);
        }

        internal void RemoveBusCluster(IBusCluster busCluster)
        {
            this.busClusters.Remove(busCluster);
        }

        public IReadOnlyObjectCollection<IRuntimeConfiguration> RuntimeConfigurations => runtimeConfigurations;

        internal void AddRuntimeConfiguration(IRuntimeConfiguration runtimeConfiguration)
        {
            this.runtimeConfigurations.Add(runtimeConfiguration);
        }

        internal void RemoveRuntimeConfiguration(IRuntimeConfiguration runtimeConfiguration)
        {
            this.runtimeConfigurations.Remove(runtimeConfiguration);
        }

        public IReadOnlyNamedEntityCollection<ITargetMachine> TargetMachines => targetMachines;

        internal void AddTargetMachine(ITargetMachine targetMachine)
        {
            targetMachines.Add(targetMachine);
        }

        internal void RemoveTargetMachine(ITargetMachine targetMachine)
        {
            targetMachines.Remove(targetMachine);
        }

        public string FileSystemIdentifier { get; set; }

        /// <summary>
        /// Every wrapper and collection is created here and the fields are readonly, so the public
        /// properties never return null and keep the same instance for the object's lifetime.
        /// </summary>
        public ExecutableApplication()
        {
            this.sourceContainer = new SimulationObjectNullable<ISourceContainer>();
            this.standardCommunicationPackage = new SimulationObjectReference<ICommunicationPackage>();
            this.applicationProcesses = new ReadOnlyNamedEntityCollection<IApplicationProcess>();
            this.communicationPackages = new ReadOnlyNamedEntityCollection<ICommunicationPackage>();
            this.busClusters = new ReadOnlyNamedEntityCollection<IBusCluster>();
            this.runtimeConfigurations = new ReadOnlyObjectCollection<IRuntimeConfiguration>();
            this.targetMachines = new ReadOnlyNamedEntityCollection<ITargetMachine>();
        }
   }
}
