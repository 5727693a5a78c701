namespace GALREVAN.OPACModules.Warehouse.Models
{
    /// <summary>
    /// Kho tài liệu
    /// </summary>
    public class WarehouseViewModel 
    {
        /// <summary>
        /// Kho tài lieu
        /// </summary>
        public string Warehouse { get; set; }

        /// <summary>
        /// Mã kho
        /// </summary>
        public string WarehouseCode { get; set; }

        /// <summary>
        /// Tên kho
        /// </summary>
        public string WarehouseName { get; set; }

        /// <summary>
        /// Mô tả
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// constructor mặc định.
        /// </summary>
        public WarehouseViewModel()
        {

        }
    }
}
