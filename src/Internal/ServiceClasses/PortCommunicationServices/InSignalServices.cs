/*
 * Wraps a typed input signal and applies changes to its initial values and element count as
 * commands on the current transaction. Each setter first compares the requested value with the
 * signal's current state. It runs a command only when they differ, so unchanged calls record
 * nothing in the transaction.
 */
using System.Globalization;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication.Generic;
using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.SignalCommands;
using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
using torneTec.Veos.Components.ModelController.Services.PortCommunicationServices;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.PortCommunicationServices;

internal class InSignalServices<TSignalDataType> : SignalServices, IInSignalServices<TSignalDataType> where TSignalDataType : struct, IConvertible
{
    public InSignalServices(IInSignal inSignal, Transaction currentTransaction) : base(inSignal, currentTransaction)
    {
    }

    /// <summary>
    /// Casts the serviced object back to its typed form. The object passed to the constructor must
    /// be an InSignal of the same element type, or this throws InvalidCastException on first use.
    /// </summary>
    private InSignal<TSignalDataType> InSignal => (InSignal<TSignalDataType>)ServicedObject;

    public void SetInitialValues(TSignalDataType[] initialValues)
    {
        ServiceProvider.CheckNull(initialValues);
        // The null check runs before InitialValuesChanged reads the array's length and elements.
        if (InitialValuesChanged(initialValues))
        {
            SetInitialValuesCommand<TSignalDataType> command = new(InSignal, initialValues);
            command.Execute(CurrentTransaction);
        }
    }

    private bool InitialValuesChanged(TSignalDataType[] initialValues)
    {
        // For variable-size signals, a different length alone counts as a change, for example
        // stored [1, 2] against new [1, 2, 0].
        if (InSignal.IsVariableSize && InSignal.InitialValues.Length != initialValues.Length)
        {
            return true;
        }

        // Walks the indices from the last down to zero. For fixed-size signals the count is
        // NumberOfElements, and a missing entry on either side is read as default, so with three
        // elements stored [1, 2] equals new [1, 2, 0].
        for (int i = (int)(InSignal.IsVariableSize ? (uint)InSignal.InitialValues.Length : InSignal.NumberOfElements); i > 0; i--)
        {
            int actualInitialValueIndex = i - 1;
            TSignalDataType actualInitialValue = actualInitialValueIndex < InSignal.InitialValues.Length ? InSignal.InitialValues[actualInitialValueIndex] : default;
            TSignalDataType newInitialValue = actualInitialValueIndex < initialValues.Length ? initialValues[actualInitialValueIndex] : default;
            if (!actualInitialValue.Equals(newInitialValue))
            {
                return true;
            }

            if ((typeof(TSignalDataType) == typeof(double) || typeof(TSignalDataType) == typeof(float)) && (Math.Abs(actualInitialValue.ToDouble(CultureInfo.InvariantCulture) - newInitialValue.ToDouble(CultureInfo.InvariantCulture)) >= double.Epsilon))
            {
                return true;
            }
        }

        return false;
    }

    public override void SetNumberOfElements(uint numberOfElements)
    {
        // Compares against the current count so an unchanged size issues no command.
        if (InSignal.NumberOfElements != numberOfElements)
        {
            SetNumberOfElementsInPortCommand<TSignalDataType> command = new(InSignal, numberOfElements);
            command.Execute(CurrentTransaction);
        }
    }
}
