/*
 * Per-application runtime settings. It holds an Offset and a Drift as doubles, an optional
 * reference to a bus-connected object, and a back-link to the owning application. The reference
 * object is created once, and its Value is switched by the set and reset methods.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;

using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ImmutableObjects
{
  internal class RuntimeConfiguration : ImmutableObject, IRuntimeConfiguration
  {
    #region Fields

    private readonly SimulationObjectReference<IBusConnectedObject>
      busConnectedObjectReference;

    private IExecutableApplication parent;

    #endregion Fields

    #region Constructors

    public RuntimeConfiguration()
    {
      busConnectedObjectReference =
        new SimulationObjectReference<IBusConnectedObject>();
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Offset and Drift default to 0.0 and accept any double, including negative values or NaN.
    /// </summary>
    public double Offset { get; set; }

    public double Drift { get; set; }

    public ISimulationObjectReference<IBusConnectedObject>
      BusConnectedObjectReference
    { get { return busConnectedObjectReference; } }

    public IExecutableApplication Parent { get { return parent; } }        

    #endregion Properties

    #region Methods

    /// <summary>
    /// Only the Value changes, so existing holders of BusConnectedObjectReference see the update.
    /// </summary>
    internal void SetBusConnectedObjectReference(
      IBusConnectedObject busConnectedObjectReference)
    {
      this.busConnectedObjectReference.Value = busConnectedObjectReference;
    }
    internal void ResetBusConnectedObjectReference()
    {
      busConnectedObjectReference.Value = null;
    }
    internal void SetParent(IExecutableApplication newParent)
    {
      parent = newParent;
    }

    #endregion Methods
  }
}
