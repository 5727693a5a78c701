using GALREVAN.Framework.MvcModules;
using GALREVAN.SLibrary.Business.Model;

namespace GALREVAN.OPACModules.LibraryBooks.Models
{
    /// <summary>
    /// ViewModel cho khuôn view.
    /// </summary>
    public class BlockInformationViewModel : ModuleViewModel
    {
        
        /// <summary>
        /// constructor mặc định.
        /// </summary>
        public BlockInformationViewModel()
        {

        }
    }
    
}
