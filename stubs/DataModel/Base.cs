// Stand-in for the torneTec.Veos.Libraries.DataModel library (the product's shared data model interfaces), declared from the ModelController's own callers.
using System;
using System.Collections.Generic;

namespace torneTec.Veos.Libraries.DataModel
{
    public interface ISimulationObject
    {
    }

    public interface ISimulationEntity : ISimulationObject
    {
        Guid Id { get; }
    }

    public interface INamedSimulationEntity : ISimulationEntity
    {
        string Name { get; }
        string ForeignReference { get; }
    }

    public interface IImmutableObject : ISimulationObject
    {
    }

    public interface IChildSimulationObject<out TParent> : ISimulationObject
    {
        TParent Parent { get; }
    }

    public interface ISimulationObjectReference<T>
    {
        bool HasValue { get; }
        T Value { get; }
    }

    public interface ISimulationObjectNullable<T> : ISimulationObjectReference<T>
    {
    }

    public interface IReadOnlyEntityCollection<out T> : IEnumerable<T>
    {
        int Count { get; }
        bool Contains(Guid key);
        T this[Guid key] { get; }
    }

    public interface IReadOnlyNamedEntityCollection<T> : IReadOnlyEntityCollection<T>
    {
        T this[string name] { get; }
    }

    public interface IReadOnlyReferenceCollection<T> : IReadOnlyEntityCollection<T>
    {
    }

    public interface IReadOnlyObjectCollection<T> : IEnumerable<T>
    {
        int Count { get; }
    }

    public interface IMetaDataInfo : IImmutableObject
    {
        string Author { get; }
        DateTime CreationDateTimeUtc { get; }
        string Description { get; }
    }

    public interface ISourceContainer : IImmutableObject, IChildSimulationObject<INamedSimulationEntity>
    {
        string UriPart { get; }
        Uri FilePath { get; }
        DateTime TimeStamp { get; }
        string HashAlgorithmName { get; }
        string HashValue { get; }
    }

    public interface IExtensionDataProvider : ISimulationObject
    {
        ISimulationObjectNullable<IExtensionDataDictionary> ExtensionData { get; }
    }

    public interface IExtensionElement : ISimulationObject, IChildSimulationObject<IExtensionDataProvider>
    {
    }

    public interface IExtensionDataDictionary : IExtensionElement
    {
        IReadOnlyDictionary<string, IExtensionElement> Values { get; }
    }

    public interface IExtensionDataList : IExtensionElement
    {
        IReadOnlyObjectCollection<IExtensionElement> Values { get; }
    }

    public interface IExtensionPrimitive : IExtensionElement
    {
        IConvertible Value { get; }
    }
}
