namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase.ImmutableObjects
{
    #region using directives

    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects;
    using torneTec.Veos.Libraries.DataModel;
    using System;
    #endregion

    /// <summary>
    /// Contains the meta-data describing the model.
    /// </summary>
    internal class ProcessMetaData : MetaDataInfo, IProcessMetaData
    {
        /// <summary>
        /// The metadata belongs to a single VPU, set by the owner after construction.
        /// </summary>
        private IVpu parent;

        #region IProcessMetaData Members

        /// <summary>
        /// Gets or sets the name and version of the tool that exported the model.
        /// </summary>
        public virtual string ExportingTool { get; set; }

        /// <summary>
        /// Gets or sets the UTC creation date and time of the model.
        /// </summary>
        public virtual DateTime ModelCreationDateTimeUtc { get; set; }

        /// <summary>
        /// Gets or sets the model source type.
        /// </summary>
        public virtual string SourceType { get; set; }

        /// <summary>
        /// Gets or sets the model source version.
        /// </summary>
        public virtual string SourceVersion { get; set; }

        /// <summary>
        /// Gets or sets the content info.
        /// </summary>
        public virtual string[] ContentInfo { get; set; }

        /// <summary>
        /// Gets or sets the pre-compilation info.
        /// </summary>
        public virtual string[] PreCompilationInfo { get; set; }
        #endregion

        #region IChildSimulationObject<IVpu> Members

        /// <summary>
        /// Gets the parent (VPU) of the node.
        /// </summary>
        public IVpu Parent
        {
            get
            {
                return this.parent;
            }
        }

        /// <summary>
        /// Owners call this right after creating the metadata, as the target machine does during
        /// initialization.
        /// </summary>
        internal void SetParent(IVpu newParent)
        {
            this.parent = newParent;
        }
        #endregion

        public ProcessMetaData()
        {
            // Both lists start empty instead of null so readers can enumerate them without a
            // check.
            this.ContentInfo = [];
            this.PreCompilationInfo = [];
        }
    }
}
