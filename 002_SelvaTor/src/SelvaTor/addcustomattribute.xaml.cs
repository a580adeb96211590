/*
 * Dialog that collects a name and value from two text boxes; Confirmed is set only by the add
 * button, so a window closed any other way leaves it false.
 */
using System.Windows;

namespace SelvaTor
{
    public partial class AddCustomAttribute : Window
    {
        public string Name { get; set; }

        public string Value { get; set; }

        public bool Confirmed { get; set; }

        public AddCustomAttribute()
        {
            InitializeComponent();
        }

        private void buttonAddCustomAttribute_Click(object sender, RoutedEventArgs e)
        {
            Name = textBoxCustomAttributeName.Text;
            Value = textBoxCustomAttributeValue.Text;
            Confirmed = true;
            Close();
        }
    }
}
