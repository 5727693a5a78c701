/*
 * Shows one library record chosen by the "id" query-string parameter. The module view model is
 * processed first to resolve the view path. If the id is absent or no record matches, the view
 * gets that module view model unchanged. Otherwise it gets a BookDetailViewModel holding the
 * matching search document with its record URL filled in, so the view has to accept either model
 * type.
 */
using Microsoft.AspNetCore.Mvc;
using GALREVAN.OPACModules.LibraryBooks.Models;
using GALREVAN.PortalModules.Base.Business;
using Weikio.PluginFramework.Abstractions;
using GALREVAN.SLibrary.Business.SearchServices;
using GALREVAN.Framework.MvcModules;
using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.Models;
using GALREVAN.OPACMVC;

namespace GALREVAN.OPACModules.LibraryBlockBookDetail.Components
{
    [PortalComponent("Content")]
    [StackDependency("LibraryBlockBookDetail")]
    public class LibraryBlockBookDetailViewComponent : BaseModuleComponent
    {
        /// <summary>
        /// Search service used to find the record by id within the current application.
        /// </summary>
        private readonly ILibraryRecordSearchService _filenetRecordBaseModelService;
        private readonly TenantSettings _tenantSetting;
        public LibraryBlockBookDetailViewComponent(IServiceProvider serviceProvider, ILibraryRecordSearchService filenetRecordBaseModelService, IPluginCatalog pluginCatalog, IPortalSettingService portalSettingService,
            TenantSettings tenantSetting) : base(serviceProvider, pluginCatalog, portalSettingService,
            tenantSetting)
        {
            _filenetRecordBaseModelService = filenetRecordBaseModelService;
            _tenantSetting = tenantSetting;
        }


        public override async Task<IViewComponentResult> InvokeAsync(string moduleViewModel)
        {
            var viewModel = await Process(moduleViewModel);

            string viewPath = this.GetViewPath(viewModel, "LibraryBlockBookDetail", "LibraryBlockBookDetail.cshtml");
            // Only a null or empty id takes the early return. Guid.Parse below throws
            // FormatException when the id is present but is not a valid GUID.
            var id = (string)HttpContext.Request.Query["id"];
            if (string.IsNullOrEmpty(id))
            {
                return View(viewPath, viewModel);
            }

            var bookdetailViewModel = new BookDetailViewModel();

            var fileNetRecord =
                (await _filenetRecordBaseModelService.FilterAsync(GetApplicationId(), new FileSearchQueryModel()
                {
                    Id = Guid.Parse(id),
                    Sort = "-LastModifiedOnDate"
                })).Content
                .FirstOrDefault();
            if (fileNetRecord == null) return View(viewPath, viewModel);
            bookdetailViewModel.FilenetRecordSearchDocument = fileNetRecord;
            bookdetailViewModel.FilenetRecordSearchDocument.RecordUrl = fileNetRecord.BuildRecordUrl("filenet-record");

            return View(viewPath, bookdetailViewModel);
        }
    }
}
