/*
 * Contract that gives the lists of help entries for several profile sections, one HelpItems list
 * per method.
 */
using System.Collections.Generic;
using MelviRix.Models.Help;

namespace MelviRix.Helpers.HelpInfoHelper
{
    public interface IHelpInformation
    {
        List<HelpItems> GetBankAccountHelp();
        List<HelpItems> GetDocumentsHelp();
        List<HelpItems> GetExpperienceHelp();
        List<HelpItems> GetHomeAllotmentHelp();
        List<HelpItems> GetNextOfKinHelp();
        List<HelpItems> GetPersonalDetailsHelp();
    }
}
