// Stand-in for PCLAppConfig's entry point, ConfigurationManager. The shared code imports the namespace and calls none of its members.
namespace PCLAppConfig
{
    public static class ConfigurationManager
    {
    }
}
