// Stand-in for the maker's RenneVik framework (not served): paging, sync requests and the Excel file result.
using Microsoft.AspNetCore.Mvc;

namespace RenneVik.Request
{
    /// <summary>分页请求</summary>
    public class PageRequest
    {
        /// <summary>页码，从 1 开始</summary>
        public int PageNum { get; set; } = 1;

        /// <summary>每页条数</summary>
        public int PageSize { get; set; } = 20;

        /// <summary>排序字段，如 "CreateTime desc"</summary>
        public string Sort { get; set; }
    }

    /// <summary>数据同步请求</summary>
    public class SyncRequest<T>
    {
        public string TableName { get; set; }
        public long Id { get; set; }
        public long BusinessId { get; set; }
        public bool IsDeleted { get; set; }
        public T Data { get; set; }
        public string ResultEventId { get; set; }
    }
}

namespace RenneVik.Response
{
    /// <summary>xlsx 文件</summary>
    public class XlsxFileResult : FileContentResult
    {
        public XlsxFileResult(byte[] contents, string fileName)
            : base(contents, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet")
        {
            FileDownloadName = fileName.EndsWith(".xlsx") ? fileName : fileName + ".xlsx";
        }
    }
}
