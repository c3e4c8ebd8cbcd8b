namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase.ImmutableObjects
{
    #region using directives

    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects;
    using torneTec.Veos.Libraries.DataModel;
    #endregion

    /// <summary>
    /// Represents the connection between V2T and the runtime environment for a given ECU.
    /// </summary>
    internal class RuntimeConfiguration : ImmutableObject, IRuntimeConfiguration
    {
        /// <summary>
        /// Runtime settings are held per VPU; the parent is assigned by the owner, not by the
        /// setter of the VPU.
        /// </summary>
        private IVpu parent;

        #region IRuntimeConfiguration Members

        /// <summary>
        /// Gets or sets the time offset of the ECU.
        /// </summary>
        public virtual double Offset { get; set; }

        /// <summary>
        /// Gets or sets the time base drift for the ECU.
        /// </summary>
        public virtual double Drift { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether initial variable values should be set
        /// from the value configured in VEOS.
        /// </summary>
        public virtual bool UseInitialValuesConfiguredInVeos { get; set; }
        #endregion

        #region IChildSimulationObject<IVpu> Members

        /// <summary>
        /// Gets the parent of the runtime configuration.
        /// </summary>
        public IVpu Parent
        {
            get
            {
                return this.parent;
            }
        }

        /// <summary>
        /// Only the back reference is set; the VPU is not told about this configuration here.
        /// </summary>
        internal void SetParent(IVpu newParent)
        {
            this.parent = newParent;
        }
        #endregion
    }
}
