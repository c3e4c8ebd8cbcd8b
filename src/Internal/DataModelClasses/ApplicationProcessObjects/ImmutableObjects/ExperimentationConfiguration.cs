/*
 * Groups up to six optional services of an application process (Rtt, Bypass, Motion, DsDaq,
 * BusAccess and Xcp), each held in a SimulationObjectNullable slot. The constructor creates the
 * slots once and they are never replaced, so a wrapper returned by a property stays a live view.
 * Only the slot's Value changes, through the Set and Reset methods. SetParent stores the owning
 * process and pushes it down to each service currently present, and XcpService passes it on to its
 * memory segments. The Set methods do not parent the service they store, so a service added after
 * SetParent has no parent until SetParent runs again.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects
{
    internal class ExperimentationConfiguration : ImmutableObject, IExperimentationConfiguration
    {
        /// <summary>
        /// The getters hand out these wrappers rather than the services themselves, so a caller
        /// that holds a returned wrapper sees later Set and Reset calls.
        /// </summary>
        readonly SimulationObjectNullable<IRttService> rttService;
        readonly SimulationObjectNullable<IBypassService> bypassService;
        readonly SimulationObjectNullable<IMotionService> motionService;
        readonly SimulationObjectNullable<IDsDaqService> dsDaqService;
        readonly SimulationObjectNullable<IBusAccessService> busAccessService;
        readonly SimulationObjectNullable<IXcpService> xcpService;
        
        IApplicationProcess parent;
        
        public ISimulationObjectNullable<IRttService> RttService
        {
            get { return rttService; }
        }

        /// <summary>
        /// Overwrites whatever service was in the slot. Passing null performs the same assignment
        /// as ResetRttService.
        /// </summary>
        internal void SetRttService(IRttService rttService)
        {
            this.rttService.Value = rttService;
        }

        /// <summary>
        /// Empties the slot. The removed service keeps whatever parent reference it already had.
        /// </summary>
        internal void ResetRttService()
        {
            rttService.Value = null;
        }


        public ISimulationObjectNullable<IBypassService> BypassService
        {
            get { return bypassService; }
        }

        internal void SetBypassService(IBypassService bypassService)
        {
            this.bypassService.Value = bypassService;
        }

        internal void ResetBypassService()
        {
            bypassService.Value = null;
        }


        public ISimulationObjectNullable<IMotionService> MotionService
        {
            get { return motionService; }
        }

        internal void SetMotionService(IMotionService motionService)
        {
            this.motionService.Value = motionService;
        }

        internal void ResetMotionService()
        {
            motionService.Value = null;
        }


        public ISimulationObjectNullable<IDsDaqService> DsDaqService
        {
            get { return dsDaqService; }
        }

        internal void SetDsDaqService(IDsDaqService dsDaqService)
        {
            this.dsDaqService.Value = dsDaqService;
        }

        internal void ResetDsDaqService()
        {
            dsDaqService.Value = null;
        }


        public ISimulationObjectNullable<IBusAccessService> BusAccessService
        {
            get { return busAccessService; }
        }

        internal void SetBusAccessService(IBusAccessService busAccessService)
        {
            this.busAccessService.Value = busAccessService;
        }

        internal void ResetBusAccessService()
        {
            busAccessService.Value = null;
        }


        public ISimulationObjectNullable<IXcpService> XcpService
        {
            get { return xcpService; }
        }

        internal void SetXcpService(IXcpService xcpService)
        {
            this.xcpService.Value = xcpService;
        }

        internal void ResetXcpService()
        {
            xcpService.Value = null;
        }


        public IApplicationProcess Parent
        {
            get { return parent; }
        }

        /// <summary>
        /// The parent is stored first and then handed to each present service. Empty slots are
        /// skipped. Each service is cast to its concrete class to reach its internal SetParent, so
        /// a slot holding another implementation of the interface would throw InvalidCastException
        /// here.
        /// </summary>
        internal void SetParent(IApplicationProcess newParent)
        {
            parent = newParent;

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
            
            // Re-parenting the XcpService also re-parents all of its memory segments.
            if (xcpService.HasValue)
            {
                ((XcpService)xcpService.Value).SetParent(parent);
            }
        }

        /// <summary>
        /// Every slot starts empty, so on a fresh configuration SetParent only sets the field.
        /// </summary>
        public ExperimentationConfiguration()
        {
            rttService = new SimulationObjectNullable<IRttService>();
            bypassService = new SimulationObjectNullable<IBypassService>();
            motionService = new SimulationObjectNullable<IMotionService>();
            dsDaqService = new SimulationObjectNullable<IDsDaqService>();
            busAccessService = new SimulationObjectNullable<IBusAccessService>();
            xcpService = new SimulationObjectNullable<IXcpService>();
        }
    }
}
