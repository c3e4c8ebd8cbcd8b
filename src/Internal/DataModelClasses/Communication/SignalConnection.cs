/*
 * Links one output signal to one input signal inside a communication package. Each side is held in
 * a reference object created once, and the set and reset methods change only its Value, with null
 * meaning unlinked. The signals keep their own links back to connections: InSignal holds a single
 * reference and OutSignal holds a collection. None of these methods update the other side, so
 * callers change both to keep navigation from either end consistent.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;

using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Communication
{
  internal class SignalConnection : SimulationEntity, ISignalConnection
  {
    #region Fields

    private readonly SimulationObjectReference<IInSignal>
      inSignalReference;

    private readonly SimulationObjectReference<IOutSignal>
      outSignalReference;

    private ICommunicationPackage parent;

    #endregion Fields

    #region Constructors

    public SignalConnection()
    {
      inSignalReference = new SimulationObjectReference<IInSignal>();

      outSignalReference = new SimulationObjectReference<IOutSignal>();
    }

    #endregion Constructors

    #region Properties

    public ISimulationObjectReference<IInSignal> InSignalReference
    { get { return inSignalReference; } }

    public ISimulationObjectReference<IOutSignal> OutSignalReference
    { get { return outSignalReference; } }

    /// <summary>
    /// Set only through SetParent. Adding the connection to a package's collection does not set it.
    /// </summary>
    public ICommunicationPackage Parent { get { return parent; } }

    #endregion Properties

    #region Methods

    internal void SetInSignalReference(IInSignal inSignalReference)
    {
      this.inSignalReference.Value = inSignalReference;
    }

    internal void ResetInSignalReference()
    {
      inSignalReference.Value = null;
    }

    /// <summary>
    /// Replaces any earlier value without checks and does not notify the previous or new signal.
    /// </summary>
    internal void SetOutSignalReference(IOutSignal outSignalReference)
    {
      this.outSignalReference.Value = outSignalReference;
    }

    internal void ResetOutSignalReference()
    {
      outSignalReference.Value = null;
    }
    internal void SetParent(ICommunicationPackage newParent)
    {
      parent = newParent;
    }

    #endregion Methods
  }
}
