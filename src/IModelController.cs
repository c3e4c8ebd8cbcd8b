using torneTec.Veos.Components.ModelController.Factories;

namespace torneTec.Veos.Components.ModelController
{
    /// <summary>
    /// Entry point of the model controller, giving access to the entity, immutable and service factories.
    /// </summary>
    public interface IModelController
    {
        IEntityFactory EntityFactory { get; }

        IImmutableFactory ImmutableFactory { get; }

        IServiceFactory ServiceFactory { get; }
    }
}
