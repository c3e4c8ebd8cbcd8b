namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase.ImmutableObjects
{
    #region using directives

    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects;
    using torneTec.Veos.Libraries.DataModel;
    #endregion

    /// <summary>
    /// Represents a checksum calculated for a file.
    /// </summary>
    internal class Checksum : ImmutableObject, IChecksum
    {
        /// <summary>
        /// The parent is a named entity, so a checksum can belong to any named entity, not only a
        /// file.
        /// </summary>
        private INamedSimulationEntity parent;

        #region IChecksum Members

        /// <summary>
        /// Gets or sets the value of the checksum.
        /// </summary>
        public virtual string Value { get; set; }

        /// <summary>
        /// Gets or sets the checksum algorithm.
        /// </summary>
        public virtual ChecksumAlgorithm Algorithm { get; set; }
        #endregion

        #region IChildSimulationObject<INamedSimulationEntity> Members

        /// <summary>
        /// Gets the parent of the checksum.
        /// </summary>
        public INamedSimulationEntity Parent
        {
            get
            {
                return this.parent;
            }
        }

        /// <summary>
        /// Called from the file reference when that reference gets a new parent, so a checksum
        /// follows its file's parent.
        /// </summary>
        internal void SetParent(INamedSimulationEntity newParent)
        {
            this.parent = newParent;
        }
        #endregion
    }
}
