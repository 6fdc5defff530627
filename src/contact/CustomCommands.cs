/*
 * Declares the Exit and Remove routed UI commands with shortcut keys (Ctrl+0 and Delete), so
 * windows can bind them to handlers.
 */
using System.Windows.Input;

namespace Contact
{
	public static class CustomCommands
	{
		/// <summary>
		/// Key.D0 is the top-row zero, so keypad zero with Ctrl does not raise Exit.
		/// </summary>
		public static readonly RoutedUICommand Exit = new RoutedUICommand("Exit", "Exit", typeof(CustomCommands), new InputGestureCollection()
		{
			new KeyGesture(Key.D0, ModifierKeys.Control)
		});
		
		
		public static readonly RoutedUICommand Remove = new RoutedUICommand("Remove", "Remove", typeof(CustomCommands), new InputGestureCollection()
		{
			new KeyGesture(Key.Delete)
		});
	}
}
