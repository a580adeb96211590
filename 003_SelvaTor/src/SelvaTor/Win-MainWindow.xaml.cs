using System.DirectoryServices;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Windows;
using System.Windows.Controls;
using SelvaTor.Properties;
using ZNCommon;
using System.CodeDom.Compiler;
using System.Windows.Markup;
using System.Xml.Serialization;
using zsales;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Web.Services.Protocols;
using System.Security.Claims;

namespace SelvaTor
{
	public partial class MainWindow : Window
	{
    }
}
