/*
 * Undoable command that changes an InSignal's NumberOfElements and keeps its InitialValues array
 * the same length. Both the old count and the old array are captured at construction. Undo
 * therefore restores the exact earlier array rather than a resized copy.
 */
using System;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ApplicationProcessCommands.
    SignalCommands
{
    internal class SetNumberOfElementsInPortCommand : AbstractCommand
    {
        private readonly uint newNumberOfElements;
        private readonly double[] oldInitialValues;
        private readonly uint oldNumberOfElements;

        public SetNumberOfElementsInPortCommand(InSignal inSignal, uint numberOfElements) : base(inSignal)
        {
            newNumberOfElements = numberOfElements;
            oldNumberOfElements = inSignal.NumberOfElements;
            oldInitialValues = InSignal.InitialValues;
        }

        private InSignal InSignal => (InSignal) AffectedObject;

        protected override void InternalExecute()
        {
            InSignal.NumberOfElements = newNumberOfElements;
            var initialValues = InSignal.InitialValues;
            // The count is set first, then the current array is truncated or zero-padded to match.
            // Going from 3 to 5 elements turns {1, 2, 3} into {1, 2, 3, 0, 0}; going to 2 gives
            // {1, 2}.
            Array.Resize(ref initialValues, (int) newNumberOfElements);
            InSignal.InitialValues = initialValues;
        }

        protected override void InternalUndo()
        {
            InSignal.NumberOfElements = oldNumberOfElements;
            var initialValues = InSignal.InitialValues;
            Array.Resize(ref initialValues, (int) oldNumberOfElements);
            InSignal.InitialValues = oldInitialValues;
        }
    }
}
