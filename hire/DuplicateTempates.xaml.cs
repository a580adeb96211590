using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace SelvaTor {
    /// <summary>
    /// Interaction logic for DuplicateTempates.xaml
    /// </summary>
    public partial class DuplicateTempates : Window, IComponentConnector {
        internal Button button1;
        internal ComboBox comboBoxTemplateSelection;
        internal ComboBoxItem template1;
        internal ComboBoxItem template2;
        internal ComboBoxItem template3;
        internal ComboBoxItem template4;
        internal ComboBoxItem template5;
        internal ComboBoxItem template6;
        internal ComboBoxItem template7;
        internal ComboBoxItem template8;
        internal ComboBoxItem template9;
        internal ComboBoxItem template10;
        internal ComboBoxItem template11;
        internal ComboBoxItem template12;
        internal ComboBoxItem template13;
        internal ComboBoxItem template14;
        internal ComboBoxItem template15;
        internal ComboBoxItem template16;
        internal ComboBoxItem template17;
        internal ComboBoxItem template18;
        internal ComboBoxItem template19;
        internal ComboBoxItem template20;
        internal ComboBox comboBox2;
        internal ComboBoxItem comboBoxItem1;
        internal ComboBoxItem comboBoxItem2;
        internal ComboBoxItem comboBoxItem3;
        internal ComboBoxItem comboBoxItem4;
        internal ComboBoxItem comboBoxItem5;
        internal ComboBoxItem comboBoxItem6;
        internal ComboBoxItem comboBoxItem7;
        internal ComboBoxItem comboBoxItem8;
        internal ComboBoxItem comboBoxItem9;
        internal ComboBoxItem comboBoxItem10;
        internal ComboBoxItem comboBoxItem11;
        internal ComboBoxItem comboBoxItem12;
        internal ComboBoxItem comboBoxItem13;
        internal ComboBoxItem comboBoxItem14;
        internal ComboBoxItem comboBoxItem15;
        internal ComboBoxItem comboBoxItem16;
        internal ComboBoxItem comboBoxItem17;
        internal ComboBoxItem comboBoxItem18;
        internal ComboBoxItem comboBoxItem19;
        internal ComboBoxItem comboBoxItem20;
        internal TextBlock textBlock1;
        internal TextBlock textBlock2;
        internal StatusBar statusBar1;
        internal TextBlock Textblock1;
        private bool _contentLoaded;

        public DuplicateTempates() {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            Utility.populateTemplateCombobox(this.comboBoxTemplateSelection);
            Utility.populateTemplateCombobox(this.comboBox2);
        }

        private void button1_Click(object sender, RoutedEventArgs e) {
            TemplateManager.getInstance().copyTemplateValues((Template)this.comboBoxTemplateSelection.SelectedItem, (Template)this.comboBox2.SelectedItem);
            PersistSetting.getInstance().SaveSetting();
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e) {
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (this._contentLoaded) {
                return;
            }
            this._contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Z-Hire;component/dialogboxes/duplicatetempates.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId) {
                case 1:
                    ((DuplicateTempates)(target)).Loaded += new System.Windows.RoutedEventHandler(this.Window_Loaded);
                    ((DuplicateTempates)(target)).Unloaded += new System.Windows.RoutedEventHandler(this.Window_Unloaded);
                    break;
                case 2:
                    this.button1 = ((Button)(target));
                    this.button1.Click += new System.Windows.RoutedEventHandler(this.button1_Click);
                    break;
                case 3:
                    this.comboBoxTemplateSelection = ((ComboBox)(target));
                    break;
                case 4:
                    this.template1 = ((ComboBoxItem)(target));
                    break;
                case 5:
                    this.template2 = ((ComboBoxItem)(target));
                    break;
                case 6:
                    this.template3 = ((ComboBoxItem)(target));
                    break;
                case 7:
                    this.template4 = ((ComboBoxItem)(target));
                    break;
                case 8:
                    this.template5 = ((ComboBoxItem)(target));
                    break;
                case 9:
                    this.template6 = ((ComboBoxItem)(target));
                    break;
                case 10:
                    this.template7 = ((ComboBoxItem)(target));
                    break;
                case 11:
                    this.template8 = ((ComboBoxItem)(target));
                    break;
                case 12:
                    this.template9 = ((ComboBoxItem)(target));
                    break;
                case 13:
                    this.template10 = ((ComboBoxItem)(target));
                    break;
                case 14:
                    this.template11 = ((ComboBoxItem)(target));
                    break;
                case 15:
                    this.template12 = ((ComboBoxItem)(target));
                    break;
                case 16:
                    this.template13 = ((ComboBoxItem)(target));
                    break;
                case 17:
                    this.template14 = ((ComboBoxItem)(target));
                    break;
                case 18:
                    this.template15 = ((ComboBoxItem)(target));
                    break;
                case 19:
                    this.template16 = ((ComboBoxItem)(target));
                    break;
                case 20:
                    this.template17 = ((ComboBoxItem)(target));
                    break;
                case 21:
                    this.template18 = ((ComboBoxItem)(target));
                    break;
                case 22:
                    this.template19 = ((ComboBoxItem)(target));
                    break;
                case 23:
                    this.template20 = ((ComboBoxItem)(target));
                    break;
                case 24:
                    this.comboBox2 = ((ComboBox)(target));
                    break;
                case 25:
                    this.comboBoxItem1 = ((ComboBoxItem)(target));
                    break;
                case 26:
                    this.comboBoxItem2 = ((ComboBoxItem)(target));
                    break;
                case 27:
                    this.comboBoxItem3 = ((ComboBoxItem)(target));
                    break;
                case 28:
                    this.comboBoxItem4 = ((ComboBoxItem)(target));
                    break;
                case 29:
                    this.comboBoxItem5 = ((ComboBoxItem)(target));
                    break;
                case 30:
                    this.comboBoxItem6 = ((ComboBoxItem)(target));
                    break;
                case 31:
                    this.comboBoxItem7 = ((ComboBoxItem)(target));
                    break;
                case 32:
                    this.comboBoxItem8 = ((ComboBoxItem)(target));
                    break;
                case 33:
                    this.comboBoxItem9 = ((ComboBoxItem)(target));
                    break;
                case 34:
                    this.comboBoxItem10 = ((ComboBoxItem)(target));
                    break;
                case 35:
                    this.comboBoxItem11 = ((ComboBoxItem)(target));
                    break;
                case 36:
                    this.comboBoxItem12 = ((ComboBoxItem)(target));
                    break;
                case 37:
                    this.comboBoxItem13 = ((ComboBoxItem)(target));
                    break;
                case 38:
                    this.comboBoxItem14 = ((ComboBoxItem)(target));
                    break;
                case 39:
                    this.comboBoxItem15 = ((ComboBoxItem)(target));
                    break;
                case 40:
                    this.comboBoxItem16 = ((ComboBoxItem)(target));
                    break;
                case 41:
                    this.comboBoxItem17 = ((ComboBoxItem)(target));
                    break;
                case 42:
                    this.comboBoxItem18 = ((ComboBoxItem)(target));
                    break;
                case 43:
                    this.comboBoxItem19 = ((ComboBoxItem)(target));
                    break;
                case 44:
                    this.comboBoxItem20 = ((ComboBoxItem)(target));
                    break;
                case 45:
                    this.textBlock1 = ((TextBlock)(target));
                    break;
                case 46:
                    this.textBlock2 = ((TextBlock)(target));
                    break;
                case 47:
                    this.statusBar1 = ((StatusBar)(target));
                    break;
                case 48:
                    this.Textblock1 = ((TextBlock)(target));
                    break;
                default:
                    this._contentLoaded = true;
                    break;
            }
        }
    }
}
