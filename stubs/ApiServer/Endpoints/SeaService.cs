// Stands in for the company's back end: the seafarer's sea services, own and other companies' (api.md 5.12 #5-11).
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    public static class SeaService
    {
        public static void Map(WebApplication app, Store store)
        {
        }
    }
}
