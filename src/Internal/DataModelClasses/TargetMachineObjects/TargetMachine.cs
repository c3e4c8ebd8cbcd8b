namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects
{
    #region using directives
    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;
    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects.ImmutableObjects;
    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase;
    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase.ImmutableObjects;
    using torneTec.Veos.Components.ModelController.Properties;
    using torneTec.Veos.Libraries.DataModel;
    using torneTec.Veos.Libraries.VeosCore.FileSystem;
    using System;
    #endregion

    /// <summary>
    /// Represents a target machine.
    /// </summary>
    internal class TargetMachine : Vpu, ITargetMachine
    {
        private readonly ReadOnlyNamedEntityCollection<IBusConnector> busConnectors;

        /// <summary>
        /// Builds default metadata, file references and connection settings, each pointed back at
        /// this machine before being assigned.
        /// </summary>
        internal override void Initialize()
        {
            base.Initialize();
            // Both creation times are stored in UTC.
            var metaData = new ProcessMetaData
                                {
                                    CreationDateTimeUtc = DateTime.UtcNow,
                                    Description = string.Empty,
                                    Author = Environment.UserName,
                                    ExportingTool = Resources.DefaultString,
                                    ModelCreationDateTimeUtc = DateTime.UtcNow,
                                    SourceType = Resources.DefaultString,
                                    SourceVersion = Resources.DefaultString
                                };
            metaData.SetParent(this);
            this.MetaData = metaData;

            var files = new TargetMachineFileReferences();
            files.SetParent(this);
            this.FileReferences = files;

            // The default MAC range is four zero bytes, replacing the empty array set by the
            // settings constructor.
            var connectionSettings = new HypervisorConnectionSettings
                                         {
                                             ConnectionType = ConnectionType.Ptp,
                                             MacRange = new byte[4]
                                         };
            connectionSettings.SetParent(this);
            this.HypervisorConnectionSettings = connectionSettings;
        }

        /// <summary>
        /// Deletes the whole working directory with all contents; nothing is deleted when no
        /// working directory was assigned.
        /// </summary>
        public void Destroy()
        {
            var targetFileReferences = (TargetMachineFileReferences)this.FileReferences;

            if (targetFileReferences.WorkingDirectory != null)
            {
                var workingDirectory = new DirectoryAccess(((TargetMachineFileReferences)this.FileReferences).WorkingDirectory);
                if (workingDirectory.Exists)
                {
                    workingDirectory.Delete(true);
                }
            }
        }

        #region ITargetMachine Members

        /// <summary>
        /// Gets or sets the memory size of the target machine.
        /// </summary>
        public virtual uint MemorySize { get; set; }

        /// <summary>
        /// Gets or sets the amount of cores of the target machine.
        /// </summary>
        public virtual ushort NumberOfCpuCores { get; set; }

        /// <summary>
        /// Gets or sets the hypervisor connection settings of the target machine.
        /// </summary>
        public virtual IHypervisorConnectionSettings HypervisorConnectionSettings { get; set; }

        /// <summary>
        /// Gets or sets the file references of the target machine.
        /// </summary>
        public virtual ITargetMachineFileReferences FileReferences { get; set; }

        /// <summary>
        /// Gets or sets the step size of the target machine.
        /// </summary>
        public virtual double StepSize { get; set; }

        /// <summary>
        /// Gets a collection of all BusConnector objects connected to this target machine.
        /// </summary>
        public virtual IReadOnlyNamedEntityCollection<IBusConnector> BusConnectors
        {
            get
            {
                return this.busConnectors;
            }
        }

        internal void AddBusConnector(IBusConnector busConnector)
        {
            this.busConnectors.Add(busConnector);
        }

        internal void RemoveBusConnector(IBusConnector busConnector)
        {
            this.busConnectors.Remove(busConnector);
        }

        #endregion

        public TargetMachine()
        {
            // Created once; connectors are added and removed only through the internal methods.
            this.busConnectors = new ReadOnlyNamedEntityCollection<IBusConnector>();
        }
    }
}
