/*
 * Holds one name, BasicInformationModel, whose value spells the field name.
 */
namespace MelviRix.Common.Common.ParameterConstants.BasicInformation
{
    public class BasicInformationConstants
    {
        public const string BasicInformationModel = "BasicInformationModel";
    }
}
