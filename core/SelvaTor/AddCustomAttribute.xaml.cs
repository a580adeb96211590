/*
 * Dialog that collects a custom attribute name and value from two text boxes; clicking add copies
 * both into Name and Value, sets Confirmed and closes, so the caller reads these properties after
 * the dialog returns.
 */
using System.Windows;
using System.Windows.Controls;
using SelvaTor;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for AddCustomAttribute.xaml
    /// </summary>
    public partial class AddCustomAttribute : Window
    {
        public string Name
        {
            get;
            set;
        }

        public string Value
        {
            get;
            set;
        }

        public bool Confirmed
        {
            get;
            set;
        }

        public AddCustomAttribute()
        {
            InitializeComponent();
        }

        private void buttonAddCustomAttribute_Click(object sender, RoutedEventArgs e)
        {
            Name = this.textBoxCustomAttributeName.Text;
            Value = this.textBoxCustomAttributeValue.Text;
            this.Confirmed = true;
            this.Close();
        }
    }
}
