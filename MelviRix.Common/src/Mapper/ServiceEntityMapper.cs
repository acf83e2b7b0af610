using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AutoMapper;
using AutoMapper.Configuration;
using MelviRix.Common.Mapper.Applicant.ApplicantCreation;
using MelviRix.Common.Mapper.Applicant.ApplicantExperience;
using MelviRix.Common.Mapper.Applicant.ApplicantJob;
using MelviRix.Common.Mapper.Applicant.ApplicantProfile;
using MelviRix.Common.Mapper.CommonEntityContract;
using MelviRix.Common.Mapper.HomeAllotment;
using MelviRix.Common.Mapper.Profiles;
using MelviRix.Common.Mapper.SeaService;

namespace MelviRix.Common.Mapper
{
    public class ServiceEntityMapper : IServiceEntityMapper
    {
        static readonly object InitializeGate = new object();
        static bool initialized;

        /// <summary>
        /// Mapper.Initialize sets up the static mapper, which serves the whole process, so only the
        /// first instance configures it.
        /// </summary>
        public ServiceEntityMapper()
        {
            // AutoMapper refuses a second Initialize: a second start in one process keeps the
            // static mapper the first made, which maps the same profiles (a reset would fail the
            // maps still running meanwhile).
            lock (InitializeGate)
            {
                if (initialized)
                    return;
                initialized = true;
                Initialize();
            }

            // The validity check result is swallowed, so unmapped members do not stop startup.
            try
            {
                AutoMapper.Mapper.AssertConfigurationIsValid();
            }
            catch
            {
            }
        }

        static void Initialize()
        {
            AutoMapper.Mapper.Initialize(cfg =>
            {
                // A profile left out here means maps for its types fail at Map time.
                cfg.AddProfile<EntityContractProfile>();
                cfg.AddProfile<EntityDtoProfile>();
                cfg.AddProfile<ContractDtoProfile >();
                cfg.AddProfile<EntityContractSeaService>();
                cfg.AddProfile<EntityContractCommon>();
                cfg.AddProfile<EntityContractHomeAllotment>();
                cfg.AddProfile<EntityProfile>();
                cfg.AddProfile<EntityContractApplicantCreation>();
                cfg.AddProfile<EntityContractApplicantProfile>();
                cfg.AddProfile<EntityContractApplicantExperience>();
                cfg.AddProfile<EntityContractApplicantJob>();
                SearchPublicLinqMethodsOnly(cfg);
            });
        }

        /// <summary>
        /// Each profile searches LINQ's extension methods for source members. Newer runtimes also
        /// declare non-public LINQ helpers as extension methods, whose type constraints make
        /// AutoMapper fail when it builds them for a string member; only the public ones are kept.
        /// </summary>
        private static void SearchPublicLinqMethodsOnly(IMapperConfigurationExpression cfg)
        {
            var field = typeof(Profile).GetField("_sourceExtensionMethods", BindingFlags.NonPublic | BindingFlags.Instance);
            var expression = (MapperConfigurationExpression)cfg;
            foreach (var profile in expression.Profiles.OfType<Profile>().Concat(new Profile[] { expression }))
            {
                ((List<MethodInfo>)field.GetValue(profile)).RemoveAll(method => !method.IsPublic);
            }
        }

        public TDestination Map<TSource, TDestination>(TSource value)
        {
            return AutoMapper.Mapper.Map<TSource, TDestination>(value);
        }

        /// <summary>
        /// The source type is taken from the runtime object rather than a generic argument.
        /// </summary>
        public TDestination Map<TDestination>(object value)
        {
            return AutoMapper.Mapper.Map<TDestination>(value);
        }
    }
}
