using GALREVAN.Framework.MvcModules;

namespace GALREVAN.OPACModules.LibraryBooks.Models
{
    /// <summary>
    /// ViewModel cho khuôn view.
    /// </summary>
    public class LibraryBookSearchFilterViewModel : ModuleViewModel
    {


        /// <summary>
        /// Danh sách tu khoa
        /// </summary>
        public SearchFilterValue SearchFilterValues { get; set; } = new SearchFilterValue();
        /// <summary>
        /// Url của trang search
        /// </summary>
        public string SearchPageUrl { get; set; } = "/thu-vien/ket-qua-tim-kiem.html";
        /// <summary>
        /// Document type
        /// </summary>
        public Dictionary<string, string> DocumentTypes { get; set; }
        /// <summary>
        /// Kho hồ sơ
        /// </summary>
        public Dictionary<string, string> Archives { get; set; }
        /// <summary>
        /// Bộ sưu tập
        /// </summary>
        public Dictionary<string, string> Collections { get; set; }
        /// <summary>
        /// constructor mặc định.
        /// </summary>
        public LibraryBookSearchFilterViewModel()
        {

        }
    }

    /// <summary>
    /// Filter
    /// </summary>
    public class SearchFilterValue
    {
#pragma warning disable CS1591
        public string CollectionId { get; set; }
        public string KeyWord { get; set; }
        public string Sort { get; set; }
        public string Size { get; set; }
        public string Page { get; set; }

        /// <summary>
        /// Nhãn
        /// </summary>
        public string LabelFilter { get; set; }

        /// <summary>
        /// Loại tài liệu
        /// </summary>
        public string DocumentTypeFilter { get; set; }

        /// <summary>
        /// Tìm kiếm theo ký hiệu
        /// </summary>
        public string SymbolFilter { get; set; }

        /// <summary>
        /// Tìm kiếm theo tác giả
        /// </summary>
        public string AuthorFilter { get; set; }

        /// <summary>
        /// Tìm kiếm theo tác giả số đăng ký
        /// </summary>
        public string RegisterFilter { get; set; }

        /// <summary>
        /// Tìm kiếm theo lưu trữ
        /// </summary>
        public string ArchivesFilter { get; set; }

        /// <summary>
        /// Tìm kiếm theo từ khóa
        /// </summary>
        public string KeyWordFilter { get; set; }

        /// <summary>
        /// trạng thái tài liệu
        /// </summary>
        public bool? DigitalStateFilter { get; set; }

        /// <summary>
        /// Phân loại
        /// </summary>
        public string CollectionsFilter { get; set; }

        /// <summary>
        /// Năm xuất bản
        /// </summary>
        public string YearOfPublicFilter { get; set; }

        /// <summary>
        /// Nhà xuất bản
        /// </summary>
        public string PublisherFilter { get; set; }

        /// <summary>
        /// Mfn
        /// </summary>
        public string Mfn { get; set; }

        /// <summary>
        /// Ngày nhập kho từ
        /// </summary>
        public string DateFrom { get; set; }

        /// <summary>
        /// Ngày nhập kho đến
        /// </summary>
        public string ToDate { get; set; }

        /// <summary>
        /// Ngày nhập DKCB kho từ
        /// </summary>
        public string DKCBFrom { get; set; }

        /// <summary>
        /// Ngày nhập DKCB kho đến
        /// </summary>
        public string ToDKCB { get; set; }

#pragma warning restore CS1591
    }
}
