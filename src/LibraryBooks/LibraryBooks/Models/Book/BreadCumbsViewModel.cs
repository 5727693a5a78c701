using GALREVAN.Framework.MvcModules;

namespace GALREVAN.OPACModules.LibraryBooks.Models
{
    
    /// <summary>
    /// ViewModel cho khuôn view.
    /// </summary>
    public class BreadCumbsViewModel : ModuleViewModel
    {
        public string Collection { get; set; }

        public string Name { get; set; }
        public string HomePageUrl { get; set; }

        public string ParentUri { get; set; }
        /// <summary>
        /// constructor mặc định.
        /// </summary>
        public BreadCumbsViewModel()
        {

        }
    }

}
