using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor.DialogBoxes
{
    /// <summary>
    /// Data sync: asks for one mapping of a file column to an AD attribute. After OK (DialogResult
    /// true) mapping holds the file column and the attribute's ADUC name, in that order.
    /// </summary>
    public class AddFieldDS : Window
    {
        /// <summary>
        /// Stays null unless OK passes validation; Cancel and closing the window leave it null.
        /// </summary>
        public List<object> mapping;

        private readonly ComboBox comboFileColumn = new ComboBox { Margin = new Thickness(5) };
        private readonly ComboBox comboAdAttribute = new ComboBox { Margin = new Thickness(5) };

        public AddFieldDS(List<string> fileColumns)
        {
            Title = "Add field mapping";
            Width = 420;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;

            comboFileColumn.ItemsSource = fileColumns;
            comboAdAttribute.ItemsSource = ActiveDirectoryAttribute.GetSupportedADListString();

            Grid grid = new Grid { Margin = new Thickness(10) };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(130) });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            // Three auto-height rows: file column, AD attribute, and the button row at index 2.
            for (int i = 0; i < 3; i++)
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            addRow(grid, 0, "File column:", comboFileColumn);
            addRow(grid, 1, "AD attribute:", comboAdAttribute);

            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            // IsDefault sends Enter through the same validation as a click. IsCancel lets Esc
            // close the dialog without setting mapping.
            Button ok = new Button { Content = "OK", Width = 75, Margin = new Thickness(5), IsDefault = true };
            ok.Click += buttonOK_Click;
            Button cancel = new Button { Content = "Cancel", Width = 75, Margin = new Thickness(5), IsCancel = true };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            Grid.SetRow(buttons, 2);
            Grid.SetColumnSpan(buttons, 2);
            grid.Children.Add(buttons);
            Content = grid;
        }

        /// <summary>
        /// The label stays in column 0 by default; the input goes in column 1 of the same row.
        /// </summary>
        private static void addRow(Grid grid, int row, string label, Control input)
        {
            Label text = new Label { Content = label, VerticalAlignment = VerticalAlignment.Center };
            Grid.SetRow(text, row);
            Grid.SetRow(input, row);
            Grid.SetColumn(input, 1);
            grid.Children.Add(text);
            grid.Children.Add(input);
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // Returning without setting DialogResult keeps the dialog open so the user can
            // complete the selection.
            if (comboFileColumn.SelectedItem == null || comboAdAttribute.SelectedItem == null)
            {
                MessageBox.Show("Select a file column and an AD attribute");
                return;
            }
            mapping = new List<object> { comboFileColumn.SelectedItem, comboAdAttribute.SelectedItem };
            // Setting DialogResult closes a window shown with ShowDialog, which then returns true.
            DialogResult = true;
        }
    }
}
