using GALREVAN.Framework.Common;
using GALREVAN.Framework.MvcModules;
using GALREVAN.OPACModules.LibraryBooks.Models;
using GALREVAN.SLibrary.Business.Model;

namespace GALREVAN.OPACModules.BookTabs.Models
{
    /// <summary>
    /// ViewModel cho khuôn view.
    /// </summary>
    public class VariantsTabViewModel : ModuleViewModel
    {
        /// <summary>
        /// Danh sách biến thể
        /// </summary>
        public Pagination<VariantViewModel> VariantSearchDocuments { get; set; }

        /// <summary>
        /// Thông tin thẻ mục tin
        /// </summary>
        public LibraryFilenetRecordSearchDocument FilenetRecordSearchDocuments { get; set; }
        /// <summary>
        /// constructor mặc định.
        /// </summary>
        public VariantsTabViewModel()
        {

        }
    }

}
