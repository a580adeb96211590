/*
 * Holds one directory user's name fields plus title and department; only title and department
 * start as empty strings, the others start null.
 */
namespace SelvaTor.AppCode
{
	public class ADResultData1
	{
		public string ADUserPrincipalName { get; set; }
		public string ADSamAccountName { get; set; }
		public string ADDisplayName { get; set; }
		public string ADFirstName { get; set; }
		public string ADLastName { get; set; }
		public string ADTitle { get; set; } = "";
		public string ADDepartment { get; set; } = "";
		public ADResultData1()
		{
		}
	}
}
