/*
 * Reads, writes and deletes rectification records in a SqlSugar repository and exposes these
 * operations as Furion dynamic API endpoints. The query methods map entities to response types,
 * and the non-action GetListAsync looks up records for one inspection Id and source type. SetAsync
 * and SyncAsync choose between the private AddAsync and UpdateAsync by checking whether the Id
 * already exists. The public AddAsync overload also pushes the record's state to the related
 * inspection issue or project report inspection, and it publishes a CAP message for source type 1.
 * SyncAsync reports each outcome through MessageCenter when the caller supplies a result event Id.
 */
using DotNetCore.CAP;
using Furion;
using Furion.DependencyInjection;
using Furion.DynamicApiController;
using Furion.FriendlyException;
using Mapster;
using Microsoft.AspNetCore.Mvc;
using SqlSugar;
using System.ComponentModel;
using RenneVik.CAP;
using RenneVik.DataAccess.SqlSugar;
using RenneVik.Enums;
using RenneVik.Service;
using RenneVik.SuCo.DataEntity;
using RenneVik.SuCo.Request;
using RenneVik.SuCo.Response;

namespace RenneVik.SuCo.Service;

/// <summary>
/// 整改记录服务类
/// </summary>
[Description("整改记录服务类")]
[DisplayName("整改记录服务类")]
[ApiDescriptionSettings("SuCo", Module = "suco")]
public class RectificationRecordService : BaseService, IRectificationRecordService, IDynamicApiController, ITransient
{
    private readonly IServiceProvider _provider;

    /// <summary>
    /// sqlsugar 仓储
    /// </summary>
    private readonly ISqlSugarRepository<RectificationRecord> _repository;
    /// <summary>
    /// CAP publisher; in this class only the public AddAsync uses it, to send the issue message
    /// after an insert.
    /// </summary>
    private readonly ICapPublisher _capPublisher;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="provider"></param>
    /// <param name="repository"></param>
    /// <param name="capPublisher"></param>
    public RectificationRecordService(IServiceProvider provider,
                ISqlSugarRepository<RectificationRecord> repository, ICapPublisher capPublisher) : base(provider)
    {
        // The base class gets the same provider, and this class keeps its own copy as well.
        this._provider = provider;
        _repository = repository;
        _capPublisher = capPublisher;
    }

    /// <summary>
    /// 获取整改记录分页列表
    /// </summary>
    /// <param name="request">整改记录分页查询参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns></returns>
    [DisplayName("获取整改记录分页列表")]
    [ApiDescriptionSettings(Name = "page"), HttpPost]
    public virtual async Task<IPagedList<RectificationRecordItemResponse>> PageAsync(PageRectificationRecordRequest request,
        CancellationToken cancellationToken = default)
    {
        // OrderBuilder applies the sort that the request asks for, and ToPagedListAsync takes the
        // page settings from the same request and projects each row to the item response.
        return await _repository.AsQueryable()
                           .OrderBuilder(request)
                           .ToPagedListAsync<RectificationRecord, RectificationRecordItemResponse>(request, cancellationToken);

    }

    /// <summary>
    /// 获取整改记录列表
    /// </summary>
    /// <param name="request">整改记录列表查询参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns></returns>
    [DisplayName("获取整改记录列表")]
    [ApiDescriptionSettings(Name = "list"), HttpPost]
    public virtual async Task<IEnumerable<RectificationRecordItemResponse>> GetListAsync(ListRectificationRecordRequest request,
        CancellationToken cancellationToken = default)
    {

        // Returns every record, newest first, projected straight to the item response.
        return await _repository.AsQueryable()
                                                 .OrderByDescending(x => x.CreateTime)
                                                 .Select<RectificationRecordItemResponse>()
                                                 .ToListAsync(cancellationToken);
    }

    /// <summary>
    /// 根据巡检Id获取关联的数据信息
    /// </summary>
    /// <param name="iid">iid</param>
    /// <param name="sourceType">巡检类型 1、隐患 2、巡检-(点巡检/路线巡检/危废检测/特殊巡检任务)记录关联的工单</param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("根据巡检Id获取关联的数据信息")]
    [NonAction]
    public async Task<IEnumerable<BaseRectificationRecordResponse>> GetListAsync(long iid, int sourceType,
    CancellationToken cancellationToken = default)
    {
        // An Id of zero or less returns an empty result without querying the database.
        if (iid <= 0)
            return [];
        // Matches both the inspection Id and the source type, so issue records (1) and inspection
        // work-order records (2) for the same Id stay apart. Results are ordered oldest first.
        var items = await _repository.AsQueryable()
                     .Where(g => g.IIId == iid && g.SourceType == sourceType)
                     .OrderBy(o => o.CreateTime)
                     .ToListAsync(cancellationToken);
        // Maps the entities with Mapster, and returns an empty collection when nothing matched.
        return items.HasVal() ? items.Adapt<List<BaseRectificationRecordResponse>>() : [];
    }

    /// <summary>
    /// 获取单条整改记录对象实例
    /// </summary>
    /// <param name="request">整改记录查询参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns></returns>
    [DisplayName("获取单条整改记录对象实例")]
    [ApiDescriptionSettings(Name = "Get"), HttpGet]
    public virtual async Task<RectificationRecordResponse> GetAsync([FromQuery] KeyRectificationRecordRequest request,
        CancellationToken cancellationToken = default)
    {

        // A missing query object is rejected with D1002 before any database call.
        if (request == null)
        {
            throw Oops.Oh(ErrorCode.D1002);
        }

        return await _repository.AsQueryable()
                                .Where(x => x.Id == request.Id)
                                .Select<RectificationRecordResponse>()
                                .FirstAsync(cancellationToken);

    }

    /// <summary>
    /// 设置整改记录
    /// </summary>
    /// <param name="request">整改记录设置参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns></returns>
    [DisplayName("设置整改记录")]
    [ApiDescriptionSettings(Name = "Set")]
    [HttpPost]
    public virtual async Task<bool> SetAsync(SetRectificationRecordRequest request,
        CancellationToken cancellationToken = default)
    {
        if (request == null)
        {
            throw Oops.Oh(ErrorCode.D1002);
        }

        bool result = false;

        // Updates only when Id is positive and a row with that Id exists. Any other Id, such as 0
        // or a positive Id with no row, goes to insert. The .Item1 access means the private tuple
        // overload of AddAsync is called here, so no state is pushed and no message is published.
        bool is_update = request.Id > 0 ? await _repository.IsAnyAsync(x => x.Id == request.Id, cancellationToken) : false;
        if (is_update)
            result = await UpdateAsync(request, cancellationToken);
        else
            result = (await AddAsync(request, cancellationToken)).Item1;
        return result;
    }

    /// <summary>
    /// 同步整改记录
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [NonAction, DisplayName("同步整改记录")]
    public virtual async Task<bool> SyncAsync(RenneVik.Request.SyncRequest<SetRectificationRecordRequest> request,
        CancellationToken cancellationToken = default)
    {

        // Starts as a failure, so a delete without a BusinessId, or a missing Data payload, is
        // reported as Fail.
        var result = RenneVik.SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
        if (request.IsDeleted && request.BusinessId > 0)
        {
            // DeleteAsync throws D2055 when the record does not exist. That exception leaves
            // SyncAsync, so no result is published in that case.
            result = await DeleteAsync(new KeyRectificationRecordRequest()
            {
                Id = request.BusinessId
            }, cancellationToken) ? RenneVik.SyncResult.Success(request.TableName, request.Id, request.BusinessId) : RenneVik.SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
        }
        else if (!request.IsDeleted && request.Data.HasVal())
        {
            // A positive BusinessId takes precedence over any Id inside Data, and the sync targets
            // that row.
            if (request.BusinessId > 0) request.Data.Id = request.BusinessId;
            var _is_update = request.Data.Id > 0;
            if (_is_update)
                _is_update = await _repository.IsAnyAsync(x => x.Id == request.Data.Id, cancellationToken);
            if (_is_update)
            {
                // Keeps BusinessId in line with the updated row, so the published result names it.
                request.BusinessId = request.Data.Id;
                result = await UpdateAsync(request.Data, cancellationToken) ? RenneVik.SyncResult.Success(request.TableName, request.Id, request.BusinessId) : RenneVik.SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
            }
            else
            {
                // Uses the private overload, which returns the insert flag and the new Id.
                var (flag, insert_id) = await AddAsync(request.Data, cancellationToken);
                if (flag)
                    request.BusinessId = insert_id;
                result = flag ? RenneVik.SyncResult.Success(request.TableName, request.Id, request.BusinessId) : RenneVik.SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
            }
        }
        {
            // This block runs for every branch. It reports the result, success or failure, when a
            // ResultEventId is given, and returns true only for a success. It also reports failure
            // when there is no Data or the request is a delete without BusinessId.
            if (result != null && !string.IsNullOrWhiteSpace(request.ResultEventId))
            {
                // Publishes only when a ResultEventId is given. A blank or whitespace Id skips
                // publishing.
                await MessageCenter.PublishSyncResultAsync(request.ResultEventId, result, cancellationToken);
            }
            return result.SyncStatus == SyncStatus.Success;
        }
    }

    /// <summary>
    /// 删除整改记录
    /// </summary>
    /// <param name="request">整改记录删除参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "Delete")]
    [HttpDelete, DisplayName("删除整改记录")]
    public virtual async Task<bool> DeleteAsync([FromQuery] KeyRectificationRecordRequest request,
        CancellationToken cancellationToken = default)
    {
        if (request == null)
        {
            throw Oops.Oh(ErrorCode.D1002);
        }

        // 检查是否存在
        if (!await _repository.IsAnyAsync(x => x.Id == request.Id, cancellationToken))
        {
            // D2055 signals that no record has the requested Id. The delete is not attempted.
            throw Oops.Oh(ErrorCode.D2055);
        }
        // Returns the repository's delete result for that Id.
        return await _repository.DeleteAsync(x => x.Id == request.Id, cancellationToken);
    }


    /// <summary>
    /// 新增整改记录
    /// </summary>
    /// <param name="request">整改记录设置参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns></returns>
    [DisplayName("新增整改记录")]
    [ApiDescriptionSettings(Name = "add"), HttpPost]
    public async Task<bool> AddAsync(BaseSetRectificationRecordRequest request,
                                                            CancellationToken cancellationToken = default)
    {
        // HasVal guards against a missing request and raises D1002.
        if (!request.HasVal())
            throw Oops.Oh(ErrorCode.D1002);
        RectificationRecord _model = request.Adapt<RectificationRecord>();
        var flag = await _repository.InsertAsync(_model, cancellationToken);
        // When the insert fails, the method returns false before any state push or message, so
        // nothing downstream changes.
        if (!flag)
        {
            return false;
        }
        // Only the three finished states update the source. 超期整改 becomes 已超期, 整改闭环 becomes 已关闭,
        // and 已整改 becomes 待审核. Other states leave the source unchanged.
        if (request.State == RectificationRecordState.整改闭环 || request.State == RectificationRecordState.超期整改 || request.State == RectificationRecordState.已整改)
        {
            // Source type 1 updates the inspection issue through SetStateAsync. Every other source
            // type goes to the project report inspection service through ChangeStateAsync. Both
            // services are resolved from App at call time.
            if (request.SourceType == 1)
            {
                await App.GetRequiredService<IInspectionIssuesService>()
                    .SetStateAsync(new ValueText<long, InspectionIssuesState>()
                    {
                        Value = request.IIId,
                        Text = request.State == RectificationRecordState.超期整改 ? InspectionIssuesState.已超期 : request.State == RectificationRecordState.整改闭环 ? InspectionIssuesState.已关闭 : InspectionIssuesState.待审核
                    }, cancellationToken);
            }
            else
            {
                await App.GetRequiredService<IProjectReportInspectionService>()
                    .ChangeStateAsync(new ValueText<long, InspectionIssuesState>()
                    {
                        Value = request.IIId,
                        Text = request.State == RectificationRecordState.超期整改 ? InspectionIssuesState.已超期 : request.State == RectificationRecordState.整改闭环 ? InspectionIssuesState.已关闭 : InspectionIssuesState.待审核
                    },
                        cancellationToken);
            }
        }
        // Messages are sent only for source type 1. They go out when Type is 1 or the state is one
        // of the three finished states.
        if (request.SourceType == 1)
        {
            // 针对点检隐患整改记录变更时推送消息
            if (request.Type == 1 || request.State == RectificationRecordState.整改闭环 || request.State == RectificationRecordState.超期整改 || request.State == RectificationRecordState.已整改)
            {
                // Sends the Id of the record that was just inserted, so the subscriber can load
                // it.
                await _capPublisher.PublishAsync("RenneVik.SuCo.InspectionIssues:SendMsgByBusiness", _model.Id, cancellationToken: cancellationToken).ConfigureAwait(false);
            }
        }

        return true;
    }

    /// <summary>
    /// 添加整改记录
    /// </summary>
    /// <param name="request">整改记录设置参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns>bool,long=id</returns>
    private async Task<(bool, long)> AddAsync(SetRectificationRecordRequest request,
        CancellationToken cancellationToken = default)
    {
        // Returns a (success, Id) pair instead of a bool so that SyncAsync can record the new Id.
        // Unlike the public overload, it does not push state or publish messages.
        if (request == null)
        {
            throw Oops.Oh(ErrorCode.D1002);
        }

        // 实体转换赋值
        var item = request.Adapt<RectificationRecord>();

        bool result = false;
        // The insert counts as a success only if it returns true and the entity then has a
        // positive Id. For example, a successful insert giving Id 1001 returns (true, 1001), and
        // every other case returns (false, 0).
        if (item.HasVal() && await _repository.InsertAsync(item, cancellationToken))
            result = item.Id > 0;
        return (result, result ? item.Id : 0);
    }

    /// <summary>
    /// 编辑整改记录
    /// </summary>
    /// <param name="request">整改记录设置参数</param>
    /// <param name="cancellationToken">取消令牌</param>
    /// <returns></returns>
    private async Task<bool> UpdateAsync(SetRectificationRecordRequest request,
        CancellationToken cancellationToken = default)
    {
        if (request == null)
        {
            throw Oops.Oh(ErrorCode.D1002);
        }

        // The whole request is mapped to an entity and keyed by its Id.
        var item = request.Adapt<RectificationRecord>();

        bool result = false;
        // IgnoreColumns with ignoreAllNullColumns leaves null properties out of the SET clause, so
        // fields the request leaves null keep their stored values. The result is true when at
        // least one row changed.
        if (item.HasVal())
            result = await _repository.AsUpdateable(item)
                                      .IgnoreColumns(ignoreAllNullColumns: true)
                                      .ExecuteCommandAsync(cancellationToken) > 0;

        return result;
    }
}
