// Stand-in for the contracts of the maker's services (files, library search, friendly addresses, QR codes, orders,
// contacts, search, personalisation), which no registry serves: only the types and members that the OPAC modules call.
using GALREVAN.BaseService.Entities;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Entities;
using GALREVAN.OrderService.Entities.Interfaces;
using GALREVAN.SLibrary.Business.Model;
using Microsoft.AspNetCore.Http;

namespace GALREVAN.FileManagementService.Entities
{
    public class FileEntity
    {
        public Guid Id { get; set; }

        public string Name { get; set; }
    }
}

namespace GALREVAN.FileManagementService.Models
{
    /// <summary>
    /// Điều kiện tìm kiếm.
    /// </summary>
    public class FileSearchQueryModel
    {
        public Guid? Id { get; set; }

        public Guid? ParentId { get; set; }

        public Guid? ApplicationId { get; set; }

        public string Type { get; set; }

        public Dictionary<string, string> Property { get; set; }

        public List<string> ListTextSearch { get; set; }

        public string Sort { get; set; }

        public int? CurrentPage { get; set; }

        public int? PageSize { get; set; }
    }

    public class FileResponseModel
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string FileUrl { get; set; }
    }

    /// <summary>
    /// Một nút (đầu sách, bộ sưu tập...) với các trường siêu dữ liệu.
    /// </summary>
    public class NodeFullResponseModel
    {
        public Guid Id { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public List<MetadataContentObj> MetadataContentObjs { get; set; } = new();
    }
}

namespace GALREVAN.FileManagementService.Business
{
    public interface IFileService
    {
        Task<IEnumerable<FileEntity>> ListFilesByRelatedObjectAsync(Guid applicationId, Guid relatedObjectId);

        Task<IEnumerable<FileEntity>> ListFilesByParentAsync(Guid applicationId, Guid parentId);
    }

    public interface IFileUrlGenerator
    {
        Task<string> GenerateUrl(HttpRequest request, FileEntity file, bool absoluteUrl = false);
    }

    public interface INodeService
    {
        Task<NodeFullResponseModel> FindAsync(Guid applicationId, Guid id);
    }
}

namespace GALREVAN.SLibrary.Business.Model
{
    /// <summary>
    /// Đầu sách trong chỉ mục tìm kiếm.
    /// </summary>
    public class LibraryFilenetRecordSearchDocument
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        public Guid ParentId { get; set; }

        public Guid RecordCollectionId { get; set; }

        public string MainCategoryName { get; set; }

        public string RecordUrl { get; set; }
    }

    /// <summary>
    /// Bản sao (biến thể) của đầu sách.
    /// </summary>
    public class LibraryVariantSearchDocument
    {
        public string Code { get; set; }

        public string WarehouseId { get; set; }

        public bool? Status { get; set; }
    }
}

namespace GALREVAN.SLibrary.Business.SearchServices
{
    public interface ILibraryRecordSearchService
    {
        Task<Pagination<LibraryFilenetRecordSearchDocument>> FilterAsync(Guid applicationId, FileSearchQueryModel query);

        Task<LibraryFilenetRecordSearchDocument> FindAsync(Guid applicationId, Guid id);
    }

    public interface ILibraryVariantSearchService
    {
        Task<Pagination<LibraryVariantSearchDocument>> FilterAsync(Guid applicationId, FileSearchQueryModel query);
    }
}

namespace GALREVAN.UrlMng.Business
{
    /// <summary>
    /// Địa chỉ thân thiện của một đối tượng.
    /// </summary>
    public class UrlMngEntity
    {
        public string Uri { get; set; }
    }

    public interface IUrlMngService
    {
        Task<UrlMngEntity> FindByRelatedObjectIdAndResponseOkResultAsync(Guid applicationId, string relatedObjectId);
    }
}

namespace GALREVAN.QRService.Business
{
    public interface IQRCodeService
    {
        /// <summary>
        /// Ảnh PNG mã QR của nội dung.
        /// </summary>
        byte[] GenerateQRCode(string content);
    }
}

namespace GALREVAN.OrderService.Entities.Interfaces
{
    public interface ILineItem
    {
        string ItemId { get; }
    }
}

namespace GALREVAN.OrderService.Business
{
    public class OrderLineItemQueryModel
    {
        public int CurrentPage { get; set; }

        public int PageSize { get; set; }

        public string CustomerId { get; set; }
    }

    public interface IOrderLineItemService
    {
        Task<Pagination<ILineItem>> GetAllAsync(Guid applicationId, OrderLineItemQueryModel query);
    }
}

namespace GALREVAN.BaseService.Entities
{
    public class ResPartnerEntity
    {
        public List<MetadataContentObj> MetadataContentObjs { get; set; } = new();
    }
}

namespace GALREVAN.BaseContact.Business.ResPartners
{
    public interface IResPartnerService
    {
        Task<IEnumerable<ResPartnerEntity>> FindByUserIdAsync(Guid applicationId, Guid userId);
    }

    public interface IResPartnerRepository
    {
        Task<IEnumerable<ResPartnerEntity>> FindByUserIdAsync(Guid applicationId, Guid userId);
    }
}

namespace GALREVAN.SearchService.Business
{
    public interface ISearchService
    {
    }

    public class PaginationGroup
    {
    }

    public class PaginationGroupCount
    {
    }
}

namespace GALREVAN.PersonalizationService.Entities
{
    public class MyFilterEntity
    {
    }
}
