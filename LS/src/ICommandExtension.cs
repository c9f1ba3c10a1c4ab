/*
 * Runs a WPF ICommand only when CanExecute allows it for the same parameter, and does nothing for
 * a null command; the parameterless overload passes null.
 */
using System.Windows.Input;

namespace de.BrileTia.Core
{
    public static class ICommandExtension
    {
        public static void ExecuteIfEnabled(this ICommand command, object commandParameter)
        {
            if (command == null)
            {
                return;
            }

            if (command.CanExecute(commandParameter))
            {
                command.Execute(commandParameter);
            }
        }

        public static void ExecuteIfEnabled(this ICommand command)
        {
            command.ExecuteIfEnabled(null);
        }
    }
}
