/*
 * Holds fixed wage code strings as compile-time constants, so every caller uses one exact,
 * uppercase spelling of each code.
 */
namespace MelviRix.Common.Common
{
    public static class WageDescription
    {
        public const string HomeAllotment = "HOMEALLOTMENT";
        public const string FinalWage = "FINALPAY";
        public const string MasterPaymentOrder = "MPO";
        public const string CrewReimbursement = "OSMCMLTD";
        public const string JCA_RB_SP = @"JCA_RB_SP";
    }
}
