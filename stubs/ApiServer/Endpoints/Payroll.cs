// Stands in for the company's back end: payslips, home allotment, provident fund, social security, tax reports and bank account (api.md 5.6-5.10, 5.24).
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    public static class Payroll
    {
        public static void Map(WebApplication app, Store store)
        {
        }
    }
}
