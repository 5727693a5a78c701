using GALREVAN.Framework.MvcModules;
using GALREVAN.SLibrary.Business.Model;

namespace GALREVAN.OPACModules.LibraryBooks.Models
{
    /// <summary>
    /// ViewModel cho khuôn view.
    /// </summary>
    public class BookDetailViewModel : ModuleViewModel
    {
        /// <summary>
        /// Model đầu sách
        /// </summary>
        public LibraryFilenetRecordSearchDocument FilenetRecordSearchDocument { get; set; }
        /// <summary>
        /// ViewVariantTab
        /// </summary>
        public bool IsViewVariantTab { get; set; } = true;
        /// <summary>
        /// constructor mặc định.
        /// </summary>
        public BookDetailViewModel()
        {

        }
    }

}
