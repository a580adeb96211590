/*
 * Creates account processors and describes them by name, short name, description and numeric ID.
 */
namespace SelvaTor
{
    public interface AccountProcessorFactory
    {
        AbstractAccountProcessor newAccountProcessor();

        string getProcessorName();
        string getProcessorShortName();

        string getProcessorDescription();

        int getProcessorUid();
    }
}
