/*
 * Factory that makes a new GeneralAccountProcessor on each call. Its name and description return
 * the same constant, a separate constant gives the short name, and the uid is fixed at 99998.
 */
namespace SelvaTor
{
    public class GeneralProcessorFactory : AccountProcessorFactory
    {
        public AbstractAccountProcessor newAccountProcessor()
        {
            return new GeneralAccountProcessor();
        }

        public string getProcessorName()
        {
            return IdentConstants.GENERAL_Informarion;
        }


        public string getProcessorDescription()
        {
            return IdentConstants.GENERAL_Informarion;
        }

        public int getProcessorUid()
        {
            return 99998;
        }

        public string getProcessorShortName()
        {
            return IdentConstants.GENERAL_Informarion_Shortname;
        }
    }
}
