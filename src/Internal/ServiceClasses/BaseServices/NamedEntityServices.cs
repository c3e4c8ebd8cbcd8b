/*
 * Edits the name and foreign reference of a named simulation entity, creating a command in the
 * current transaction only when the value actually changes. It is the base for the VPU and bus
 * connector services.
 */
using System;
using torneTec.Veos.Components.ModelController.Exceptions;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BasicCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Services.BaseServices;
using torneTec.Veos.Components.ModelController.Properties;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices;

internal class NamedEntityServices : ServicesBase,
                                     INamedEntityServices
{
    #region == Constructor ==

    public NamedEntityServices(INamedSimulationEntity simulationEntity,
                               Transaction currentTransaction)
        : base(simulationEntity, currentTransaction)
    {
    }

    #endregion

    #region == Private Members ==

    private INamedSimulationEntity ServicedEntity
    {
        get
        {
            return (INamedSimulationEntity) this.ServicedObject;
        }
    }

    #endregion

    #region == INamedEntityServices ==

    public virtual void SetName(String name)
    {
        // Whitespace is trimmed before comparing. For example, "  Engine " becomes "Engine", and
        // the call does nothing if that is already the name. The ?. operator keeps null as null.
        name = name?.Trim();
        if (name != this.ServicedEntity.Name)
        {
            // The entity is cast to the concrete NamedSimulationEntity that the command works on.
            var command = new SetNamedEnitityNameCommand(this.ServicedEntity as NamedSimulationEntity, name);
            command.Execute(this.CurrentTransaction);
        }
    }

    /// <summary>
    /// Unlike SetName, the foreign reference is compared and stored without trimming.
    /// </summary>
    public void SetForeignReference(string foreignReference)
    {
        if (foreignReference != this.ServicedEntity.ForeignReference)
        {
            var command = new SetNamedEntityForeignReferenceCommanad(this.ServicedEntity as NamedSimulationEntity,
                                                                     foreignReference);
            command.Execute(this.CurrentTransaction);
        }
    }

    #endregion
}
