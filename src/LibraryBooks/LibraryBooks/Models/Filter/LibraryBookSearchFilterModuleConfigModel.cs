using GALREVAN.Framework.MvcModules;
using GALREVAN.PersonalizationService.Entities;

namespace GALREVAN.OPACModules.LibraryBooks.Models
{
    /// <summary>
    /// ViewModel cho khuôn view.
    /// </summary>
    public class LibraryBookSearchFilterModuleConfigModel : ModuleViewModel
    {
        
        
        /// <summary>
        /// Danh sách tu khoa
        /// </summary>
        public List<MyFilterEntity> MyFilterEntities { get; set; }
        /// <summary>
        /// Url của trang search
        /// </summary>
        public string SearchPageUrl { get; set; }
        /// <summary>
        /// constructor mặc định.
        /// </summary>
        public LibraryBookSearchFilterModuleConfigModel()
        {

        }
    }

}
