// Stand-in for the portal's page rendering: a page is a path and its modules, listed in appsettings.json.
using Microsoft.AspNetCore.Mvc;

namespace PortalHost;

public record PortalModule(string Component, string Json);

public record PortalPage(string Path, List<PortalModule> Modules);

public class PortalController(List<PortalPage> pages) : Controller
{
    [HttpGet("{**path}")]
    public IActionResult Page(string? path)
    {
        var page = pages.FirstOrDefault(p => p.Path == "/" + path);
        return page == null ? NotFound() : View("/Views/Page.cshtml", page);
    }
}
