/*
 * Stores the C and C++ compiler option strings of an application process as settable properties,
 * along with a back-reference to the owning process that only SetParent changes.
 */
using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects;
using torneTec.Veos.Libraries.DataModel;

namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ApplicationProcessObjects.ImmutableObjects
{
    internal class ImportOptions : ImmutableObject, IImportOptions
    {
        private IApplicationProcess parent;

        #region implementation IImportOptions

        public virtual string CCompilerOptions { get; set; }
        public virtual string CppCompilerOptions { get; set; }

        #endregion

        #region implementation IChildSimulationObject

        public IApplicationProcess Parent => parent;

        /// <summary>
        /// Only stores the reference; this object holds no children that need it.
        /// </summary>
        internal void SetParent(IApplicationProcess newParent)
        {
            parent = newParent;
        }
        #endregion
    }
}
