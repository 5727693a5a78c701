using GALREVAN.Framework.MvcModules;
using GALREVAN.SLibrary.Business.Model;

namespace GALREVAN.OPACModules.LibraryBooks.Models
{
    /// <summary>
    /// ViewModel cho khuôn view.
    /// </summary>
    public class BookQrViewModel : ModuleViewModel
    {
        /// <summary>
        /// Thông tin đầu sách.
        /// </summary>
        public LibraryFilenetRecordSearchDocument FilenetRecordSearchDocument { get; set; }
        /// <summary>
        /// constructor mặc định.
        /// </summary>
        public BookQrViewModel()
        {

        }
    }

}
