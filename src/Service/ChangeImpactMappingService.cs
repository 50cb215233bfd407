/*
 * Stores and serves change impact mapping records through a SqlSugar repository, exposing them as
 * HTTP endpoints for paging, listing, fetching, upserting and deleting, plus lookups and bulk
 * deletion keyed by DCId. SetAsync and the non-action SyncAsync both choose update when a positive
 * Id is already stored and insert otherwise, then delegate to the private AddAsync and
 * UpdateAsync, which map the request onto the entity with Adapt. SyncAsync also writes the stored
 * record's key back into the request's BusinessId and can publish a SyncResult through
 * MessageCenter. The methods share only the injected repository and keep no other state between
 * calls.
 */
using RenneVik.SuCo.Abstraction;
using RenneVik.SuCo.DataEntity;
using RenneVik.SuCo.Request;
using RenneVik.SuCo.Response;

namespace RenneVik.SuCo.Service;
/// <summary>
///变更影响关联
/// </summary>
[Description("变更影响关联服务类")]
[DisplayName("变更影响关联服务类")]
[ApiDescriptionSettings("SuCo", Module = "suco")]
public class ChangeImpactMappingService : BaseService, IChangeImpactMappingService
{
    private readonly IServiceProvider _provider;
    /// <summary>
    /// Repository for ChangeImpactMapping rows; every query, insert, update and delete in this
    /// class goes through it.
    /// </summary>
    private readonly ISqlSugarRepository<ChangeImpactMapping> _repository;

    public ChangeImpactMappingService(IServiceProvider provider,
                                   ISqlSugarRepository<ChangeImpactMapping> repository) : base(provider)
    {
        _provider = provider;
        _repository = repository;
    }

    /// <summary>
    /// 获取变更影响关联分页列表
    /// </summary>
    /// <returns></returns>
    [DisplayName("获取变更影响关联分页列表")]
    [ApiDescriptionSettings(Name = "page")]
    [HttpPost]
    public virtual async Task<IPagedList<ChangeImpactMappingItemResponse>> PageAsync(PageChangeImpactMappingRequest request, CancellationToken cancellationToken = default)
    {
        // The same request drives both the ordering handed to OrderBuilder and the paging, and
        // each entity is mapped to an item response in the paged result.
        return await _repository.AsQueryable()
              .OrderBuilder(request)
              .ToPagedListAsync<ChangeImpactMapping, ChangeImpactMappingItemResponse>(request, cancellationToken);
    }

    /// <summary>
    /// 获取变更影响关联列表
    /// </summary>
    /// <returns></returns>
    [DisplayName("获取变更影响关联列表")]
    [ApiDescriptionSettings(Name = "list")]
    [HttpPost]
    public virtual async Task<IEnumerable<ChangeImpactMappingItemResponse>> GetListAsync(ListChangeImpactMappingRequest request, CancellationToken cancellationToken = default)
    {
        // Returns every stored record, most recent ModifyTime first, with no filter or paging
        // applied here.
        return await _repository.AsQueryable()
            .OrderByDescending(x => x.ModifyTime)
            .Select<ChangeImpactMappingItemResponse>()
            .ToListAsync(cancellationToken);
    }

    /// <summary>
    /// 获取单条变更影响关联对象实例
    /// </summary>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "Get")]
    [HttpGet]
    [DisplayName("获取单条变更影响关联对象实例")]
    public virtual Task<ChangeImpactMappingResponse> GetAsync([FromQuery] KeyChangeImpactMappingRequest request, CancellationToken cancellationToken = default)
    {
        // A null request is rejected with d1000 before any query runs.
        if (request == null) throw Oops.Oh(ErrorCode.d1000);

        // Looks up the record whose Id matches and projects it into the full response type rather
        // than the item type used by the list methods.
        return _repository.AsQueryable()
                          .Where(x => x.Id == request.Id)
                          .Select<ChangeImpactMappingResponse>()
                          .FirstAsync(cancellationToken);
    }

    /// <summary>
    /// 设置变更影响关联
    /// <para>新增/更新</para>
    /// </summary>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "Set")]
    [HttpPost]
    [DisplayName("设置变更影响关联")]
    public virtual async Task<bool> SetAsync(SetChangeImpactMappingRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.d1000);

        bool result = false;
        // Updates only when the Id is positive and already stored; Id 0, or an Id such as 42 with
        // no matching row, falls through to an insert.
        bool flag = request.Id > 0 && await _repository.IsAnyAsync(x => x.Id == request.Id, cancellationToken);
        if (flag)
        {
            result = await UpdateAsync(request, cancellationToken);
        }
        else
        {
            // Only the success flag of the insert is kept; the new key that AddAsync also returns
            // is not passed back to the caller.
            result = (await AddAsync(request, cancellationToken)).result;
        }

        return result;
    }

    /// <summary>
    /// 数据同步
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [NonAction]
    [DisplayName("同步变更影响关联")]
    public virtual async Task<bool> SyncAsync(SyncRequest<SetChangeImpactMappingRequest> request, CancellationToken cancellationToken = default)
    {
        // Starts as a failure so that a request with neither a delete flag nor data is answered
        // as a failure and returns false.
        SyncResult result = SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
        // A delete needs the stored record's key in BusinessId; DeleteAsync throws d1005 when that
        // record is gone, so that case ends in an exception rather than a published failure.
        if (request.IsDeleted && request.BusinessId > 0)
        {
            result = await DeleteAsync(new KeyChangeImpactMappingRequest { Id = request.BusinessId }, cancellationToken) ? SyncResult.Success(request.TableName, request.Id, request.BusinessId) : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
        }
        else if (!request.IsDeleted && request.Data.HasVal())
        {
            // A positive BusinessId overrides the key in the payload, so BusinessId 7 with Data.Id
            // 3 targets record 7.
            if (request.BusinessId > 0) request.Data.Id = request.BusinessId;

            // Same upsert rule as SetAsync, applied to the possibly overridden key.
            bool flag = request.Data.Id > 0 && await _repository.IsAnyAsync(x => x.Id == request.Data.Id, cancellationToken);
            if (flag)
            {
                // Echoes the key back so the success or failure result names the stored record.
                request.BusinessId = request.Data.Id;
                result = await UpdateAsync(request.Data, cancellationToken) ? SyncResult.Success(request.TableName, request.Id, request.BusinessId) : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
            }
            else
            {
                var (success, businessId) = await AddAsync(request.Data, cancellationToken);
                // On a fresh insert the newly assigned key becomes BusinessId; on a failed insert
                // BusinessId keeps its incoming value.
                if (success) request.BusinessId = businessId;
                result = success ? SyncResult.Success(request.TableName, request.Id, request.BusinessId) : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
            }
        }
        // The outcome, success or failure, is published when the sender gave an event to answer on;
        // only a success returns true.
        if (result != null && !string.IsNullOrWhiteSpace(request.ResultEventId))
        {
            await MessageCenter.PublishSyncResultAsync(request.ResultEventId, result, cancellationToken);
        }
        return result.SyncStatus == Enums.SyncStatus.Success;
    }

    /// <summary>
    /// 删除变更影响关联
    /// </summary>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "Delete")]
    [HttpDelete]
    [DisplayName("删除变更影响关联")]
    public virtual async Task<bool> DeleteAsync([FromQuery] KeyChangeImpactMappingRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.d1000);

        // Checks existence first so a missing record surfaces as d1005 instead of a delete that
        // touches nothing.
        bool flag = await _repository.IsAnyAsync(x => x.Id == request.Id, cancellationToken);
        if (!flag) throw Oops.Oh(ErrorCode.d1005);
        // The repository's own delete result is returned to the caller.
        return await _repository.DeleteAsync(x => x.Id == request.Id, cancellationToken);
    }

    /// <summary>
    /// 批量新增变更影响关联
    /// </summary>
    /// <param name="requests"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("根据主表Id删除变更影响关联")]
    [ApiDescriptionSettings(Name = "AddList")]
    [HttpPost]
    public virtual async Task<bool> AddListAsync(IEnumerable<SetChangeImpactMappingRequest> requests, CancellationToken cancellationToken = default)
    {
        // An input that fails HasVal is rejected with d1000.
        if (!requests.HasVal()) throw Oops.Oh(ErrorCode.d1000);

        var list = requests.Adapt<List<ChangeImpactMapping>>();
        // All mapped entities go to the database in one range insert; if the mapping leaves
        // nothing, false is returned without touching the database.
        return list.HasVal() ? await _repository.InsertRangeAsync(list, cancellationToken) : false;
    }

    /// <summary>
    /// 根据主表Id获取变更影响关联集合
    /// </summary>
    /// <param name="DcId"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("根据主表Id获取变更影响关联列表")]
    public virtual async Task<IEnumerable<ChangeImpactMappingResponse>> GetListByDCIdAsync(long DcId, CancellationToken cancellationToken = default)
    {
        // A DcId that fails HasVal yields null rather than an empty list, unlike
        // GetListByDCIdsAsync.
        if (!DcId.HasVal()) return null;
        return await _repository.AsQueryable().Where(t => t.DCId == DcId).Select<ChangeImpactMappingResponse>().ToListAsync(cancellationToken);
    }


    /// <summary>
    /// 根据主表标识集合获取变更影响关联集合
    /// </summary>
    /// <param name="dcIds">数据变更记录 Id 集合</param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("根据主表Id获取变更影响关联列表")]
    public virtual async Task<IEnumerable<ChangeImpactMappingResponse>> GetListByDCIdsAsync(IEnumerable<long> dcIds, CancellationToken cancellationToken = default)
    {
        // A null or empty id set returns an empty list without querying.
        if (dcIds == null || !dcIds.Any())
        {
            return new List<ChangeImpactMappingResponse>();
        }

        // Duplicates are removed before the Contains filter, so ids 5, 5, 9 reach the database
        // query as 5 and 9.
        var dcIdList = dcIds.Distinct().ToList();
        return await _repository.AsQueryable()
            .Where(t => dcIdList.Contains(t.DCId))
            .Select<ChangeImpactMappingResponse>()
            .ToListAsync(cancellationToken);
    }

    /// <summary>
    /// 根据主表Id删除变更影响关联
    /// </summary>
    /// <param name="DcId"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("根据主表Id删除变更影响关联")]
    [ApiDescriptionSettings(Name = "DeleteByDCId")]
    [HttpPost]
    public async Task<bool> DeleteByDCIdAsync(long DcId, CancellationToken cancellationToken = default)
    {
        if (!DcId.HasVal()) throw Oops.Oh(ErrorCode.d1000);

        // Deletes only when at least one row carries this DcId; true is returned whether or not
        // anything matched and regardless of the delete call's result.
        bool flag = await _repository.IsAnyAsync(x => x.DCId == DcId, cancellationToken);
        if (flag)
            await _repository.DeleteAsync(x => x.DCId == DcId, cancellationToken);
        return true;
    }

    #region Private
    /// <summary>
    /// Maps the request to a new entity and inserts it; success needs both a true insert result and
    /// a positive model.Id read after the insert, and the pair is (false, 0) on any failure.
    /// </summary>
    private async Task<(bool result, long businessId)> AddAsync(SetChangeImpactMappingRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.d1000);

        var model = request.Adapt<ChangeImpactMapping>();
        bool result = false;
        if (model.HasVal())
        {
            if (await _repository.InsertAsync(model, cancellationToken))
            {
                result = model.Id > 0;
            }
        }
        return (result, result ? model.Id : 0);
    }

    private async Task<bool> UpdateAsync(SetChangeImpactMappingRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.d1000);

        // The whole request is mapped onto an entity carrying the target Id, which identifies the
        // row to update.
        var model = request.Adapt<ChangeImpactMapping>();
        bool result = false;
        if (model.HasVal())
        {
            // IgnoreColumns(true) leaves null-valued columns out of the UPDATE, so stored values
            // survive for fields the request left null; success means at least one row was
            // affected.
            result = await _repository.AsUpdateable(model).IgnoreColumns(true).ExecuteCommandAsync(cancellationToken) > 0;
        }
        return result;
    }
    #endregion Private
}
