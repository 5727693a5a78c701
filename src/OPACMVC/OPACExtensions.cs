using GALREVAN.SLibrary.Business.Model;

namespace GALREVAN.OPACMVC
{
    /// <summary>
    /// Tiện ích của OPAC.
    /// </summary>
    public static class OPACExtensions
    {
        /// <summary>
        /// Địa chỉ trang chi tiết của đầu sách, theo loại tài liệu.
        /// </summary>
        /// <param name="record">Đầu sách</param>
        /// <param name="type">Loại tài liệu</param>
        /// <returns></returns>
        public static string BuildRecordUrl(this LibraryFilenetRecordSearchDocument record, string type)
        {
            return $"/thu-vien/{type}.html?id={record.Id}";
        }
    }
}
