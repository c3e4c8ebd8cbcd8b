/*
 * Undoable command that replaces an InSignal's InitialValues. On both execute and undo it fits the
 * array to the signal's current NumberOfElements.
 */
using System;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.
    SignalCommands
{
    internal class SetInitialValuesCommand : AbstractCommand
    {
        private readonly double[] newInitialValues;
        private readonly double[] oldInitialValues;

        public SetInitialValuesCommand(InSignal inSignal, double[] initialValues) : base(inSignal)
        {
            newInitialValues = initialValues;
            oldInitialValues = inSignal.InitialValues;
        }

        private InSignal InSignal => (InSignal) AffectedObject;

        protected override void InternalExecute()
        {
            var corrtedList = newInitialValues;
            // Array.Resize truncates or zero-pads to the element count. For values {1, 2, 3} and
            // NumberOfElements 5 the signal gets {1, 2, 3, 0, 0}; for 2 it gets {1, 2}. A null
            // array becomes an all-zero array of that length.
            Array.Resize(ref corrtedList, (int) InSignal.NumberOfElements);
            InSignal.InitialValues = corrtedList;
        }

        protected override void InternalUndo()
        {
            var corrtedList = oldInitialValues;
            Array.Resize(ref corrtedList, (int) InSignal.NumberOfElements);
            InSignal.InitialValues = corrtedList;
        }
    }
}
