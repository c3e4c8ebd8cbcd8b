// Stand-in for the Foundation component framework of the product: the component base class, the part
// life-cycle enum and the port attribute, written from the ModelController's callers
// (ModelControllerComponent) and for the host (example program, tests).
using System;

namespace torneTec.Veos.Components.Foundation
{
    /// <summary>
    /// Base of a component. The host sets the [RequiringPort] properties, calls Start, uses the
    /// single part the component created, and calls Shutdown.
    /// </summary>
    public abstract class ComponentBase
    {
        private readonly object partLock = new object();
        private object part;

        /// <summary>
        /// Gets how many part instances the component hands out.
        /// </summary>
        public abstract Contracts.ComponentPartLifeCycleModel OfferedLifeCycleModel { get; }

        /// <summary>
        /// Starts the component; the required ports must be set before.
        /// </summary>
        public abstract void Start();

        /// <summary>
        /// Shuts the component down.
        /// </summary>
        public abstract void Shutdown();

        /// <summary>
        /// Gets the part created by the component, as the type (usually an interface) the host asks
        /// for. Returns null before the component has created its part (before Start) or when the
        /// part is not a <typeparamref name="T"/>.
        /// </summary>
        public T GetPart<T>() where T : class
        {
            lock (this.partLock)
            {
                return this.part as T;
            }
        }

        /// <summary>
        /// Gets the component's single part. When <paramref name="create"/> is true and no part
        /// exists yet, it is created once through its public parameterless constructor (the part
        /// class may be internal to the component's assembly). Every later call returns the same
        /// instance.
        /// </summary>
        protected T GetCreatedComponentPart<T>(bool create) where T : class
        {
            lock (this.partLock)
            {
                if (this.part == null && create)
                {
                    this.part = Activator.CreateInstance(typeof(T));
                }

                return (T)this.part;
            }
        }
    }
}

namespace torneTec.Veos.Components.Foundation.Contracts
{
    /// <summary>
    /// How many part instances a component offers.
    /// </summary>
    public enum ComponentPartLifeCycleModel
    {
        /// <summary>
        /// One part instance serves all consumers.
        /// </summary>
        SingletonPart,
    }
}

namespace torneTec.Veos.Components.Foundation.DependencyDeclaration.Attributes
{
    /// <summary>
    /// Marks a component property as a port of another component that the host must set before
    /// Start.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class RequiringPortAttribute : Attribute
    {
    }
}
