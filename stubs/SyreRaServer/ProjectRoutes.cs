// Stand-in for the company's server: the project routes (projects, schedule, work items,
// selections, files, hours, financials, conversations, change and purchase orders).
using Microsoft.AspNetCore.Routing;

namespace SyreRa.Server;

public static partial class Program
{
    private static void MapProjects(RouteGroupBuilder api, State state)
    {
    }
}
