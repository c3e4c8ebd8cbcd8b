/*
 * Describes a target simulation module of an application process: its name, compiler, target
 * board, instruction set, OS type and ModifiedAgainstInstallation flag. It also holds a nested
 * TargetSimulationFileSettings object. SetParent keeps the module and those nested settings
 * pointing at the same process.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects
{
    internal class TargetSimulationModule :
        ImmutableObject, ITargetSimulationModule
    {
        private IApplicationProcess parent;

        #region implementation ITargetSimulationModule

        public virtual string Name { get; set; }
        public virtual string CompilerName { get; set; }
        public virtual bool ModifiedAgainstInstallation { get; set; }
        public virtual string TargetBoard { get; set; }
        public virtual ITargetSimulationFileSettings TargetSimulationFileSettings { get; set; }
        public virtual InstructionSetArchitecture InstructionSetArchitecture { get; set; }
        public virtual OsType OsType { get; set; }
        #endregion

        #region implementation IChildSimulationObject
        public IApplicationProcess Parent => parent;

        /// <summary>
        /// Assign TargetSimulationFileSettings before calling this, because settings assigned later
        /// are not given the parent. A null property is skipped. Any ITargetSimulationFileSettings
        /// that is not a TargetSimulationFileSettings makes the cast throw.
        /// </summary>
        internal void SetParent(IApplicationProcess newParent)
        {
            parent = newParent;

            ((TargetSimulationFileSettings)TargetSimulationFileSettings)?.SetParent(parent);
        }
        #endregion
    }
}
