/*
 * Keeps one optional description file and a list of machine application files for a target
 * machine. The owner sets the parent, which this class passes on to each held file, and sets
 * WorkingDirectory. Copy2WorkingDirectory then copies the description file first and then each
 * application file into that directory, and each reference afterwards points at its copy.
 */
namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.TargetMachineObjects.ImmutableObjects
{
    #region using directives

    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects;
    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;
    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase.ImmutableObjects;
    using torneTec.Veos.Libraries.DataModel;
    #endregion

    /// <summary>
    /// Holds the files that belong to a specific target machine.
    /// </summary>
    internal class TargetMachineFileReferences : ImmutableObject, ITargetMachineFileReferences
    {
        /// <summary>
        /// This wrapper is never reassigned, because Set and Reset change only its Value, so
        /// callers holding DescriptionFile see every change.
        /// </summary>
        private readonly SimulationObjectNullable<IFileReference> descriptionFile;
        private readonly ReadOnlyObjectCollection<IFileReference> machineApplicationFiles;
        private ITargetMachine parent;

        /// <summary>
        /// This is the target root for Copy2WorkingDirectory and must be set first, since it is
        /// combined into every copy path.
        /// </summary>
        internal string WorkingDirectory { get; set; }

        /// <summary>
        /// A file whose target path is 248 characters or longer throws a ModelControllerException,
        /// and files copied before it stay in place.
        /// </summary>
        internal void Copy2WorkingDirectory()
        {
            if (this.descriptionFile.HasValue)
            {
                FileReference.Assign2WorkingDirectory(this.descriptionFile.Value, this.WorkingDirectory);
            }

            foreach (IFileReference machineApplicationFile in this.MachineApplicationFiles)
            {
                FileReference.Assign2WorkingDirectory(machineApplicationFile, this.WorkingDirectory);
            }
        }

        #region ITargetMachineFileReferences Members

        /// <summary>
        /// Gets the description file of the target machine.
        /// </summary>
        public virtual ISimulationObjectNullable<IFileReference> DescriptionFile
        {
            get
            {
                return this.descriptionFile;
            }
        }

        internal void SetDescriptionFile(IFileReference descriptionFile)
        {
            this.descriptionFile.Value = descriptionFile;
        }

        internal void ResetDescriptionFile()
        {
            // Clearing makes HasValue false, so copying and re-parenting skip the description
            // file.
            this.descriptionFile.Value = null;
        }

        /// <summary>
        /// Gets the machine application files of the target machine.
        /// </summary>
        public virtual IReadOnlyObjectCollection<IFileReference> MachineApplicationFiles
        {
            get
            {
                return this.machineApplicationFiles;
            }
        }

        internal void AddMachineApplicationFile(IFileReference machineApplicationFile)
        {
            this.machineApplicationFiles.Add(machineApplicationFile);
        }

        internal void RemoveMachineApplicationFile(IFileReference machineApplicationFile)
        {
            this.machineApplicationFiles.Remove(machineApplicationFile);
        }

        #endregion

        #region  IChildSimulationObject<ITargetMachine> Members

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

        /// <summary>
        /// This reaches only the files held at the time of the call. Each must be a FileReference,
        /// since it is cast to that type, and each passes the parent on to its checksum.
        /// </summary>
        internal void SetParent(ITargetMachine newParent)
        {
            this.parent = newParent;
            if (this.descriptionFile.HasValue)
            {
                ((FileReference)this.descriptionFile.Value).SetParent(this.parent);
            }

            foreach (IFileReference machineApplicationFile in this.MachineApplicationFiles)
            {
                ((FileReference)machineApplicationFile).SetParent(this.parent);
            }
        }

        #endregion

        /// <summary>
        /// Both containers start empty rather than null, so the loops and HasValue checks work on a
        /// fresh instance.
        /// </summary>
        public TargetMachineFileReferences()
        {
            this.descriptionFile = new SimulationObjectNullable<IFileReference>();
            this.machineApplicationFiles = new ReadOnlyObjectCollection<IFileReference>();
        }
    }
}
