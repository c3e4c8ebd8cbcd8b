/*
 * Stores the C and C++ compiler option strings for one application process, together with a
 * back-link to that process that internal code sets through SetParent.
 */
namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ImmutableObjects
{
    using Libraries.DataModel;
    using ModelController.Internal.DataModelClasses.Base;

    internal class ImportOptions : ImmutableObject, IImportOptions
    {
        private IApplicationProcess parent;

        public string CCompilerOptions { get; set; }

        public string CppCompilerOptions { get; set; }

        public IApplicationProcess Parent => parent;

        internal void SetParent(IApplicationProcess newParent)
        {
            this.parent = newParent;
        }
    }
}
