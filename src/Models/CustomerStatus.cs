namespace GALREVAN.OPACModules.Models
{
    /// <summary>
    /// Trạng thái thẻ bạn đọc.
    /// </summary>
    public enum CustomerStatus
    {
        /// <summary>
        /// Đã duyệt
        /// </summary>
        Approved = 32
    }
}
