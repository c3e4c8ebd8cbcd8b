/*
 * Holds the file references that belong to an application process: one download file, four
 * optional single-file slots and five lists of further files. Internal Set, Reset, Add and Remove
 * methods edit those holders, and the public interface exposes them through read-only views.
 * SetParent passes the owning application process down to every held reference.
 * Copy2WorkingDirectory hands every held reference, with WorkingDirectory, to
 * FileReference.Assign2WorkingDirectory. Dispose deletes the working directory recursively, but
 * only when the instance has no parent, so an object still attached to a process leaves its
 * directory on disk.
 */
using System;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.FileSystem;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects
{
    internal class ApplicationProcessFileReferences :
        ImmutableObject, IDisposable, IApplicationProcessFileReferences
    {
        /// <summary>
        /// Set on the first Dispose call, so any later call returns at once and the directory
        /// deletion runs at most once per instance.
        /// </summary>
        private bool isDisposed;
        /// <summary>
        /// The four optional single-file slots. The readonly holders are created once in the
        /// constructor. After that only their Value changes: the Set methods assign it and the
        /// Reset methods clear it to null.
        /// </summary>
        private readonly SimulationObjectNullable<IFileReference> symbolTableFile;
        private readonly SimulationObjectNullable<IFileReference> descriptionFile;
        private readonly SimulationObjectNullable<IFileReference> codeCoverageFile;
        private readonly SimulationObjectNullable<IFileReference> debugSymbolFile;
        /// <summary>
        /// The five file lists are created empty in the constructor and edited only through the Add
        /// and Remove methods below. The public properties expose them through
        /// IReadOnlyObjectCollection.
        /// </summary>
        private readonly ReadOnlyObjectCollection<IFileReference> variableDescriptions;
        private readonly ReadOnlyObjectCollection<IFileReference> customFiles;
        private readonly ReadOnlyObjectCollection<IFileReference> experimentationFiles;
        private readonly ReadOnlyObjectCollection<IFileReference> customDownloadFiles;
        private readonly ReadOnlyObjectCollection<IFileReference> xilApiMappingFiles;

        /// <summary>
        /// Owning application process, null until SetParent is called. While it is null, Dispose is
        /// allowed to delete the working directory.
        /// </summary>
        private IApplicationProcess parent;

        /// <summary>
        /// Copy2WorkingDirectory passes this directory on and Dispose deletes it. Both methods read
        /// it when they run, so assign it first. Dispose skips the deletion while it is null.
        /// </summary>
        internal string WorkingDirectory { get; set; }

        /// <summary>
        /// Passes every held reference, with the current WorkingDirectory, to
        /// FileReference.Assign2WorkingDirectory. It takes the download file first, then each
        /// filled slot: symbol table, debug symbol, code coverage and description. Last come the
        /// entries of variableDescriptions, customFiles, customDownloadFiles, experimentationFiles
        /// and xilApiMappingFiles. Only the optional slots are checked for a value; the download
        /// file is passed as it is.
        /// </summary>
        internal void Copy2WorkingDirectory()
        {
            FileReference.Assign2WorkingDirectory(DownloadFile, WorkingDirectory);
            // Empty optional slots are skipped, so an unset symbol table, debug symbol, code
            // coverage or description file adds no call.
            if (SymbolTableFile.HasValue)
                FileReference.Assign2WorkingDirectory(SymbolTableFile.Value, WorkingDirectory);
            if (debugSymbolFile.HasValue)
                FileReference.Assign2WorkingDirectory(debugSymbolFile.Value, WorkingDirectory);
            if (codeCoverageFile.HasValue)
                FileReference.Assign2WorkingDirectory(codeCoverageFile.Value, WorkingDirectory);
            if (descriptionFile.HasValue)
                FileReference.Assign2WorkingDirectory(descriptionFile.Value, WorkingDirectory);
            // A list with no entries makes no calls, so a freshly constructed instance only passes
            // its download file.
            foreach (var variableDescription in variableDescriptions)
                FileReference.Assign2WorkingDirectory(variableDescription, WorkingDirectory);
            foreach (var customFile in customFiles)
                FileReference.Assign2WorkingDirectory(customFile, WorkingDirectory);
            foreach (var customDownloadFile in customDownloadFiles)
                FileReference.Assign2WorkingDirectory(customDownloadFile, WorkingDirectory);
            foreach (var experimentationFile in experimentationFiles)
                FileReference.Assign2WorkingDirectory(experimentationFile, WorkingDirectory);
            foreach (var xilApiMappingFile in xilApiMappingFiles)
                FileReference.Assign2WorkingDirectory(xilApiMappingFile, WorkingDirectory);
        }

        /// <summary>
        /// Deletes WorkingDirectory and everything under it through DirectoryAccess, but only when
        /// no parent is set and a working directory was assigned. For example, after
        /// SetParent(null) with WorkingDirectory set, Dispose removes that directory. With a parent
        /// set, or with WorkingDirectory null, nothing is deleted.
        /// </summary>
        private void ReleaseUnmanagedResources()
        {
            if (Parent == null && WorkingDirectory != null)
            {
                var directoryAccess = new DirectoryAccess(WorkingDirectory);
                directoryAccess.Delete(recursive: true);
            }
        }

        public void Dispose()
        {
            if (isDisposed)
                return;

            // The flag is set before the deletion, so if deleting the directory throws, a later
            // Dispose call will not try again.
            isDisposed = true;

            ReleaseUnmanagedResources();

            GC.SuppressFinalize(this);
        }

        #region implementation IApplicationProcessFileReferences

        /// <summary>
        /// The main download file is a plain property rather than a nullable holder and may be
        /// null. SetParent skips it when it is null.
        /// </summary>
        public virtual IFileReference DownloadFile { get; set; }

        public virtual ISimulationObjectNullable<IFileReference> SymbolTableFile => symbolTableFile;

        /// <summary>
        /// Stores the given reference in the slot. Passing null has the same effect as
        /// ResetSymbolTableFile.
        /// </summary>
        internal void SetSymbolTableFile(IFileReference symbolTableFile)
        {
            this.symbolTableFile.Value = symbolTableFile;
        }

        internal void ResetSymbolTableFile()
        {
            symbolTableFile.Value = null;
        }

        public virtual ISimulationObjectNullable<IFileReference> DescriptionFile => descriptionFile;

        /// <summary>
        /// Passing null here leaves the slot in the same state as ResetDescriptionFile.
        /// </summary>
        internal void SetDescriptionFile(IFileReference descriptionFile)
        {
            this.descriptionFile.Value = descriptionFile;
        }

        internal void ResetDescriptionFile()
        {
            descriptionFile.Value = null;
        }

        public virtual ISimulationObjectNullable<IFileReference> CodeCoverageFile => codeCoverageFile;

        /// <summary>
        /// Passing null here leaves the slot in the same state as ResetCodeCoverageFile.
        /// </summary>
        internal void SetCodeCoverageFile(IFileReference codeCoverageFile)
        {
            this.codeCoverageFile.Value = codeCoverageFile;
        }

        internal void ResetCodeCoverageFile()
        {
            codeCoverageFile.Value = null;
        }

        public virtual ISimulationObjectNullable<IFileReference> DebugSymbolFile => debugSymbolFile;

        /// <summary>
        /// Passing null here leaves the slot in the same state as ResetDebugSymbolFile.
        /// </summary>
        internal void SetDebugSymbolFile(IFileReference debugSymbolFile)
        {
            this.debugSymbolFile.Value = debugSymbolFile;
        }

        internal void ResetDebugSymbolFile()
        {
            debugSymbolFile.Value = null;
        }

        public virtual IReadOnlyObjectCollection<IFileReference> VariableDescriptions => variableDescriptions;

        /// <summary>
        /// Adds straight to the underlying collection; how duplicates are treated depends on
        /// ReadOnlyObjectCollection.Add.
        /// </summary>
        internal void AddVariableDescription(IFileReference variableDescription)
        {
            variableDescriptions.Add(variableDescription);
        }

        internal void RemoveVariableDescription(IFileReference variableDescription)
        {
            variableDescriptions.Remove(variableDescription);
        }

        public virtual IReadOnlyObjectCollection<IFileReference> CustomFiles => customFiles;

        internal void AddCustomFile(IFileReference customFile)
        {
            customFiles.Add(customFile);
        }

        internal void RemoveCustomFile(IFileReference customFile)
        {
            customFiles.Remove(customFile);
        }

        public virtual IReadOnlyObjectCollection<IFileReference> ExperimentationFiles => experimentationFiles;

        internal void AddExperimentationFile(IFileReference experimentationFile)
        {
            experimentationFiles.Add(experimentationFile);
        }

        internal void RemoveExperimentationFile(IFileReference experimentationFile)
        {
            experimentationFiles.Remove(experimentationFile);
        }

        public virtual IReadOnlyObjectCollection<IFileReference> CustomDownloadFiles => customDownloadFiles;

        internal void AddCustomDownloadFile(IFileReference customDownloadFile)
        {
            customDownloadFiles.Add(customDownloadFile);
        }

        internal void RemoveCustomDownloadFile(IFileReference customDownloadFile)
        {
            customDownloadFiles.Remove(customDownloadFile);
        }

        public virtual IReadOnlyObjectCollection<IFileReference> XilApiMappingFiles => xilApiMappingFiles;

        internal void AddXilApiMappingFile(IFileReference xilApiMappingFile)
        {
            xilApiMappingFiles.Add(xilApiMappingFile);
        }
        
        internal void RemoveXilApiMappingFile(IFileReference xilApiMappingFile)
        {
            xilApiMappingFiles.Remove(xilApiMappingFile);
        }
        #endregion

        #region implementation IChildSimulationObject
        public IApplicationProcess Parent => parent;

        /// <summary>
        /// Stores the new parent, then pushes it to every held reference so the whole subtree
        /// points to the same process. Every stored reference must be a FileReference, because the
        /// casts throw InvalidCastException for any other IFileReference implementation. References
        /// added after this call are not given the parent until SetParent runs again.
        /// </summary>
        internal void SetParent(IApplicationProcess newParent)
        {
            parent = newParent;

            ((FileReference) DownloadFile)?.SetParent(parent);
            if (symbolTableFile.HasValue)
                ((FileReference) symbolTableFile.Value).SetParent(parent);
            if (descriptionFile.HasValue)
                ((FileReference) descriptionFile.Value).SetParent(parent);
            if (codeCoverageFile.HasValue)
                ((FileReference) codeCoverageFile.Value).SetParent(parent);
            if (debugSymbolFile.HasValue)
                ((FileReference) debugSymbolFile.Value).SetParent(parent);
            foreach (var variableDescription in VariableDescriptions)
                ((FileReference) variableDescription).SetParent(parent);
            foreach (var customFile in CustomFiles)
                ((FileReference) customFile).SetParent(parent);
            foreach (var experimentationFile in ExperimentationFiles)
                ((FileReference) experimentationFile).SetParent(parent);
            foreach (var customDownloadFile in CustomDownloadFiles)
                ((FileReference) customDownloadFile).SetParent(parent);
            foreach (var xilApiMappingFile in XilApiMappingFiles)
                ((FileReference) xilApiMappingFile).SetParent(parent);
        }
        #endregion

        /// <summary>
        /// Creates every holder empty, so the getters never return null and the loops in
        /// Copy2WorkingDirectory and SetParent can run at once. DownloadFile, WorkingDirectory and
        /// the parent stay null until assigned.
        /// </summary>
        public ApplicationProcessFileReferences()
        {
            symbolTableFile = new SimulationObjectNullable<IFileReference>();
            descriptionFile = new SimulationObjectNullable<IFileReference>();
            codeCoverageFile = new SimulationObjectNullable<IFileReference>();
            debugSymbolFile = new SimulationObjectNullable<IFileReference>();
            variableDescriptions = new ReadOnlyObjectCollection<IFileReference>();
            customFiles = new ReadOnlyObjectCollection<IFileReference>();
            experimentationFiles = new ReadOnlyObjectCollection<IFileReference>();
            customDownloadFiles = new ReadOnlyObjectCollection<IFileReference>();
            xilApiMappingFiles = new ReadOnlyObjectCollection<IFileReference>();
        }
    }
}
