// Stand-ins for the maker's services (library search, nodes, files, friendly addresses, orders, partners, portal
// setting, QR codes and the plug-in catalogue), doing their work over the JSON catalogue named by the setting CatalogueFile.
using GALREVAN.BaseContact.Business.ResPartners;
using GALREVAN.BaseService.Entities;
using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.Common;
using GALREVAN.Identity.Business;
using GALREVAN.OrderService.Business;
using GALREVAN.OrderService.Entities.Interfaces;
using GALREVAN.PortalMng.Business.Models;
using GALREVAN.PortalModules.Base.Business;
using GALREVAN.QRService.Business;
using GALREVAN.SearchService.Business;
using GALREVAN.SLibrary.Business.Model;
using GALREVAN.SLibrary.Business.SearchServices;
using GALREVAN.UrlMng.Business;
using Newtonsoft.Json.Linq;
using QRCoder;
using Weikio.PluginFramework.Abstractions;

namespace PortalHost;

/// <summary>The catalogue: Nodes (collections, records, variants, files), Urls, Partners and LineItems.</summary>
public class Catalogue(string path)
{
    private readonly JObject _data = JObject.Parse(File.ReadAllText(path));

    public IEnumerable<JObject> this[string section] => _data[section]!.Children<JObject>();

    public T? Node<T>(Guid id) => this["Nodes"].FirstOrDefault(n => (Guid?)n["Id"] == id) is { } node ? node.ToObject<T>() : default;

    public IEnumerable<JObject> Files(Guid parentId) => this["Nodes"].Where(n => (string?)n["Type"] == "file" && (Guid?)n["ParentId"] == parentId);

    public IResult FileContent(Guid id) => Node<JObject>(id) is { } file && (string?)file["Type"] == "file"
        ? Results.File(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(path))!, (string)file["Path"]!), (string?)file["ContentType"])
        : Results.NotFound();

    /// <summary>A field matches a value in any case; a list field matches when it holds the value.</summary>
    public static bool Matches(JToken? field, string? value) =>
        field is JArray list ? list.Any(item => Matches(item, value)) : string.Equals((string?)field, value, StringComparison.OrdinalIgnoreCase);

    public Pagination<T> Search<T>(FileSearchQueryModel query)
    {
        var found = this["Nodes"].Where(n =>
            (query.Type == null || (string?)n["Type"] == query.Type)
            && (query.Id == null || (Guid?)n["Id"] == query.Id)
            && (query.ParentId == null || (Guid?)n["ParentId"] == query.ParentId)
            && (query.Property ?? []).All(p => Matches(n[p.Key], p.Value))
            && (query.ListTextSearch ?? []).Where(t => !string.IsNullOrEmpty(t)).All(t =>
                ((string?)n["Name"] ?? "").Contains(t, StringComparison.OrdinalIgnoreCase)
                || ((string?)n["Code"] ?? "").Contains(t, StringComparison.OrdinalIgnoreCase)));
        if (!string.IsNullOrEmpty(query.Sort))
        {
            var field = query.Sort.TrimStart('-');
            found = query.Sort.StartsWith('-') ? found.OrderByDescending(n => n[field] as JValue) : found.OrderBy(n => n[field] as JValue);
        }
        return Page(found.Select(n => n.ToObject<T>()!), query.CurrentPage, query.PageSize);
    }

    public static Pagination<T> Page<T>(IEnumerable<T> items, int? currentPage, int? pageSize)
    {
        int page = currentPage ?? 1, size = pageSize ?? 10;
        var all = items.ToList();
        var content = all.Skip((page - 1) * size).Take(size).ToList();
        return new Pagination<T>
        {
            CurrentPage = page, PageSize = size, TotalRecords = all.Count, TotalPages = (all.Count + size - 1) / size,
            NumberOfRecords = content.Count, Content = content
        };
    }
}

public class RecordSearchService(Catalogue catalogue) : ILibraryRecordSearchService
{
    public Task<Pagination<LibraryFilenetRecordSearchDocument>> FilterAsync(Guid applicationId, FileSearchQueryModel query) =>
        Task.FromResult(catalogue.Search<LibraryFilenetRecordSearchDocument>(query));

    public Task<LibraryFilenetRecordSearchDocument> FindAsync(Guid applicationId, Guid id) =>
        Task.FromResult(catalogue.Node<LibraryFilenetRecordSearchDocument>(id)!);
}

public class VariantSearchService(Catalogue catalogue) : ILibraryVariantSearchService
{
    public Task<Pagination<LibraryVariantSearchDocument>> FilterAsync(Guid applicationId, FileSearchQueryModel query) =>
        Task.FromResult(catalogue.Search<LibraryVariantSearchDocument>(query));
}

public class NodeService(Catalogue catalogue) : INodeService
{
    public Task<NodeFullResponseModel> FindAsync(Guid applicationId, Guid id) => Task.FromResult(catalogue.Node<NodeFullResponseModel>(id)!);
}

/// <summary>A record's files, and the address at which the host serves a file's bytes.</summary>
public class FileService(Catalogue catalogue) : IFileService, IFileUrlGenerator
{
    public Task<IEnumerable<FileEntity>> ListFilesByRelatedObjectAsync(Guid applicationId, Guid relatedObjectId) =>
        Task.FromResult(catalogue.Files(relatedObjectId).Select(n => n.ToObject<FileEntity>()!));

    public Task<IEnumerable<FileEntity>> ListFilesByParentAsync(Guid applicationId, Guid parentId) =>
        ListFilesByRelatedObjectAsync(applicationId, parentId);

    public Task<string> GenerateUrl(HttpRequest request, FileEntity file, bool absoluteUrl = false) =>
        Task.FromResult((absoluteUrl ? $"{request.Scheme}://{request.Host}" : "") + $"/tep-tin/{file.Id}");
}

public class UrlMngService(Catalogue catalogue) : IUrlMngService
{
    public Task<UrlMngEntity> FindByRelatedObjectIdAndResponseOkResultAsync(Guid applicationId, string relatedObjectId) =>
        Task.FromResult(catalogue["Urls"].FirstOrDefault(u => Catalogue.Matches(u["RelatedObjectId"], relatedObjectId))?.ToObject<UrlMngEntity>()!);
}

public class LineItem : ILineItem
{
    public string ItemId { get; set; } = "";
}

public class OrderLineItemService(Catalogue catalogue) : IOrderLineItemService
{
    public Task<Pagination<ILineItem>> GetAllAsync(Guid applicationId, OrderLineItemQueryModel query) =>
        Task.FromResult(Catalogue.Page(catalogue["LineItems"].Where(l => Catalogue.Matches(l["CustomerId"], query.CustomerId))
            .Select(l => (ILineItem)l.ToObject<LineItem>()!), query.CurrentPage, query.PageSize));
}

public class ResPartnerService(Catalogue catalogue) : IResPartnerService, IResPartnerRepository
{
    public Task<IEnumerable<ResPartnerEntity>> FindByUserIdAsync(Guid applicationId, Guid userId) =>
        Task.FromResult(catalogue["Partners"].Where(p => (Guid?)p["UserId"] == userId).Select(p => p.ToObject<ResPartnerEntity>()!));
}

public class PortalSettingService(PortalSetting portalSetting) : IPortalSettingService
{
    public Task<PortalSetting> GetPortalSettingAsync() => Task.FromResult(portalSetting);
}

public class QRCodeService : IQRCodeService
{
    public byte[] GenerateQRCode(string content) => PngByteQRCodeHelper.GetQRCode(content, QRCodeGenerator.ECCLevel.Q, 8);
}

public class PluginCatalog : IPluginCatalog;

public class ApplicationService : IApplicationService;

public class SearchService : ISearchService;
