/*
 * Renders the book detail action block. It processes the module's serialized view model, copies it
 * into a BookDetailActionViewModel, and adds the current user id and the portal's login page URL
 * so the view can tell signed-in readers from visitors who must log in first.
 */
using Microsoft.AspNetCore.Mvc;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.MvcModules;
using GALREVAN.OPACModules.LibraryBooks.Models;
using GALREVAN.PortalMng.Business.Models;
using GALREVAN.PortalModules.Base.Business;
using Weikio.PluginFramework.Abstractions;

namespace GALREVAN.OPACModules.BookDetailAction.Components
{
    [PortalComponent("Content")]
    [StackDependency("LibraryBookDetailAction")]
    public class LibraryBookDetailActionViewComponent : BaseModuleComponent
    {
        public LibraryBookDetailActionViewComponent(IServiceProvider serviceProvider, IPluginCatalog pluginCatalog, IPortalSettingService portalSettingService, TenantSettings tenantSetting)
            : base(serviceProvider, pluginCatalog, portalSettingService, tenantSetting)
        {

        }

        public override async Task<IViewComponentResult> InvokeAsync(string moduleViewModel)
        {
            var viewModel = await Process(moduleViewModel);
            var portalSetting = await GetPortalSetting();
            // AutoMap copies matching properties from the processed module model. UserId and
            // LoginPageUrl are assigned afterwards, so they replace any values the mapping set.
            var model = viewModel.AutoMap<ModuleViewModel, BookDetailActionViewModel>();
            model.UserId = GetUserId();
            model.LoginPageUrl = portalSetting.LoginPageUrl;
            string viewPath = this.GetViewPath(viewModel, "LibraryBookDetailAction", "LibraryBookDetailAction.cshtml");
            return View(viewPath, model);
        }
    }
}
