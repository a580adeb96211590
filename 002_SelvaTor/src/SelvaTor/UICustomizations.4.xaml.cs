/*
 * Part of the window class: a click handler that closes the window.
 */
#define TRACE

#region Namespaces

using System.Windows;

#endregion

namespace SelvaTor
{
  public partial class UICustomizations : Window
  {

    private void btnCancel_Click(object sender, RoutedEventArgs e)
    { Close(); }

  }

}
