// Stand-in for UXDivers.Artina.Shared.Licensing.LicenseVerifier: the kit's licence check. No licence is held, so every feature is refused.
namespace UXDivers.Artina.Shared.Licensing
{
    using System;

    public static class LicenseVerifier
    {
        /// <summary>
        /// Refuses the named feature: throws, as the check does when no licence is held.
        /// </summary>
        public static void VerifyFeture(string featureName)
        {
            throw new InvalidOperationException("The feature '" + featureName + "' is not licensed.");
        }
    }
}
