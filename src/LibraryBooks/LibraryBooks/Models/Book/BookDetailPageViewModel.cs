using GALREVAN.Framework.MvcModules;

namespace GALREVAN.OPACModules.LibraryBooks.Models
{
    /// <summary>
    /// ViewModel cho khuôn view.
    /// </summary>
    public class BookDetailPageViewModel : ModuleViewModel
    {
        /// <summary>
        /// Thông tin đầu sách.
        /// </summary>
        public BookDetailViewModel BookInformationModel { get; set; } = new BookDetailViewModel();
        /// <summary>
        /// Các tab thông tin.
        /// </summary>
        public BookTabsViewModel BookTabsModel { get; set; } = new BookTabsViewModel();

        /// <summary>
        /// Cấu hình breadcrumb động gồm url, titie.
        /// </summary>
        public BreadCumbsViewModel BreadCumbsViewModel { get; set; } = new BreadCumbsViewModel();

        /// <summary>
        /// Chi tiết thao tác.
        /// </summary>
        public BookDetailActionViewModel BookDetailActionViewModel { get; set; } = new BookDetailActionViewModel();

        /// <summary>
        /// Thông tin QR Code.
        /// </summary>
        public BookQrViewModel BookQrViewModel { get; set; } = new BookQrViewModel();
        /// <summary>
        /// constructor mặc định.
        /// </summary>
        public BookDetailPageViewModel()
        {

        }
    }

}
