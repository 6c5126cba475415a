// Stands in for HandyControl's ControlCommands: the Close command a dialog's content sends to its dialog.
using System.Windows.Input;

namespace HandyControl.Interactivity
{
    public static class ControlCommands
    {
        /// <summary>Closes the Dialog that holds the element sending it.</summary>
        public static RoutedCommand Close { get; } = new RoutedCommand(nameof(Close), typeof(ControlCommands));
    }
}
