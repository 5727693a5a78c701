using GALREVAN.FileManagementService.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Primitives;

namespace GALREVAN.OPACMVC
{
    /// <summary>
    /// Tiện ích tìm kiếm thư viện.
    /// </summary>
    public static class LibraryHelper
    {
        /// <summary>
        /// Các tham số mà LibraryBookListViewComponent tự đọc.
        /// </summary>
        private static readonly string[] ListParameters = { "keyword", "sort", "size", "page", "collectionId" };

        /// <summary>
        /// Mỗi tham số truy vấn có giá trị, trừ các tham số của danh sách, thành một bộ lọc Property cùng tên.
        /// </summary>
        /// <param name="queryModel">Điều kiện tìm kiếm</param>
        /// <param name="query">Tham số truy vấn</param>
        public static void BuildPropertiesFilters(FileSearchQueryModel queryModel, IQueryCollection query)
        {
            queryModel.Property ??= new Dictionary<string, string>();
            foreach (var parameter in query)
            {
                if (!StringValues.IsNullOrEmpty(parameter.Value) && !ListParameters.Contains(parameter.Key, StringComparer.OrdinalIgnoreCase))
                {
                    queryModel.Property[parameter.Key] = parameter.Value.ToString();
                }
            }
        }
    }
}
