/*
 * Serves the partial views behind a library book's detail page: record details in three layouts, a
 * paged list of the record's copies with a borrow verdict for each, and a flip-book viewer.
 * GetVariantsView loads the signed-in reader's order lines and partner record, stores card status
 * and permitted warehouses in instance fields, and then builds one view model per copy through
 * CreateVariantViewModel, which reads those fields. That method therefore depends on
 * GetVariantsView having filled them earlier in the same request. Each copy gets IsOrder and, when
 * it is refused, a message for the first rule it failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using GALREVAN.BaseContact.Business.ResPartners;
using GALREVAN.BaseService.Entities;
using GALREVAN.FileManagementService.Business;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.MvcModules;
using GALREVAN.Identity.Business;
using GALREVAN.OPACModules.BookTabs.Models;
using GALREVAN.OPACModules.LibraryBooks.Models;
using GALREVAN.OPACModules.Models;
using GALREVAN.OPACModules.Warehouse.Models;
using GALREVAN.OPACMVC;
using GALREVAN.OrderService.Business;
using GALREVAN.OrderService.Entities.Interfaces;
using GALREVAN.PortalMVC.Controller;
using GALREVAN.QRService.Business;
using GALREVAN.SLibrary.Business.Model;
using GALREVAN.SLibrary.Business.SearchServices;
using ResPartnerEntity = GALREVAN.BaseService.Entities.ResPartnerEntity;

namespace GALREVAN.OPACModules.LibraryBooks.LibraryBookList.Controller;

public class LibraryBookListController : BaseMvcController
{
    private readonly IApplicationService _applicationService;
    private readonly ILibraryRecordSearchService _libraryRecordSearchService;
    private readonly ILibraryVariantSearchService _variantBaseModelService;
    private readonly IQRCodeService _qrCodeService;
    private readonly INodeService _nodeService;

    private readonly IResPartnerRepository _resPartnerRepository;
    private readonly IOrderLineItemService _orderLineItemService;
    private readonly TenantSettings _tenantSetting;

    /// <summary>
    /// Reader state written by GetVariantsView and read by CreateVariantViewModel; -1 marks a card
    /// status that is missing or not an integer, and a null permission list means no warehouse
    /// restriction.
    /// </summary>
    private int cardStatus = -1;
    private List<WarehouseViewModel> warehousePermissionDetails = new();
    private ResPartnerEntity userRespartner;

    private Nest.ElasticClient _elasticClient;

    public LibraryBookListController(ILibraryVariantSearchService variantBaseModelService,
        ILibraryRecordSearchService libraryRecordSearchService, TenantSettings tenantSetting,
        IResPartnerRepository resPartnerRepository, IOrderLineItemService orderLineItemService,
        IQRCodeService qRCodeService, INodeService nodeService, IApplicationService applicationService) : base(
        tenantSetting)
    {
        _variantBaseModelService = variantBaseModelService;
        _libraryRecordSearchService = libraryRecordSearchService;
        _applicationService = applicationService;
        _qrCodeService = qRCodeService;
        _tenantSetting = tenantSetting;
        _resPartnerRepository = resPartnerRepository;
        _orderLineItemService = orderLineItemService;
        _nodeService = nodeService;
    }

    [HttpPost]
    public async Task<IActionResult> GetBookDetailInformation([FromBody]LibraryFilenetRecordSearchDocument blockBookDetailViewModel)
    {
        // Looks up the record by id, most recently modified first, and renders it in the general
        // detail partial with a URL built for the "filenet-record" type.
        var model = new BookDetailViewModel();
        var res = await _libraryRecordSearchService.FilterAsync(GetApplicationId(), new()
        {
            Id = blockBookDetailViewModel.Id,
            Sort = "-LastModifiedOnDate",
            Property = new ()
        });       
        // First() throws when no record matches the id, so callers must pass the id of an existing
        // record.
        model.FilenetRecordSearchDocument = res.Content.First();
        model.FilenetRecordSearchDocument!.RecordUrl = model.FilenetRecordSearchDocument.BuildRecordUrl("filenet-record");
        return PartialView("/Views/Shared/Partials/_BookDetailInformation.cshtml", model);
    }

    [HttpPost]
    public async Task<IActionResult> GetVariantsView([FromBody] VariantsQueryModel variantsQueryModel)
    {
        // Stays null for anonymous users; CreateVariantViewModel returns before it reads this
        // value in that case.
        Pagination<ILineItem> lineItems = null;

        if (User.Identity!.IsAuthenticated)
        {
            // Only the first 999 of the reader's order lines are loaded, so duplicate-order
            // detection only sees those.
            lineItems = await _orderLineItemService.GetAllAsync(GetApplicationId(), new()
            {
                CurrentPage = 1, PageSize = 999,
                CustomerId = GetUserId().ToString()
            });

            // Without a user id the lookup runs with Guid.Empty, and only the first matching
            // partner is used.
            var resPartnerEntities =
                await _resPartnerRepository.FindByUserIdAsync(GetApplicationId(), GetUserId() ?? Guid.Empty);
            userRespartner = resPartnerEntities.FirstOrDefault();
            // Example: CardStatus metadata "2" gives 2, while "", "x" or no partner give -1.
            cardStatus = userRespartner != null && int.TryParse(userRespartner.MetadataContentObjs.GetMetaFieldValue("CardStatus"), out var status) ? status : -1;
            string warehousePermissionDetailsJson = userRespartner?.MetadataContentObjs.GetMetaFieldValue("WarehousePermissionDetails");
            // An empty or missing JSON value yields null rather than an empty list, which turns
            // off the warehouse permission check later.
            warehousePermissionDetails = !string.IsNullOrEmpty(warehousePermissionDetailsJson) ? JsonConvert.DeserializeObject<List<WarehouseViewModel>>(warehousePermissionDetailsJson) : null;
        }

        var variantsViewmodel = new VariantsTabViewModel();
        variantsViewmodel.VariantSearchDocuments = new Pagination<VariantViewModel>();
        
        // Split warehouse into array of string
        var orderWarehouseId = variantsQueryModel.warehouseids.Split(",");

        // Get FilenetRecord Variants
        var resVariant = await _variantBaseModelService.FilterAsync(_tenantSetting.RootAppId, new()
        {
            CurrentPage = variantsQueryModel.currentPage,
            PageSize = variantsQueryModel.pagesize ?? 10,
            Type = "variant",
            Property = new()
            {
                {"ParentId", variantsQueryModel.filenetRecordId}
            },
            Sort = "-CreateOnDate"
        });

        // With no search result the view still renders, with an empty pagination object and no
        // parent record.
        if (resVariant?.Content == null)
        {
            return PartialView("/Views/PortalModules/LibraryBookListDetailTabs/FilenetRecordsVariantsTabs.cshtml", variantsViewmodel);
        }
        
        variantsViewmodel.VariantSearchDocuments.PageSize = resVariant.PageSize;
        variantsViewmodel.VariantSearchDocuments.CurrentPage = resVariant.CurrentPage;
        variantsViewmodel.VariantSearchDocuments.NumberOfRecords = resVariant.NumberOfRecords;
        variantsViewmodel.VariantSearchDocuments.TotalPages = resVariant.TotalPages;
        variantsViewmodel.VariantSearchDocuments.TotalRecords = resVariant.TotalRecords;
        
        // Each copy's view model is built concurrently; Task.WhenAll returns the results in the
        // same order as Content, so the "-CreateOnDate" sort is kept.
        var variantTasks = resVariant.Content?.
            Select(async item => await CreateVariantViewModel(item, orderWarehouseId, lineItems)) ?? Enumerable.Empty<Task<VariantViewModel>>();

        // Wait for all tasks to complete and convert to a list
        var variantSearchDocuments = (await Task.WhenAll(variantTasks)).ToList();

        variantsViewmodel.VariantSearchDocuments.Content = variantSearchDocuments;
        
        
        // Loads the parent record for the tab; Guid.Parse throws if filenetRecordId is not a valid
        // GUID, and a missing record leaves this null.
        variantsViewmodel.FilenetRecordSearchDocuments =
            (await _libraryRecordSearchService.FilterAsync(GetApplicationId(), new()
            {
                ApplicationId = GetApplicationId(),
                Id = Guid.Parse(variantsQueryModel.filenetRecordId),
                Property = new (),
                Sort = "-CreateOnDate"
            })).Content?.FirstOrDefault();

        return PartialView("/Views/PortalModules/LibraryBookListDetailTabs/FilenetRecordsVariantsTabs.cshtml", variantsViewmodel);
    }
    
    /// <summary>
    /// Checks run in a fixed order and the first failure wins: not logged in, no library card,
    /// warehouse not in the card's permissions, card not approved, copy already ordered, warehouse
    /// not in the requested borrow list, copy on loan. A copy that passes all of them keeps IsOrder
    /// true and has no message.
    /// </summary>
    private async Task<VariantViewModel> CreateVariantViewModel(LibraryVariantSearchDocument item, string[] orderWarehouseId,
        Pagination<ILineItem> lineItems)
    {
        var variantViewModel = new VariantViewModel
        {
            VariantSearchDocument = item,
            IsOrder = true
        };        
        
        // A null status counts as available, so only an explicit false marks the copy as on loan.
        item.Status ??= true;
        
        if (User.Identity.IsAuthenticated)
        {
            // A null or empty permission list becomes null, which lets every warehouse through.
            var permittedWarehouses = warehousePermissionDetails?.Any() == true
                ? warehousePermissionDetails.Select(x => x.Warehouse).ToList()
                : null;

            if (userRespartner == null)
            {
                variantViewModel.OrderStatusMessage = "Bạn đọc chưa có thẻ thư viện, vui lòng tạo thẻ để mượn sách \n";
                variantViewModel.IsOrder = false;
                return variantViewModel;
            }
            
            if (permittedWarehouses != null && !permittedWarehouses.Contains(item.WarehouseId))
            {
                variantViewModel.OrderStatusMessage = "thẻ thư viện của bạn không được mượn được sách kho này \n";
                variantViewModel.IsOrder = false;
                return variantViewModel;
            }
            
            // Any status other than Approved, including the -1 default, refuses borrowing.
            if (cardStatus != (int)CustomerStatus.Approved)
            {
                variantViewModel.OrderStatusMessage = "Thẻ bị vô hiệu hóa, vui lòng kiểm tra lại \n";
                variantViewModel.IsOrder = false;
                return variantViewModel;
            }

            if (lineItems.Content != null && item != null)
            {
                foreach (var lineItem in lineItems.Content)
                {
                    // A pending order is found by a case-insensitive match of the order line's
                    // ItemId against the copy's Code; for example, "abc01" matches "ABC01".
                    if (lineItem.ItemId.ToLower() == item.Code.ToLower())
                    {
                        variantViewModel.OrderStatusMessage =
                            "Bạn đã đặt mượn sách này, vui lòng chờ đến khi được duyệt \n";
                        variantViewModel.IsOrder = false;
                        return variantViewModel;
                    }
                }
            }
        }
        else
        {
            variantViewModel.OrderStatusMessage = "Bạn chưa đăng nhập, vui lòng đăng nhập để mượn sách \n";
            variantViewModel.IsOrder = false;
            return variantViewModel;
        }
        
        // The requested list restricts only when it holds a non-empty id. "" splits to [""] and
        // allows all warehouses, while "w1,w2" requires the copy's WarehouseId string to equal w1
        // or w2 exactly, with no trimming of spaces.
        if (orderWarehouseId.Any(x => !string.IsNullOrEmpty(x)) &&
            !orderWarehouseId.Contains(item.WarehouseId.ToString()))
        {
            variantViewModel.OrderStatusMessage = "Kho này không được mượn sách mang về \n";
            variantViewModel.IsOrder = false;
            return variantViewModel;
        }

        if (item.Status.Value == false)
        {
            variantViewModel.OrderStatusMessage = "Sách đang được mượn bởi bạn đọc khác \n";
            variantViewModel.IsOrder = false;
            return variantViewModel;
        }
        
        return variantViewModel;
    }

    /// <summary>
    /// Fetches the node for the record id and renders it with the MARC detail partial.
    /// </summary>
    [HttpPost]
    public async Task<IActionResult> GetBookDetailInformation21([FromBody]LibraryFilenetRecordSearchDocument blockBookDetailViewModel)
    {
        var res = await _nodeService.FindAsync(GetApplicationId(), blockBookDetailViewModel.Id);

        return PartialView("/Views/Shared/Partials/_BookDetailInfoMARC.cshtml", res);
    }
    
    /// <summary>
    /// Same lookup as the MARC action, rendered with the ISBD detail partial.
    /// </summary>
    [HttpPost]
    public async Task<IActionResult> GetBookDetailInformationISBD([FromBody]LibraryFilenetRecordSearchDocument blockBookDetailViewModel)
    {
        var res = await _nodeService.FindAsync(GetApplicationId(), blockBookDetailViewModel.Id);

        return PartialView("/Views/Shared/Partials/_BookDetailInfoISBD.cshtml", res);
    }
    
    [HttpPost]
    public async Task<IActionResult> LoadFlipBook([FromBody]string fileUrl)
    {
        // Rejects a null or empty URL with 400; otherwise the URL itself becomes the model of the
        // flip-book partial.
        if (string.IsNullOrEmpty(fileUrl))
        {
            return BadRequest("File URL cannot be null or empty");
        }
        return PartialView("/Views/PortalModules/UiFlipBook/UiFlipBook.cshtml", fileUrl);

    }
}
