/*
 * Describes a file used by the model. SetOriginalFilePath first records where the file comes from.
 * Assign2WorkingDirectory then copies it into a working directory below PreferredRelativePath, and
 * after that Directory, Exists, Length and FullName describe the copy. Before the copy they fall
 * back to a "not set" resource text, false or -1. The file type comes from the original file's
 * extension, for some extensions together with the parent application process's settings, and is
 * cached the first time it is read.
 */
namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ImmutableObjects
{
    using System;
    using System.IO;
    using Exceptions;
    using Libraries.DataModel;
    using Libraries.VeosCore.MessageHandling;
    using ModelController.Internal.DataModelClasses.Base;
    using ModelController.Messages;
    using ModelController.Properties;

    internal class FileReference : ImmutableObject, IFileReference
    {
        /// <summary>
        /// Points at the copy in the working directory; stays null until Assign2WorkingDirectory
        /// has copied the file and confirmed it exists.
        /// </summary>
        private FileInfo applicationProcessFileInfo;
        /// <summary>
        /// Original source file; set once by SetOriginalFilePath, and used for the file type and as
        /// the copy source.
        /// </summary>
        private FileInfo tempFileInfo;
        /// <summary>
        /// Cached file type; null means it has not been computed yet.
        /// </summary>
        private FileType? fileType;

        /// <summary>
        /// Paths of 248 characters or more are rejected, because the check uses &gt;=.
        /// </summary>
        private const int MaximumFileLength = 248;

        private INamedSimulationEntity parent;

        public FileReference()
        {
            // Starts as an empty array so the Aggregate in Path and Assign2WorkingDirectory needs
            // no null check.
            PreferredRelativePath = new string[0];
        }

        public override void Initialize()
        {
            base.Initialize();

            Name = Resources.FileReferenceNotSet;
        }

        /// <summary>
        /// Computed on first read and cached. If it is read before SetOriginalFilePath or
        /// SetParent, it stays Unknown or the generic result even after those calls.
        /// </summary>
        public FileType FileType => fileType ?? (FileType)(fileType = GetFileType());

        public string Name { get; set; }

        public IChecksum Checksum { get; set; }

        public DirectoryInfo Directory => applicationProcessFileInfo?.Directory ?? new DirectoryInfo(Resources.FileReferenceNotSet);

        public string DirectoryName => applicationProcessFileInfo?.DirectoryName ?? Resources.FileReferenceNotSet;

        public bool Exists
        {
            get
            {
                if (applicationProcessFileInfo != null)
                {
                    // Refresh forces FileInfo to re-query the disk, so the result reflects the
                    // file's current state rather than the state when the FileInfo was created.
                    applicationProcessFileInfo.Refresh();
                    return applicationProcessFileInfo.Exists;
                }

                return false;
            }
        }

        /// <summary>
        /// -1 means no copy has been assigned. FileInfo.Length throws if the copied file has since
        /// been deleted.
        /// </summary>
        public long Length => applicationProcessFileInfo?.Length ?? -1;

        public string FullName => applicationProcessFileInfo?.FullName ?? Resources.FileReferenceNotSet;

        public string[] PreferredRelativePath { get; set; }

        public string Path
        {
            get
            {
                var result = string.Empty;
                // Folds the relative segments with Path.Combine, starting from an empty string.
                // For example, {"a","b"} with Name "x.vap" gives a\b\x.vap on Windows. The result
                // is relative and does not include the working directory.
                result = System.Linq.Enumerable.Aggregate(this.PreferredRelativePath, result, System.IO.Path.Combine);

                result = System.IO.Path.Combine(result, this.Name);
                return result;
            }
        }

        public INamedSimulationEntity Parent => parent;

        /// <summary>
        /// Passes the parent on to the checksum as well. The cast requires Checksum to be null or
        /// the internal Checksum type.
        /// </summary>
        internal void SetParent(INamedSimulationEntity newParent)
        {
            parent = newParent;
            ((Checksum)Checksum)?.SetParent(parent);
        }

        /// <summary>
        /// Extensions are compared exactly and case-sensitively, and FileInfo.Extension includes
        /// the dot, so ".VAP" does not match ".vap". Fixed extensions are checked first, then
        /// ".trc", then the extensions configured for the parent process.
        /// </summary>
        private FileType GetFileType()
        {
            if (tempFileInfo == null)
            {
                return FileType.Unknown;
            }

            var extension = tempFileInfo.Extension;

            if (string.Equals(extension, ".vap", StringComparison.InvariantCulture))
            {
                return FileType.Vap;
            }

            if (string.Equals(extension, ".ssd", StringComparison.InvariantCulture))
            {
                return FileType.Ssd;
            }

            if (string.Equals(extension, ".vpu", StringComparison.InvariantCulture))
            {
                return FileType.Vpu;
            }

            if (string.Equals(extension, ".a2l", StringComparison.InvariantCulture))
            {
                return FileType.A2L;
            }

            if (string.Equals(extension, ".trz", StringComparison.InvariantCulture))
            {
                return FileType.Trz;
            }

            if (string.Equals(extension, ".sdf", StringComparison.InvariantCulture))
            {
                return FileType.Sdf;
            }

            if (string.Equals(extension, ".syt", StringComparison.InvariantCulture))
            {
                return FileType.MapFileAlternate;
            }

            if (string.Equals(extension, ".sym", StringComparison.InvariantCulture))
            {
                return FileType.Sym;
            }

            if (string.Equals(extension, ".expswcfg", StringComparison.InvariantCulture))
            {
                return FileType.ExportedSoftwareConfigurationFile;
            }

            if (string.Equals(extension, ".mis", StringComparison.InvariantCulture))
            {
                return FileType.Mis;
            }

            if (string.Equals(extension, ".hex", StringComparison.InvariantCulture))
            {
                return FileType.Hex;
            }

            // Null when the parent is not an application process; the process-dependent checks
            // below then fall through.
            var process = parent as IApplicationProcess;

            if (string.Equals(extension, ".trc", StringComparison.InvariantCulture))
            {
                // Without a process or a DsDaq service, the trace file is only classified as the
                // generic Trc type.
                if (process == null || !process.ExperimentConfiguration.DsDaqService.HasValue)
                {
                    return FileType.Trc;
                }

                return process.ExperimentConfiguration.DsDaqService.Value.HasAddressInformationInTrc
                    ? FileType.TrcWithAddressInformation
                    : FileType.TrcWithoutAddressInformation;
            }

            if (process != null)
            {
                var targetSimulationFileSettings = process.TargetSimulationModule.TargetSimulationFileSettings;
                // Checked in order map, debug, custom download, so if two settings share an
                // extension the earlier type wins.
                if (string.Equals(extension, targetSimulationFileSettings.MapFileExtension, StringComparison.InvariantCulture))
                {
                    return FileType.MapFile;
                }

                if (string.Equals(extension, targetSimulationFileSettings.DebugFileExtension, StringComparison.InvariantCulture))
                {
                    return FileType.DebugFile;
                }

                if (string.Equals(extension, targetSimulationFileSettings.CustomDownloadFileExtension, StringComparison.InvariantCulture))
                {
                    return FileType.CustomDownloadFile;
                }
            }

            return FileType.Unknown;
        }

        /// <summary>
        /// Reports a validation error and then throws, so the caller stops before any directory is
        /// created or file copied.
        /// </summary>
        private static void CheckFilePathLength(string filePath)
        {
            if (filePath.Length >= MaximumFileLength)
            {
                var message = string.Format(Resources.FileNameTooLong, filePath);
                VeosMessageForwarder.Default.Submit(new ValidationError(message));
                throw new ModelControllerException(message);
            }
        }

        /// <summary>
        /// Target path = working directory + folded PreferredRelativePath + original file name.
        /// SetOriginalFilePath must have been called first, and the argument must be the internal
        /// FileReference type.
        /// </summary>
        internal static void Assign2WorkingDirectory(IFileReference fileReference, string workingDirectory)
        {
            var internalFileReference = (FileReference)fileReference;

            var applicationProcessFilepath = System.IO.Path.Combine(workingDirectory, System.Linq.Enumerable.Aggregate(
                internalFileReference.PreferredRelativePath,
                "",
                System.IO.Path.Combine), internalFileReference.tempFileInfo.Name);
            CheckFilePathLength(applicationProcessFilepath);
            // GetDirectoryName returns null for a root path, which leads to the error branch
            // below.
            var directory = System.IO.Path.GetDirectoryName(applicationProcessFilepath);
            if (directory != null)
            {
                if (!System.IO.Directory.Exists(directory))
                {
                    System.IO.Directory.CreateDirectory(directory);
                }

                if (File.Exists(applicationProcessFilepath))
                {
                    // Clears attributes such as read-only on an existing target, since File.Copy
                    // with overwrite fails on a read-only destination.
                    File.SetAttributes(applicationProcessFilepath, FileAttributes.Normal);
                }

                File.Copy(internalFileReference.tempFileInfo.FullName, applicationProcessFilepath, true);

                // If the copy is not found, the error is reported and the previous copy location
                // and Name stay as they were.
                if (File.Exists(applicationProcessFilepath) == false)
                {
                    VeosMessageForwarder.Default.Submit(new FileNotFound(applicationProcessFilepath));
                    return;
                }

                internalFileReference.applicationProcessFileInfo = new FileInfo(applicationProcessFilepath);
                // Name becomes the copied file's name, so Path afterwards ends in that name.
                internalFileReference.Name = internalFileReference.applicationProcessFileInfo.Name;
            }
            else
            {
                VeosMessageForwarder.Default.Submit(new FileNotFound("the directory is not valid: " + applicationProcessFilepath));
            }
        }

        /// <summary>
        /// The first call wins; later calls with another path are ignored.
        /// </summary>
        internal void SetOriginalFilePath(string filePath)
        {
            if (tempFileInfo == null)
            {
                tempFileInfo = new FileInfo(filePath);
            }
        }
    }
}
