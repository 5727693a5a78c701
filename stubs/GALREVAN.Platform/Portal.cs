// Stand-in for the maker's portal, identity and Weikio plug-in types, which no registry serves: only the types
// and members that the OPAC modules call.
using System.Security.Claims;
using GALREVAN.Framework.MvcModules;
using GALREVAN.PortalMng.Business.Models;

namespace GALREVAN.Identity.Common
{
    /// <summary>
    /// Người dùng thực hiện yêu cầu.
    /// </summary>
    public class RequestUser
    {
        public Guid UserId { get; set; }
    }

    public static class RequestUserUtils
    {
        public static RequestUser CreateRequestUser(Guid applicationId, Guid userId, string name) => new() { UserId = userId };
    }
}

namespace GALREVAN.Identity.Business
{
    public interface IApplicationService
    {
    }
}

namespace GALREVAN.PortalMng.Business.Models
{
    /// <summary>
    /// Cấu hình cổng.
    /// </summary>
    public class PortalSetting
    {
        public string LoginPageUrl { get; set; }

        public string HomePageUrl { get; set; }
    }
}

namespace GALREVAN.PortalModules.Base.Business
{
    public interface IPortalSettingService
    {
        Task<PortalSetting> GetPortalSettingAsync();
    }
}

namespace GALREVAN.PortalMVC.Controller
{
    /// <summary>
    /// Controller cơ sở của cổng.
    /// </summary>
    public abstract class BaseMvcController : Microsoft.AspNetCore.Mvc.Controller
    {
        private readonly TenantSettings _tenantSettings;

        protected BaseMvcController(TenantSettings tenantSettings)
        {
            _tenantSettings = tenantSettings;
        }

        protected Guid GetApplicationId() => _tenantSettings.RootAppId;

        protected Guid? GetUserId() =>
            Guid.TryParse(User.FindFirstValue(ClaimTypes.NameIdentifier), out var userId) ? userId : null;
    }
}

namespace Weikio.PluginFramework.Abstractions
{
    public interface IPluginCatalog
    {
    }
}
