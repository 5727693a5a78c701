/*
 * Renders the QR page for one book record: InvokeAsync lets the base class process the module
 * settings and choose the view path, then reads the "id" query value, loads that node and hands it
 * to GenerateTraceCodeAsync. That method copies the node's Id, Name and Code into a search
 * document and attaches a record URL built with the "filenet-record" key. The view receives only
 * this BookQrViewModel.
 */
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.MvcModules;
using GALREVAN.OPACModules.LibraryBooks.Models;
using GALREVAN.PortalModules.Base.Business;
using GALREVAN.QRService.Business;
using GALREVAN.FileManagementService.Models;
using GALREVAN.FileManagementService.Business;
using GALREVAN.Identity.Common;
using GALREVAN.OPACMVC;
using GALREVAN.SLibrary.Business.Model;
using GALREVAN.Framework.Constants;
using Weikio.PluginFramework.Abstractions;

namespace GALREVAN.OPACModules.LibraryBooks.BookQr.Components
{
    /// <summary>
    /// Component: Mã QR đầu sách.
    /// </summary>
    public class LibraryBookQrViewComponent : BaseModuleComponent
    {
        private readonly IQRCodeService _qrCodeService;
        private readonly INodeService _nodeService;
        public LibraryBookQrViewComponent(IServiceProvider serviceProvider, IQRCodeService qRCodeService, INodeService nodeService, IPluginCatalog pluginCatalog, IPortalSettingService portalSettingService, TenantSettings tenantSetting)
            : base(serviceProvider,pluginCatalog,portalSettingService,tenantSetting)
        {
            _qrCodeService = qRCodeService;
            _nodeService = nodeService;
        }

        /// <summary>
        /// Tra thông tin
        /// </summary>
        /// <param name="applicationId"></param>
        /// <param name="node"></param>
        /// <param name="actorId"></param>
        /// <returns></returns>
        public async Task<BookQrViewModel> GenerateTraceCodeAsync(Guid applicationId, NodeFullResponseModel node, Guid actorId)
        {
            var record = new LibraryFilenetRecordSearchDocument { Id = node.Id, Name = node.Name, Code = node.Code };
            // Called only after Id, Name and Code are set on the record.
            record.RecordUrl = record.BuildRecordUrl("filenet-record");
            return new BookQrViewModel { FilenetRecordSearchDocument = record };
        }

        /// <summary>
        /// Khởi tạo ViewComponent
        /// </summary>
        /// <param name="moduleViewModel"></param>
        /// <returns></returns>
        public override async Task<IViewComponentResult> InvokeAsync(string moduleViewModel)
        {
            // The processed module model only selects the view path; it is not passed to the view.
            var viewModel = (await Process(moduleViewModel));

            //Tìm ta vi viewpath dựa theo Location
            var viewPath = GetViewPath(viewModel, "LibraryBookQr", "LibraryBookQr.cshtml");
            // Guid.Parse below throws if "id" is missing or is not a GUID, so the request fails
            // instead of rendering an empty QR page.
            var id = HttpContext.Request.Query["id"];
            var node = await _nodeService.FindAsync(GetApplicationId(), Guid.Parse(id));
            // The actor is the internal system user, not the visitor; only its UserId is passed
            // on.
            var actor = RequestUserUtils.CreateRequestUser(GetApplicationId(), Constants.UserConstants.InternalSystemUserId, "InternalSystem");
            var result = await GenerateTraceCodeAsync(GetApplicationId(), node, actor.UserId);
            return View(viewPath, result);
        }
    }
}
