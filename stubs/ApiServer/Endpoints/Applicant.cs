// Stands in for the company's back end: applicant creation, job board, experience and profile strength (api.md 5.20-5.23).
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    public static class Applicant
    {
        public static void Map(WebApplication app, Store store)
        {
        }
    }
}
