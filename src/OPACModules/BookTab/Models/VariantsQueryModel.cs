namespace GALREVAN.OPACModules.LibraryBooks.Models
{
    /// <summary>
    /// ViewModel cho khuôn view.
    /// </summary>
    public class VariantsQueryModel 
    {

        public int? pagesize { get; set; } = 10;


        public int? currentPage { get; set; } = 1;
        /// <summary>
        /// Mã tựa
        /// </summary>
        public string filenetRecordId { get; set; }
        /// <summary>
        /// Mã kho tài liệu
        /// </summary>
        public string warehouseids { get; set; }
        /// <summary>
        /// constructor mặc định.
        /// </summary>
        public VariantsQueryModel()
        {

        }
    }

}
