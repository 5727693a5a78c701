/*
 * Renders the book-tabs view for the record whose id comes from the request query string.
 * InvokeAsync loads that record, its variants searched by the same id, and the files stored under
 * it. Each file is turned into a response model with a generated URL. The variants are re-wrapped
 * with a flag telling whether their warehouse is in the module's configured WarehouseIds list, and
 * the search result's paging figures are copied alongside them. Files is overwritten on each call.
 */
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.MvcModules;
using GALREVAN.OPACModules.BookTabs.Models;
using GALREVAN.PortalModules.Base.Business;
using GALREVAN.OPACModules.LibraryBooks.Models;
using GALREVAN.SLibrary.Business.SearchServices;
using Weikio.PluginFramework.Abstractions;
using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.Entities;
using System.Collections.Generic;
using GALREVAN.FileManagementService.Models;
using GALREVAN.SLibrary.Business.Model;
using System.Diagnostics;
using Microsoft.Extensions.Configuration;

namespace GALREVAN.OPACModules.LibraryBookTab.Components
{
    /// <summary>
    /// Component: Các tab thông tin đầu sách.
    /// </summary>
    public class LibraryBookTabsViewComponent : BaseModuleComponent
    {
        private readonly ILibraryRecordSearchService _filenetRecordBaseModelService;
        private readonly ILibraryVariantSearchService _variantBaseModelService;
        private readonly TenantSettings _tenantSetting;

        private readonly IFileService _fileService;
        private readonly IFileUrlGenerator _fileUrlGenerator;
        public IEnumerable<FileEntity> Files { get; set; }
        public List<NodeFullResponseModel> Variants { get; set; } = new List<NodeFullResponseModel>();

        public LibraryBookTabsViewComponent(ILibraryRecordSearchService filenetRecordBaseModelService, ILibraryVariantSearchService variantBaseModelService, IServiceProvider serviceProvider, IFileService fileService, IFileUrlGenerator fileUrlGenerator, IPluginCatalog pluginCatalog, IPortalSettingService portalSettingService, TenantSettings tenantSetting)
            : base(serviceProvider, pluginCatalog, portalSettingService, tenantSetting)
        {
            _filenetRecordBaseModelService = filenetRecordBaseModelService;
            _variantBaseModelService = variantBaseModelService;
            _tenantSetting = tenantSetting;
            _fileService = fileService;
            _fileUrlGenerator = fileUrlGenerator;
        }
        /// <summary>
        /// Khởi tạo ViewComponent
        /// </summary>
        /// <param name="moduleViewModel"></param>
        /// <returns></returns>
        public override async Task<IViewComponentResult> InvokeAsync(string moduleViewModel)
        {
            var viewModel = (await Process(moduleViewModel));

            //Tìm ta vi viewpath dựa theo Location
            var viewPath = GetViewPath(viewModel, "LibraryBookTabs", "LibraryBookTabs.cshtml");

            // The id query value must be a valid Guid; Guid.Parse throws when it is missing or
            // malformed, so this component only works on pages that pass id.
            var id = (string)HttpContext.Request.Query["id"];
            // The record and its variants are looked up under the tenant's RootAppId, while files
            // at the next step are listed under GetApplicationId().
            var filenetRecord = await _filenetRecordBaseModelService.FindAsync(_tenantSetting.RootAppId, Guid.Parse(id));
            var variants = await _variantBaseModelService.FilterAsync(_tenantSetting.RootAppId, new FileManagementService.Models.FileSearchQueryModel
            {
                Type = "variant", ParentId = Guid.Parse(id)
            });
            // Files are listed under the loaded record's Id rather than the raw query id.
            Files = await _fileService.ListFilesByParentAsync(GetApplicationId(), filenetRecord.Id);
            // Each file entity is mapped through ConvertToFileResponse, so every response carries
            // a FileUrl.
            var fileResponses = await Files.SelectAsync<FileEntity, FileResponseModel>(async x => await ConvertToFileResponse(x));

            var bookTabsViewModel = new BookTabsViewModel
            {
                FilenetRecordViewModel = filenetRecord,
                Files = fileResponses,
            };
            // Only the paging numbers are copied here; the page Content is filled at the end with
            // wrapped variants.
            bookTabsViewModel.VariantsTabViewModel = new VariantsTabViewModel
            {
                FilenetRecordSearchDocuments = filenetRecord,
                VariantSearchDocuments = new Pagination<VariantViewModel>
                {
                    CurrentPage = variants.CurrentPage,
                    NumberOfRecords = variants.NumberOfRecords,
                    PageSize = variants.PageSize,
                    TotalPages = variants.TotalPages,
                    TotalRecords = variants.TotalRecords,
                }
            };
            // The comma list is split without trimming and compared exactly against the lowercased
            // variant WarehouseId. For example, "kho1,kho2" matches a variant with WarehouseId
            // "KHO2", but "kho1, kho2" yields " kho2", which does not. With the empty default, the
            // list is [""], so no warehouse is flagged.
            var warehouseIds=GetMetaFieldValue(viewModel.ModuleConfig, "WarehouseIds", "").Split(",");
            var variantView = new List<VariantViewModel>();
            // When the search returns null or no variants, Content still ends up as an empty list
            // rather than null.
            if (variants.Content != null && variants.Content.Any())
            {
                foreach (var item in variants.Content)
                {
                    variantView.Add(new VariantViewModel { 
                        VariantSearchDocument=item, IsOrder= warehouseIds.Contains(item.WarehouseId.ToLower())});
                }
            }
            bookTabsViewModel.VariantsTabViewModel.VariantSearchDocuments.Content = variantView;
            return View(viewPath, bookTabsViewModel);
        }
        private async Task<FileResponseModel> ConvertToFileResponse(FileEntity fileEntity)
        {
            var res = fileEntity.AutoMap<FileEntity, FileResponseModel>();
            // The URL is built from the current request, so this method needs a live HttpContext.
            res.FileUrl = await _fileUrlGenerator.GenerateUrl(HttpContext.Request, fileEntity);
            return res;
        }
    }
}
