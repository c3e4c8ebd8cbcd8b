/*
 * Sets an in-signal's element count and fits its initial values to it as one undoable step,
 * recording both for undo.
 */
using System;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.PortCommunication.Generic;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.CommunicationCommands.SignalCommands
{
    internal class SetNumberOfElementsInPortCommand<TSignalDataType> : AbstractCommand
        where TSignalDataType : struct, IConvertible
    {
        private readonly uint newNumberOfElements;
        private readonly TSignalDataType[] oldInitialValues;
        private readonly uint oldNumberOfElements;

        public SetNumberOfElementsInPortCommand(InSignal<TSignalDataType> inSignal, uint numberOfElements)
            : base(inSignal)
        {
            this.newNumberOfElements = numberOfElements;
            this.oldNumberOfElements = inSignal.NumberOfElements;
            this.oldInitialValues = this.InSignal.InitialValues;
        }

        private InSignal<TSignalDataType> InSignal => (InSignal<TSignalDataType>)AffectedObject;

        protected override void InternalExecute()
        {
            this.InSignal.NumberOfElements = this.newNumberOfElements;
            TSignalDataType[] temp = this.InSignal.InitialValues;
            // Fixed size pads or cuts to the new count; variable size only cuts. Fixed with 3
            // values and count 5 gives five, two of them default; variable with 3 and count 2
            // gives two; variable with 3 and count 5 stays three.
            if (!this.InSignal.IsVariableSize || (temp.Length > this.newNumberOfElements))
            {
                Array.Resize(ref temp, (int)this.newNumberOfElements);
                this.InSignal.InitialValues = temp;
            }
        }

        protected override void InternalUndo()
        {
            this.InSignal.NumberOfElements = this.oldNumberOfElements;
            // Array.Resize allocates a new array when the length changes, so the stored one still
            // holds the values execute dropped.
            this.InSignal.InitialValues = this.oldInitialValues;
        }
    }
}
