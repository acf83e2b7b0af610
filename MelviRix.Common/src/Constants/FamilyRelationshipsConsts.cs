/*
 * Display texts for family and other relationships, one constant each. Where a text has spaces,
 * parentheses, a slash or a hyphen, the constant name uses underscores or drops the character, so
 * a name and its value can differ.
 */
namespace MelviRix.Common.Constants
{
    public class FamilyRelationshipsConsts
    {
        /// <summary>
        /// Values are compared as exact text, so spacing, case and brackets must stay as written.
        /// </summary>
        public const string Aunt_MotherSide = "Aunt (Mother Side)";
        public const string Brother = "Brother";
        public const string Cousin = "Cousin";
        public const string Daughter = "Daughter";
        public const string Fiance = "Fiance";
        public const string Father = "Father";

        /// <summary>
        /// This value has no space ("GrandMother"), unlike "God Mother" below, and GrandFather
        /// further down is spelled the same way.
        /// </summary>
        public const string GrandMother = "GrandMother";
        public const string Husband = "Husband";
        public const string God_Mother = "God Mother";
        public const string Mother = "Mother";
        /// <summary>
        /// The slash is part of the value even though the name uses an underscore.
        /// </summary>
        public const string Niece_Nephew = "Niece/Nephew";
        public const string Self = "Self";

        public const string Sister = "Sister";
        public const string Son = "Son";
        public const string Uncle_MotherSide = "Uncle (Mother Side)";
        public const string Wife = "Wife";
        public const string Unknown = "Unknown";

        public const string Cohabitant = "Cohabitant";
        /// <summary>
        /// The hyphen and the lowercase p are part of the value.
        /// </summary>
        public const string ExPartner = "Ex-partner";
        public const string Girlfriend = "Girlfriend";
        /// <summary>
        /// "Step father" and "Step mother" have a space and a lowercase second word, unlike the
        /// CamelCase values above.
        /// </summary>
        public const string StepFather = "Step father";
        public const string StepMother = "Step mother";
        public const string Friend = "Friend";
        public const string GrandFather = "GrandFather";
        public const string Boyfriend = "Boyfriend";

        public const string Employer = "Employer";
        public const string Aunt_FatherSide = "Aunt (Father Side)";
        public const string Uncle_FatherSide = "Uncle (Father Side)";
    }
}
