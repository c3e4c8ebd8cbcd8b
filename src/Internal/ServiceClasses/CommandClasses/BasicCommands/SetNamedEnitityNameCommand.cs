/*
 * Renames a named simulation entity as an undoable command, remembering the name current at
 * construction so undo can put it back.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BasicCommands
{
    internal class SetNamedEnitityNameCommand : AbstractCommand
    {
        #region Constructors

        public SetNamedEnitityNameCommand(
            NamedSimulationEntity namedSimulationEntity,
            string name
        ) : base(namedSimulationEntity)
        {
            // Read through the cast property rather than the parameter; the base constructor call
            // runs before this body, and this line depends on that. Null names are kept as given.
            oldName = NamedSimulationEntity.Name;
            newName = name;
        }

        #endregion

        #region Properties

        private NamedSimulationEntity NamedSimulationEntity => (NamedSimulationEntity)AffectedObject;

        #endregion

        #region abstract command implementation

        protected override void InternalExecute()
        {
            // The command itself does no validation of the name.
            NamedSimulationEntity.Name = newName;
        }

        protected override void InternalUndo()
        {
            NamedSimulationEntity.Name = oldName;
        }

        #endregion

        #region Fields

        private readonly string oldName;
        private readonly string newName;

        #endregion
    } // class SetNamedEnitityNameCommand
} // namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BasicCommands
