/*
 * Hosts the model controller as a singleton component part. On Start it copies the reserved
 * standard package name from the validation controller into a static property, takes the
 * application environment from the core services, obtains the ModelControllerPart and pushes both
 * dependencies into it. Both requiring ports must be set before Start runs, since Start
 * dereferences them. Every message class here reads its module name and numbers from the constants
 * below.
 */
using torneTec.Veos.Components.ApplicationCoreServices.ET;
using torneTec.Veos.Components.Foundation;
using torneTec.Veos.Components.Foundation.Contracts;
using torneTec.Veos.Components.Foundation.DependencyDeclaration.Attributes;
using torneTec.Veos.Components.ModelController.Factories;
using torneTec.Veos.Components.ModelController.Internal;
using torneTec.Veos.Components.ModelController.Internal.Factories;
using torneTec.Veos.Components.ModelController.Services;
using torneTec.Veos.Components.ValidationController.ET;

namespace torneTec.Veos.Components
{
    /// <summary>
    /// Veos DataModel Component
    /// </summary>
    public sealed class ModelControllerComponent: ComponentBase
    {
        #region Fields

        internal const string ModuleName = "Data Model";
        internal const int MainModuleNumber = 99;
        internal const int SubModuleNumber = 1810;
        /// <summary>
        /// It is assigned only in Start and stays null until then.
        /// </summary>
        private ModelControllerPart modelController;
        #endregion

        #region PortDefinition

        [RequiringPort]
        public IApplicationCoreServices RpApplicationCoreServices { get; set; }

        [RequiringPort]
        public IValidationController RpValidationController { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Because this is static, it is shared across instances and keeps the value written by the
        /// most recent Start.
        /// </summary>
        internal static string StandardCommunicationPackageReservedName { get; private set; }

        private torneTec.Veos.Components.ApplicationCoreServices.Environment.IApplicationEnvironment RpApplicationEnvironment { get; set; }

        /// <summary>
        /// Gets the life cycle model.
        /// </summary>
        /// <value>
        /// The life cycle model.
        /// </value>
        public override ComponentPartLifeCycleModel OfferedLifeCycleModel { get; } = ComponentPartLifeCycleModel.SingletonPart;

        #endregion

        #region Methods
        /// <summary>
        /// Starts this ModelControllerComponent.
        /// </summary>
        public override void Start()
        {
            StandardCommunicationPackageReservedName =  RpValidationController.StandardCommunicationPackageReservedName; // default string VEOS-STANDARD is actually stored in the validation component                        
            RpApplicationEnvironment = RpApplicationCoreServices.ApplicationEnvironment;
            // The part's setters forward straight into its factories, so the part must be obtained
            // before the next two assignments.
            this.modelController = this.GetCreatedComponentPart<ModelControllerPart>(true);
            // Setting the environment here reaches both the service factory and the immutable
            // factory through the part.
            this.modelController.ApplicationEnvironment = this.RpApplicationEnvironment;
            this.modelController.ValidationController = this.RpValidationController;
        }

        /// <summary>
        /// Shutdown the ModelControllerComponent and all its services.
        /// </summary>
        public override void Shutdown()
        {
        }

        #endregion
    }
}
