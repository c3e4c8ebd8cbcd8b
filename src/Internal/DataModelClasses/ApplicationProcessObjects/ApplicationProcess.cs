/*
 * Builds an application-process model object whose construction fills it with placeholders:
 * Initialize creates metadata, a target simulation module, file references with a not-set
 * checksum, target software and an experiment configuration, and calls SetParent(this) on most of
 * them. Ports, port groups and bus connectors live in read-only collections that only this
 * assembly changes through the internal Add and Remove methods. Import options sit in a nullable
 * wrapper that SetImportOptions and ResetImportOptions update in place. The recursive getters
 * lazily walk port groups, then flatten their ports and signals, and Destroy removes the working
 * directory named by the file references.
 */
using System;
using System.Collections.Generic;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Properties;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.FileSystem;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects
{
    internal class ApplicationProcess : Vpu, IApplicationProcess
    {
        /// <summary>
        /// The wrapper instance is never replaced; only its Value changes, so a caller holding the
        /// ImportOptions object sees later Set and Reset calls.
        /// </summary>
        private readonly SimulationObjectNullable<IImportOptions> importOptions;
        private readonly ReadOnlyNamedEntityCollection<IPort> ports;
        private readonly ReadOnlyNamedEntityCollection<IPortGroup> portGroups;
        private readonly ReadOnlyNamedEntityCollection<IBusConnector> busConnectors;

        public bool CodeCoverageSupported
        {
            get
            {
                // Each check guards the next, so a missing FileReferences or an empty code
                // coverage file yields false instead of a null dereference.
                return (FileReferences is not null) &&
                       FileReferences.CodeCoverageFile.HasValue &&
                       (FileReferences.CodeCoverageFile.Value!.FileType == FileType.ApplicationCodeCoverageBinary);
            }
        }

        /// <summary>
        /// Runs from the SimulationObject constructor before this class's constructor body, so the
        /// ports, port groups, bus connectors and import options fields are still null here and
        /// must not be used.
        /// </summary>
        internal override void Initialize()
        {
            base.Initialize();
            FillApplicationProcessWithDummyData();
            IsReadOnly = false;
        }

        private void FillApplicationProcessWithDummyData()
        {
            // Both timestamps take the current UTC time and the author is Environment.UserName;
            // every other text field gets the DefaultString resource or an empty string as a
            // placeholder.
            ProcessMetaData metaData = new ProcessMetaData
                                       {
                                           CreationDateTimeUtc = DateTime.UtcNow,
                                           Description = string.Empty,
                                           Author = Environment.UserName,
                                           ExportingTool = Resources.DefaultString,
                                           ModelCreationDateTimeUtc = DateTime.UtcNow,
                                           SourceType = Resources.DefaultString,
                                           SourceVersion = Resources.DefaultString,
                                       };
            metaData.SetParent(this);
            MetaData = metaData;
            TargetSimulationModule module = new TargetSimulationModule
                                            {
                                                Name = Resources.DefaultString,
                                                CompilerName = Resources.DefaultString,
                                                ModifiedAgainstInstallation = false,
                                                TargetBoard = Resources.DefaultString,
                                                TargetSimulationFileSettings = new TargetSimulationFileSettings
                                                                               {
                                                                                   DebugFileExtension = Resources.DefaultString,
                                                                                   MapFileExtension = Resources.DefaultString,
                                                                                   CustomDownloadFileExtension = Resources.DefaultString,
                                                                               },
                                                OsType = OsType.VEOS,
                                            };
            module.SetParent(this);
            TargetSimulationModule = module;
            // The checksum value is the FileReferenceNotSet resource rather than a computed hash,
            // paired with SHA-512 as its algorithm; the download file's original path gets the
            // same marker.
            Checksum checksum = new Checksum
                                {
                                    Value = Resources.FileReferenceNotSet,
                                    Algorithm = ChecksumAlgorithm.Sha512,
                                };
            FileReference fileReference = new FileReference { PreferredRelativePath = new[] { Resources.DefaultString }, Checksum = checksum };
            fileReference.SetOriginalFilePath(Resources.FileReferenceNotSet);
            fileReference.SetParent(this);
            ApplicationProcessFileReferences processFileReferences = new ApplicationProcessFileReferences
                                                                     {
                                                                         DownloadFile = fileReference,
                                                                     };
            processFileReferences.SetParent(this);
            FileReferences = processFileReferences;
            // A base step size of 1 is the placeholder default.
            TargetSoftware targetSoftware = new TargetSoftware { BaseStepSize = 1 };
            TargetSoftware = targetSoftware;
            targetSoftware.SetParent(this);
            ExperimentationConfiguration experimentConfiguration = new ExperimentationConfiguration();
            ExperimentConfiguration = experimentConfiguration;
            experimentConfiguration.SetParent(this);
        }

        public void Destroy()
        {
            // Precondition: FileReferences must be a non-null ApplicationProcessFileReferences,
            // since null makes the WorkingDirectory read throw NullReferenceException and another
            // implementation makes the cast throw InvalidCastException.
            ApplicationProcessFileReferences processFileReferences = (ApplicationProcessFileReferences)FileReferences;
            if (processFileReferences.WorkingDirectory is not null)
            {
                DirectoryAccess accessor = new DirectoryAccess(((ApplicationProcessFileReferences)FileReferences).WorkingDirectory);
                // Delete is only called when the accessor reports that the directory exists, so a
                // null or already removed working directory leaves nothing to do.
                if (accessor.Exists)
                {
                    accessor.Delete(true);
                }
            }
        }

        public virtual IApplicationProcessFileReferences FileReferences
        {
            get;
            set;
        }

        public virtual ApplicationProcessKind ApplicationProcessKind
        {
            get;
            set;
        }

        public virtual string ApplicationProcessSimulationDenialReason
        {
            get;
            set;
        }

        public virtual IExperimentationConfiguration ExperimentConfiguration
        {
            get;
            set;
        }

        public virtual uint ModelConfigurationId
        {
            get;
            set;
        }

        public virtual ITargetSimulationModule TargetSimulationModule
        {
            get;
            set;
        }

        public virtual ITargetSoftware TargetSoftware
        {
            get;
            set;
        }

        public virtual ISimulationObjectNullable<IImportOptions> ImportOptions => importOptions;

        internal void SetImportOptions(IImportOptions importOptions) => this.importOptions.Value = importOptions;

        internal void ResetImportOptions() => importOptions.Value = null;

        public virtual IVpu ParentProcess
        {
            get;
            set;
        }

        public virtual IReadOnlyNamedEntityCollection<IPort> Ports => ports;

        /// <summary>
        /// Add and Remove are internal, so outside this assembly the collections can only be read.
        /// </summary>
        internal void AddPort(IPort port) => ports.Add(port);

        internal void RemovePort(IPort port) => ports.Remove(port);

        public virtual IReadOnlyNamedEntityCollection<IPortGroup> PortGroups => portGroups;

        internal void AddPortGroup(IPortGroup portGroup) => portGroups.Add(portGroup);

        internal void RemovePortGroup(IPortGroup portGroup) => portGroups.Remove(portGroup);

        public virtual IReadOnlyNamedEntityCollection<IBusConnector> BusConnectors => busConnectors;

        internal void AddBusConnector(IBusConnector busConnector) => busConnectors.Add(busConnector);

        internal void RemoveBusConnector(IBusConnector busConnector) => busConnectors.Remove(busConnector);

        /// <summary>
        /// Each collection starts from an empty array of source collections; entries arrive only
        /// through the internal Add methods.
        /// </summary>
        public ApplicationProcess()
        {
            importOptions = new SimulationObjectNullable<IImportOptions>();
            ports = new ReadOnlyNamedEntityCollection<IPort>(Array.Empty<IReadOnlyEntityCollection<IPort>>());
            portGroups = new ReadOnlyNamedEntityCollection<IPortGroup>(Array.Empty<IReadOnlyEntityCollection<IPortGroup>>());
            busConnectors = new ReadOnlyNamedEntityCollection<IBusConnector>(Array.Empty<IReadOnlyEntityCollection<IBusConnector>>());
        }

        /// <summary>
        /// Yields the direct ports first, then the ports of each group in the order
        /// GetPortGroupsRecursively returns them; the walk is lazy and reruns on every enumeration,
        /// so it reflects the collections at that time.
        /// </summary>
        public IEnumerable<IPort> GetPortsRecursively()
        {
            foreach (IPort port in Ports)
            {
                yield return port;
            }

            foreach (IPortGroup portGroup in GetPortGroupsRecursively())
            {
                foreach (var port in portGroup.Ports)
                {
                    yield return port;
                }
            }
        }

        /// <summary>
        /// Post-order: for top-level groups A then B, the result is whatever
        /// A.GetPortGroupsRecursively yields, then A, then B's results, then B.
        /// </summary>
        public IEnumerable<IPortGroup> GetPortGroupsRecursively()
        {
            foreach (IPortGroup portGroup in PortGroups)
            {
                foreach (IPortGroup recursivePortGroup in portGroup.GetPortGroupsRecursively())
                {
                    yield return recursivePortGroup;
                }

                yield return portGroup;
            }
        }

        /// <summary>
        /// Signals come port by port in GetPortsRecursively order, each port adding what its own
        /// GetInSignalsRecursively yields.
        /// </summary>
        public IEnumerable<IInSignal> GetInSignalsRecursively()
        {
            foreach (IPort port in GetPortsRecursively())
            {
                foreach (IInSignal inSignal in port.GetInSignalsRecursively())
                {
                    yield return inSignal;
                }
            }
        }

        /// <summary>
        /// Same port order as the in-signal walk, using each port's GetOutSignalsRecursively.
        /// </summary>
        public IEnumerable<IOutSignal> GetOutSignalsRecursively()
        {
            foreach (IPort port in GetPortsRecursively())
            {
                foreach (IOutSignal outSignal in port.GetOutSignalsRecursively())
                {
                    yield return outSignal;
                }
            }
        }
    }
}
