/*
 * Groups the files of a simulator extension: an optional description file and a collection of
 * resource files, plus a working directory and a back-link to the owning extension. SetParent
 * passes the new parent down to every resource file already present. Copy2WorkingDirectory passes
 * each resource file, together with WorkingDirectory, to FileReference.Assign2WorkingDirectory.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;
using System.Collections.Generic;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.SimulatorExtensionObjects.ImmutableObjects {
	internal class SimulatorExtensionFileReferences : ImmutableObject, ISimulatorExtensionFileReferences {
		private readonly SimulationObjectNullable<IFileReference> descriptionFile;

		private readonly ReadOnlyObjectCollection<IFileReference> resourceFiles;

		private ISimulatorExtension parent;

		/// <summary>
		/// Read by Copy2WorkingDirectory and passed on unchanged for each resource file, so set it
		/// before making that call.
		/// </summary>
		internal string WorkingDirectory { get; set; }

		internal void Copy2WorkingDirectory()
		{
			// Only resource files are handled here; the description file is not passed to
			// Assign2WorkingDirectory.
			foreach (IFileReference resourceFile in ResourceFiles)
			{
				FileReference.Assign2WorkingDirectory(resourceFile, WorkingDirectory);
			}
		}

		public virtual ISimulationObjectNullable<IFileReference> DescriptionFile
		{
			get
			{
				return descriptionFile;
			}
		}

		internal void SetDescriptionFile(IFileReference descriptionFile)
		{
			this.descriptionFile.Value = descriptionFile;
		}

		internal void ResetDescriptionFile()
		{
			this.descriptionFile.Value = null;
		}

		public virtual IReadOnlyObjectCollection<IFileReference> ResourceFiles
		{
			get
			{
				return resourceFiles;
			}
		}

		internal void AddResourceFile(IFileReference resourceFile)
		{
			resourceFiles.Add(resourceFile);
		}

		internal void RemoveResourceFile(IFileReference resourceFile)
		{
			resourceFiles.Remove(resourceFile);
		}

		public ISimulatorExtension Parent
		{
			get
			{
				return parent;
			}
		}

		internal void SetParent(ISimulatorExtension newParent)
		{
			parent = newParent;

			// Only files present at this moment are re-parented, because AddResourceFile does not
			// do it for files added later. Each entry must be a FileReference, or the cast throws
			// InvalidCastException.
			foreach (IFileReference resourceFile in ResourceFiles)
			{
				((FileReference)resourceFile).SetParent(parent);
			}
		}

		public SimulatorExtensionFileReferences()
		{
			descriptionFile = new SimulationObjectNullable<IFileReference>();
			resourceFiles = new ReadOnlyObjectCollection<IFileReference>();
		}
	}
}
