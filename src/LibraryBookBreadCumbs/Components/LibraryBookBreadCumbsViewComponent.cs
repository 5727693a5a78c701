/*
 * Builds the breadcrumb trail for the library record named by the "id" query parameter. Without an
 * id it renders an empty BreadCumbsViewModel. With one, it loads the record from the tenant's root
 * application and looks up the URL registered for the record's parent in the current application.
 * It then fills in the name, parent link, collection id and the portal home page URL.
 */
using Microsoft.AspNetCore.Mvc;
using GALREVAN.OPACModules.LibraryBooks.Models;
using GALREVAN.PortalModules.Base.Business;
using Weikio.PluginFramework.Abstractions;
using GALREVAN.SLibrary.Business.SearchServices;
using GALREVAN.Framework.MvcModules;
using GALREVAN.UrlMng.Business;

namespace GALREVAN.OPACModules.LibraryBookBreadCumbs.Components
{
    [PortalComponent("Content")]
    [StackDependency("LibraryBookBreadCumbs")]
    public class LibraryBookBreadCumbsViewComponent : BaseModuleComponent
    {
        private readonly ILibraryRecordSearchService _filenetRecordBaseModelService;
        private readonly TenantSettings _tenantSetting;
        private readonly IUrlMngService _urlMngService;
        public LibraryBookBreadCumbsViewComponent(IServiceProvider serviceProvider, IPluginCatalog pluginCatalog, IPortalSettingService portalSettingService, TenantSettings tenantSetting, ILibraryRecordSearchService filenetRecordBaseModelService, IUrlMngService urlMngService)
            : base(serviceProvider, pluginCatalog, portalSettingService, tenantSetting)
        {
            _filenetRecordBaseModelService = filenetRecordBaseModelService;
            _tenantSetting = tenantSetting;
            _urlMngService = urlMngService;
        }

        public override async Task<IViewComponentResult> InvokeAsync(string moduleViewModel)
        {
            var viewModel = await Process(moduleViewModel);
            string viewPath = this.GetViewPath(viewModel, "LibraryBookBreadCumbs", "LibraryBookBreadCumbs.cshtml");
            var portalSettings = await GetPortalSetting();
            var breadCumbViewModel = new BreadCumbsViewModel();
            var id = (string)HttpContext.Request.Query["id"];
            if (string.IsNullOrEmpty(id))
            {
                return View(viewPath, breadCumbViewModel);
            }
            // The record comes from the root application, while the parent URL below is searched
            // in the current application.
            var filenetRecord = await _filenetRecordBaseModelService.FindAsync(_tenantSetting.RootAppId, Guid.Parse(id));

            // This task is not awaited. Reading .Result on the next line blocks until it
            // completes, and a null result or null Uri gives an empty parent link.
            var parentUri = _urlMngService.FindByRelatedObjectIdAndResponseOkResultAsync(GetApplicationId(),
                filenetRecord.ParentId.ToString());
            breadCumbViewModel.ParentUri = parentUri.Result?.Uri ?? string.Empty;
            breadCumbViewModel.Name = filenetRecord.Name;
            breadCumbViewModel.HomePageUrl = portalSettings.HomePageUrl;
            // Collection holds the record's collection id as text, not a display name.
            breadCumbViewModel.Collection = filenetRecord.RecordCollectionId.ToString();

            return View(viewPath, breadCumbViewModel);
        }
    }
}
