/*
 * Holds three file extension strings, for map, debug and custom download files, along with a
 * back-reference to the owning application process.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects
{
    internal class TargetSimulationFileSettings :
        ImmutableObject, ITargetSimulationFileSettings
    {
        private IApplicationProcess parent;

        public virtual string MapFileExtension { get; set; }
        public virtual string DebugFileExtension { get; set; }
        public virtual string CustomDownloadFileExtension { get; set; }

        #region implementation IChildSimulationObject
        public IApplicationProcess Parent => parent;

        /// <summary>
        /// Only stores the process. TargetSimulationModule.SetParent calls this so its nested file
        /// settings point at the same process.
        /// </summary>
        internal void SetParent(IApplicationProcess newParent)
        {
            parent = newParent;
        }
        #endregion
    }
}
