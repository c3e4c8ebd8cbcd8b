/*
 * An input signal that carries an array of initial values and at most one link to a signal
 * connection. The reference object is created once in the constructor and never replaced.
 * SetSignalConnectionReference and ResetSignalConnectionReference change only its Value, so
 * holders of SignalConnectionReference see every change.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Collections;

using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects
{
  internal class InSignal : Signal, IInSignal
  {
    #region Fields

    private readonly
      SimulationObjectReference<ISignalConnection> signalConnectionReference;

    #endregion Fields

    #region Constructors

    public InSignal()
    {
      signalConnectionReference =
        new SimulationObjectReference<ISignalConnection>();

      // Starts empty. Initialize replaces it with a one-entry array.
      InitialValues = new double[0];
    }

    #endregion Constructors

    #region Properties

    public double[] InitialValues { get; set; }

    public ISimulationObjectReference<ISignalConnection>
      SignalConnectionReference
    { get { return signalConnectionReference; } }

    #endregion Properties

    #region Methods

    public override void Initialize()
    {
      base.Initialize();

      // Sizes the signal to one element and gives it one initial value, 0.0, because a new double
      // array is zero-filled.
      NumberOfElements = 1;

      InitialValues = new double[1];
    }

    internal void SetSignalConnectionReference(
      ISignalConnection signalConnectionReference)
    {
      this.signalConnectionReference.Value = signalConnectionReference;
    }
    internal void ResetSignalConnectionReference()
    {
      signalConnectionReference.Value = null;
    }

    #endregion Methods
  }
}
