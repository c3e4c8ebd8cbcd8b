/*
 * Lifecycle states of a command; NotExecuted is the default.
 */
namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses;

internal enum CommandCurrentStatus
{
  NotExecuted,

  Executed,

  Undone,

  Redone
}
