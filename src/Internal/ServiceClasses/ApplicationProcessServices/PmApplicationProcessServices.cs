/*
 * Adds editing of the read-only flag, the description file and the version to the application
 * process services. Each edit is executed as a command in the inherited current transaction. Only
 * the read-only flag is compared with the current value first; the description file and version
 * setters create a command on every call.
 */
using System;
using torneTec.Veos.Components.ModelController.Exceptions;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.DeepCopyCommands;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.VpuCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Properties;
using torneTec.Veos.Components.ModelController.Services.ApplicationProcessServices;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.FileSystem;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.ApplicationProcessServices;

/// <summary>
/// Provides a service class that exposes Application Process specific methods.
/// </summary>
internal class PmApplicationProcessServices : ApplicationProcessServices,
                                              IPmApplicationProcessServices
{
    #region == Constructor ==

    /// <summary>
    /// Adds no state of its own; everything, including the bus and port helpers, is set up by the
    /// base constructor.
    /// </summary>
    public PmApplicationProcessServices(ApplicationProcess applicationProcess,
                                        Transaction currentTransaction)
        : base(applicationProcess, currentTransaction)
    {
    }

    #endregion

    #region IPmApplicationProcessServices

    /// <inheritdoc />
    public void SetIsReadOnly(bool isReadOnly)
    {
        if (this.ApplicationProcess.IsReadOnly != isReadOnly)
        {
            var command
                = new SetIsReadOnlyCommand(this.ApplicationProcess, isReadOnly);
            command.Execute(this.CurrentTransaction);
        }
    }

    /// <inheritdoc />
    public void SetDescriptionFile(IFileReference descriptionFile)
    {
        ServiceProvider.CheckNull(descriptionFile);

        // Before the command runs, the file reference is assigned to the working directory of the
        // process's file references. The direct cast to ApplicationProcessFileReferences throws
        // InvalidCastException if FileReferences holds another implementation.
        FileReference.Assign2WorkingDirectory(descriptionFile,
                                          ((ApplicationProcessFileReferences) this.ApplicationProcess.FileReferences).WorkingDirectory);

        // The command expects the concrete FileReference type, so the interface argument is
        // converted with as.
        var command
                = new SetDescriptionFileCommand(this.ApplicationProcess, descriptionFile as FileReference);
              

        command.Execute(this.CurrentTransaction);
    }

    /// <inheritdoc />
    public void SetVersion(String version)
    {
        // The version text gets no format check and is not compared with the current version, so
        // repeated identical calls each execute a command.
        ServiceProvider.CheckNull(version);
        var command
            = new SetVersionCommand(this.ApplicationProcess, version);
        command.Execute(this.CurrentTransaction);
    }

    #endregion
}
