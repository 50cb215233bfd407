/*
 * Creates, updates, deletes and syncs DesignChange rows through one injected repository, which is
 * the only state the methods share. SetAsync and SyncAsync choose insert or update the same way: a
 * positive Id counts as an update only if a row with that Id already exists, and otherwise the
 * data is inserted. Both hand the request to the private AddAsync or UpdateAsync, which map it to
 * an entity with Adapt. SyncAsync also turns its outcome into a SyncResult and publishes it when
 * the request names a result event.
 */
using RenneVik.SuCo.DataEntity;
using RenneVik.SuCo.Request;

namespace RenneVik.SuCo.Service;

/// <summary>
/// 存储变更单基本信息，作为全流程核心关联服务类
/// </summary>
[Description("存储变更单基本信息，作为全流程核心关联服务类")]
[DisplayName("存储变更单基本信息，作为全流程核心关联服务类")]
[ApiDescriptionSettings("SuCo", Module = "suco")]
public class DesignChangeService : BaseService, IDesignChangeExtendService
{
    /// <summary>
    /// Every read and write of DesignChange rows in this class goes through this repository.
    /// </summary>
    private readonly ISqlSugarRepository<DesignChange> _repository;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="provider"></param>
    /// <param name="repository"></param>
    public DesignChangeService(IServiceProvider provider, ISqlSugarRepository<DesignChange> repository) : base(provider)
    {
        _repository = repository;
    }

    /// <summary>
    /// 设置存储变更单基本信息，作为全流程核心关联
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "Set"), HttpPost]
    [DisplayName("设置存储变更单基本信息，作为全流程核心关联")]
    public virtual async Task<bool> SetAsync(SetDesignChangeRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D4000);
        bool flag = false;

        // 是否是更新
        bool isUpdate = request.Id > 0;
        // A positive Id alone does not make an update. For example, Id = 42 with no row 42 falls
        // through to AddAsync and inserts a new row.
        if (isUpdate)
        {
            isUpdate = await _repository.IsAnyAsync(x => x.Id == request.Id, cancellationToken);
        }

        // 根据Id参数是否大于0 则触发更新行为
        if (isUpdate)
        {
            flag = await UpdateAsync(request, cancellationToken);
        }
        else // 否则触发新增操作
        {
            // The new key is dropped here, so the caller learns only whether the insert succeeded.
            var (result, _) = await AddAsync(request, cancellationToken);
            flag = result;
        }
        return flag;
    }

    /// <summary>
    /// 设置存储变更单基本信息，作为全流程核心关联启/禁用状态
    /// </summary>
    /// <param name="request">请求数据模型</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "SetStatus"), HttpPost]
    [DisplayName("设置存储变更单基本信息，作为全流程核心关联启/禁用状态")]
    public virtual async Task<bool> SetStatusAsync(SetProjectReportInspectionStatusRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D4000);
        bool flag = false;

        var model = await _repository.AsQueryable().FirstAsync(x => x.Id == request.Id, cancellationToken);
        // When no row matches the Id, the update is skipped and the method returns false instead
        // of throwing.
        if (model.HasVal())
        {
            // Only Status is changed on the loaded model. IgnoreColumns(true) leaves null columns
            // out of the UPDATE, and every other column is written back with the value just read.
            var count = await _repository.AsUpdateable(model).ReSetValue(x => { x.Status = request.Status; }).IgnoreColumns(true).ExecuteCommandAsync(cancellationToken);
            flag = count > 0;
        }
        return flag;
    }

    /// <summary>
    /// 同步存储变更单基本信息，作为全流程核心关联
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [NonAction]
    [DisplayName("同步存储变更单基本信息，作为全流程核心关联")]
    public virtual async Task<bool> SyncAsync(SyncRequest<SetDesignChangeRequest> request, CancellationToken cancellationToken = default)
    {
        // Starts as Fail, so any input that matches neither branch is reported as a failure, such
        // as a delete with BusinessId 0 or a non-delete with no Data.
        var syncResultRequest = SyncResult.Fail(request.TableName, request.Id, request.BusinessId);

        // 删除操作
        if (request.IsDeleted && request.BusinessId > 0)
        {
            // DeleteAsync throws D4005 when the row is missing. That exception leaves SyncAsync
            // before any result message is published.
            syncResultRequest = await DeleteAsync(new KeyDesignChangeRequest { Id = request.BusinessId }, cancellationToken)
                ? SyncResult.Success(request.TableName, request.Id, request.BusinessId)
                : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
        }
        // 非删除操作
        else if (!request.IsDeleted && request.Data.HasVal())
        {
            if (request.BusinessId > 0)
            {
                // A positive BusinessId overrides whatever Id the payload carries, so the local
                // key decides which row is touched.
                request.Data.Id = request.BusinessId;
            }
            bool isUpate = request.Data.Id > 0;
            if (isUpate)
            {
                isUpate = await _repository.IsAnyAsync(x => x.Id == request.Data.Id, cancellationToken);
            }

            if (isUpate)
            {
                // BusinessId is set to the Id being updated, so the published result names that
                // row.
                request.BusinessId = request.Data.Id;
                syncResultRequest = await UpdateAsync(request.Data, cancellationToken)
                    ? SyncResult.Success(request.TableName, request.Id, request.BusinessId)
                    : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
            }
            else
            {
                var resultTuple = await AddAsync(request.Data, cancellationToken);
                if (resultTuple.Item1)
                    request.BusinessId = resultTuple.Item2;
                syncResultRequest = resultTuple.Item1 ? SyncResult.Success(request.TableName, request.Id, request.BusinessId) : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
            }
        }

        // 发送同步结果消息
        if (syncResultRequest != null && !string.IsNullOrWhiteSpace(request.ResultEventId))
        {
            // The result is published only when ResultEventId is not blank. Without one, the
            // outcome is known only from the return value.
            await MessageCenter.PublishSyncResultAsync(request.ResultEventId, syncResultRequest, cancellationToken);
        }

        return syncResultRequest.SyncStatus == SyncStatus.Success;
    }

    /// <summary>
    /// 删除存储变更单基本信息，作为全流程核心关联
    /// </summary>
    /// <param name="request">存储变更单基本信息，作为全流程核心关联Id</param>
    /// <param name="cancellationToken">取消标记</param>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "Delete"), HttpDelete]
    [DisplayName("删除存储变更单基本信息，作为全流程核心关联")]
    public virtual async Task<bool> DeleteAsync([FromQuery] KeyDesignChangeRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D4000);

        // 是否存在Id的数据
        var isAny = await _repository.IsAnyAsync(x => x.Id == request.Id, cancellationToken);
        // A missing Id throws D4005 rather than returning false.
        if (!isAny) throw Oops.Oh(ErrorCode.D4005);

        return await _repository.DeleteAsync(x => x.Id == request.Id, cancellationToken);
    }

    /// <summary>
    /// 增加存储变更单基本信息，作为全流程核心关联
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    private async Task<(bool, long)> AddAsync(SetDesignChangeRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D4000);

        // Adapt builds a new entity from the request fields, including the request's Id.
        DesignChange item = request.Adapt<DesignChange>();

        bool result = false;
        if (item.HasVal())
        {
            result = await _repository.InsertAsync(item, cancellationToken);
            if (result)
            {
                // A successful insert also needs a positive key on the entity afterwards.
                // Otherwise the insert is reported as failed.
                result = item.Id > 0;
            }
        }
        // On failure the key is always 0.
        return (result, result ? item.Id : 0);
    }

    /// <summary>
    /// 修改存储变更单基本信息，作为全流程核心关联
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    private async Task<bool> UpdateAsync(SetDesignChangeRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.D4000);

        var item = request.Adapt<DesignChange>();

        bool result = false;
        if (item.HasVal())
        {
            // IgnoreColumns(true) leaves null request fields out of the UPDATE, so those columns
            // keep their stored values. The result is true only when at least one row was
            // affected.
            result = await _repository.AsUpdateable(item).IgnoreColumns(true).ExecuteCommandAsync(cancellationToken) > 0;
        }
        return result;
    }
}
