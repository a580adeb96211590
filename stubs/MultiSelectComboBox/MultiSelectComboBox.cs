// Stand-in for the third-party MultiSelectComboBox WPF control (namespace MultiSelectComboBox), with only the
// members the suite uses: ItemsSource and SelectedItems as dictionaries of display text -> item, and Text,
// which shows the selected display texts joined by ", ". Each entry of the drop-down is a check box; ticking
// or clearing one updates SelectedItems and Text.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MultiSelectComboBox
{
    public class MultiSelectComboBox : ComboBox
    {
        public static new readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(Dictionary<string, object>), typeof(MultiSelectComboBox),
            new FrameworkPropertyMetadata(null, (d, e) => ((MultiSelectComboBox)d).ShowItems()));

        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register(
            "SelectedItems", typeof(Dictionary<string, object>), typeof(MultiSelectComboBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((MultiSelectComboBox)d).ShowItems()));

        private bool showing;

        public MultiSelectComboBox()
        {
            // Text shows the selection; it is not typed in.
            IsEditable = true;
            IsReadOnly = true;
            SelectedItems = new Dictionary<string, object>();
        }

        public new Dictionary<string, object> ItemsSource
        {
            get { return (Dictionary<string, object>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public Dictionary<string, object> SelectedItems
        {
            get { return (Dictionary<string, object>)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        private void ShowItems()
        {
            if (showing)
                return;
            showing = true;
            Items.Clear();
            Dictionary<string, object> selected = SelectedItems ?? new Dictionary<string, object>();
            if (ItemsSource != null)
            {
                foreach (string key in ItemsSource.Keys)
                {
                    CheckBox entry = new CheckBox { Content = key, IsChecked = selected.ContainsKey(key) };
                    entry.Checked += (s, e) => SelectionChanged();
                    entry.Unchecked += (s, e) => SelectionChanged();
                    Items.Add(entry);
                }
            }
            Text = string.Join(", ", selected.Keys);
            showing = false;
        }

        private void SelectionChanged()
        {
            if (showing)
                return;
            Dictionary<string, object> selected = new Dictionary<string, object>();
            foreach (CheckBox entry in Items.OfType<CheckBox>().Where(c => c.IsChecked == true))
            {
                string key = (string)entry.Content;
                selected[key] = ItemsSource[key];
            }
            // The entries stay as they are; only the selection and its text change.
            showing = true;
            SelectedItems = selected;
            showing = false;
            Text = string.Join(", ", selected.Keys);
        }
    }
}
