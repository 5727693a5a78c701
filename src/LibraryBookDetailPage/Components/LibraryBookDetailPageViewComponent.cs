/*
 * Assembles the full book detail page for the record in the "id" query parameter: the information
 * block, tabs with attached files, the Marc21 and ISB detail views, a page of variants with
 * per-copy borrow eligibility, the action block, breadcrumbs and the QR block. InvokeAsync first
 * loads the signed-in reader's order line items and partner record, and stores card status and
 * warehouse permissions in instance fields. CreateVariantViewModel reads those fields, so they
 * must be set before any variant is built. A missing id or unknown record falls back to rendering
 * the processed module view model.
 */
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using GALREVAN.BaseContact.Business.ResPartners;
using GALREVAN.BaseService.Entities;
using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Constants;
using GALREVAN.Framework.Entities;
using GALREVAN.Framework.MvcModules;
using GALREVAN.Identity.Common;
using GALREVAN.OPACModules.BookTabs.Models;
using GALREVAN.OPACModules.LibraryBooks.Models;
using GALREVAN.OPACModules.Models;
using GALREVAN.OPACModules.Warehouse.Models;
using GALREVAN.OPACMVC;
using GALREVAN.OrderService.Business;
using GALREVAN.OrderService.Entities.Interfaces;
using GALREVAN.PortalModules.Base.Business;
using GALREVAN.PortalMng.Business.Models;
using GALREVAN.QRService.Business;
using GALREVAN.SLibrary.Business.Model;
using GALREVAN.SLibrary.Business.SearchServices;
using GALREVAN.UrlMng.Business;
using Weikio.PluginFramework.Abstractions;

namespace GALREVAN.OPACModules.LibraryBookDetailPage.Components
{
    [PortalComponent("Content")]
    [StackDependency("LibraryBookDetailPage")]
    public class LibraryBookDetailPageViewComponent : BaseModuleComponent
    {
        private readonly ILibraryRecordSearchService _filenetRecordBaseModelService;
        private readonly ILibraryVariantSearchService _variantBaseModelService;
        private readonly IUrlMngService _urlMngService;
        private readonly TenantSettings _tenantSetting;
        private readonly IFileService _fileService;
        private readonly IQRCodeService _qrCodeService;
        private readonly IFileUrlGenerator _fileUrlGenerator;
        private readonly INodeService _nodeService;
        /// <summary>
        /// The reader's partner record, taken as the first match for the user id. It stays null for
        /// anonymous users or users without one, and CreateVariantViewModel treats null as having
        /// no library card.
        /// </summary>
        private ResPartnerEntity? userRespartner = null;
        private IResPartnerService _resPartnerService;
        private readonly IOrderLineItemService _orderLineItemService;

        /// <summary>
        /// Warehouses the reader's card may borrow from, parsed from partner metadata. When this is
        /// null or empty, CreateVariantViewModel applies no per-warehouse restriction.
        /// </summary>
        private List<WarehouseViewModel> warehousePermissionDetails = new();
        /// <summary>
        /// Parsed "CardStatus" metadata. It is -1 when there is no partner record or the value is
        /// missing or not an integer.
        /// </summary>
        private int cardStatus = -1;

        public LibraryBookDetailPageViewComponent(
            IServiceProvider serviceProvider,
            ILibraryVariantSearchService variantBaseModelService,
            IPluginCatalog pluginCatalog,
            IPortalSettingService portalSettingService,
            TenantSettings tenantSetting,
            ILibraryRecordSearchService filenetRecordBaseModelService,
            IUrlMngService urlMngService,
            IQRCodeService qRCodeService,
            IFileUrlGenerator fileUrlGenerator,
            IFileService fileService,
            IResPartnerService resPartnerService,
            IOrderLineItemService orderLineItemService,
            INodeService nodeService
            )
            : base(serviceProvider, pluginCatalog, portalSettingService, tenantSetting)
        {
            _filenetRecordBaseModelService = filenetRecordBaseModelService;
            _fileService = fileService;
            _tenantSetting = tenantSetting;
            _qrCodeService = qRCodeService;
            _fileUrlGenerator = fileUrlGenerator;
            _urlMngService = urlMngService;
            _variantBaseModelService = variantBaseModelService;
            _nodeService = nodeService;
            _resPartnerService = resPartnerService;
            _orderLineItemService = orderLineItemService;
        }

        public override async Task<IViewComponentResult> InvokeAsync(string moduleViewModel)
        {

            var portalSetting = await GetPortalSetting();

            var viewModel = await Process(moduleViewModel);
            string viewPath = this.GetViewPath(viewModel, "LibraryBookDetailPage", "LibraryBlockBookDetail.cshtml");

            var id = (string)HttpContext.Request.Query["id"];
            // Anonymous requests get Guid.Empty, which skips loading the order lines and the
            // partner record.
            var userId = GetUserId() ?? Guid.Empty;
            Pagination<ILineItem> lineItems = null;


            if (userId != Guid.Empty)
            {
                // Loads the customer's order line items as one page of up to 999, so
                // CreateVariantViewModel can spot copies the reader has already requested.
                // lineItems stays null for anonymous users.
                lineItems = await _orderLineItemService.GetAllAsync(GetApplicationId(), new OrderService.Business.OrderLineItemQueryModel()
                {
                    CurrentPage = 1,
                    PageSize = 999,
                    CustomerId = GetUserId().ToString(),
                });


                IEnumerable<ResPartnerEntity> userResPartnerList = await _resPartnerService.FindByUserIdAsync(GetApplicationId(), userId);
                userRespartner = userResPartnerList.FirstOrDefault();

            }
            if (userRespartner != null)
            {
                // Example: metadata "CardStatus" = "3" gives 3, while a missing value becomes "",
                // fails TryParse and gives -1.
                cardStatus = int.TryParse(userRespartner.MetadataContentObjs.GetMetaFieldValue("CardStatus") ?? string.Empty, out var status) ? status : -1;
                string warehousePermissionDetailsJson = userRespartner.MetadataContentObjs.GetMetaFieldValue("WarehousePermissionDetails");
                // Empty or missing permission JSON sets the list to null. That turns off the
                // per-warehouse check rather than blocking every warehouse.
                warehousePermissionDetails = !string.IsNullOrEmpty(warehousePermissionDetailsJson) ? JsonConvert.DeserializeObject<List<WarehouseViewModel>>(warehousePermissionDetailsJson) : null;
            }
            else
            {
                cardStatus = -1;
            }

            var bookDetailPageViewModel = new BookDetailPageViewModel();

            // Without an id the page renders the processed module view model, not a
            // BookDetailPageViewModel.
            if (string.IsNullOrEmpty(id))
            {
                return View(viewPath, viewModel);
            }

            // Takes the newest-modified match for the id in the current application. If none is
            // found, the fallback view is rendered.
            var fileNetRecord = (await _filenetRecordBaseModelService.FilterAsync(
                GetApplicationId(),
                new FileSearchQueryModel()
                {
                    Id = Guid.Parse(id),
                    ApplicationId = GetApplicationId(),
                    Sort = "-LastModifiedOnDate"
                })

            ).Content.FirstOrDefault();
            if (fileNetRecord == null) return View(viewPath, viewModel);

            bookDetailPageViewModel.BookInformationModel.FilenetRecordSearchDocument = fileNetRecord;
            bookDetailPageViewModel.BookInformationModel.FilenetRecordSearchDocument.RecordUrl = OPACExtensions.BuildRecordUrl(fileNetRecord, "filenet-record");

            // Variants are searched in the root application by ParentId equal to the record id,
            // newest created first. PageSize 5 caps the result page at five documents, so only
            // those get eligibility view models.
            var resVariant = await _variantBaseModelService.FilterAsync(
                _tenantSetting.RootAppId,
                new FileSearchQueryModel()
                {
                    PageSize = 5,
                    Type = "variant",
                    Property = new Dictionary<string, string>()
                    {
                        { "ParentId", id }
                    },
                    Sort = "-CreateOnDate",
                }

            );

            // Each file related to the record is converted in turn into a FileResponseModel
            // carrying a generated URL (see ConvertToFileResponse).
            var files = await (await _fileService.ListFilesByRelatedObjectAsync(GetApplicationId(), fileNetRecord.Id))
            .SelectAsync(async x => await ConvertToFileResponse(x));

            bookDetailPageViewModel.BookTabsModel = new BookTabsViewModel()
            {
                FilenetRecordViewModel = fileNetRecord,
                Files = files

            };


            bookDetailPageViewModel.BookTabsModel.VariantsTabViewModel = new VariantsTabViewModel()
            {
                FilenetRecordSearchDocuments = fileNetRecord,
            };

            // Only the paging fields are copied from the variant search. Content is filled in
            // later with the VariantViewModel list built below.
            bookDetailPageViewModel.BookTabsModel.VariantsTabViewModel.VariantSearchDocuments = new Pagination<VariantViewModel>()
            {
                CurrentPage = resVariant.CurrentPage,
                TotalPages = resVariant.TotalPages,
                TotalRecords = resVariant.TotalRecords,
                NumberOfRecords = resVariant.NumberOfRecords,
                PageSize = resVariant.PageSize
            };

            // The same node lookup feeds both the Marc21 and ISB detail tabs.
            var nodeDetail = await _nodeService.FindAsync(GetApplicationId(), Guid.Parse(id));
            bookDetailPageViewModel.BookTabsModel.Marc21DetailViewModel = nodeDetail;
            bookDetailPageViewModel.BookTabsModel.ISBDetailViewModel = nodeDetail;

            // Example: a WarehouseIds config of "A,B" splits to ["A","B"] and limits borrowing to
            // those warehouse ids. The default "" splits to [""], which CreateVariantViewModel
            // treats as no restriction.
            var orderWarehouseIdMetaValue = GetMetaFieldValue(viewModel.ModuleConfig, "WarehouseIds", "");
            string[] orderWarehouseIds = orderWarehouseIdMetaValue.Split(",");
            var newVariant = new List<VariantViewModel>();
            if (resVariant.Content != null && resVariant.Content.Any())
            {
                foreach (var item in resVariant.Content)
                {
                    newVariant.Add(await CreateVariantViewModel(item, orderWarehouseIds, lineItems));
                }
            }

            bookDetailPageViewModel.BookTabsModel.VariantsTabViewModel.VariantSearchDocuments.Content = newVariant;
            bookDetailPageViewModel.BookDetailActionViewModel.Id = fileNetRecord.Id;
            bookDetailPageViewModel.BookDetailActionViewModel.Name = fileNetRecord.Name;
            bookDetailPageViewModel.BookDetailActionViewModel.Code = fileNetRecord.Code;
            bookDetailPageViewModel.BookDetailActionViewModel.UserId = GetUserId();
            bookDetailPageViewModel.BookDetailActionViewModel.LoginPageUrl = portalSetting.LoginPageUrl;

            // Here the parent URL is looked up in the root application. The collection falls back
            // to a fixed default label when the record has no main category name.
            var parentUri = await _urlMngService.FindByRelatedObjectIdAndResponseOkResultAsync(_tenantSetting.RootAppId,
                fileNetRecord.ParentId.ToString());
            bookDetailPageViewModel.BreadCumbsViewModel = new BreadCumbsViewModel
            {
                Name = fileNetRecord.Name,
                Collection = fileNetRecord.MainCategoryName ?? "Sách",
                ParentUri = parentUri?.Uri ?? string.Empty,
                HomePageUrl = portalSetting.HomePageUrl
            };

            // Registers the internal system user as the request user for this application after
            // all page data is loaded and before the view renders.
            RequestUserUtils.CreateRequestUser(GetApplicationId(), GALREVAN.Framework.Constants.Constants.UserConstants.InternalSystemUserId, "InternalSystem");
            // The QR block reuses the information block's search document, including its computed
            // RecordUrl.
            bookDetailPageViewModel.BookQrViewModel.FilenetRecordSearchDocument = bookDetailPageViewModel.BookInformationModel.FilenetRecordSearchDocument;
            return View(viewPath, bookDetailPageViewModel);
        }

        /// <summary>
        /// Decides whether the reader can request one variant copy. IsOrder starts true; the first
        /// failing check appends its message, sets IsOrder to false and returns, so at most one
        /// message is produced. Checks run in this order: signed in, has a card, card allowed for
        /// the copy's warehouse, card approved, copy not already in the reader's order lines,
        /// warehouse allowed by module config, and copy available.
        /// </summary>
        private async Task<VariantViewModel> CreateVariantViewModel(LibraryVariantSearchDocument item, string[] orderWarehouseId, Pagination<ILineItem> lineItems)
        {
            var result = new VariantViewModel()
            {
                VariantSearchDocument = item,
                IsOrder = true
            };

            // A null Status on the search document is set to true, so the final availability check
            // treats it as available.
            item.Status ??= true;
            if (User.Identity.IsAuthenticated)
            {
                // The Warehouse value of each permission entry is compared with the variant's
                // WarehouseId. A null permission list skips this check.
                var userWarehousePermissionIds = warehousePermissionDetails != null && warehousePermissionDetails.Any() ? warehousePermissionDetails.Select(x => x.Warehouse).ToList() : null;
                if (userRespartner == null)
                {
                    result.OrderStatusMessage += "Bạn đọc chưa có thẻ thư viện, vui lòng tạo thẻ để mượn sách \n" ;
                    result.IsOrder = false;
                    return result;
                }
                if (userWarehousePermissionIds != null && !userWarehousePermissionIds.Contains(item.WarehouseId))
                {
                    result.OrderStatusMessage += "thẻ thư viện của bạn không được mượn được sách kho này \n";
                    result.IsOrder = false;
                    return result;
                }
                if (cardStatus != (int)CustomerStatus.Approved)
                {
                    result.OrderStatusMessage += "Thẻ bị vô hiệu hóa, vui lòng kiểm tra lại \n";
                    result.IsOrder = false;
                    return result;
                }
                
                
                // A line item's ItemId is matched case-insensitively against the variant Code.
                // lineItems is read only here, in the signed-in branch after the card check.
                if (lineItems.Content != null && item != null)
                {
                    foreach (var lineItem in lineItems.Content)
                    {
                        if (lineItem.ItemId.ToLower() == item.Code.ToLower())
                        {
                            result.OrderStatusMessage += "Bạn đã đặt mượn sách này, vui lòng chờ đến khi được duyệt \n"; 
                            result.IsOrder = false;
                            return result;
                        }
                    }

                }
            }
            else
            {
                result.OrderStatusMessage += "Bạn chưa đăng nhập, vui lòng đăng nhập để mượn sách \n";
                result.IsOrder = false;
                return result;
            }
            // The config restriction applies only when at least one configured id is non-empty.
            // The variant's WarehouseId is then compared as a string with each entry.
            if (orderWarehouseId.Any(x => !string.IsNullOrEmpty(x)) && !orderWarehouseId.Contains(item.WarehouseId.ToString()))
            {
                result.OrderStatusMessage += "Kho này không được mượn sách mang về \n";
                result.IsOrder = false;
                return result;
            }

            if (!item.Status.Value)
            {
                result.OrderStatusMessage += "Sách đang được mượn bởi bạn đọc khác \n"; 
                result.IsOrder = false;
                return result;
            }

            return result;
        }

        /// <summary>
        /// Maps a FileEntity to a FileResponseModel and sets FileUrl from the URL generator, using
        /// the current request.
        /// </summary>
        private async Task<FileResponseModel> ConvertToFileResponse(FileEntity fileEntity)
        {
            var res = fileEntity.AutoMap<FileEntity, FileResponseModel>();

            res.FileUrl = await _fileUrlGenerator.GenerateUrl(HttpContext.Request, fileEntity, false);

            return res;
        }
    }
}
