using GALREVAN.SLibrary.Business.Model;

namespace GALREVAN.OPACModules.LibraryBooks.Models
{
    /// <summary>
    /// ViewModel cho khuôn view.
    /// </summary>
    public class BookDetailActionViewModel : LibraryFilenetRecordSearchDocument
    {
        /// <summary>
        /// Mã người dùng
        /// </summary>
        public Guid? UserId { get; set; }
        /// <summary>
        /// Url login page
        /// </summary>
        public string LoginPageUrl { get; set; }
        /// <summary>
        /// constructor mặc định.
        /// </summary>
        public BookDetailActionViewModel()
        {

        }
    }

}
