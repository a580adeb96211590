/*
 * Creates Exchange2007AccountProcessor instances and reports fixed identifying values for that
 * processor kind: a display name, a description, a short name and the numeric id 7.
 */
using System.Collections.Concurrent;
using SelvaTor;

namespace BelneZo
{
	public class Exchange2007AccountProcessorFactory : AccountProcessorFactory
	{
		public AbstractAccountProcessor newAccountProcessor()
		{
			return new Exchange2007AccountProcessor();
		}

		public string getProcessorName()
		{
			return "Exchange 2007";
		}

		public string getProcessorDescription()
		{
			return "Exchange 2007 account processor";
		}

		public int getProcessorUid()
		{
			return 7;
		}

		public string getProcessorShortName()
		{
			return "Exchange2007";
		}
	}
}
