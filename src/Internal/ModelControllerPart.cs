/*
 * Creates an entity, an immutable and a service factory once, in the constructor, and exposes them
 * through IModelController. The internal properties hold no state of their own. Each one casts a
 * factory back to its concrete type and reads or writes a dependency stored there, so these
 * accessors depend on the constructor assigning exactly those concrete types.
 */
namespace torneTec.Veos.Components.ModelController.Internal
{
    using Factories;
    using Services;
    using ApplicationCoreServices.Environment;
    using ApplicationCoreServices.CryptographyService;
    using System.Security;
    using torneTec.Veos.Components.ModelController.Factories;
    using torneTec.Veos.Components.ModelController.Internal.Factories;

    internal sealed class ModelControllerPart : IModelController
    {
        public ModelControllerPart()
        {
            // The entity factory is handed this part itself, unlike the other two factories.
            this.EntityFactory = new EntityFactory(this);
            this.ImmutableFactory = new ImmutableFactory();
            this.ServiceFactory = new ServiceFactory();
        }

        #region IModelController Members

        public IEntityFactory EntityFactory { get; }
        public IImmutableFactory ImmutableFactory { get; }

        public IServiceFactory ServiceFactory { get; }

        #endregion

        #region IModelControllerPart Members

        internal IApplicationEnvironment ApplicationEnvironment
        {
            get => ((ServiceFactory)this.ServiceFactory).ApplicationEnvironment;
            // One value goes to two factories, but the getter reads only the service factory's
            // copy, so the two copies match only when they are set through this property.
            set
            {
                ((ServiceFactory)this.ServiceFactory).ApplicationEnvironment = value;
                ((ImmutableFactory)this.ImmutableFactory).ApplicationEnvironment = value;
            }
        }

        internal ICryptographyServiceAccessor CryptographyService
        {
            get => ((ImmutableFactory)this.ImmutableFactory).CryptographyService;
            set => ((ImmutableFactory)this.ImmutableFactory).CryptographyService = value;
        }

        internal Components.ValidationController.ET.IValidationController ValidationController
        {
            get => ((ServiceFactory)this.ServiceFactory).ValidationController;
            set => ((ServiceFactory)this.ServiceFactory).ValidationController = value;
        }

        #endregion
    }
}
