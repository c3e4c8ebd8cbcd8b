namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase
{
    #region using directives
    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
    using torneTec.Veos.Libraries.DataModel;
    #endregion

    /// <summary>
    /// Represents an electronic control unit (ECU).
    /// </summary>
    internal abstract class Vpu : NamedSimulationEntity, IVpu
    {
        /// <summary>
        /// Both wrappers are created once in the constructor and never replaced; setting and
        /// resetting only change their value, so references handed out by the getters stay valid.
        /// </summary>
        private readonly SimulationObjectNullable<IRuntimeConfiguration> runtimeConfiguration;
        private readonly SimulationObjectNullable<ISourceContainer> sourceContainer;
        private IExecutableApplication parent;

        #region IVpu Members

        /// <summary>
        /// Gets or sets a value indicating whether the VPU is read-only.
        /// </summary>
        public virtual bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets the meta-data of the VPU.
        /// </summary>
        public virtual IProcessMetaData MetaData { get; set; }

        /// <summary>
        /// Gets or sets the VPU version.
        /// </summary>
        public virtual string Version { get; set; }

        /// <summary>
        /// Gets the runtime configuration of the VPU.
        /// </summary>
        public virtual ISimulationObjectNullable<IRuntimeConfiguration> RuntimeConfiguration
        {
            get
            {
                return this.runtimeConfiguration;
            }
        }

        /// <summary>
        /// Only the wrapper value changes; the parent of the given configuration is not set here.
        /// </summary>
        internal void SetRuntimeConfiguration(IRuntimeConfiguration runtimeConfiguration)
        {
            this.runtimeConfiguration.Value = runtimeConfiguration;
        }

        /// <summary>
        /// Clears the value but keeps the wrapper object, so callers holding the wrapper see it as
        /// empty.
        /// </summary>
        internal void ResetRuntimeConfiguration()
        {
            this.runtimeConfiguration.Value = null;
        }

        /// <summary>
        /// Gets the source container.
        /// </summary>
        public virtual ISimulationObjectNullable<ISourceContainer> SourceContainer
        {
            get
            {
                return this.sourceContainer;
            }
        }

        internal void SetSourceContainer(ISourceContainer sourceContainer)
        {
            this.sourceContainer.Value = sourceContainer;
        }

        internal void ResetSourceContainer()
        {
            this.sourceContainer.Value = null;
        }

        /// <summary>
        /// Gets or sets the file system identifier for the VPU.
        /// </summary>
        public virtual string FileSystemIdentifier { get; set; }
        #endregion

        #region IChildSimulationObject<IExecutableApplication> Members

        /// <summary>
        /// Gets the parent of the object.
        /// </summary>
        public IExecutableApplication Parent
        {
            get
            {
                return this.parent;
            }
        }

        /// <summary>
        /// Only the back reference is stored; the metadata, configuration and source container are
        /// not reparented here.
        /// </summary>
        internal void SetParent(IExecutableApplication newParent)
        {
            this.parent = newParent;
        }
        #endregion

        public Vpu()
        {
            this.runtimeConfiguration = new SimulationObjectNullable<IRuntimeConfiguration>();
            this.sourceContainer = new SimulationObjectNullable<ISourceContainer>();
        }
    }
}
