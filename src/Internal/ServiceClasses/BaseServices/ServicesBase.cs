/*
 * Holds the object a service edits and the transaction its commands run in, for every service
 * class derived from it.
 */
using torneTec.Veos.Components.ModelController.Exceptions;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.BaseServices;

internal abstract class ServicesBase
{
    protected readonly ISimulationObject ServicedObject;

    #region == Constructor ==

    protected ServicesBase(ISimulationObject simulationObject,
                           Transaction currentTransaction)
    {
        this.ServicedObject = simulationObject;
        this.CurrentTransaction = currentTransaction;
    }

    #endregion

    #region == Protected Members ==

    /// <summary>
    /// Derived services can replace the transaction after construction through the protected
    /// setter.
    /// </summary>
    protected Transaction CurrentTransaction
    {
        get;
        set;
    }

    #endregion
}
