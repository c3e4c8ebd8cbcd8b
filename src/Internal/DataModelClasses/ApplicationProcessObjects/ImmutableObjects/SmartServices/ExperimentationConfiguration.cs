/*
 * Holds the optional smart services of an application process, one nullable slot per service type:
 * RTT, bypass, motion, DAQ, bus access, XCP, model access and animation. Each slot is a wrapper
 * object created once in the constructor. The public properties hand out the wrapper itself, while
 * the internal Set and Reset methods change only the value inside it. SetParent records the owning
 * application process and passes it on to each service held at that moment, so it has to run again
 * after a service is assigned later.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects.SmartServices;

internal class ExperimentationConfiguration : ImmutableObject, IExperimentationConfiguration
{
  #region Fields

  /// <summary>
  /// These wrappers are readonly and never replaced, so a caller that keeps the object returned by
  /// a property sees later Set and Reset calls through it.
  /// </summary>
  private readonly SimulationObjectNullable<IRttService> rttService;
  private readonly SimulationObjectNullable<IBypassService> bypassService;
  private readonly SimulationObjectNullable<IMotionService> motionService;
  private readonly SimulationObjectNullable<IDsDaqService> dsDaqService;
  private readonly SimulationObjectNullable<IBusAccessService> busAccessService;
  private readonly SimulationObjectNullable<IXcpService> xcpService;
  private readonly SimulationObjectNullable<IDsModelAccessService> dsModelAccessService;
  private readonly SimulationObjectNullable<IDsAnimationService> dsAnimationService;

  #endregion

  #region Constructors

  /// <summary>
  /// Every slot starts as an empty wrapper, so none of these fields is ever null, even before any
  /// service is assigned.
  /// </summary>
  public ExperimentationConfiguration()
  {
    rttService = new SimulationObjectNullable<IRttService>();
    bypassService = new SimulationObjectNullable<IBypassService>();
    motionService = new SimulationObjectNullable<IMotionService>();
    dsDaqService = new SimulationObjectNullable<IDsDaqService>();
    busAccessService = new SimulationObjectNullable<IBusAccessService>();
    xcpService = new SimulationObjectNullable<IXcpService>();
    dsModelAccessService = new SimulationObjectNullable<IDsModelAccessService>();
    dsAnimationService = new SimulationObjectNullable<IDsAnimationService>();
  }

  #endregion

  #region Public Properties

  public virtual ISimulationObjectNullable<IRttService> RttService => rttService;

  /// <summary>
  /// Assigns only the wrapped value and leaves the service's parent untouched, so a service added
  /// after SetParent keeps its earlier parent until SetParent is called again.
  /// </summary>
  internal void SetRttService(IRttService rttService)
  {
    this.rttService.Value = rttService;
  }

  /// <summary>
  /// Stores null inside the wrapper instead of dropping the wrapper, so the same object stays
  /// reachable through RttService; the other seven services follow the same pattern.
  /// </summary>
  internal void ResetRttService()
  {
    rttService.Value = null;
  }

  public virtual ISimulationObjectNullable<IBypassService> BypassService => bypassService;

  internal void SetBypassService(IBypassService bypassService)
  {
    this.bypassService.Value = bypassService;
  }

  internal void ResetBypassService()
  {
    bypassService.Value = null;
  }

  public virtual ISimulationObjectNullable<IMotionService> MotionService => motionService;

  internal void SetMotionService(IMotionService motionService)
  {
    this.motionService.Value = motionService;
  }

  internal void ResetMotionService()
  {
    motionService.Value = null;
  }

  public virtual ISimulationObjectNullable<IDsDaqService> DsDaqService => dsDaqService;

  internal void SetDsDaqService(IDsDaqService dsDaqService)
  {
    this.dsDaqService.Value = dsDaqService;
  }

  internal void ResetDsDaqService()
  {
    dsDaqService.Value = null;
  }

  public virtual ISimulationObjectNullable<IBusAccessService> BusAccessService => busAccessService;

  internal void SetBusAccessService(IBusAccessService busAccessService)
  {
    this.busAccessService.Value = busAccessService;
  }

  internal void ResetBusAccessService()
  {
    busAccessService.Value = null;
  }

  public virtual ISimulationObjectNullable<IXcpService> XcpService => xcpService;

  internal void SetXcpService(IXcpService xcpService)
  {
    this.xcpService.Value = xcpService;
  }

  internal void ResetXcpService()
  {
    xcpService.Value = null;
  }

  public virtual ISimulationObjectNullable<IDsModelAccessService> DsModelAccessService => dsModelAccessService;

  internal void SetDsModelAccessService(IDsModelAccessService dsModelAccessService)
  {
    this.dsModelAccessService.Value = dsModelAccessService;
  }

  internal void ResetDsModelAccessService()
  {
    dsModelAccessService.Value = null;
  }

  public virtual ISimulationObjectNullable<IDsAnimationService> DsAnimationService => dsAnimationService;

  internal void SetDsAnimationService(IDsAnimationService dsAnimationService)
  {
    this.dsAnimationService.Value = dsAnimationService;
  }

  internal void ResetDsAnimationService()
  {
    dsAnimationService.Value = null;
  }

  #endregion

  #region IChildSimulationObject Members

  /// <summary>
  /// Stays null until SetParent is called.
  /// </summary>
  private IApplicationProcess parent;

  public IApplicationProcess Parent => parent;

  /// <summary>
  /// Stores the parent first and then calls SetParent on each held service in a fixed order. Each
  /// held value must be an instance of the concrete class named in its cast, because the cast
  /// throws InvalidCastException otherwise.
  /// </summary>
  internal void SetParent(IApplicationProcess newParent)
  {
    parent = newParent;
    // Empty slots are skipped, so a call made before any service is assigned only records the
    // parent.
    if (rttService.HasValue)
    {
      ((RttService)rttService.Value).SetParent(parent);
    }

    if (bypassService.HasValue)
    {
      ((BypassService)bypassService.Value).SetParent(parent);
    }

    if (motionService.HasValue)
    {
      ((MotionService)motionService.Value).SetParent(parent);
    }

    if (dsDaqService.HasValue)
    {
      ((DsDaqService)dsDaqService.Value).SetParent(parent);
    }

    if (busAccessService.HasValue)
    {
      ((BusAccessService)busAccessService.Value).SetParent(parent);
    }

    if (xcpService.HasValue)
    {
      ((XcpService)xcpService.Value).SetParent(parent);
    }

    if (dsModelAccessService.HasValue)
    {
      ((DsModelAccessService)dsModelAccessService.Value).SetParent(parent);
    }

    if (dsAnimationService.HasValue)
    {
      ((DsAnimationService)dsAnimationService.Value).SetParent(parent);
    }
  }

  #endregion
}
