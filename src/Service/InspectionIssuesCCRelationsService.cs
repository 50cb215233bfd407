/*
 * Exposes create, read, update and delete endpoints over the repository of inspection-issue CC
 * relation rows, plus a non-HTTP sync entry point driven by SyncRequest messages. Reads optionally
 * filter by IIId and SourceType and project rows into response types. SetAsync and SyncAsync both
 * choose between update and insert by probing the repository for an existing Id, then call the
 * private AddAsync or UpdateAsync, which map the request onto the entity with Mapster. SyncAsync
 * also routes deletes through DeleteAsync and publishes its outcome through CAP.MessageCenter.
 */
using Furion.FriendlyException;
using Mapster;
using Microsoft.AspNetCore.Mvc;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenneVik.DataAccess.SqlSugar;
using RenneVik.Enums;
using RenneVik.Extensions;
using RenneVik.Request;
using RenneVik.Service;
using RenneVik.SuCo.DataEntity;
using RenneVik.SuCo.Request;
using RenneVik.SuCo.Response;

namespace RenneVik.SuCo.Service;

/// <summary>
/// 巡检问题抄送人关联服务类
/// </summary>
[Description("巡检问题抄送人关联服务类")]
[DisplayName("巡检问题抄送人关联服务类")]
[ApiDescriptionSettings("SuCo", Module = "suco")]
public class InspectionIssuesCCRelationsService(IServiceProvider provider, ISqlSugarRepository<InspectionIssuesCCRelations> repository) : BaseService(provider), IInspectionIssuesCCRelationsService
{

    private readonly IServiceProvider _provider = provider;
    private readonly ISqlSugarRepository<InspectionIssuesCCRelations> _repository = repository;

    /// <summary>
    /// 根据主表Id获取关联的数据信息
    /// </summary>
    /// <param name="iid">问题主Id</param>
    /// <param name="sourceType">主表类型</param>
    [DisplayName("根据主表Id获取关联的数据信息")]
    public virtual async Task<IEnumerable<InspectionIssuesCCRelationsItemResponse>> GetListAsync(long iid, int sourceType, CancellationToken cancellationToken = default)
    {
        // Each WhereIF adds its filter only when HasVal is true for that argument, so a value that
        // fails the check leaves the query unnarrowed on that column rather than matching it.
        return await _repository
               .AsQueryable()
               .WhereIF(iid.HasVal(), t => t.IIId == iid)
               .WhereIF(sourceType.HasVal(), t => t.SourceType == sourceType)
               .Select<InspectionIssuesCCRelationsItemResponse>()
               .ToListAsync(cancellationToken);
    }

    /// <summary>
    /// 获取巡检问题抄送人关联分页列表
    /// </summary>
    /// <param name="request">查询请求参数</param>
    [HttpPost, ApiDescriptionSettings(Name = "page"), DisplayName("获取巡检问题抄送人关联分页列表")]
    public virtual async Task<IPagedList<InspectionIssuesCCRelationsItemResponse>> PageAsync(PageInspectionIssuesCCRelationsRequest request, CancellationToken cancellationToken = default)
    {
        // Ordering from the request is applied before paging, and the paged rows are mapped from
        // the entity to the item response type.
        return await _repository.AsQueryable().OrderBuilder(request).ToPagedListAsync<InspectionIssuesCCRelations, InspectionIssuesCCRelationsItemResponse>(request, cancellationToken);
    }

    /// <summary>
    /// 获取巡检问题抄送人关联列表
    /// </summary>
    [HttpPost, ApiDescriptionSettings(Name = "list"), DisplayName("获取巡检问题抄送人关联列表")]
    public virtual async Task<IEnumerable<InspectionIssuesCCRelationsItemResponse>> GetListAsync(ListInspectionIssuesCCRelationsRequest request, CancellationToken cancellationToken = default)
    {
        // Uses the same optional-filter logic as the iid/sourceType overload, but reads both
        // values from the request object bound by the list endpoint.
        return await _repository
                    .AsQueryable()
                    .WhereIF(request.IIId.HasVal(), t => t.IIId == request.IIId)
                    .WhereIF(request.SourceType.HasVal(), t => t.SourceType == request.SourceType)
                    .Select<InspectionIssuesCCRelationsItemResponse>()
                    .ToListAsync(cancellationToken);
    }

    /// <summary>
    /// 获取单条巡检问题抄送人关联对象实例
    /// </summary>
    /// <param name="request">查询请求</param>
    [HttpGet, ApiDescriptionSettings(Name = "Get"), DisplayName("获取单条巡检问题抄送人关联对象实例")]
    public virtual Task<InspectionIssuesCCRelationsResponse> GetAsync([FromQuery] KeyInspectionIssuesCCRelationsRequest request, CancellationToken cancellationToken = default)
    {
        // A missing request is rejected with d1000 before any query runs.
        if (request is null)
        {
            throw Oops.Oh(ErrorCode.d1000);
        }

        // The task is returned without awaiting, and it yields the first row whose Id equals
        // request.Id.
        return _repository
                .AsQueryable()
                .Where(x => x.Id == request.Id)
                .Select<InspectionIssuesCCRelationsResponse>()
                .FirstAsync(cancellationToken);
    }

    /// <summary>
    /// 设置巡检问题抄送人关联
    /// </summary>
    /// <param name="request">创建或更新-设置巡检问题抄送人关联请求参数</param>
    [HttpPost, ApiDescriptionSettings(Name = "Set"), DisplayName("设置巡检问题抄送人关联")]
    public virtual async Task<bool> SetAsync(SetInspectionIssuesCCRelationsRequest request, CancellationToken cancellationToken = default)
    {
        if (request is null)
        {
            throw Oops.Oh(ErrorCode.d1000);
        }

        // An Id of zero or less skips the existence probe and goes straight to insert; a positive
        // Id that is not found is inserted too, so Id 5 with no row 5 ends in AddAsync.
        var isSetUpdate = false;
        if (request.Id > 0)
        {
            isSetUpdate = await _repository.IsAnyAsync(x => x.Id == request.Id, cancellationToken);
        }
        if (isSetUpdate)
        {
            isSetUpdate = await UpdateAsync(request, cancellationToken);
        }
        else
        {
            // Only the success flag is returned here; the generated Id from AddAsync is discarded.
            isSetUpdate = (await AddAsync(request, cancellationToken)).Item1;
        }
        return isSetUpdate;
    }

    /// <summary>
    /// 同步巡检问题抄送人关联
    /// </summary>
    /// <param name="request">同步请求</param>
    [NonAction, DisplayName("同步巡检问题抄送人关联")]
    public virtual async Task<bool> SyncAsync(SyncRequest<SetInspectionIssuesCCRelationsRequest> request, CancellationToken cancellationToken = default)
    {
        // The result starts as a failure, so a request that is not deleted and has no Data falls
        // through every branch and reports failure.
        var syncResult = SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
        // A delete only runs when BusinessId is positive; a deleted flag with BusinessId 0 is
        // ignored and reports failure.
        if (request.IsDeleted && request.BusinessId > 0)
        {
            // DeleteAsync throws d1020 when no row has this Id, so a delete for a missing
            // BusinessId raises an exception instead of producing a Fail result.
            syncResult = await DeleteAsync(new KeyInspectionIssuesCCRelationsRequest { Id = request.BusinessId }, cancellationToken)
                                ? SyncResult.Success(request.TableName, request.Id, request.BusinessId) : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
        }
        else if (!request.IsDeleted && request.Data.HasVal())
        {
            if (request.BusinessId > 0)
            {
                // A positive BusinessId overrides any Id carried in the data, so the sync targets
                // the row already known for that business key.
                request.Data.Id = request.BusinessId;
            }
            var isSetUpdate = false;
            if (request.Data.Id > 0)
            {
                isSetUpdate = await _repository.IsAnyAsync(x => x.Id == request.Data.Id, cancellationToken);
            }
            if (isSetUpdate)
            {
                // BusinessId is set to the updated row's Id so the published result names it.
                request.BusinessId = request.Data.Id;
                syncResult = await UpdateAsync(request.Data, cancellationToken) ? SyncResult.Success(request.TableName, request.Id, request.BusinessId) : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
            }
            else
            {
                // After a successful insert, BusinessId takes the new Id so the published result
                // carries the generated key; on failure BusinessId keeps its incoming value.
                var (addResult, addId) = await AddAsync(request.Data, cancellationToken);
                if (addResult)
                {
                    request.BusinessId = addId;
                }
                syncResult = addResult ? SyncResult.Success(request.TableName, request.Id, request.BusinessId) : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);

            }
        }
        // The result, success or failure, is published when the request names a result event;
        // only a success returns true.
        if (syncResult is not null && !string.IsNullOrWhiteSpace(request.ResultEventId))
        {
            await CAP.MessageCenter.PublishSyncResultAsync(request.ResultEventId, syncResult, cancellationToken);
        }
        // A delete, update or insert that succeeded is the only path that returns true.
        return syncResult.SyncStatus == SyncStatus.Success;
    }

    /// <summary>
    /// 删除巡检问题抄送人关联
    /// </summary>
    [HttpDelete, ApiDescriptionSettings(Name = "Delete"), DisplayName("删除巡检问题抄送人关联")]
    public virtual async Task<bool> DeleteAsync([FromQuery] KeyInspectionIssuesCCRelationsRequest request, CancellationToken cancellationToken = default)
    {
        if (request is null)
        {
            throw Oops.Oh(ErrorCode.d1000);
        }

        if (!await _repository.IsAnyAsync(x => x.Id == request.Id, cancellationToken))
        {
            // d1020 signals that no row exists with the requested Id, so the delete is not
            // attempted.
            throw Oops.Oh(ErrorCode.d1020);

        }
        // Deletion is by Id predicate, and its boolean result is returned as is.
        return await _repository.DeleteAsync(x => x.Id == request.Id, cancellationToken);
    }

    /// <summary>
    /// 添加巡检问题抄送人关联
    /// </summary>
    private async Task<(bool, long)> AddAsync(SetInspectionIssuesCCRelationsRequest request, CancellationToken cancellationToken = default)
    {
        if (request is null)
        {
            throw Oops.Oh(ErrorCode.d1000);
        }

        // The request is mapped onto a new entity instance, which is what gets inserted.
        var addData = request.Adapt<InspectionIssuesCCRelations>();
        bool result = false;
        if (addData.HasVal())
        {
            if (await _repository.InsertAsync(addData, cancellationToken))
            {
                // Success requires both a true insert result and a positive Id on the entity
                // afterwards; an insert that leaves Id at 0 counts as failure.
                result = addData.Id > 0;
            }
        }
        // The Id is reported as 0 whenever the insert did not succeed.
        return (result, result ? addData.Id : 0);
    }

    /// <summary>
    /// 更新巡检问题抄送人关联
    /// </summary>
    private async Task<bool> UpdateAsync(SetInspectionIssuesCCRelationsRequest request, CancellationToken cancellationToken = default)
    {
        if (request is null)
        {
            throw Oops.Oh(ErrorCode.d1000);
        }

        var updateData = request.Adapt<InspectionIssuesCCRelations>();
        bool result = false;
        if (updateData.HasVal())
        {
            // ignoreAllNullColumns leaves null properties out of the UPDATE, so a request only
            // overwrites the fields it supplies; default values such as 0 and time columns are
            // still written. Success means at least one row was affected.
            result = await _repository
            .AsUpdateable(updateData)
            .IgnoreColumns(ignoreAllNullColumns: true, ignoreAllDefaultValue: false, ignoreAllTimeColumn: false)
            .ExecuteCommandAsync(cancellationToken) > 0;
        }
        return result;
    }
}
