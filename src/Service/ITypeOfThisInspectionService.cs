/*
 * Provides the service for per-inspection check-type records, covering paged and filtered queries,
 * fetching a single record, upserting, changing status, deleting, and applying sync messages. Each
 * method reads and writes through the shared `_repository`. `SetAsync` and `SyncAsync` choose
 * between the private `UpdateAsync` and `AddAsync` helpers in the same way. An Id counts as an
 * update only when it is positive and a row with that Id already exists. Otherwise the request is
 * inserted as a new row. `SyncAsync` also publishes the outcome to the message center when the
 * request names a result event.
 */
using System.ComponentModel;
using Furion.FriendlyException;
using Mapster;
using Microsoft.AspNetCore.Mvc;
using SqlSugar;
using RenneVik.CAP;
using RenneVik.Enums;
using RenneVik.Request;
using RenneVik.Service;
using RenneVik.SuCo.DataEntity;
using RenneVik.SuCo.Request;
using RenneVik.SuCo.Response;

namespace RenneVik.SuCo.Service;

/// <summary>
/// 本次检查类型服务接口
/// </summary>
public partial interface ITypeOfThisInspectionService : IService
{
    /// <summary>
    /// 获取本次检查类型列表
    /// </summary>
    /// <param name="request">查询参数</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<IEnumerable<TypeOfThisInspectionItemResponse>> GetListAsync(ListTypeOfThisInspectionRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 根据工程报检Id获取关联的数据信息
    /// </summary>
    /// <param name="iid">工程报检Id</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<IEnumerable<TypeOfThisInspectionItemResponse>> GetListByHostIdAsync(long iid, CancellationToken cancellationToken = default);

    /// <summary>
    /// 设置未通过状态的数据是否复核字段为未复核
    /// </summary>
    /// <param name="Id">工程报检Id</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> SetRejectedRecordsReviewStatusAsync(long Id, CancellationToken cancellationToken = default);

    /// <summary>
    /// 根据工程报检Id删除本次检查类型
    /// </summary>
    /// <param name="Id">工程报检Id</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> DeleteByProjectReportInspectionIdAsync(long Id, CancellationToken cancellationToken = default);

    /// <summary>
    /// 设置本次检查类型
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> SetAsync(SetTypeOfThisInspectionRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 设置本次检查类型启/禁用状态
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> SetStatusAsync(SetProjectReportInspectionStatusRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 同步本次检查类型
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> SyncAsync(SyncRequest<SetTypeOfThisInspectionRequest> request, CancellationToken cancellationToken = default);

    /// <summary>
    /// 删除本次检查类型
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    Task<bool> DeleteAsync(KeyTypeOfThisInspectionRequest request, CancellationToken cancellationToken = default);
}

/// <summary>
/// 本次检查类型服务类
/// </summary>
public partial class TypeOfThisInspectionService
{
    /// <summary>
    /// 获取本次检查类型分页列表
    /// </summary>
    /// <param name="request">分页查询参数</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    [DisplayName("获取本次检查类型分页列表")]
    [ApiDescriptionSettings(Name = "page"), HttpPost]
    public virtual async Task<IPagedList<TypeOfThisInspectionItemResponse>> PageAsync(PageTypeOfThisInspectionRequest request, CancellationToken cancellationToken = default)
    {
        // Ordering and paging are both driven by the same request object. Rows are projected into
        // the item response type, so entity columns that do not map are not returned.
        return await _repository.AsQueryable().OrderBuilder(request).ToPagedListAsync<TypeOfThisInspectionItemResponse>(request, cancellationToken);
    }

    /// <summary>
    /// 获取本次检查类型列表
    /// </summary>
    /// <param name="request">查询参数</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    [DisplayName("获取本次检查类型列表")]
    [ApiDescriptionSettings(Name = "list"), HttpPost]
    public virtual async Task<IEnumerable<TypeOfThisInspectionItemResponse>> GetListAsync(ListTypeOfThisInspectionRequest request, CancellationToken cancellationToken = default)
    {
        // `WhereIF` adds a filter only when its condition is true, and the two filters combine
        // with AND. For example, Id 0 with a null Ids list returns every row. Id 7 with the list
        // [7, 9] returns only the rows for 7.
        return await _repository.AsQueryable()
            .WhereIF(request.ProjectReportInspectionId > 0, t => t.ProjectReportInspectionId == request.ProjectReportInspectionId)
            .WhereIF(request.ProjectReportInspectionIds != null, t => request.ProjectReportInspectionIds!.Contains(t.ProjectReportInspectionId))
            .Select<TypeOfThisInspectionItemResponse>().ToListAsync(cancellationToken);
    }
}
/// <summary>
/// 本次检查类型服务类
/// </summary>
public partial class TypeOfThisInspectionService
{
    /// <summary>
    /// 获取单条本次检查类型对象实例
    /// </summary>
    /// <param name="request">本次检查类型Id</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "Get"), HttpGet]
    [DisplayName("获取单条本次检查类型对象实例")]
    public virtual Task<TypeOfThisInspectionResponse?> GetAsync([FromQuery] KeyTypeOfThisInspectionRequest request, CancellationToken cancellationToken = default)
    {
        // A null request fails fast with the D4000 friendly exception. It is not treated as "no
        // match".
        if (request == null) throw Oops.Oh(ErrorCode.D4000);
        // If no row has the requested Id, `FirstAsync` yields null, which is why the response type
        // is nullable.
        return _repository.AsQueryable().Where(x => x.Id == request.Id).Select<TypeOfThisInspectionResponse>().FirstAsync(cancellationToken)!;
    }
}
/// <summary>
/// 本次检查类型服务类
/// </summary>
public partial class TypeOfThisInspectionService
{
    /// <summary>
    /// 设置本次检查类型
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "Set"), HttpPost]
    [DisplayName("设置本次检查类型")]
    public virtual async Task<bool> SetAsync(SetTypeOfThisInspectionRequest request, CancellationToken cancellationToken = default)
    {
        // A null request raises D4000 here, before the branch choice, so neither helper ever
        // receives null from this path.
        if (request == null) throw Oops.Oh(ErrorCode.D4000);
        bool flag = false;

        // 是否是更新
        bool isUpdate = request.Id > 0;
        // A positive Id alone does not mean update. It becomes an update only if a row with that
        // Id exists. For example, Id 42 with no stored row falls through to an insert.
        if (isUpdate)
        {
            isUpdate = await _repository.IsAnyAsync(x => x.Id == request.Id, cancellationToken);
        }

        // 根据Id参数是否大于0 则触发更新行为
        if (isUpdate)
        {
            // `UpdateAsync` ignores null properties, so fields left null in the request keep their
            // stored values.
            flag = await UpdateAsync(request, cancellationToken);
        }
        else // 否则触发新增操作
        {
            // The new Id from the insert is discarded, so callers of `SetAsync` learn only whether
            // the insert succeeded.
            var (result, _) = await AddAsync(request, cancellationToken);
            flag = result;
        }
        return flag;
    }

    /// <summary>
    /// 设置本次检查类型启/禁用状态
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "SetStatus"), HttpPost]
    [DisplayName("设置本次检查类型启/禁用状态")]
    public virtual async Task<bool> SetStatusAsync(SetProjectReportInspectionStatusRequest request, CancellationToken cancellationToken = default)
    {
        // A null request is rejected with D4000. A missing record, by contrast, simply returns
        // false.
        if (request == null) throw Oops.Oh(ErrorCode.D4000);
        bool flag = false;

        // `FirstAsync` returns null when no row matches, and the `HasVal` check then skips the
        // update.
        var model = await _repository.AsQueryable().FirstAsync(x => x.Id == request.Id, cancellationToken);
        if (model.HasVal())
        {
            // Only `Status` is changed on the loaded entity. `IgnoreColumns(true)` leaves out null
            // columns from the update statement.
            var count = await _repository.AsUpdateable(model).ReSetValue(x => { x.Status = request.Status; }).IgnoreColumns(true).ExecuteCommandAsync(cancellationToken);
            flag = count > 0;
        }
        return flag;
    }

    /// <summary>
    /// 同步本次检查类型
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [NonAction]
    [DisplayName("同步本次检查类型")]
    public virtual async Task<bool> SyncAsync(SyncRequest<SetTypeOfThisInspectionRequest> request, CancellationToken cancellationToken = default)
    {
        // The result starts as failure, so a request with neither a delete nor any data reports
        // failure and returns false.
        var syncResultRequest = SyncResult.Fail(request.TableName, request.Id, request.BusinessId);

        // 删除操作
        if (request.IsDeleted && request.BusinessId > 0)
        {
            // `DeleteAsync` throws D4005 when the BusinessId has no row. In that case the
            // exception leaves this method, and no sync result is published.
            syncResultRequest = await DeleteAsync(new KeyTypeOfThisInspectionRequest { Id = request.BusinessId }, cancellationToken)
                ? SyncResult.Success(request.TableName, request.Id, request.BusinessId)
                : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
        }
        // 非删除操作
        else if (!request.IsDeleted && request.Data.HasVal())
        {
            // A positive BusinessId overrides the Id inside Data, so a message that already knows
            // the local record targets that row.
            if (request.BusinessId > 0)
            {
                request.Data.Id = request.BusinessId;
            }
            // The same rule as `SetAsync` applies: a positive Id becomes an update only if the row
            // exists, otherwise the data is inserted.
            bool isUpate = request.Data.Id > 0;
            if (isUpate)
            {
                isUpate = await _repository.IsAnyAsync(x => x.Id == request.Data.Id, cancellationToken);
            }

            if (isUpate)
            {
                // BusinessId is aligned with the Id actually updated, so the published result
                // names the local record.
                request.BusinessId = request.Data.Id;
                syncResultRequest = await UpdateAsync(request.Data, cancellationToken)
                    ? SyncResult.Success(request.TableName, request.Id, request.BusinessId)
                    : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
            }
            else
            {
                // On insert, `Item1` reports success and `Item2` holds the new Id.
                var resultTuple = await AddAsync(request.Data, cancellationToken);
                if (resultTuple.Item1)
                    request.BusinessId = resultTuple.Item2;
                // After a successful insert, BusinessId carries the newly generated Id, so the
                // sender can link its record to the local one.
                syncResultRequest = resultTuple.Item1 ? SyncResult.Success(request.TableName, request.Id, request.BusinessId) : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
            }
        }

        // 发送同步结果消息
        if (syncResultRequest != null && !string.IsNullOrWhiteSpace(request.ResultEventId))
        {
            // The result is published only when the request supplies a non-blank `ResultEventId`.
            // Without one, the outcome is reported only through the return value.
            await MessageCenter.PublishSyncResultAsync(request.ResultEventId, syncResultRequest, cancellationToken);
        }

        // This returns true only for a success result. The initial failure result, used when
        // neither branch ran, gives false.
        return syncResultRequest.SyncStatus == SyncStatus.Success;
    }
}
/// <summary>
/// 本次检查类型服务类
/// </summary>
public partial class TypeOfThisInspectionService
{
    /// <summary>
    /// 删除本次检查类型
    /// </summary>
    /// <param name="request">本次检查类型Id</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "Delete"), HttpDelete]
    [DisplayName("删除本次检查类型")]
    public virtual async Task<bool> DeleteAsync([FromQuery] KeyTypeOfThisInspectionRequest request, CancellationToken cancellationToken = default)
    {
        // A null request raises D4000 before any database access.
        if (request == null) throw Oops.Oh(ErrorCode.D4000);

        // 是否存在Id的数据
        var isAny = await _repository.IsAnyAsync(x => x.Id == request.Id, cancellationToken);
        // Deleting an Id that does not exist throws D4005 instead of returning false. `SyncAsync`
        // relies on this method and inherits that behaviour.
        if (!isAny) throw Oops.Oh(ErrorCode.D4005);

        // The boolean comes straight from the repository delete filtered by Id.
        return await _repository.DeleteAsync(x => x.Id == request.Id, cancellationToken);
    }
}
/// <summary>
/// 本次检查类型服务类
/// </summary>
public partial class TypeOfThisInspectionService
{
    /// <summary>
    /// 增加本次检查类型
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    private async Task<(bool, long)> AddAsync(SetTypeOfThisInspectionRequest request, CancellationToken cancellationToken = default)
    {
        // Both `SetAsync` and `SyncAsync` reach this helper only for new records. A null request
        // still raises D4000 here.
        if (request == null) throw Oops.Oh(ErrorCode.D4000);

        // Mapster copies request properties onto a new entity by name.
        TypeOfThisInspection item = request.Adapt<TypeOfThisInspection>();

        bool result = false;
        // The insert is attempted only when the mapping produced a value. Otherwise the result
        // stays (false, 0).
        if (item.HasVal())
        {
            result = await _repository.InsertAsync(item, cancellationToken);
            if (result)
            {
                // The insert counts as successful only if the entity's Id is positive afterwards,
                // so a reported insert without an Id still yields false.
                result = item.Id > 0;
            }
        }
        // On failure the Id is always 0, which `SyncAsync` uses to leave BusinessId unchanged.
        return (result, result ? item.Id : 0);
    }

    /// <summary>
    /// 修改本次检查类型
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    private async Task<bool> UpdateAsync(SetTypeOfThisInspectionRequest request, CancellationToken cancellationToken = default)
    {
        // A null request raises D4000, matching the other write paths.
        if (request == null) throw Oops.Oh(ErrorCode.D4000);

        // The mapped entity's Id selects the row to update. Callers set or confirm this Id
        // beforehand.
        var item = request.Adapt<TypeOfThisInspection>();

        bool result = false;
        if (item.HasVal())
        {
            // `IgnoreColumns(true)` skips properties that are null in the request, so partial
            // requests do not clear stored columns. The result is true when at least one row
            // changed.
            result = await _repository.AsUpdateable(item).IgnoreColumns(true).ExecuteCommandAsync(cancellationToken) > 0;
        }
        return result;
    }
}
