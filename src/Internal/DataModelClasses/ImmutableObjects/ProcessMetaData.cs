/*
 * Holds descriptive data about a process model, such as author, timestamps, exporting tool, source
 * type and version, and lines of content and precompilation information, with a back-link to its
 * bus-connected owner.
 */
namespace torneTec.Veos.Components.ModelController.Internal.DataModelClasses.ImmutableObjects
{
    using System;
    using Libraries.DataModel;
    using ModelController.Internal.DataModelClasses.Base;

    internal class ProcessMetaData : ImmutableObject, IProcessMetaData
    {
        private IBusConnectedObject parent;

        public string Author { get; set; }

        public DateTime CreationDateTimeUtc { get; set; }

        public string Description { get; set; }

        public string ExportingTool { get; set; }

        public DateTime ModelCreationDateTimeUtc { get; set; }

        public string SourceType { get; set; }

        public string SourceVersion { get; set; }

        public string[] ContentInfo { get; set; }

        public string[] PreCompilationInfo { get; set; }

        public IBusConnectedObject Parent => parent;

        internal void SetParent(IBusConnectedObject newParent)
        {
            this.parent = newParent;
        }

        /// <summary>
        /// Both arrays start empty so readers can enumerate them without a null check until a
        /// caller assigns another value.
        /// </summary>
        public ProcessMetaData()
        {
            ContentInfo = new string[0];
            PreCompilationInfo = new string[0];
        }
    }
}
