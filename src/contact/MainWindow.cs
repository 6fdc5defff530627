using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;

namespace Contact
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		String prog_name = "Contact Sheet Maker";
		String prog_author = "quatatra";
		String prog_version = "v0.1 (29/10/2025)";
		String prog_url = "https://quatatra.example";
		
		// vars
		public int images_per_row = 5;
        public int image_padding = 5;
		
        // tracks the image filename
        public List<String> fn = new List<string>();
        
        /// <summary>
        /// One entry per image that loaded, in thumbnail order, so a thumbnail's index is its
        /// position in pic.
        /// </summary>
        public struct PicInfo
        {
        	public bool selected;
        	public string filename;
        	public double width;
        	public double height;
        }
        
        public List<PicInfo> pic = new List<PicInfo>();
        
        public MainWindow()
		{
			InitializeComponent();
			intro_text();
			update_settings();
        }
		
		private void intro_text()
		{
			String new_text = "Welcome to " + prog_name + " by " + prog_author + "!\n";
			new_text += "+ Use the File menu or Drag and Drop some images into this area.\n";
			new_text += "+ Use Edit > Settings to change how many images are printed on a row.\n";
			new_text += "+ File > Print to create your Contact Sheet\n\nTip: Print to PDF (or XPS) first to check the layout. Do you really need to print on paper?";

			new_text += "\n\nFor more cool stuff, please visit " + prog_url;
			
			TextBlock intro_txt = new TextBlock();
			intro_txt.FontSize = 16;
			intro_txt.Foreground = Brushes.Gray;
			intro_txt.TextWrapping = TextWrapping.Wrap;
			intro_txt.Text = new_text;
			thumb_panel.Children.Add(intro_txt);
			statusBar.Text = "Welcome to " + prog_name + " by " + prog_author + " (" + prog_url + ")";
			Title = prog_name + " by " + prog_author + " (" + prog_url + ")";
		}
		
        // Helper command. Always true
        private void CommonCommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        // When "New" comm,and is activated
        private void reset()
        {
            fn.Clear();
            pic.Clear();
			// Clearing the panel and then calling intro_text leaves the intro text as the only
			// child.
			while (thumb_panel.Children.Count > 0)
			{
				thumb_panel.Children.RemoveAt(thumb_panel.Children.Count - 1);
			}
			intro_text();
			F7.IsEnabled = false;
		}

		// When "Remove" command is activated
		private void remove_icons()
		{
			// Removing from pic and then rebuilding fn from it keeps both lists in the same order.
			// fn keeps only files that loaded.
			int x = pic.RemoveAll(p => p.selected);
			Console.WriteLine("{0} items removed", x);
			
			
			
			// rebuld fn list
			fn.Clear();
			Console.WriteLine("-");
			foreach (PicInfo p in pic)
			{
				fn.Add(p.filename);
				Console.WriteLine("+ {0}", p.filename);
			}
			Console.WriteLine("-");
			
			// just in case, reset select
			select_set(false);
			// add_thumbs rebuilds pic from fn, so every entry comes back unselected.
			add_thumbs();
		}

		
		// When "New" command is activated
		private void New_Executed(object sender, ExecutedRoutedEventArgs e)
        {
			// Just reset before open
			reset();
        }

        // When "Open" command is activated
        private void Open_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.Multiselect = true;
			ofd.Filter = "Jpeg file (*.jpg)|*.jpg;*.jpeg|All files (*.*)|*.*";
			ofd.FilterIndex = 0;
			ofd.RestoreDirectory = true;
			// Cancelling the dialog keeps the current list. reset only runs after a confirmed
			// choice.
			if ((bool)ofd.ShowDialog(this))
			{
				// First clean out
				reset();
				
				// Add filepath to fn
				int x = 0;
				foreach (String t in ofd.FileNames)
				{
					// Only the last four characters are compared, so ".jpeg" matches through its
					// "jpeg" tail.
					String ext = t.Substring(t.Length-4).ToLower();
					if (ext.EndsWith(".jpg") || ext.EndsWith("jpeg") || ext.EndsWith(".png"))
					{
						fn.Add(t);
						x++;
					}
				}
				
				if (x > 0)
				{
					// Add Icon
					add_thumbs();
				}
			}
		}

        // When "Print" command is activated
        private void Print_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			PrintDialog printDlg = new PrintDialog();
			if (printDlg.ShowDialog() == true)
			{
				FixedDocument document = new FixedDocument();
				document.DocumentPaginator.PageSize = new Size(printDlg.PrintableAreaWidth, printDlg.PrintableAreaHeight);
				
				// so far have had to work with max 3 pages. But maybe this could be limited to much more
				FixedPage[] newPage = new FixedPage[10];
				
				// Pages fill slots 1 to 9 of newPage, so at most nine pages are built and slot 0
				// stays empty.
				int loop = 1;
				// Printing walks pic, so files that failed to load are left out. items_remaining
				// counts down so each page starts after the last image placed.
				int items_remaining = pic.Count;
				do
				{
					Console.WriteLine("Page {0}", loop);

					// Each page needs its own tag line
					TextBlock tagline = new TextBlock();
					tagline.Foreground = Brushes.Gray;
					tagline.Text = "Created with " + prog_name + " by " + prog_author + " (" + prog_url + ")";
					tagline.HorizontalAlignment = HorizontalAlignment.Center;

					newPage[loop] = new FixedPage();
					
					// Set the page size to match the document
					newPage[loop].Width = document.DocumentPaginator.PageSize.Width;
					newPage[loop].Height = document.DocumentPaginator.PageSize.Height;
					Console.WriteLine("Page size {0} x {1}", newPage[loop].Width, newPage[loop].Height);

					
					// Add a grid
					Grid grd = new Grid();
					grd.Width = newPage[loop].Width;
					// First we will print images_per row, thus calcualte the max photo we can hold
					int cols = images_per_row;
					int rows = 1;

					// This is the smallest row count that holds everything left. For example, 12
					// items at 5 per row gives 3 rows. Rows that don't fit on the page stay empty.
					while ((rows * cols) < items_remaining)
						rows++;

					ColumnDefinition[] grid = new ColumnDefinition[cols];
					for (int i = 0; i < cols; i++)
					{
						grid[i] = new ColumnDefinition();
						grd.ColumnDefinitions.Add(grid[i]);
					}

					RowDefinition[] gridR = new RowDefinition[rows];
					for (int i = 0; i < rows; i++)
					{
						gridR[i] = new RowDefinition();
						grd.RowDefinitions.Add(gridR[i]);
					}
					// Each image has padding on both sides. For example, width 768 with 5 per row
					// and padding 5 gives (768 - 50) / 5 = 143, truncated from 143.6.
					int thumb_size = ((int)newPage[loop].Width - (cols * (image_padding+image_padding))) / cols;
					
					int col = 0;
					int row = 0;
					int height_total = 0;
					int tallest = 0;
					// Starting at pic.Count - items_remaining continues from where the previous
					// page stopped.
					for (int n = pic.Count - items_remaining; n < pic.Count; n++)
					{
						// Add Icon
						Image img = new Image();
						BitmapImage b = new BitmapImage(new Uri(pic[n].filename));
						img.Source = b;
						
						// We need to calculate the ration of the image, this will calc the height of the grid cell
						img.Width = thumb_size;
						// Height follows the source's aspect ratio. A 4000x3000 photo at 143 wide
						// becomes 107 tall.
						double ratio = b.Height / b.Width;
						img.Height = (int)(thumb_size * ratio);

						img.Margin = new Thickness(this.image_padding);
						Grid.SetColumn(img, col);
						Grid.SetRow(img, row);
						grd.Children.Add(img);
						
						items_remaining--;
						col++;
						if (img.Height > tallest)
							tallest = (int)img.Height;
						
						if (col >= cols)
						{
							// need this so we can track the vertical total
							int jump = image_padding + tallest + image_padding;
							col = 0;
							tallest = 0;
							row++;
							// After each full row, the page ends if another row as tall would pass
							// the page height. A partial last row never triggers this check.
							height_total += jump;
							
							// Stop if we are running out of space on the page
							if ((height_total+jump) > newPage[loop].Height)
							{
								break;
							}
						}
					}

					
					// Add to page, top. Then append tag line
					newPage[loop].Children.Add(grd);
					newPage[loop].Children.Add(tagline);

					
					// Create a PageContent object and add it to the FixedDocument.
					PageContent pgContent = new PageContent();
					pgContent.Child = newPage[loop];
					document.Pages.Add(pgContent);
					
					// Stopping here once everything is placed avoids adding an empty page.
					if (items_remaining <= 0)
						break;

					loop++;
				}while(loop < newPage.Length);
				
				printDlg.PrintDocument(document.DocumentPaginator, "Using Paginator");
			}
		}
        // When "Exit" command is activated
        private void Exit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.Close();
        }
        
        // When "Remove" command is activated
		private void Remove_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			remove_icons();
		}

        #region Drop Event Handlers

        // Drop Event - only used for the main window to catch picture drop
        private void Window_Drop(object sender, DragEventArgs e)
		{
			int x = 0;
			// Drops that carry no files give null and are ignored.
			string[] dropped = e.Data.GetData(DataFormats.FileDrop) as string[];
			if (dropped == null)
				return;

			// this will add all dropped files to the end of the picture list
			foreach (string MultiFiles in dropped)
			{
				// Dropped files are appended to the current list rather than replacing it, and
				// duplicates are kept.
				Console.WriteLine("Adding: {0}", MultiFiles);
				// Add filepath to fn
				if (MultiFiles != "")
				{
					String ext = MultiFiles.Substring(MultiFiles.Length-4).ToLower();
					if (ext.EndsWith(".jpg") || ext.EndsWith("jpeg") || ext.EndsWith(".png"))
					{
						fn.Add(MultiFiles);
						x++;
					}
				}
			}
			
			if (x > 0)
			{
				// Add Icon
				add_thumbs();
			}
		}
        #endregion
        
        // Rebuild the picture list, then the thumbs
		private void add_thumbs()
		{
			// pic is rebuilt from fn with the same extension filter that refresh_thumbs uses. If
			// the two filters differ, thumbnail indexes point at the wrong entry.
			pic.Clear();

			// Make sure the list is empty first
			while (thumb_panel.Children.Count > 0)
			{
				thumb_panel.Children.RemoveAt(thumb_panel.Children.Count - 1);
			}

			// Loop thr all the jpegs and add a thumb ech
			foreach (String t in fn)
			{
				// first check the filename valid
				String ext = t.Substring(t.Length - 4).ToLower();
				// just check it ends with jpg, jpeg or png
				if (ext.EndsWith(".jpg") || ext.EndsWith("jpeg") || ext.EndsWith(".png"))
				{
					try
					{
						// Read image from disk and add to list
						BitmapImage b = new BitmapImage(new Uri(t));
						// A file that fails to load is left out of pic, and refresh_thumbs skips
						// it the same way.
						PicInfo item;
						item.selected = false;
						item.filename = t;
						item.width = b.PixelWidth;
						item.height = b.PixelHeight;
						pic.Add(item);
					}
					catch (Exception exe)
					{
						Console.WriteLine(exe);
					}
				}
			}
			
			// now refresh
			refresh_thumbs();
		}
		
		private void refresh_thumbs()
		{
			int x = 0;
			int selected = 0;

			// Make sure the list is empty first
			while (thumb_panel.Children.Count > 0)
			{
				thumb_panel.Children.RemoveAt(thumb_panel.Children.Count - 1);
			}

			/*
			 * Loop thr all the jpegs and add a thumb ech
			*/
			foreach (String t in fn)
			{
				// first check the filename valid
				String ext = t.Substring(t.Length - 4).ToLower();
				// just check it ends with jpg, jpeg or png
				if (ext.EndsWith(".jpg") || ext.EndsWith("jpeg") || ext.EndsWith(".png"))
				{
					try
					{
						// Read image from disk and add to FileList
						BitmapImage b = new BitmapImage(new Uri(t));

						Image thumb = new Image();
						// The name carries the index into pic that thumbClick parses back. x
						// counts only thumbnails actually added.
						thumb.Name = "T_" + x.ToString();
						thumb.ToolTip = t;
						thumb.MouseDown += thumbClick;
						thumb.Source = b;

						thumb.Width = 160;
						thumb.Height = 120;
						thumb.Margin = new Thickness(5, 5, 5, 5);
						
						// Add the thumb to the controls
						Grid grid = new Grid();
						
						ColumnDefinition col1 = new ColumnDefinition();
						RowDefinition row1 = new RowDefinition();
						
						grid.ColumnDefinitions.Add(col1);
						grid.RowDefinitions.Add(row1);

						Grid.SetColumn(thumb, 0);
						Grid.SetRow(thumb, 0);
						grid.Children.Add(thumb);

						// This relies on the x-th thumbnail and pic[x] coming from the same file.
						if (pic[x].selected)
						{
							// image selected, so show hi-lighter.
							System.Windows.Shapes.Rectangle r = new System.Windows.Shapes.Rectangle();
							r.Width = thumb.Width;
							r.Height = thumb.Height;
							r.Stroke = Brushes.Red;
							r.StrokeThickness = 2;
							grid.Children.Add(r);

							selected++;
						}
						
						thumb_panel.Children.Add(grid);
						x++;
					}
					catch (Exception exe)
					{
						Console.WriteLine(exe);
					}
				}
			}
			
			if (x > 0)
			{
				String text = x.ToString() + " images";
				if (selected > 0)
				{
					text = selected.ToString() + " of " + x.ToString() + " images selected.";
				}
				statusBar.Text = text;
				// Print is enabled only while at least one thumbnail is shown.
				F7.IsEnabled = true;
			}
			else
			{
				// none found!
				F7.IsEnabled = false;
				// With nothing shown, the intro text takes the empty panel again.
				intro_text();
			}
		}

		#region thumbs click event handlers
		public void thumbClick(object sender, MouseEventArgs e)
		{
			if (sender is Image img)
			{
				// Reads the index back from the "T_n" name set in refresh_thumbs.
				if (int.TryParse(img.Name.Split("_")[1], out var index))
				{
					PicInfo item = pic[index];
					if (item.selected)
					{
						item.selected = false;
					}
					else
					{
						item.selected = true;
					}
					// PicInfo is a struct, so the changed copy must be written back into the list.
					pic[index] = item;
					
					// update the thumbs to reflect the change
					refresh_thumbs();
				}
			}
			else
			{
				// something very odd!
				MessageBox.Show("Not sure what you have clicked on...", "About", MessageBoxButton.OK, MessageBoxImage.Information);
			}
		}
		
		#endregion
		
        #region Select All / None
		private void SelectAll_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// This works as a toggle: when everything is already selected it clears the selection.
			// An empty list counts as all selected.
			if (!all_selected())
			{
				select_set(true);
			}
			else
			{
				select_set(false);
			}
			refresh_thumbs();
		}
		
		
		private void SelectNone_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			select_set(false);
			refresh_thumbs();
		}
		
		// state = True, will check all items and vice versa
		private void select_set(bool state)
		{
			for (int y = 0; y < pic.Count; y++)
			{
				PicInfo item = pic[y];
				item.selected = state;
				// The copy is written back because PicInfo is a struct.
				pic[y] = item;
			}
		}
		
		// Return true only if all items are selected
		private bool all_selected()
		{
			foreach (PicInfo p in pic)
			{
				if (!p.selected)
				{
					return false;	// something not checked!
				}
			}
			return true;	//got this far so all must be selected
		}
		#endregion
		
        #region Commands / Tools / Settings / Help / About
		private void About_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			MessageBox.Show(prog_name + " by " + prog_author + "\n\n" + prog_version + "\n\n" + prog_url, "About", MessageBoxButton.OK, MessageBoxImage.Information);
		}

		// called on "settings click event"
		private void settings(object sender, RoutedEventArgs e)
		{
			SettingsWindow w = new SettingsWindow(this);
			w.ShowDialog();
			// Runs after the dialog closes, whether it was accepted or cancelled.
			update_settings();
		}

        private void update_settings()
        {
            settingsBar.Text = images_per_row.ToString() + " image per row / " + image_padding.ToString() + "px Padding";
            settingsBar.TextAlignment = TextAlignment.Center;
        }
        #endregion

        #region Hyperlink
        /// <summary>A handler for clicking hyperlink constrols.</summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">The event args.</param>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
		{
			Process.Start(new ProcessStartInfo(e.Uri.ToString()) { UseShellExecute = true });
		}
		#endregion

		
	}
}
