using System.Windows;
using System.Windows.Input;

namespace Contact
{
	/// <summary>
	/// Interaction logic for SettingsWindow.xaml
	/// </summary>
	public partial class SettingsWindow : Window
	{
        private MainWindow parent;

        public void accept(object sender, System.Windows.RoutedEventArgs e)
        {
            // A box that is empty or doesn't parse keeps the parent's current value, and so does
            // zero images per row, which Print can't lay out.
            if (int.TryParse(ImagesPerRow.Text, out int value) && value > 0)
                parent.images_per_row = value;

            if (int.TryParse(ImgPadding.Text, out value))
                parent.image_padding = value;

            Close();
        }

        public void cancel(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }

        public void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Center the window over the parent
            Top = parent.Top + ((parent.Height - Height) / 2);
            // Centres over the parent's outer Width and Height.
            Left = parent.Left + ((parent.Width - Width) / 2);
        }

        public void TextBox_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Typed text that isn't a whole number is refused, so a lone minus sign can't be
            // typed.
            bool CheckParse = false;

            // Just try the parse
            CheckParse = int.TryParse(e.Text, out int result);

            // If not, handle it as TRUE
            e.Handled = !CheckParse;
        }

        public SettingsWindow(MainWindow p)
		{
			InitializeComponent();
			this.parent = p;
			// Boxes start from the parent's current values.
			ImagesPerRow.Text = parent.images_per_row.ToString();
			ImgPadding.Text = parent.image_padding.ToString();
		}
	}
}
