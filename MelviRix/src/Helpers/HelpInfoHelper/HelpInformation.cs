/*
 * Supplies per-screen help legends as lists of HelpItems, each pairing an icon name with a short
 * description and optional styling (a background colour, a circle flag or a text flag). Each
 * method builds a fresh list, stores it in the shared HelpItem field and returns it, so the field
 * holds whichever list was built last.
 */
using MelviRix.Models.Help;
using System.Collections.Generic;
using Xamarin.Forms;

namespace MelviRix.Helpers.HelpInfoHelper
{
    public partial class HelpInformation : IHelpInformation
    {
        /// <summary>
        /// Every Get call overwrites this field, but lists already returned keep their own items
        /// because each call assigns a new list.
        /// </summary>
        private List<HelpItems> HelpItem;

        public List<HelpItems> GetBankAccountHelp()
        {
            HelpItem = new List<HelpItems>()
            {
                new HelpItems { 
                    // This entry sets both IconBGColor and IconBGCircle; the Angle_Left entry
                    // below sets only the colour, leaving IconBGCircle at its default.
                    Icon= "Pencil",
                    Description= "tap this to edit a record",
                    IconBGColor = Color.FromHex("#0b408a"),
                    IconBGCircle = true
                },
                new HelpItems { Icon= "Angle_Left", Description= "tap this to navigate back", IconBGColor = Color.FromHex("#0b408a") },
            };
            return HelpItem;
        }

        public List<HelpItems> GetDocumentsHelp()
        {
            HelpItem = new List<HelpItems>()
            {
                new HelpItems { Icon= "Hand_Pointer_O", Description= "tap each record to show the entire details" },
                new HelpItems { Icon= "Filter", Description= "tap this to show filter options", IconBGColor = Color.FromHex("#0b408a"), IconBGCircle = true },
                new HelpItems { Icon= "Sort_Alpha_Asc", Description= "tap this to sort the order of your documents", IconBGColor = Color.FromHex("#0b408a"), IconBGCircle = true },
            };
            return HelpItem;
        }

        public List<HelpItems> GetExpperienceHelp()
        {
            // The second entry also sets IconText, so its Icon value "ACT" is flagged as text, and
            // its description explains the status code.
            HelpItem = new List<HelpItems>()
            {
                new HelpItems { Icon= "Hand_Pointer_O", Description= "tap each record to show the entire details" },
                new HelpItems
                {
                    Icon= "ACT",
                    Description= "represents service status, e.g. ACT=Active on board",
                    IconBGColor = Color.FromHex("#0b408a"),
                    IconBGCircle = true,
                    IconText = true
                },
            };
            return HelpItem;
        }

        public List<HelpItems> GetHomeAllotmentHelp()
        {
            // The allottee limit comes first as an unstyled entry, ahead of the shared
            // tap-for-details hint.
            HelpItem = new List<HelpItems>()
            {
                new HelpItems { Icon= "Users", Description= "Maximum of two (2) allottees only" },
                new HelpItems { Icon= "Hand_Pointer_O", Description= "tap each record to show the entire details" },
            };
            return HelpItem;
        }

        public List<HelpItems> GetNextOfKinHelp()
        {
            // A one-item list holding only the tap-for-details hint that the documents, experience
            // and home allotment lists also use.
            HelpItem = new List<HelpItems>()
            {
                new HelpItems { Icon= "Hand_Pointer_O", Description= "tap each record to show the entire details" },
            };
            return HelpItem;
        }

        public List<HelpItems> GetPersonalDetailsHelp()
        {
            // These are the same two entries as in GetBankAccountHelp, rebuilt as new objects so
            // the two lists share no items.
            HelpItem = new List<HelpItems>()
            {
                new HelpItems {
                    Icon= "Pencil",
                    Description= "tap this to edit a record",
                    IconBGColor = Color.FromHex("#0b408a"),
                    IconBGCircle = true
                },
                new HelpItems { Icon= "Angle_Left", Description= "tap this to navigate back", IconBGColor = Color.FromHex("#0b408a") },
            };
            return HelpItem;
        }
    }
}
