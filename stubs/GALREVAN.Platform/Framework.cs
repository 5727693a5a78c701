// Stand-in for the maker's GALREVAN framework (modules, common helpers, metadata fields, constants), which no
// registry serves: only the types and members that the OPAC modules call.
using System.Security.Claims;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Entities;
using GALREVAN.PortalMng.Business.Models;
using GALREVAN.PortalModules.Base.Business;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Weikio.PluginFramework.Abstractions;

namespace GALREVAN.Framework.MvcModules
{
    /// <summary>
    /// Cấu hình của tenant.
    /// </summary>
    public class TenantSettings
    {
        public Guid RootAppId { get; set; }
    }

    /// <summary>
    /// Dữ liệu cấu hình của một module (JSON của trang).
    /// </summary>
    public class ModuleViewModel
    {
        public string Title { get; set; }

        public List<MetadataContentObj> ModuleConfig { get; set; } = new();
    }

    /// <summary>
    /// Vị trí của component trên trang cổng.
    /// </summary>
    public class PortalComponentAttribute : Attribute
    {
        public PortalComponentAttribute(string position) { }
    }

    /// <summary>
    /// Gói tài nguyên mà component cần.
    /// </summary>
    public class StackDependencyAttribute : Attribute
    {
        public StackDependencyAttribute(string stack) { }
    }

    /// <summary>
    /// Component cơ sở của các module cổng.
    /// </summary>
    public abstract class BaseModuleComponent : ViewComponent
    {
        private readonly IPortalSettingService _portalSettingService;
        private readonly TenantSettings _tenantSettings;

        protected BaseModuleComponent(IServiceProvider serviceProvider, IPluginCatalog pluginCatalog,
            IPortalSettingService portalSettingService, TenantSettings tenantSettings)
        {
            _portalSettingService = portalSettingService;
            _tenantSettings = tenantSettings;
        }

        public abstract Task<IViewComponentResult> InvokeAsync(string moduleViewModel);

        protected Task<ModuleViewModel> Process(string moduleViewModel) =>
            Task.FromResult(JsonConvert.DeserializeObject<ModuleViewModel>(moduleViewModel ?? string.Empty) ?? new ModuleViewModel());

        protected Task<PortalSetting> GetPortalSetting() => _portalSettingService.GetPortalSettingAsync();

        protected string GetViewPath(ModuleViewModel viewModel, string folder, string file) => $"/Views/PortalModules/{folder}/{file}";

        protected Guid GetApplicationId() => _tenantSettings.RootAppId;

        protected Guid? GetUserId() =>
            Guid.TryParse(UserClaimsPrincipal.FindFirstValue(ClaimTypes.NameIdentifier), out var userId) ? userId : null;

        protected string GetMetaFieldValue(List<MetadataContentObj> moduleConfig, string name, string defaultValue) =>
            moduleConfig.GetMetaFieldValue(name) ?? defaultValue;
    }
}

namespace GALREVAN.Framework.Common
{
    /// <summary>
    /// Một trang kết quả.
    /// </summary>
    public class Pagination<T>
    {
        public int CurrentPage { get; set; }

        public int PageSize { get; set; }

        public int TotalPages { get; set; }

        public int TotalRecords { get; set; }

        public int NumberOfRecords { get; set; }

        public IEnumerable<T> Content { get; set; } = new List<T>();
    }

    /// <summary>
    /// Tiện ích chung.
    /// </summary>
    public static class FrameworkExtensions
    {
        /// <summary>
        /// Chép các thuộc tính công khai cùng tên, cùng kiểu sang một đối tượng mới.
        /// </summary>
        public static TDest AutoMap<TSource, TDest>(this TSource source) where TDest : new()
        {
            var dest = new TDest();
            foreach (var target in typeof(TDest).GetProperties().Where(p => p.CanWrite))
            {
                var property = typeof(TSource).GetProperty(target.Name);
                if (property != null && property.PropertyType == target.PropertyType)
                {
                    target.SetValue(dest, property.GetValue(source));
                }
            }
            return dest;
        }

        public static async Task<IEnumerable<TResult>> SelectAsync<TSource, TResult>(this IEnumerable<TSource> source,
            Func<TSource, Task<TResult>> selector) => await Task.WhenAll(source.Select(selector));

        public static string GetMetaFieldValue(this IEnumerable<MetadataContentObj> fields, string name) =>
            fields?.FirstOrDefault(f => f.FieldName == name)?.FieldValue;
    }
}

namespace GALREVAN.Framework.Entities
{
    /// <summary>
    /// Trường siêu dữ liệu.
    /// </summary>
    public class MetadataContentObj
    {
        public string FieldName { get; set; }

        public string FieldValue { get; set; }
    }
}

namespace GALREVAN.Framework.Constants
{
    public static class Constants
    {
        public static class UserConstants
        {
            public static readonly Guid InternalSystemUserId = new("00000000-0000-0000-0000-000000000001");
        }
    }
}
