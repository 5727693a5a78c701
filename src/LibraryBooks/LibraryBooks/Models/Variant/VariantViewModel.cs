using GALREVAN.OPACModules.Warehouse.Models;
using GALREVAN.SLibrary.Business.Model;

namespace GALREVAN.OPACModules.LibraryBooks.Models
{
    /// <summary>
    /// ViewModel cho khuôn view.
    /// </summary>
    public class VariantViewModel : GALREVAN.Framework.MvcModules.ModuleViewModel
    {
        /// <summary>
        /// Thông tin biến thể
        /// </summary>
        public LibraryVariantSearchDocument VariantSearchDocument { get; set; }
        /// <summary>
        /// Cho phép đăng ký
        /// </summary>
        public bool? IsOrder { get; set; }

        /// <summary>
        /// Trạng thái đăng ký
        /// </summary>
        public string OrderStatusMessage { get; set; }
        /// <summary>
        /// constructor mặc định.
        /// </summary>
        public VariantViewModel()
        {

        }
    }

}
