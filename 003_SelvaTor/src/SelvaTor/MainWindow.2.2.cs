/*
 * Nests in MainWindow a private holder that groups the term selections with the Salesforce and two
 * Exchange settings objects, all null until assigned.
 */
using System.Collections.Generic;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Windows;
using ZNCommon;
using System.DirectoryServices;
using System.Security.Principal;
using System.Security.AccessControl;

namespace SelvaTor
{
	public partial class MainWindow : Window
	{
		private class ZTermData
		{
			public List<NewTermData> newTermDatas { get; set; } = null;

			public SaleforceTermData saleForceTermData { get; set; } = null;
			public NewTermDataExchange2007 termDataExchange2007 { get; set; } = null;
			public NewTermDataExchange2010 termDataExchange2010 { get; set; } = null;
			/// <summary>
			/// MemberwiseClone copies only the four references, so a copy shares the same list and
			/// settings objects as the original.
			/// </summary>
			public ZTermData shollowCopy()
			{
				return (ZTermData)this.MemberwiseClone();
			}
		}
	}
}
