/// <summary>
/// The class CommandList. Acts as List of AbstractCommands. Manages the disposing of the AbstractCommands.
/// </summary>
namespace torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses
{
    using System.Collections.Generic;
    using Internal.ServiceClasses.CommandClasses;

    /// <summary>
    /// <see cref="List{AbstractCommand}"/>
    /// </summary>
    /// <seealso cref="System.IDisposable" />
    internal class CommandList : List<AbstractCommand>, System.IDisposable
    {
        #region Constructors

        /// <summary>
        /// Starts empty and records only the hidden flag; Description stays null.
        /// </summary>
        internal CommandList(bool hidden)
        {
            this.Hidden = hidden;
        }

        /// <summary>
        /// Copies the command references into this list, so later changes to the source list do not
        /// affect it.
        /// </summary>
        internal CommandList(IList<AbstractCommand> commandList, string description, bool hidden) : base(commandList)
        {
            this.Hidden = hidden;
            this.Description = description;
        }

        #endregion

        #region Properties

        public string Description { get;}

        public bool Hidden { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Disposes each contained command in list order but does not clear the list, so the
        /// disposed commands stay in it afterwards.
        /// </summary>
        public void Dispose()
        {
            foreach (AbstractCommand command in this)
            {
                command.Dispose();
            }
        }

        #endregion
    }
}
