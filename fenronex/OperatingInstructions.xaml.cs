/*
 * Code-behind that only loads the instructions window's markup when constructed.
 */
using System.Windows;

namespace FenroNex
{
    public partial class OperatingInstructions
    {
        public OperatingInstructions()
        {
            InitializeComponent();
        }
    }
}
