/*
 * Edits the VPU-level properties of a simulation process: metadata, file-system identifier and
 * source container. These sit on top of the naming edits inherited from NamedEntityServices. Each
 * edit becomes a command executed in the current transaction. An invalid file-system identifier is
 * reported as a validation message rather than thrown, and the call then leaves the model
 * unchanged.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.VpuCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Properties;
using torneTec.Veos.Components.ModelController.Services.BaseServices;
using torneTec.Veos.Libraries.DataModel;
using torneTec.Veos.Libraries.VeosCore.FileSystem;
using torneTec.Veos.Libraries.VeosCore.MessageHandling;
using System;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects;
using torneTec.Veos.Components.ModelController.Messages;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices;

internal class VpuServices : NamedEntityServices,
                             IVpuServices
{
    #region == Constructor ==

    public VpuServices(IVpu vpu,
                       Transaction currentTransaction)
        : base(vpu, currentTransaction)
    {
    }

    #endregion

    #region == Protected Content ==

    protected IVpu Vpu
    {
        get
        {
            return (IVpu) this.ServicedObject;
        }
    }

    #endregion

    #region == IVpuServices ==

    public void SetMetaData(IProcessMetaData metaData)
    {
        ServiceProvider.CheckNull(metaData);
        if (metaData == this.Vpu.MetaData) // same data means nothing to be done
        {
            return;
        }

        var command = new SetProcessMetaDataCommand(this.Vpu, metaData as ProcessMetaData);
        command.Execute(this.CurrentTransaction);
    }

    public void SetFileSystemIdentifier(String fileName)
    {
        // Validation runs only when the identifier differs from the current one, so an unchanged
        // identifier is never checked again.
        if (this.Vpu.FileSystemIdentifier != fileName)
        {
            // A failed validation submits a ValidationError to the default message forwarder and
            // returns without an exception. A null name appears as "null" in the message text.
            if (!FileSystemHelper.IsValidFileSystemIdentifier(fileName, true))
            {
                var message = string.Format(Resources.InvalidFileSystemIdentifierString, fileName ?? "null");
                VeosMessageForwarder.Default.Submit(new ValidationError(message));
                return;
            }

            var command = new SetVpuFileSystemIdentifierCommand(this.Vpu, fileName);

            command.Execute(this.CurrentTransaction);
        }
    }

    public void SetSourceContainer(ISourceContainer sourceContainer)
    {
        // There is no comparison with the current container, so a command is executed even when
        // the same container is passed again.
        ServiceProvider.CheckNull(sourceContainer);
        var command = new SetVpuSourceContainerCommand(this.Vpu, sourceContainer as SourceContainer);
        command.Execute(this.CurrentTransaction);
    }

    #endregion
}
