using GALREVAN.Framework.MvcModules;

namespace GALREVAN.OPACModules.LibraryBooks.Models
{
    /// <summary>
    /// ViewModel cho khuôn view.
    /// </summary>
    public class LibraryVariantViewModel : ModuleViewModel
    {
        /// <summary>
        /// Mã tựa
        /// </summary>
        public string FilenetRecordId { get; set; }

        /// <summary>
        /// Mã kho tài liệu
        /// </summary>
        public string warehouseids { get; set; }
        /// <summary>
        /// Phân trang
        /// </summary>
        public static int? pagesize { get; set; } = 10;


        /// <summary>
        /// Trang hiện tại
        /// </summary>
        public static int? currentPage { get; set; } = 1;
        public string ViewPath { get; set; }
        /// <summary>
        /// constructor mặc định.
        /// </summary>
        public LibraryVariantViewModel()
        {

        }
    }

}
