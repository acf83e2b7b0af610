// Stands in for the company's back end: conversations and their messages (api.md 5.14).
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    public static class Conversations
    {
        public static void Map(WebApplication app, Store store)
        {
        }
    }
}
