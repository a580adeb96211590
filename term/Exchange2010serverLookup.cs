using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    /// <summary>
    /// The term window's Exchange server picker (MainWindow.5 button4, MainWindow.6 hybrid lookup).
    /// The hire program's copy shares 002 Exchange2010DiscoveryWindows.xaml.cs with an
    /// Exchange2010MailboxDatabaseLookup that the term program defines differently, so the term
    /// program has its own: it lists the discovered servers by name and hands
    /// the chosen one back through Exchange2010hostname (null when closed without a choice).
    /// </summary>
    public class Exchange2010serverLookup : Window
    {
        private readonly ListBox listBox1 = new ListBox { Height = 200 };

        public Exchange2010serverLookup()
        {
            Title = "Exchange Server Lookup";
            Width = 400;
            SizeToContent = SizeToContent.Height;
            Button button1 = new Button { Content = "OK", Width = 75, HorizontalAlignment = HorizontalAlignment.Right };
            button1.Click += button1_Click;
            StackPanel panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(new TextBlock { Text = "Select a server:" });
            panel.Children.Add(listBox1);
            panel.Children.Add(button1);
            Content = panel;
            Loaded += Window_Loaded;
        }

        public string Exchange2010hostname { get; set; }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (PersistSetting.getInstance().isDiscoveryInAutoMode() && !AdExchangeCacheFile.getInstance().isDiscoveryRun())
            {
                AdExchangeCacheFile.getInstance().syncExchagneServers();
            }
            foreach (var exchangeServer in AdExchangeManager.getInstance().Servers)
            {
                listBox1.Items.Add(exchangeServer.ServerName);
            }
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (listBox1.SelectedItem != null)
            {
                this.Exchange2010hostname = listBox1.SelectedItem.ToString();
                this.Close();
            }
            else
            {
                MessageBox.Show("Please select a server");
            }
        }
    }
}
