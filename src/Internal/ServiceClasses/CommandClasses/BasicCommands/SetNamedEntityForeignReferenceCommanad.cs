/*
 * Sets an entity's foreign reference as an undoable command. A null request is stored as an empty
 * string, while the old value is kept exactly as read, so undo can restore null if that was the
 * prior value.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;

namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.BasicCommands
{
    /// <summary>
    /// Set the Foreign Refernece of a <see cref="NamedSimulationEntity"/>
    /// </summary>
    internal class SetNamedEntityForeignReferenceCommanad : AbstractCommand
    {
        #region Constructors

        public SetNamedEntityForeignReferenceCommanad(
            NamedSimulationEntity namedSimulationEntity,
            string newForeignReference
        ) : base(namedSimulationEntity)
        {
            // Example: passing null makes execute write string.Empty rather than null.
            this.newForeignReference = newForeignReference ?? string.Empty;
            // Captured at construction with no normalization applied.
            oldForeignReference = namedSimulationEntity.ForeignReference;
        }

        #endregion

        #region Properties

        private NamedSimulationEntity NamedSimulationEntity => (NamedSimulationEntity)AffectedObject;

        #endregion

        #region Implementation

        protected override void InternalExecute()
        {
            NamedSimulationEntity.ForeignReference = newForeignReference;
        }

        protected override void InternalUndo()
        {
            // Restores the value captured in the constructor, whatever happened to the property
            // since.
            NamedSimulationEntity.ForeignReference = oldForeignReference;
        }

        #endregion

        #region Fields
        /// <summary>
        /// The new foreign reference.
        /// </summary>
        private readonly string newForeignReference;

        /// <summary>
        /// The old foreign reference
        /// </summary>
        private readonly string oldForeignReference;

        #endregion
    }
}
