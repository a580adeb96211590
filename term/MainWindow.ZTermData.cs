/*
 * Groups the data for one termination run, meaning the term entries plus Salesforce and Exchange
 * 2007 and 2010 settings, in one nested object that can be duplicated cheaply.
 */
using System.Collections.Generic;
using System.DirectoryServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Management.Automation;
using zsales;
using System.Management.Automation.Runspaces;
namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Nested Classes
        class ZTermData
        {
            public List<NewTermData> newTermDatas { get; set; }
            public SaleforceTermData saleForceTermData { get; set; }
            public NewTermDataExchange2007 termDataExchange2007 { get; set; }
            public NewTermDataExchange2010 termDataExchange2010 { get; set; }

            /// <summary>
            /// MemberwiseClone copies only the four references, so the copy shares the same list
            /// and settings objects, and changes to them show in both.
            /// </summary>
            public ZTermData shollowCopy()
            {
                return (ZTermData)this.MemberwiseClone();
            }
        }

        #endregion
    }
}
