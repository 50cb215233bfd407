/*
 * Stores and serves check annotation records through a SqlSugar repository, exposing paging,
 * listing, single fetch, upsert and delete as HTTP endpoints, plus a non-action SyncAsync for
 * incoming sync messages. SetAsync and SyncAsync both choose update when a positive Id is already
 * stored and insert otherwise, delegating to the private AddAsync and UpdateAsync, which map
 * requests onto the entity with Adapt. SyncAsync writes the stored key back into BusinessId before
 * it can report the outcome through MessageCenter. The injected repository is the only state the
 * methods share.
 */
using RenneVik.SuCo.Abstraction;
using RenneVik.SuCo.DataEntity;
using RenneVik.SuCo.Request;
using RenneVik.SuCo.Response;

namespace RenneVik.SuCo.Service;
/// <summary>
///检查批注
/// </summary>
[Description("检查批注服务类")]
[DisplayName("检查批注服务类")]
[ApiDescriptionSettings("SuCo", Module = "suco")]
public class CheckAnnotationService : BaseService, ICheckAnnotationService
{
    private readonly IServiceProvider _provider;
    /// <summary>
    /// Repository for CheckAnnotation rows; all reads and writes in this class go through it.
    /// </summary>
    private readonly ISqlSugarRepository<CheckAnnotation> _repository;

    public CheckAnnotationService(IServiceProvider provider,
                                   ISqlSugarRepository<CheckAnnotation> repository) : base(provider)
    {
        _provider = provider;
        _repository = repository;
    }

    /// <summary>
    /// 获取检查批注分页列表
    /// </summary>
    /// <returns></returns>
    [DisplayName("获取检查批注分页列表")]
    [ApiDescriptionSettings(Name = "page")]
    [HttpPost]
    public virtual async Task<IPagedList<CheckAnnotationItemResponse>> PageAsync(PageCheckAnnotationRequest request, CancellationToken cancellationToken = default)
    {
        // The request supplies both the ordering passed to OrderBuilder and the page to fetch;
        // rows are mapped to item responses.
        return await _repository.AsQueryable()
              .OrderBuilder(request)
              .ToPagedListAsync<CheckAnnotation, CheckAnnotationItemResponse>(request, cancellationToken);
    }

    /// <summary>
    /// 获取检查批注列表
    /// </summary>
    /// <returns></returns>
    [DisplayName("获取检查批注列表")]
    [ApiDescriptionSettings(Name = "list")]
    [HttpPost]
    public virtual async Task<IEnumerable<CheckAnnotationItemResponse>> GetListAsync(ListCheckAnnotationRequest request, CancellationToken cancellationToken = default)
    {
        // Returns every stored annotation, most recent ModifyTime first, without filtering or
        // paging here.
        return await _repository.AsQueryable()
            .OrderByDescending(x => x.ModifyTime)
            .Select<CheckAnnotationItemResponse>()
            .ToListAsync(cancellationToken);
    }

    /// <summary>
    /// 获取单条检查批注对象实例
    /// </summary>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "Get")]
    [HttpGet]
    [DisplayName("获取单条检查批注对象实例")]
    public virtual Task<CheckAnnotationResponse> GetAsync([FromQuery] KeyCheckAnnotationRequest request, CancellationToken cancellationToken = default)
    {
        // A null request is rejected with d1000 before the lookup.
        if (request == null) throw Oops.Oh(ErrorCode.d1000);

        return _repository.AsQueryable()
                          .Where(x => x.Id == request.Id)
                          .Select<CheckAnnotationResponse>()
                          .FirstAsync(cancellationToken);
    }

    /// <summary>
    /// 设置检查批注
    /// <para>新增/更新</para>
    /// </summary>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "Set")]
    [HttpPost]
    [DisplayName("设置检查批注")]
    public virtual async Task<bool> SetAsync(SetCheckAnnotationRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.d1000);

        bool result = false;
        // Id 0, or a positive Id with no stored row, leads to an insert; only an existing positive
        // Id is updated.
        bool flag = request.Id > 0 && await _repository.IsAnyAsync(x => x.Id == request.Id, cancellationToken);
        if (flag)
        {
            result = await UpdateAsync(request, cancellationToken);
        }
        else
        {
            // Only the insert's success flag is returned; the new key is dropped here.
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
    [DisplayName("同步检查批注")]
    public virtual async Task<bool> SyncAsync(SyncRequest<SetCheckAnnotationRequest> request, CancellationToken cancellationToken = default)
    {
        // Starts as a failure so a request with neither delete flag nor data is answered as one.
        SyncResult result = SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
        // Deletes need the stored record's key; IsDeleted with BusinessId 0 is ignored and
        // reports failure.
        if (request.IsDeleted && request.BusinessId > 0)
        {
            // DeleteAsync throws d1005 when the record no longer exists, so that case raises an
            // exception and nothing is published.
            result = await DeleteAsync(new KeyCheckAnnotationRequest { Id = request.BusinessId }, cancellationToken) ? SyncResult.Success(request.TableName, request.Id, request.BusinessId) : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
        }
        else if (!request.IsDeleted && request.Data.HasVal())
        {
            // A positive BusinessId replaces the payload's own Id, so BusinessId 12 with Data.Id 4
            // acts on record 12.
            if (request.BusinessId > 0) request.Data.Id = request.BusinessId;

            bool flag = request.Data.Id > 0 && await _repository.IsAnyAsync(x => x.Id == request.Data.Id, cancellationToken);
            if (flag)
            {
                // Copies the confirmed key into BusinessId so the result sent back names the
                // stored record.
                request.BusinessId = request.Data.Id;
                result = await UpdateAsync(request.Data, cancellationToken) ? SyncResult.Success(request.TableName, request.Id, request.BusinessId) : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
            }
            else
            {
                var (success, businessId) = await AddAsync(request.Data, cancellationToken);
                // A successful insert reports its new key as BusinessId; a failed one leaves
                // BusinessId as received.
                if (success) request.BusinessId = businessId;
                result = success ? SyncResult.Success(request.TableName, request.Id, request.BusinessId) : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
            }
        }
        // The result is published when ResultEventId is non-blank; only a success returns true.
        if (result != null && !string.IsNullOrWhiteSpace(request.ResultEventId))
        {
            await MessageCenter.PublishSyncResultAsync(request.ResultEventId, result, cancellationToken);
        }
        return result.SyncStatus == Enums.SyncStatus.Success;
    }

    /// <summary>
    /// 删除检查批注
    /// </summary>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "Delete")]
    [HttpDelete]
    [DisplayName("删除检查批注")]
    public virtual async Task<bool> DeleteAsync([FromQuery] KeyCheckAnnotationRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.d1000);

        // Existence is checked first so a missing annotation fails with d1005 rather than a delete
        // that affects nothing.
        bool flag = await _repository.IsAnyAsync(x => x.Id == request.Id, cancellationToken);
        if (!flag) throw Oops.Oh(ErrorCode.d1005);
        return await _repository.DeleteAsync(x => x.Id == request.Id, cancellationToken);
    }
    #region Private
    /// <summary>
    /// Success requires both a true insert result and a positive model.Id read after the insert;
    /// any failure returns (false, 0).
    /// </summary>
    private async Task<(bool result, long businessId)> AddAsync(SetCheckAnnotationRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.d1000);

        var model = request.Adapt<CheckAnnotation>();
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

    private async Task<bool> UpdateAsync(SetCheckAnnotationRequest request, CancellationToken cancellationToken = default)
    {
        if (request == null) throw Oops.Oh(ErrorCode.d1000);

        var model = request.Adapt<CheckAnnotation>();
        bool result = false;
        if (model.HasVal())
        {
            // IgnoreColumns(true) keeps null-valued fields out of the UPDATE so their stored
            // values remain; success means at least one affected row.
            result = await _repository.AsUpdateable(model).IgnoreColumns(true).ExecuteCommandAsync(cancellationToken) > 0;
        }
        return result;
    }
    #endregion Private
}
