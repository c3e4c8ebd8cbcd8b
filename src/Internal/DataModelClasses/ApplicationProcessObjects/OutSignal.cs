/*
 * An output signal that can feed several connections, so it keeps a collection of connection
 * references rather than the single reference an input signal has. The collection is created once,
 * and it is filled and emptied only through the internal add and remove methods. Callers see it
 * through the read-only interface.
 */
using System.Collections.Generic;

using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;

using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects
{
  internal class OutSignal : Signal, IOutSignal
  {
    #region Fields

    private readonly
      ReadOnlyReferenceCollection<ISignalConnection> signalConnectionReferences;

    #endregion Fields

    #region Constructors

    public OutSignal()
    {
      signalConnectionReferences =
        new ReadOnlyReferenceCollection<ISignalConnection>();
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Returns the same collection object created in the constructor, so later adds and removes
    /// show through it.
    /// </summary>
    public IReadOnlyReferenceCollection<ISignalConnection>
      SignalConnectionReferences
    { get { return signalConnectionReferences; } }

    #endregion Properties

    #region Methods

    internal void AddSignalConnectionReference(
      ISignalConnection signalConnectionReference)
    {
      signalConnectionReferences.Add(signalConnectionReference);
    }
    internal void RemoveSignalConnectionReference(
      ISignalConnection signalConnectionReference)
    {
      signalConnectionReferences.Remove(signalConnectionReference);
    }

    #endregion Methods
  }
}
