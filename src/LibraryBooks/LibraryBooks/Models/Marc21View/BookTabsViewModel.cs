using GALREVAN.FileManagementService.Entities;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.MvcModules;
using GALREVAN.OPACModules.BookTabs.Models;
using GALREVAN.SLibrary.Business.Model;

namespace GALREVAN.OPACModules.LibraryBooks.Models
{
    /// <summary>
    /// ViewModel cho khuôn view.
    /// </summary>
    public class BookTabsViewModel : ModuleViewModel
    {
        /// <summary>
        /// Thông tin tệp tin đi kèm
        /// </summary>
        public IEnumerable<FileResponseModel> Files { get; set; }
        /// <summary>
        /// Marc21
        /// </summary>
        public NodeFullResponseModel Marc21DetailViewModel { get; set; }= new NodeFullResponseModel();
        /// <summary>
        /// ISBD
        /// </summary>
        public NodeFullResponseModel ISBDetailViewModel { get; set; } = new NodeFullResponseModel();
        /// <summary>
        /// Thông tin filenet record
        /// </summary>
        public LibraryFilenetRecordSearchDocument FilenetRecordViewModel { get; set; }
        /// <summary>
        /// Thông tin biến thể
        /// </summary>
        public VariantsTabViewModel VariantsTabViewModel { get; set; }

        /// <summary>
        /// Thông tin thẻ mục tin
        /// </summary>
        public LibraryFilenetRecordSearchDocument FilenetRecordSearchDocument { get; set; }
        /// <summary>
        /// constructor mặc định.
        /// </summary>
        public BookTabsViewModel()
        {

        }
    }

}
