/*
 * Replaces an in-signal's initial values undoably, fitting them to the element count at execute
 * time; undo reassigns the array read at construction.
 */
using System;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication.Generic;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.SignalCommands
{
    internal class SetInitialValuesCommand<TSignalDataType> : AbstractCommand
        where TSignalDataType : struct, IConvertible
    {
        private readonly TSignalDataType[] newInitialValues;
        private readonly TSignalDataType[] oldInitialValues;

        public SetInitialValuesCommand(InSignal<TSignalDataType> inSignal, TSignalDataType[] initialValues)
            : base(inSignal)
        {
            this.newInitialValues = initialValues;
            this.oldInitialValues = inSignal.InitialValues;
        }

        private InSignal<TSignalDataType> InSignal => (InSignal<TSignalDataType>)AffectedObject;

        protected override void InternalExecute()
        {
            // Copying keeps the resize below off the caller's array, which execute reads again
            // after an undo.
            var temp = new TSignalDataType[this.newInitialValues.Length];
            Array.Copy(this.newInitialValues, temp, this.newInitialValues.Length);
            // Fixed size always ends at NumberOfElements values; variable size is only truncated.
            // With 4 elements: fixed with 2 given pads to 4 with defaults, variable with 6 given
            // cuts to 4, variable with 2 stays 2.
            if (!this.InSignal.IsVariableSize || (this.newInitialValues.Length > this.InSignal.NumberOfElements))
            {
                Array.Resize(ref temp, (int)this.InSignal.NumberOfElements);
            }

            this.InSignal.InitialValues = temp;
        }

        protected override void InternalUndo()
        {
            this.InSignal.InitialValues = this.oldInitialValues;
        }
    }
}
