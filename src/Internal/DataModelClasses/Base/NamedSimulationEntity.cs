/*
 * Initialize first runs the base step that assigns a new Id, then sets ForeignReference to an
 * empty string, while Name stays null until set.
 */
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base
{
    internal abstract class NamedSimulationEntity : SimulationEntity, INamedSimulationEntity
    {
        internal override void Initialize()
        {
            base.Initialize();

            ForeignReference = string.Empty;
        }

        public virtual string Name
        {
            get;
            set;
        }

        public virtual string ForeignReference
        {
            get;
            set;
        }
    }
}
