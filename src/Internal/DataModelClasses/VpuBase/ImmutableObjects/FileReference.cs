/*
 * Describes one file of a VPU or target machine: its name, preferred relative path, checksum and,
 * once copied, the working copy on disk. SetOriginalFilePath records the source file, and
 * Assign2WorkingDirectory later copies it under a working directory and points the instance at the
 * copy. Directory, DirectoryName, FullName, Length and Exists report real values only after a
 * successful copy. FileType comes from the source file's extension, with a few types that depend
 * on the parent application process, and is cached on first read. SetParent passes the parent on
 * to the checksum.
 */
namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase.ImmutableObjects
{
    #region using directives

    using torneTec.Veos.Components.ModelController.Exceptions;
    using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects;
    using torneTec.Veos.Components.ModelController.Messages;
    using torneTec.Veos.Components.ModelController.Properties;
    using torneTec.Veos.Libraries.DataModel;
    using torneTec.Veos.Libraries.VeosCore.MessageHandling;
    using System;
    using System.IO;
    using System.Linq;
    #endregion

    /// <summary>
    /// Holds the information about a file belonging to a VPU.
    /// </summary>
    internal class FileReference : ImmutableObject, IFileReference
    {
        /// <summary>
        /// This is the working copy made by Assign2WorkingDirectory and stays null until a copy
        /// succeeds. While it is null, the disk-based getters fall back to a placeholder or -1.
        /// </summary>
        private FileInfo applicationProcessFileInfo;
        /// <summary>
        /// This is the source file recorded by SetOriginalFilePath; it is both the copy source and
        /// the basis for FileType.
        /// </summary>
        private FileInfo tempFileInfo;
        /// <summary>
        /// Cache for FileType, null until the first read.
        /// </summary>
        private FileType? fileType;

        /// <summary>
        /// CheckFilePathLength rejects full target paths of this many characters or more.
        /// </summary>
        private const int MaximumFileLength = 248;

        private INamedSimulationEntity parent;

        internal override void Initialize()
        {
            base.Initialize();

            // The name stays a placeholder until a copy sets the real file name.
            this.Name = Resources.FileReferenceNotSet;
        }

        #region IFileReference Members

        /// <summary>
        /// Gets the file type.
        /// </summary>
        public FileType FileType
        {
            get
            {
                // Once computed, the type stays fixed, so a parent or source path set after the
                // first read does not change it.
                return this.fileType ?? (this.fileType = this.GetFileType()).Value;
            }
        }

        /// <summary>
        /// Gets the directory.
        /// </summary>
        public DirectoryInfo Directory
        {
            get
            {
                return this.applicationProcessFileInfo?.Directory ?? new DirectoryInfo(Resources.FileReferenceNotSet);
            }
        }

        /// <summary>
        /// Gets the directory name.
        /// </summary>
        public string DirectoryName
        {
            get
            {
                return this.applicationProcessFileInfo?.DirectoryName ?? Resources.FileReferenceNotSet;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the file exists.
        /// </summary>
        public bool Exists
        {
            get
            {
                if (this.applicationProcessFileInfo != null)
                {
                    // Refresh rereads the file state, so a copy deleted after assignment reports
                    // false.
                    this.applicationProcessFileInfo.Refresh();
                    return this.applicationProcessFileInfo.Exists;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets the file length in bytes.
        /// </summary>
        public long Length
        {
            get { return this.applicationProcessFileInfo == null ? -1 : this.applicationProcessFileInfo.Length; }
        }

        /// <summary>
        /// Gets the file name.
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// Gets the absolute path.
        /// </summary>
        public string Path
        {
            get
            {
                // Joins the relative parts left to right, starting from an empty string. For
                // example, ["Files","Model"] with Name "a.vpu" gives Files\Model\a.vpu on Windows,
                // and an empty array gives just Name.
                string result = this.PreferredRelativePath.Aggregate(string.Empty, System.IO.Path.Combine);
                result = System.IO.Path.Combine(result, this.Name);

                return result;
            }
        }

        /// <summary>
        /// Gets the fully qualified path, including the file name.
        /// </summary>
        public string FullName
        {
            get { return this.applicationProcessFileInfo?.FullName ?? Resources.FileReferenceNotSet; }
        }

        /// <summary>
        /// Gets the checksum of the file.
        /// </summary>
        public virtual IChecksum Checksum { get; set; }

        /// <summary>
        /// Gets the preferred relative path.
        /// </summary>
        public virtual string[] PreferredRelativePath { get; set; }
        #endregion

        /// <summary>
        /// The fixed extensions are checked first, ignoring case, so ".VPU" and ".vpu" both match.
        /// Without a source file the result is OtherFileType.
        /// </summary>
        private FileType GetFileType()
        {
            if (this.tempFileInfo == null)
            {
                return FileType.OtherFileType;
            }

            var extension = this.tempFileInfo.Extension;

            if (string.Equals(extension, ".vap", StringComparison.InvariantCultureIgnoreCase))
            {
                return FileType.ApplicationDescriptionFile;
            }

            if (string.Equals(extension, ".ssd", StringComparison.InvariantCultureIgnoreCase))
            {
                return FileType.SystemStructureDescriptionFile;
            }

            if (string.Equals(extension, ".vpu", StringComparison.InvariantCultureIgnoreCase))
            {
                return FileType.ApplicationProcessDescriptionFile;
            }

            if (string.Equals(extension, ".a2l", StringComparison.InvariantCultureIgnoreCase))
            {
                return FileType.Asam2LevelMeasurementSystemFile;
            }

            if (string.Equals(extension, ".trz", StringComparison.InvariantCultureIgnoreCase))
            {
                return FileType.DownloadFile;
            }

            if (string.Equals(extension, ".sdf", StringComparison.InvariantCultureIgnoreCase))
            {
                return FileType.SignalTableFile;
            }

            if (string.Equals(extension, ".syt", StringComparison.InvariantCultureIgnoreCase))
            {
                return FileType.RealTimeDatabaseFile;
            }

            if (string.Equals(extension, ".sym", StringComparison.InvariantCultureIgnoreCase))
            {
                return FileType.SymbolFile;
            }

            if (string.Equals(extension, ".expswcfg", StringComparison.InvariantCultureIgnoreCase))
            {
                return FileType.ExperimentSoftwareConfigurationFile;
            }

            if (string.Equals(extension, ".mis", StringComparison.InvariantCultureIgnoreCase))
            {
                return FileType.MeasurementInformationFile;
            }

            if (string.Equals(extension, ".hex", StringComparison.InvariantCultureIgnoreCase))
            {
                return FileType.HexFile;
            }

            // Only an application process parent can refine .trc files or match the extensions set
            // in its target simulation file settings. Other parents fall through to OtherFileType.
            var applicationProcess = this.parent as IApplicationProcess;

            if (string.Equals(extension, ".trc", StringComparison.InvariantCultureIgnoreCase))
            {
                // Without an application process parent whose DsDaqService has a value, a trace
                // file stays TraceFileBeforeValidation. Otherwise HasAddressInformationInTrc
                // chooses between the two address variants.
                if (applicationProcess == null)
                {
                    return FileType.TraceFileBeforeValidation;
                }

                if (!applicationProcess.ExperimentConfiguration.DsDaqService.HasValue)
                {
                    return FileType.TraceFileBeforeValidation;
                }

                return !applicationProcess.ExperimentConfiguration.DsDaqService.Value.HasAddressInformationInTrc ?
                           FileType.TraceFileNotContainingAddressInformation : FileType.TraceFileContainingAddressInformation;
            }

            // Configured extensions are compared in the order map, debug, custom download, so if
            // two settings share an extension the earlier one wins.
            if (applicationProcess != null)
            {
                ITargetSimulationFileSettings tsFileSettings = applicationProcess.TargetSimulationModule.TargetSimulationFileSettings;
                if (string.Equals(extension, tsFileSettings.MapFileExtension, StringComparison.InvariantCultureIgnoreCase))
                {
                    return FileType.MapFile;
                }

                if (string.Equals(extension, tsFileSettings.DebugFileExtension, StringComparison.InvariantCultureIgnoreCase))
                {
                    return FileType.DebugFile;
                }

                if (string.Equals(extension, tsFileSettings.CustomDownloadFileExtension, StringComparison.InvariantCultureIgnoreCase))
                {
                    return FileType.CustomDownloadFile;
                }
            }

            return FileType.OtherFileType;
        }

        private static void CheckFilePathLength(string filePath)
        {
            // For example, a path of 247 characters passes, while one of 248 is reported as a
            // validation error and then thrown.
            if (filePath.Length >= MaximumFileLength)
            {
                var message = string.Format(Resources.FileNameTooLong, filePath);
                VeosMessageForwarder.Default.Submit(new ValidationError(message));

                throw new ModelControllerException(message);
            }
        }

        internal static void Assign2WorkingDirectory(IFileReference fileReference, string workingDirectory)
        {
            // The cast requires a FileReference, and the target file name comes from the source
            // file rather than from Name.
            var fileRef = (FileReference)fileReference;

            string targetPath = System.IO.Path.Combine(workingDirectory,
                                             fileRef.PreferredRelativePath.Aggregate(string.Empty, System.IO.Path.Combine),
                                             fileRef.tempFileInfo.Name);

            CheckFilePathLength(targetPath);

            // GetDirectoryName returns null for a root path, which is reported instead of copied.
            var directoryName = System.IO.Path.GetDirectoryName(targetPath);
            if (directoryName != null)
            {
                if (!System.IO.Directory.Exists(directoryName))
                {
                    System.IO.Directory.CreateDirectory(directoryName);
                }

                // Resetting to Normal clears flags such as read-only on an existing copy, so the
                // overwrite below can proceed.
                if (File.Exists(targetPath))
                {
                    File.SetAttributes(targetPath, FileAttributes.Normal);
                }

                // Overwrites any existing file. The existence check after it reports a missing
                // copy as a message rather than an exception and leaves the reference unchanged.
                File.Copy(fileRef.tempFileInfo.FullName, targetPath, true);
                if (!File.Exists(targetPath))
                {
                    VeosMessageForwarder.Default.Submit(new FileNotFound(targetPath));
                }
                else
                {
                    // From here on, the disk-based getters and Name describe the copy.
                    fileRef.applicationProcessFileInfo = new FileInfo(targetPath);
                    fileRef.Name = fileRef.applicationProcessFileInfo.Name;
                }
            }
            else
            {
                VeosMessageForwarder.Default.Submit(new FileNotFound("the directory is not valid: " + targetPath));
            }
        }

        internal void SetOriginalFilePath(string filePath)
        {
            // Only the first call takes effect; later paths are ignored.
            if (this.tempFileInfo == null)
            {
                this.tempFileInfo = new FileInfo(filePath);
            }
        }

        #region IChildSimulationObject<INamedSimulationEntity> Members

        /// <summary>
        /// Gets the parent of the file reference.
        /// </summary>
        public INamedSimulationEntity Parent
        {
            get
            {
                return this.parent;
            }
        }

        /// <summary>
        /// The checksum, if present, must be a Checksum instance and gets the same parent.
        /// </summary>
        internal void SetParent(INamedSimulationEntity newParent)
        {
            this.parent = newParent;
            ((Checksum)this.Checksum)?.SetParent(this.parent);
        }
        #endregion

        /// <summary>
        /// An empty array lets Path and Assign2WorkingDirectory aggregate without a null check.
        /// </summary>
        public FileReference()
        {
            this.PreferredRelativePath = [];
        }
    }
}
