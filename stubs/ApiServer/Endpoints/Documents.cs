// Stands in for the company's back end: the seafarer's and applicant's documents and their files (api.md 5.5).
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    public static class Documents
    {
        public static void Map(WebApplication app, Store store)
        {
        }
    }
}
