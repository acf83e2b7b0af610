// Stands in for the company's back end: the dashboard's counts, announcements, feedback, inbox and remittance status (api.md 5.11, 5.12 #1-4, 5.15-5.17).
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    public static class Menu
    {
        public static void Map(WebApplication app, Store store)
        {
        }
    }
}
