/*
 * Asks the user for one line of text. After the window closes, the caller reads Confirmed to see
 * whether OK was chosen and Text for the entered value.
 */
namespace FenroNex.DialogBoxes {
    
    
    /// <summary>
    /// SimpleIputbox
    /// </summary>
    public partial class SimpleIputbox : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        /// <summary>
        /// Confirmed Property
        /// </summary>
        private bool _Confirmed2;
        /// <summary>
        /// Stays false unless OK is used, including when the window is closed from its title bar,
        /// because a bool field starts as false.
        /// </summary>
        public bool Confirmed {
            get {
                return this._Confirmed2;
            }
            set {
                this._Confirmed2 = value;
            }
        }
        /// <summary>
        /// Text Property
        /// </summary>
        private string _Text2;
        /// <summary>
        /// Set only on the OK path. After Cancel it keeps whatever value it had, which is null by
        /// default.
        /// </summary>
        public string Text {
            get {
                return this._Text2;
            }
            set {
                this._Text2 = value;
            }
        }
        public SimpleIputbox() {
            this.InitializeComponent();
            this.textBoxInput.Focus();
        }
        private void buttonOk_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.Text = this.textBoxInput.Text;
            this.Confirmed = true;
            this.Close();
        }
        private void buttonCancel_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.Confirmed = false;
            this.Close();
        }
        public void setLabel(string lbl) {
            this.textBlockLabel.Text = lbl;
        }
        /// <summary>
        /// Enter works as a shortcut: blank or whitespace-only input cancels, and anything else
        /// confirms. The handlers are called with null arguments, which they don't use.
        /// </summary>
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if ((e.Key == System.Windows.Input.Key.Return)) {
                if (string.IsNullOrWhiteSpace(this.textBoxInput.Text)) {
                    this.buttonCancel_Click(null, null);
                }
                else {
                    this.buttonOk_Click(null, null);
                }
            }
        }
    }
}
