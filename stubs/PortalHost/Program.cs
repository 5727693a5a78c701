// Stand-in for the maker's library portal, which loads the OPAC modules as plug-ins: it renders the pages listed in
// appsettings.json, signs readers in by user id and serves the platform's services over the JSON catalogue.
using System.Security.Claims;
using System.Text.Encodings.Web;
using System.Text.Unicode;
using GALREVAN.BaseContact.Business.ResPartners;
using GALREVAN.FileManagementService.Business;
using GALREVAN.Framework.MvcModules;
using GALREVAN.Identity.Business;
using GALREVAN.OPACModules.LibraryBooks.LibraryBookList.Controller;
using GALREVAN.OrderService.Business;
using GALREVAN.PortalMng.Business.Models;
using GALREVAN.PortalModules.Base.Business;
using GALREVAN.QRService.Business;
using GALREVAN.SearchService.Business;
using GALREVAN.SLibrary.Business.SearchServices;
using GALREVAN.UrlMng.Business;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using PortalHost;
using Weikio.PluginFramework.Abstractions;

var builder = WebApplication.CreateBuilder(args);
var catalogue = new Catalogue(Path.Combine(builder.Environment.ContentRootPath, builder.Configuration["CatalogueFile"]!));
builder.Services.AddControllersWithViews().AddApplicationPart(typeof(LibraryBookListController).Assembly);
builder.Services.AddSingleton(HtmlEncoder.Create(UnicodeRanges.All));
builder.Services.AddAuthentication(CookieAuthenticationDefaults.AuthenticationScheme).AddCookie(o => o.LoginPath = "/dang-nhap");
builder.Services.AddSingleton(builder.Configuration.GetSection("TenantSettings").Get<TenantSettings>()!);
builder.Services.AddSingleton(builder.Configuration.GetSection("PortalSetting").Get<PortalSetting>()!);
builder.Services.AddSingleton(builder.Configuration.GetSection("Pages").Get<List<PortalPage>>()!);
builder.Services.AddSingleton(catalogue);
builder.Services.AddSingleton<IPluginCatalog, PluginCatalog>();
builder.Services.AddSingleton<IApplicationService, ApplicationService>();
builder.Services.AddSingleton<ISearchService, SearchService>();
builder.Services.AddSingleton<IPortalSettingService, PortalSettingService>();
builder.Services.AddSingleton<ILibraryRecordSearchService, RecordSearchService>();
builder.Services.AddSingleton<ILibraryVariantSearchService, VariantSearchService>();
builder.Services.AddSingleton<INodeService, NodeService>();
builder.Services.AddSingleton<IFileService, FileService>();
builder.Services.AddSingleton<IFileUrlGenerator, FileService>();
builder.Services.AddSingleton<IUrlMngService, UrlMngService>();
builder.Services.AddSingleton<IOrderLineItemService, OrderLineItemService>();
builder.Services.AddSingleton<IResPartnerService, ResPartnerService>();
builder.Services.AddSingleton<IResPartnerRepository, ResPartnerService>();
builder.Services.AddSingleton<IQRCodeService, QRCodeService>();

var app = builder.Build();
app.UseAuthentication();
app.UseAuthorization();

// Sign-in stand-in: any reader id is accepted, as the portal's identity service would after checking a password.
app.MapGet("/dang-nhap", async (HttpContext context, Guid? userId, string? returnUrl) =>
{
    if (userId == null)
    {
        return Results.Content("<form><label>Mã bạn đọc <input name=\"userId\"></label> <button>Đăng nhập</button></form>", "text/html; charset=utf-8");
    }
    Claim[] claims = [new(ClaimTypes.NameIdentifier, userId.Value.ToString())];
    await context.SignInAsync(new ClaimsPrincipal(new ClaimsIdentity(claims, CookieAuthenticationDefaults.AuthenticationScheme)));
    return Results.LocalRedirect(returnUrl ?? "/");
});
app.MapGet("/dang-xuat", async (HttpContext context) =>
{
    await context.SignOutAsync();
    return Results.LocalRedirect("/");
});
app.MapGet("/tep-tin/{id:guid}", (Guid id) => catalogue.FileContent(id));
app.MapDefaultControllerRoute();
app.Run();
