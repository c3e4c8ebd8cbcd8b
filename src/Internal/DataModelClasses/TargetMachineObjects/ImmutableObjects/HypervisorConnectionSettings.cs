namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects.ImmutableObjects
{
    #region using directives

    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects;
    using torneTec.Veos.Libraries.DataModel;
    #endregion

    /// <summary>
    /// Holds the settings of the Hypervisor for the target machine.
    /// </summary>
    internal class HypervisorConnectionSettings : ImmutableObject, IHypervisorConnectionSettings
    {
        /// <summary>
        /// Owned by one target machine, which sets the parent during its initialization.
        /// </summary>
        private ITargetMachine parent;

        #region IHypervisorConnectionSettings Members

        /// <summary>
        /// Gets or sets the type of connection of the target machine.
        /// </summary>
        public virtual ConnectionType ConnectionType { get; set; }

        /// <summary>
        /// Gets or sets the MAC range of the target machine.
        /// </summary>
        public virtual byte[] MacRange { get; set; }
        #endregion

        #region IChildSimulationObject<ITargetMachine> Members

        /// <summary>
        /// Gets the parent target machine.
        /// </summary>
        public ITargetMachine Parent
        {
            get
            {
                return this.parent;
            }
        }

        internal void SetParent(ITargetMachine newParent)
        {
            this.parent = newParent;
        }
        #endregion

        public HypervisorConnectionSettings()
        {
            // Starts empty so readers never see null; the target machine replaces it with its
            // default range.
            this.MacRange = [];
        }
    }
}
