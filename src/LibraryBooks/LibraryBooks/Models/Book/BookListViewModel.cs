using GALREVAN.Framework.MvcModules;
using GALREVAN.PersonalizationService.Entities;
using GALREVAN.SearchService.Business;
using GALREVAN.SLibrary.Business.Model;

namespace GALREVAN.OPACModules.LibraryBooks.Models
{
    /// <summary>
    /// ViewModel cho khuôn view.
    /// </summary>
    public class BookListViewModel : ModuleViewModel
    {
        /// <summary>
        /// Chỉ số trang hiện tại
        /// </summary>
        public int CurrentPage { get; set; }
        /// <summary>
        /// Kích thước trang
        /// </summary>
        public int? PageSize { get; set; }
        /// <summary>
        /// Tổng số trang
        /// </summary>
        public int TotalPages { get; set; }

        /// <summary>
        /// Tổng số hàng
        /// </summary>
        public int TotalRecords { get; set; }

        /// <summary>
        /// Danh sách loại 
        /// </summary>
        public List<PaginationGroupCount> ObjectTypes { get; set; }

        public List<PaginationGroup> PaginationGroups { get; set; }
        /// <summary>
        /// Mã người dùng
        /// </summary>
        public Guid? UserId { get; set; }
        /// <summary>
        /// Url login page
        /// </summary>
        public string LoginPageUrl { get; set; }

        /// <summary>
        /// Số số theo dõi
        /// </summary>
        public int NumberOrder { get; set; }

        /// <summary>
        /// Model đầu sách
        /// </summary>
        public LibraryFilenetRecordSearchDocument FilenetRecordSearchDocument { get; set; }
        /// <summary>
        /// constructor mặc định.
        /// </summary>
        public BookListViewModel()
        {

        }
        /// <summary>
        /// Danh sách đầu sách
        /// </summary>
        public List<BookDetailViewModel> BookDetailViewModels { get; set; } = new List<BookDetailViewModel>();
    }

}
