/*
 * Renders the catalogue's paged book list from query-string parameters. InvokeAsync turns keyword,
 * sort, size, page and either collectionId or the other property filters into one record search of
 * type "filenet-record" for the current application. It builds a record URL for every hit and
 * wraps each hit in a BookDetailViewModel for the module's view.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Primitives;
using GALREVAN.FileManagementService.Business;
using GALREVAN.Framework.MvcModules;
using GALREVAN.OPACModules.LibraryBooks.Models;
using GALREVAN.OPACMVC;
using GALREVAN.PortalModules.Base.Business;
using GALREVAN.SearchService.Business;
using GALREVAN.SLibrary.Business.SearchServices;
using GALREVAN.UrlMng.Business;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GALREVAN.FileManagementService.Models;
using GALREVAN.SLibrary.Business.Model;

namespace GALREVAN.OPACModules.LibraryBooks.LibraryBookList.Components;
public class LibraryBookListViewComponent : BaseModuleComponent
{
    private readonly ILibraryRecordSearchService _filenetRecordBaseModelService;
    private readonly INodeService _nodeService;
    private readonly IUrlMngService _urlMngService;
    public LibraryBookListViewComponent(
        IServiceProvider serviceProvider, 
        IUrlMngService urlMngService,
        Weikio.PluginFramework.Abstractions.IPluginCatalog pluginCatalog,
        IPortalSettingService portalSettingService,
        TenantSettings tenantSetting,
        ISearchService searchService) : base(serviceProvider, pluginCatalog, portalSettingService, tenantSetting)
    {
        _urlMngService = urlMngService;
        // The search and node services are resolved from the service provider rather than
        // injected, and they end up null if the provider is null or has no registration for them.
        _filenetRecordBaseModelService = (ILibraryRecordSearchService)serviceProvider?.GetService(typeof(ILibraryRecordSearchService));
        _nodeService = (INodeService)serviceProvider?.GetService(typeof(INodeService));
    }
            
    public override async Task<IViewComponentResult> InvokeAsync(string moduleViewModel)
    {
        var viewModel = await Process(moduleViewModel);

        var portalSettings = await GetPortalSetting();
        var appId = GetApplicationId();
        var bookListViewModel = new BookListViewModel();
        var fileSearchQueryModel = new FileSearchQueryModel();
        string keyword = HttpContext.Request.Query["keyword"].ToString();
        // Get sort
        string sortBy = string.Empty;
        // When the sort parameter is absent, an empty Sort string is sent.
        string sortByView = HttpContext.Request.Query["sort"].ToString();
        if (!String.IsNullOrEmpty(sortByView))
        {
            sortBy = sortByView;
        }
        
        // Get size
        int pageSize = 10;
        // An absent or non-numeric size keeps 10, and any integer, including 0 or a negative
        // number, is passed through; for example, size=25 gives 25.
        string sizeView = HttpContext.Request.Query["size"].ToString();
        if (!String.IsNullOrEmpty(sizeView))
        {
            var sizeParsed = 0;
            if (int.TryParse(sizeView, out sizeParsed))
            {
                pageSize = sizeParsed;
            }
        }
               
        // Get current page 
        int currentPage = 1;
        // TryParse sets currentPage to 0 on failure, so the reset is needed to make a missing or
        // non-numeric page fall back to 1.
        if (!int.TryParse(HttpContext.Request.Query["page"].ToString(), out currentPage))
        {
            currentPage = 1;
        }
        
        fileSearchQueryModel.CurrentPage = currentPage;
        fileSearchQueryModel.PageSize = pageSize;
        fileSearchQueryModel.Sort = sortBy;
        // The keyword is always sent, as an empty string when it is absent.
        fileSearchQueryModel.ListTextSearch = new List<string> { keyword };
        fileSearchQueryModel.Type = "filenet-record";
        fileSearchQueryModel.ApplicationId = appId;

        // A collection id takes precedence: the search filters on the category's lowercased code
        // in AllCategories, and the other property filters in the query are ignored.
        if (!String.IsNullOrEmpty(HttpContext.Request.Query["collectionId"].ToString()))
        {
            var collectionId = HttpContext.Request.Query["collectionId"];
            // Guid.Parse throws on a malformed collectionId.
            var cat = await _nodeService.FindAsync(appId, Guid.Parse(collectionId));
            fileSearchQueryModel.Property = new()
            {
                {"AllCategories", cat.Code.ToLower()}
            };
            bookListViewModel.Title = cat.Name ?? string.Empty;
        }
        else
        {
            LibraryHelper.BuildPropertiesFilters(fileSearchQueryModel, HttpContext.Request.Query);
        }

        var resultModel = await _filenetRecordBaseModelService.FilterAsync(appId, fileSearchQueryModel);
        bookListViewModel.CurrentPage = resultModel.CurrentPage;
        bookListViewModel.TotalPages = resultModel.TotalPages;
        // Record URLs are set on the result objects before they are wrapped, so each
        // BookDetailViewModel carries a built RecordUrl.
        foreach (var recordModel in resultModel.Content.ToList())
        {
            recordModel.RecordUrl = recordModel.BuildRecordUrl("filenet-record");
        }

        if (resultModel != null && resultModel.Content.Any())
        {
            foreach (var item in resultModel.Content.ToList())
            {
                bookListViewModel.BookDetailViewModels.Add(new BookDetailViewModel
                {
                    FilenetRecordSearchDocument = item
                });
            }
        }

        // The user id and the portal's login page URL are passed through to the view with the
        // results.
        bookListViewModel.UserId = GetUserId();
        bookListViewModel.LoginPageUrl = portalSettings.LoginPageUrl;
        var viewPath = GetViewPath(viewModel, "LibraryBookList", "LibraryBookList.cshtml");
        return View(viewPath, bookListViewModel);
    }
}
