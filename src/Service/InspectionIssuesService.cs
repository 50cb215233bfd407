/*
 * Serves inspection issues over a dynamic API. Paged, listed, exported and detail queries read the
 * InspectionIssues table, while add, reject, pass, state write-back and sync change it. Each
 * workflow step writes the issue row first, then appends a rectification record through
 * IRectificationRecordService (and, on pass, CC relation rows), and only then notifies users. That
 * notice goes out either directly through SendMessageAsync or by publishing the issue id on a CAP
 * topic. The SendMsg* endpoints reload the issue by id and fan messages out per user, and state is
 * held as an int column compared against InspectionIssuesState values cast to int.
 */
using DotNetCore.CAP;
using Furion;
using Furion.DynamicApiController;
using Furion.FriendlyException;
using Mapster;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using SqlSugar;
using System.ComponentModel;
using RenneVik.Authentification.Client;
using RenneVik.CAP;
using RenneVik.DataAccess.SqlSugar;
using RenneVik.Enums;
using RenneVik.Localization;
using RenneVik.Message.Client;
using RenneVik.Message.Request;
using RenneVik.Request;
using RenneVik.Response;
using RenneVik.Service;
using RenneVik.SuCo.DataEntity;
using RenneVik.SuCo.Request;
using RenneVik.SuCo.Response;

namespace RenneVik.SuCo.Service;

/// <summary>
/// 巡检问题主服务类
/// </summary>
[Description("巡检问题主服务类")]
[DisplayName("巡检问题主服务类")]
[ApiDescriptionSettings("SuCo", Module = "suco")]
public class InspectionIssuesService : BaseService, IInspectionIssuesService
{
    /// <summary>
    /// Kept so that INotificationClient, IAuthClient and the RectificationRecord repository are
    /// resolved at the point of use rather than injected through the constructor.
    /// </summary>
    private readonly IServiceProvider _provider;

    private readonly ISqlSugarRepository<InspectionIssues> _repository;
    /// <summary>
    /// Writes the rectification history rows that follow each add, reject and pass, and returns
    /// them again for GetModelAsync.
    /// </summary>
    private readonly IRectificationRecordService _rrecordService;
    /// <summary>
    /// CC relation rows link an issue (IIId) to users copied on it; PassAsync writes them, and the
    /// detail, pass-message and management-department paths read them.
    /// </summary>
    private readonly ISqlSugarRepository<InspectionIssuesCCRelations> _cCRelationsRepository;
    /// <summary>
    /// CAP publisher that hands the issue id on for asynchronous handling after add and pass.
    /// </summary>
    private readonly ICapPublisher _capPublisher;
    public InspectionIssuesService(IServiceProvider provider,
        ISqlSugarRepository<InspectionIssues> repository, IRectificationRecordService rrecordService,
        ISqlSugarRepository<InspectionIssuesCCRelations> cCRelationsRepository,
        ICapPublisher capPublisher) : base(provider)
    {
        this._provider = provider;
        this._repository = repository;
        this._rrecordService = rrecordService;
        this._cCRelationsRepository = cCRelationsRepository;
        this._capPublisher = capPublisher;
    }
    /// <summary>
    /// 获取巡检问题主分页列表
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("获取巡检问题主分页列表")]
    [ApiDescriptionSettings(Name = "page")]
    [HttpPost]
    public virtual async Task<IPagedList<InspectionIssuesItemResponse>> PageAsync(PageInspectionIssuesRequest request, CancellationToken cancellationToken = default)
    {
        // Each WhereIF applies its filter only when its condition holds, so an empty request pages
        // through every row. BegTime and EndTime are both inclusive bounds on CreateTime, and
        // Title matches as a substring. Sorting comes from the request through OrderBuilder before
        // paging maps rows to the item response.
        return await _repository.AsQueryable()
        .WhereIF(request.State.HasValue, g => g.State == (int)request.State.Value)
        .WhereIF(request.BegTime.HasValue, g => g.CreateTime >= request.BegTime.Value)
        .WhereIF(request.EndTime.HasValue, g => g.CreateTime <= request.EndTime.Value)
        .WhereIF(!request.Title.IsEmpty(), g => g.Title.Contains(request.Title))
        .OrderBuilder(request)
        .ToPagedListAsync<InspectionIssues, InspectionIssuesItemResponse>(request, cancellationToken);
    }

    /// <summary>
    /// 获取巡检问题主列表
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("获取巡检问题主列表")]
    [ApiDescriptionSettings(Name = "list")]
    [HttpPost]
    public virtual async Task<IEnumerable<InspectionIssuesItemResponse>> GetListAsync(ListInspectionIssuesRequest request, CancellationToken cancellationToken = default)
    {
        // Ignores every field of the request and returns all rows, most recently modified first.
        return await _repository.AsQueryable()
        .OrderByDescending(x => x.ModifyTime)
        .Select<InspectionIssuesItemResponse>()
        .ToListAsync(cancellationToken);
    }

    /// <summary>
    /// 获取单条巡检问题主对象实例
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "Get")]
    [HttpGet]
    [DisplayName("获取单条巡检问题主对象实例")]
    public virtual Task<InspectionIssuesResponse> GetAsync([FromQuery] KeyInspectionIssuesRequest request, CancellationToken cancellationToken = default)
    {
        if (request is null) throw Oops.Oh(ErrorCode.R0001);
        // When no row has that Id, FirstAsync yields null instead of throwing.
        return _repository.AsQueryable().Where(x => x.Id == request.Id).Select<InspectionIssuesResponse>().FirstAsync(cancellationToken);
    }

    /// <summary>
    /// 设置巡检问题主
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "Set")]
    [HttpPost]
    [DisplayName("设置巡检问题主")]
    public virtual async Task<bool> SetAsync(SetInspectionIssuesRequest request, CancellationToken cancellationToken = default)
    {
        if (request is null) throw Oops.Oh(ErrorCode.R0001);
        bool result = false;
        // An Id of zero or less skips the lookup and always inserts, and a positive Id that
        // matches no row also falls through to an insert.
        var isExist = request.Id > 0 && await _repository.IsAnyAsync(x => x.Id == request.Id, cancellationToken);
        if (isExist)
        {
            result = await UpdateAsync(request, cancellationToken);
        }
        else
        {
            // Keeps only the success flag of the private (bool, long) overload and drops the new
            // id.
            var entity = await AddAsync(request, cancellationToken);
            result = entity.Item1;
        }
        return result;
    }

    /// <summary>
    /// 同步巡检问题主
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [NonAction]
    [DisplayName("同步巡检问题主")]
    public virtual async Task<bool> SyncAsync(SyncRequest<SetInspectionIssuesRequest> request,
        CancellationToken cancellationToken = default)
    {
        // Starts as a failure, so a request that is neither a valid delete nor carries data
        // reports Fail to both the return value and the result queue.
        var result = SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
        //删除数据
        if (request.IsDeleted && request.BusinessId > 0)
        {
            // DeleteAsync throws when the row is missing, so deleting an absent BusinessId
            // surfaces as an exception instead of a Fail result.
            result = await DeleteAsync(new KeyInspectionIssuesRequest
            {
                Id = request.BusinessId
            }, cancellationToken)
            ? SyncResult.Success(request.TableName, request.Id, request.BusinessId)
            : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
        }
        //更新或添加
        else if (!request.IsDeleted && request.Data.HasVal())
        {
            if (request.BusinessId > 0)
            {
                // A positive BusinessId overrides any Id in the payload. For example, a sync for
                // business row 42 targets 42 even when Data.Id is 0.
                request.Data.Id = request.BusinessId;
            }
            var exists = request.Data.Id > 0
                       && await _repository.IsAnyAsync(x => x.Id == request.Data.Id, cancellationToken);
            //更新
            if (exists)
            {
                // Echoing the id into BusinessId lets the published result tell the sender which
                // local row it maps to.
                request.BusinessId = request.Data.Id;
                result = await UpdateAsync(request.Data, cancellationToken)
                    ? SyncResult.Success(request.TableName, request.Id, request.BusinessId)
                    : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
            }
            else
            {
                var resultId = await AddAsync(request.Data, cancellationToken);
                if (resultId.Item1)
                {
                    // For inserts the new key becomes known only here, and it is copied into
                    // BusinessId so the result carries it.
                    request.BusinessId = resultId.Item2;
                    result = SyncResult.Success(request.TableName, request.Id, request.BusinessId);
                }
                else
                {
                    result = SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
                }
            }
        }
        //发布消息队列
        if (result != null && !string.IsNullOrWhiteSpace(request.ResultEventId))
        {
            // The result is published only when the caller named a reply event; otherwise the
            // outcome shows only in the return value.
            await MessageCenter.PublishSyncResultAsync(request.ResultEventId, result, cancellationToken);
        }
        // True only for a Success status, so both an unmatched request and a failed write return
        // false.
        return result.SyncStatus == Enums.SyncStatus.Success;
    }

    /// <summary>
    /// 删除巡检问题主
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [ApiDescriptionSettings(Name = "Delete")]
    [HttpDelete]
    [DisplayName("删除巡检问题主")]
    public virtual async Task<bool> DeleteAsync([FromQuery] KeyInspectionIssuesRequest request, CancellationToken cancellationToken = default)
    {
        if (request is null) throw Oops.Oh(ErrorCode.R0001);
        // Existence is checked first so that a missing Id raises R0005 instead of the delete
        // quietly returning false.
        var isExist = await _repository.IsAnyAsync(x => x.Id == request.Id, cancellationToken);
        if (!isExist) throw Oops.Oh(ErrorCode.R0005);
        return await _repository.DeleteAsync(x => x.Id == request.Id, cancellationToken);
    }

    [DisplayName("新增巡检问题")]
    [ApiDescriptionSettings(Name = "add")]
    [HttpPost]
    public async Task<bool> AddAsync(BaseInspectionIssuesRequest request, CancellationToken cancellationToken = default)
    {
        if (!request.HasVal()) throw Oops.Oh(ErrorCode.R0001);
        var _model = request.Adapt<InspectionIssues>();
        // Every new issue starts at state 0 whatever the request holds; the rectification entry
        // below records that start as ToBeConfirmed.
        _model.State = 0;
        var result = await _repository.InsertAsync(_model, cancellationToken);
        // If the issue insert fails, nothing else is written or published.
        if (!result) return result;
        // The record is linked through IIId to the issue just inserted, so it relies on _model.Id
        // being set by InsertAsync. The description is copied from the saved entity, while the
        // attachment path comes straight from the request.
        var setRR = new BaseSetRectificationRecordRequest
        {
            IIId = _model.Id,
            Type = 0,
            Description = _model.Description,
            AttachmentPath = request.AttachmentPath,
            SourceType = 1,
            State = RectificationRecordState.ToBeConfirmed,
            PositionName = _model.PositionName
        };
        result = await _rrecordService.AddAsync(setRR, cancellationToken);
        // When the record insert fails, the method returns false without publishing, and the issue
        // row inserted above stays in place.
        if (!result) return result;
        // Only the issue id goes on the topic, so any consumer has to reload the issue itself, as
        // SendMsgByToBeConfirmedAsync does from an id. A null callbackName asks CAP for no reply
        // topic.
        await _capPublisher.PublishAsync("RenneVik.SuCo.InspectionIssues:SendMsgByToBeConfirmed", _model.Id, callbackName: null, cancellationToken)
        .ConfigureAwait(false);
        return result;
    }
    [DisplayName("驳回审核")]
    [ApiDescriptionSettings(Name = "reject")]
    [HttpPost]
    public async Task<bool> RejectAsync(BaseProblemAuditRequest request, CancellationToken cancellationToken = default)
    {
        // Review comments are required for a rejection; a missing body or a non-positive Id fails
        // the same way as a bad parameter.
        if (!request.HasVal() || request.Id <= 0 || request.ReviewComments.IsEmpty())
        {
            throw Oops.Oh(ErrorCode.R0001);
        }
        InspectionIssues? _model = await _repository.GetByIdAsync(request.Id, cancellationToken);
        if (!_model.HasVal()) throw Oops.Oh(ErrorCode.R0001);
        // Only issues still awaiting confirmation can be rejected. Any other state, including an
        // earlier rejection, throws the localized state message.
        if (_model.State != (int)InspectionIssuesState.ToBeConfirmed)
        {
            throw Oops.Oh(L.Get("Inspection_State", "数据状态不正确，无法完整操作"));
        }
        _model.State = (int)InspectionIssuesState.Reject;
        _model.ReviewComments = request.ReviewComments;
        _model.ModifyBy = User.UserId;
        _model.ModifyTime = DateTime.Now;
        // UpdateColumns limits the write to these four fields, and IgnoreNullColumns also skips
        // any of them that are null, so every other column keeps its stored value.
        var count = await _repository.AsUpdateable(_model)
            .UpdateColumns(it => new
            {
                it.State,
                it.ReviewComments,
                it.ModifyBy,
                it.ModifyTime
            }).IgnoreNullColumns().ExecuteCommandAsync(cancellationToken);
        // Zero affected rows ends the flow before any record or message is produced.
        if (count <= 0) return false;
        // The rejection is logged as a rectification record whose description is the review
        // comment rather than the issue text.
        var setRR = new BaseSetRectificationRecordRequest
        {
            IIId = _model.Id,
            Type = 0,
            Description = _model.ReviewComments,
            SourceType = 1,
            State = RectificationRecordState.Reject,
            PositionName = _model.PositionName
        };
        var result = await _rrecordService.AddAsync(setRR, cancellationToken);
        if (!result) return result;
        // The issue's creator receives the rejection notice, with id and tab=0 passed as the
        // notification's Query. Because SendMessageAsync returns true once every send completes,
        // the result effectively reflects the earlier writes.
        return await SendMessageAsync((int)MessageTypeEnum.CreateReject, new[] {new SendMessageVoRequest{
                    UserId = _model.CreateBy,
                    Params = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                    {
                        {"Name",_model.CreateUserName},
                        {"Handler",User.RealName},
                    },
                    Query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                    {
                        { "id",_model.Id.ToString()},
                        { "tab","0"},
                    }
                }}, _model.ProjectId, cancellationToken).ConfigureAwait(false);
    }

    [DisplayName("通过审核")]
    [ApiDescriptionSettings(Name = "pass")]
    [HttpPost]
    public async Task<bool> PassAsync(ProblemAuditRequest request, CancellationToken cancellationToken = default)
    {
        if (!request.HasVal() || request.Id <= 0 || request.ReviewComments.IsEmpty())
        {
            throw Oops.Oh(ErrorCode.R0001);
        }
        // Passing also assigns the issue. It needs a rectification user id and name, at least one
        // CC relation, and a deadline strictly later than now, so a deadline equal to the current
        // moment is refused.
        if (request.RectificationId <= 0 || request.RectificationName.IsEmpty()
            || !request.CCRelations.HasVal() || request.RectificationEndTime <= DateTime.Now)
        {
            throw Oops.Oh(L.Get("Data_Completeness_Check", "请检查数据完整性"));
        }
        var _model = await _repository.GetByIdAsync(request.Id, cancellationToken);
        if (!_model.HasVal()) throw Oops.Oh(ErrorCode.R0001);
        // As in RejectAsync, only a ToBeConfirmed issue can be passed.
        if (_model.State != (int)InspectionIssuesState.ToBeConfirmed)
        {
            throw Oops.Oh(L.Get("Inspection_State", "数据状态不正确，无法完整操作"));
        }
        // Adapt copies the request's fields onto the loaded entity instead of building a new one,
        // so fields the request does not map keep their stored values.
        _model = request.Adapt(_model);
        _model.State = (int)InspectionIssuesState.CreateAndSendPass;
        _model.ModifyBy = User.UserId;
        _model.ModifyTime = DateTime.Now;
        // IgnoreColumns(true) leaves out properties that are null, so null request values do not
        // clear columns. Unlike RejectAsync, every non-null column is written.
        var count = await _repository.AsUpdateable(_model)
            .IgnoreColumns(true)
            .ExecuteCommandAsync(cancellationToken);
        if (count <= 0) return false;
        // Inserts one CC relation row per requested user, tagged with the issue id; the
        // rectification record is added only if these inserts succeed.
        var result = await _cCRelationsRepository.InsertRangeAsync(request.CCRelations
            .Select(s => new InspectionIssuesCCRelations()
            {
                IIId = _model.Id,
                UserId = s.Id,
                UserName = s.Name,
                PositionName = s.PositionName,
                SourceType = 1,
            }).ToList(), cancellationToken);
        if (result)
        {
            var setRR = new BaseSetRectificationRecordRequest
            {
                IIId = _model.Id,
                Type = 0,
                Description = _model.ReviewComments,
                SourceType = 1,
                State = RectificationRecordState.CreateAndSendPass,
                PositionName = _model.PositionName
            };
            result = await _rrecordService.AddAsync(setRR, cancellationToken);
        }
        // Either failed insert ends here with false, after the issue update has already been
        // saved.
        if (!result)
        {
            return result;
        }
        // SendMsgByPassAsync is the method in this class that turns such an id into CC and
        // rectification-user messages.
        await _capPublisher.PublishAsync("RenneVik.SuCo.InspectionIssues:SendMsgByPass", _model.Id, callbackName: null, cancellationToken)
        .ConfigureAwait(false);
        return true;
    }
    [DisplayName("导出咨询问题报表")]
    [ApiDescriptionSettings(Name = "export")]
    [HttpPost]
    public async Task<XlsxFileResult> ExportAsync(PageInspectionIssuesRequest request, CancellationToken cancellationToken = default)
    {
        // Uses the same filters as PageAsync but without paging, so every matching row is
        // exported. RowNumber numbers rows in CreateTime order, the date is rendered as
        // yyyy-MM-dd, and the creator column is combined as Name(Position).
        var _models = await _repository.AsQueryable()
                        .WhereIF(request.State.HasValue, g => g.State == (int)request.State.Value)
                        .WhereIF(request.BegTime.HasValue, g => g.CreateTime >= request.BegTime.Value)
                        .WhereIF(request.EndTime.HasValue, g => g.CreateTime <= request.EndTime.Value)
                        .WhereIF(!request.Title.IsEmpty(), g => g.Title.Contains(request.Title))
                        .Select<InspectionIssuesExportResponse>(s => new InspectionIssuesExportResponse()
                        {
                            RowNumber = SqlFunc.RowNumber(s.CreateTime),
                            Title = s.Title,
                            Address = s.Address,
                            Description = s.Description,
                            RectificationMeasures = s.RectificationMeasures,
                            State = s.State,
                            CreateTime = s.CreateTime.ToString("yyyy-MM-dd"),
                            CreateUserName = $"{s.CreateUserName}({s.PositionName})"
                        }).ToListAsync(cancellationToken);
        // No matching rows yields null instead of an empty workbook.
        return _models.HasVal() ? Excel(_models) : null;
    }

    [DisplayName("获取巡检问题详情")]
    [ApiDescriptionSettings(Name = "getModel")]
    [HttpGet]
    public async Task<InspectionIssuesDetailResponse> GetModelAsync(long id, CancellationToken cancellationToken = default)
    {
        // A non-positive id throws, but a valid id with no row returns null.
        if (id <= 0) throw Oops.Oh(ErrorCode.R0001);
        var _model = await _repository.GetByIdAsync(id, cancellationToken);
        if (!_model.HasVal()) return null!;
        var _item = _model.Adapt<InspectionIssuesDetailResponse>();
        // CC users come back with Value set to the user name and Text set to the position name,
        // not to user ids.
        _item.CCRelationItems = await _cCRelationsRepository
                .AsQueryable()
                .Where(g => g.IIId == _model.Id)
                .Select<ValueText<string>>(s => new ValueText<string>
                {
                    Value = s.UserName!,
                    Text = s.PositionName!
                })
                .ToListAsync(cancellationToken);
        // The source argument restricts records to UrbanConstructionSafetyInspection, the same
        // source value the message queries filter on.
        _item.RectificationRecords = await _rrecordService.GetListAsync(_model.Id,
                (int)QualityAssuranceSource.UrbanConstructionSafetyInspection, cancellationToken);
        return _item;
    }

    /// <summary>
    /// 状态回写
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("状态回写")]
    [NonAction]
    public async Task<bool> SetStateAsync(ValueText<long, InspectionIssuesState> request, CancellationToken cancellationToken = default)
    {
        // Value is the issue id and Text is the target state. The state is written as given, with
        // no check of the current state.
        if (!request.HasVal() || request.Value <= 0) throw Oops.Oh(ErrorCode.R0001);
        var _model = await _repository.GetByIdAsync(request.Value, cancellationToken);
        // A missing issue returns false rather than throwing.
        if (!_model.HasVal()) return false;
        _model.State = (int)request.Text;
        _model.ModifyBy = User.UserId;
        _model.ModifyTime = DateTime.Now;
        // Only State and the modify stamps are written; true means at least one row changed.
        return await _repository.AsUpdateable(_model)
            .UpdateColumns(it => new
            {
                it.State,
                it.ModifyBy,
                it.ModifyTime
            }).IgnoreNullColumns().ExecuteCommandAsync(cancellationToken) > 0;
    }

    /// <summary>
    /// 新增巡检问题
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    private async Task<(bool, long)> AddAsync(SetInspectionIssuesRequest request, CancellationToken cancellationToken = default)
    {
        // Plain insert used by SetAsync and SyncAsync. Unlike the public AddAsync, it keeps the
        // request's State and writes no rectification record or message.
        if (request is null) throw Oops.Oh(ErrorCode.R0001);

        var item = request.Adapt<InspectionIssues>();
        var result = false;
        if (item.HasVal())
        {
            var isResult = await _repository.InsertAsync(item, cancellationToken);
            if (isResult)
            {
                // Success also requires a positive Id after the insert, so callers can rely on the
                // returned id, for example (true, 1005) or (false, 0).
                result = item.Id > 0;
            }
        }

        return (result, result ? item.Id : 0);
    }

    /// <summary>
    /// 更新巡检问题
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    private async Task<bool> UpdateAsync(SetInspectionIssuesRequest request, CancellationToken cancellationToken = default)
    {
        if (request is null) throw Oops.Oh(ErrorCode.R0001);

        var item = request.Adapt<InspectionIssues>();
        var result = false;
        if (item.HasVal())
        {
            // Writes the row identified by the request's Id and skips null properties through
            // IgnoreColumns(true); false means no row was affected.
            result = await _repository.AsUpdateable(item).IgnoreColumns(true).ExecuteCommandAsync(cancellationToken) > 0;
        }

        return result;
    }

    #region 私有函数

    /// <summary>
    /// 按钮权限
    /// </summary>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    private async Task<IEnumerable<InspectionIssuesState>?> ValidationButtonAuthAsync(CancellationToken cancellationToken = default)
    {
        //这里处理按钮权限
        var auths = await App.GetRequiredService<IAuthClient>().HasPermissionAsync(new Dictionary<int, string>
        {
            {(int)RoleType.RectificationUnit,"suco:inspection:handleProblem"},
            {(int)RoleType.ManagementDepartment,"suco:inspection:opinion"},
        }, cancellationToken: cancellationToken).ConfigureAwait(false);
        // Returns null, not an empty list, when the user holds neither permission or the check
        // returns nothing.
        if (!auths.HasVal() || !auths.Any(t => t.Value)) return null;
        var result = new List<InspectionIssuesState>();
        // Only granted permissions contribute. A rectification unit may act on ToBeConfirmed
        // issues, while a management department covers five states.
        foreach (var item in auths.Where(t => t.Value))
        {
            switch (item.Key)
            {
                case (int)RoleType.RectificationUnit:
                    result.Add(InspectionIssuesState.ToBeConfirmed);
                    break;
                case (int)RoleType.ManagementDepartment:
                    result.Add(InspectionIssuesState.ToBeConfirmed);
                    result.Add(InspectionIssuesState.Confirmed);
                    result.Add(InspectionIssuesState.RectificationProposed);
                    result.Add(InspectionIssuesState.CreateAndSendPass);
                    result.Add(InspectionIssuesState.Accepted);
                    break;
            }
        }
        // Distinct removes the duplicate ToBeConfirmed that appears when the user holds both
        // permissions.
        return result.Distinct();
    }
    /// <summary>
    /// 获取逾期问题并发送消息
    /// </summary>
    /// <param name="overdueDate">逾期时间</param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("获取逾期问题并发送消息")]
    [ApiDescriptionSettings(Name = "SendOverdueIssuesMsg")]
    [HttpGet]
    public async Task<bool> SendOverdueIssuesMsgAsync(DateTime overdueDate, CancellationToken cancellationToken = default)
    {
        // Selects issues in the RectificationProposed, CreateAndSendPass or Accepted states whose
        // deadline date falls on or before overdueDate's date. Only dates are compared, so the
        // time of day does not matter.
        var items = await _repository.AsQueryable()
                    .Where(g => g.State == (int)InspectionIssuesState.RectificationProposed
                        || g.State == (int)InspectionIssuesState.CreateAndSendPass
                        || g.State == (int)InspectionIssuesState.Accepted)
                    .Where(g => g.RectificationEndTime.Date <= overdueDate.Date)
                    .Select(s => new
                    {
                        s.Id,
                        s.ProjectId,
                        s.RectificationId,
                        s.RectificationName,
                        s.RectificationEndTime,
                        s.State,
                        s.CreateBy,
                        s.CreateUserName,
                        s.Description
                    }).ToListAsync(cancellationToken).ConfigureAwait(false);
        // Nothing due counts as success.
        if (!items.HasVal()) return true;
        // One current time is taken for the whole batch, so every issue is labelled against the
        // same day.
        var _dt = DateTime.Now;
        // Grouping by project produces one batch per project, because SendMessageAsync takes a
        // single projectId.
        var item = items.GroupBy(g => g.ProjectId).ToDictionary(g => g.Key, g => g.ToList());
        foreach (var kvp in item)
        {
            // Accepted issues go back to their creator and all others to the rectification user.
            // The label is "已逾期" when the deadline date is today or earlier and "即将逾期" otherwise.
            // For example, with overdueDate three days ahead, an issue due tomorrow gets the
            // second label and one due yesterday gets the first.
            await SendMessageAsync((int)MessageTypeEnum.IssueOverdue, kvp.Value.Select(s => new SendMessageVoRequest
            {
                UserId = s.State == (int)InspectionIssuesState.Accepted ? s.CreateBy : s.RectificationId,
                Params = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                {
                    {"Name",s.State == (int)InspectionIssuesState.Accepted?s.CreateUserName:s.RectificationName},
                    {"State",((InspectionIssuesState)s.State).GetDescription()},
                    {"OverdueType",s.RectificationEndTime.Date<=_dt.Date ? "已逾期" : "即将逾期"},
                    {"Description",s.Description}
                },
                Query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                {
                    { "id",s.Id.ToString()},
                    { "tab","0"},
                }
            }), kvp.Key, cancellationToken).ConfigureAwait(false);
        }
        // Always true, because the send results of each project batch are not checked.
        return true;
    }

    /// <summary>
    /// 收到咨询巡检确认
    /// </summary>
    /// <param name="id"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("收到咨询巡检问题确认")]
    [ApiDescriptionSettings(Name = "SendMsgByToBeConfirmed")]
    [HttpGet]
    public async Task<bool> SendMsgByToBeConfirmedAsync(long id, CancellationToken cancellationToken = default)
    {
        var _p = await _repository.GetByIdAsync(id, cancellationToken).ConfigureAwait(false);
        // An unknown or deleted id is treated as nothing to send and reports true.
        if (!_p.HasVal()) return true;

        //抄送人角色结构5(数据权限)
        var users = await _provider.GetRequiredService<IAuthClient>()
        .GetUsersWithPermissionsAsync(new[] {
            "suco:inspection:handleProblem"
        }, _p.ProjectId, cancellationToken);
        // Recipients are the users holding the handleProblem permission within the issue's
        // project; finding none also reports true.
        if (!users.HasVal()) return true;
        return await SendMessageAsync((int)MessageTypeEnum.CreateProblemConfirmed, users.Select(s => new SendMessageVoRequest
        {
            UserId = s.Id,
            Params = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                {"Name",s.Name},
                {"Type","咨询巡检"},
                {"Description",_p.Description},
            },
            Query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "id",_p.Id.ToString()},
                { "tab","0"},
            }
        }), _p.ProjectId, cancellationToken);
    }

    /// <summary>
    /// 通过后抄送人/收到巡检连续
    /// </summary>
    /// <param name="id"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("咨询巡检抄送/收到咨询巡检整改")]
    [ApiDescriptionSettings(Name = "SendMsgByPass")]
    [HttpGet]
    public async Task<bool> SendMsgByPassAsync(long id, CancellationToken cancellationToken = default)
    {
        var _p = await _repository.GetByIdAsync(id, cancellationToken).ConfigureAwait(false);
        // As with the to-be-confirmed message, a missing issue reports true with nothing sent.
        if (!_p.HasVal()) return true;

        //抄送人角色结构5(数据权限)
        var users = await _cCRelationsRepository
                    .AsQueryable().Where(g => g.IIId == _p.Id).Select(s => new
                    {
                        Id = s.UserId,
                        Name = s.UserName!,
                    }).ToListAsync(cancellationToken).ConfigureAwait(false);
        // CC messages go out only when relations exist, and their result is ignored. The
        // rectification user is messaged in every case, and that send decides the return value.
        if (users.HasVal())
        {
            await SendMessageAsync((int)MessageTypeEnum.IssueCarbonCopy, users.Select(s => new SendMessageVoRequest
            {
                UserId = s.Id,
                Params = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                {
                    {"Name",s.Name},
                    {"Description",_p.RectificationDescribe},
                },
                Query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                {
                    { "id",_p.Id.ToString()},
                    { "tab","0"},
                }
            }), _p.ProjectId, cancellationToken).ConfigureAwait(false);
        }

        // Both messages quote RectificationDescribe rather than the issue's original Description.
        return await SendMessageAsync((int)MessageTypeEnum.IsPassNeedRectification, new[] {new SendMessageVoRequest
        {
            UserId = _p.RectificationId,
            Params = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                {"Name",_p.RectificationName},
                {"Type","咨询巡检"},
                {"Description",_p.RectificationDescribe},
            },
            Query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "id",_p.Id.ToString()},
                { "tab","0"},
            }
        }}, _p.ProjectId, cancellationToken).ConfigureAwait(false);
    }
    /// <summary>
    /// 根据业务条件发送消息
    /// </summary>
    /// <param name="id"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("根据业务条件发送消息")]
    [ApiDescriptionSettings(Name = "SendMsgByBusiness")]
    [HttpGet]
    public async Task<bool> SendMsgByBusinessAsync(long id, CancellationToken cancellationToken = default)
    {
        // The id here is a rectification record id, not an issue id. The record is joined to its
        // issue, and both are flattened into one SendMsgVoRequest that keeps the record's state,
        // type, description and author alongside the issue's people.
        var model = await _repository.AsQueryable()
               .InnerJoin<RectificationRecord>((i, r) => r.IIId == i.Id)
               .Where((i, r) => r.SourceType == (int)QualityAssuranceSource.UrbanConstructionSafetyInspection
                         && r.Id == id)
               .Select((i, r) => new SendMsgVoRequest
               {
                   Id = i.Id,
                   ProjectId = i.ProjectId,
                   Description = i.Description,
                   RectificationId = i.RectificationId,
                   RectificationName = i.RectificationName,
                   CreateBy = i.CreateBy,
                   CreateUserName = i.CreateUserName,
                   State = r.State,
                   OrderDescription = r.Description,
                   Type = r.Type,
                   RCreateBy = r.CreateBy
               })
               .FirstAsync(cancellationToken)
               .ConfigureAwait(false);
        // No record of this source with that id yields true with nothing sent.
        if (!model.HasVal()) return true;
        //管理单位是驳回、通过、接收
        if ((QualityAssuranceType)model.Type == QualityAssuranceType.ManagementDepartment)
        {
            // Records of the management-department type are routed by recipient set instead of by
            // state.
            return await SendMsgByManagementDepartmentAsync(model, cancellationToken)
                   .ConfigureAwait(false);
        }

        // Other records are routed by state. Accepted notifies the creator; a rectification
        // rejection and a continue both notify the rectification user, with different message
        // types. Any other state sends nothing and returns true.
        return (RectificationRecordState)model.State switch
        {
            RectificationRecordState.Accepted => await SendMsgByEndRectification(model, cancellationToken)
                                                     .ConfigureAwait(false),
            RectificationRecordState.RectificationReject => await SendMsgByRejectRectification(model, cancellationToken)
                                               .ConfigureAwait(false),
            RectificationRecordState.Continue => await SendMsgByAccepted(model, cancellationToken)
                                                       .ConfigureAwait(false),
            _ => true
        };
    }

    /// <summary>
    /// Asks the rectification user to take on the work, quoting the issue description rather than
    /// the record's.
    /// </summary>
    private async Task<bool> SendMsgByAccepted(SendMsgVoRequest model, CancellationToken cancellationToken = default)
    {
        //通知接收整改
        return await SendMessageAsync((int)MessageTypeEnum.NeedRectification, new[] {new SendMessageVoRequest
        {
                    UserId = model.RectificationId,
                    Params = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                    {
                        {"Name",model.RectificationName},
                        {"Description",model.Description},
                        {"Type","咨询巡检"},
                    },
                    Query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                    {
                        { "id",model.Id.ToString()},
                        { "tab","0"},
                    }
                }}, model.ProjectId, cancellationToken);
    }
    /// <summary>
    /// Sends the completion notice to the issue's creator, quoting the record's description.
    /// </summary>
    private async Task<bool> SendMsgByEndRectification(SendMsgVoRequest model, CancellationToken cancellationToken = default)
    {
        //1.通知抄送人-整改已完成
        return await SendMessageAsync((int)MessageTypeEnum.IssCarbonCopyComplete, new[] {new SendMessageVoRequest
         {
                    UserId = model.CreateBy,
                    Params = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                    {
                        {"Name",model.CreateUserName},
                        {"Type","咨询巡检"},
                        {"Description",model.OrderDescription},
                    },
                    Query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                    {
                        { "id",model.Id.ToString()},
                        { "tab","0"},
                    }
                }}, model.ProjectId, cancellationToken);
    }
    /// <summary>
    /// Tells the rectification user that the rectification failed review, quoting the record's
    /// description.
    /// </summary>
    private async Task<bool> SendMsgByRejectRectification(SendMsgVoRequest model, CancellationToken cancellationToken = default)
    {
        //1.推送工程师-整改审核不通过，请整改
        return await SendMessageAsync((int)MessageTypeEnum.IssueReviewFailedRectify, new[] {new SendMessageVoRequest
        {
                    UserId = model.RectificationId,
                    Params = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                    {
                        {"Name",model.RectificationName},
                        {"Type","咨询巡检"},
                        {"Description",model.OrderDescription},
                    },
                    Query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                    {
                        { "id",model.Id.ToString()},
                        { "tab","0"},
                    }
                }}, model.ProjectId, cancellationToken);
    }

    /// <summary>
    /// 管理单位
    /// </summary>
    /// <param name="model"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    private async Task<bool> SendMsgByManagementDepartmentAsync(SendMsgVoRequest model, CancellationToken cancellationToken = default)
    {
        // Starts with the issue creator; the capacity of 1 is only an initial size and grows as
        // recipients are added.
        var _users = new List<ValueText<long, string>>(1)
        {
            new() { Value=model.CreateBy,Text=model.CreateUserName! }
        };
        // The rectification user is added only when both an id and a name are set.
        if (model.RectificationId > 0 && !model.RectificationName.IsEmpty())
        {
            _users.Add(new ValueText<long, string> { Value = model.RectificationId, Text = model.RectificationName });
        }
        //1.上报单位，有其他责任主体可以推送所有其他责任主体
        //过滤已有的创建人和整改人
        var record = await _provider.GetRequiredService<ISqlSugarRepository<RectificationRecord>>()
        .AsQueryable().Where(r => r.SourceType == (int)QualityAssuranceSource.UrbanConstructionSafetyInspection
                        && r.IIId == model.Id && r.CreateBy != model.RCreateBy
                        && !_users.Select(s => s.Value).Contains(r.CreateBy))
        .GroupBy(r => new { r.CreateBy, r.CreateUserName })
        .Select(r => new ValueText<long, string>
        {
            Value = r.CreateBy,
            Text = r.CreateUserName!
        }).ToListAsync(cancellationToken).ConfigureAwait(false);
        // The record query collects distinct authors, by id and name, of this issue's other
        // rectification records. It excludes the author of the triggering record and anyone
        // already listed, and the results are appended after the creator and rectification user.
        if (record.HasVal())
        {
            _users.AddRange(record);
        }

        //2.综合单位，有抄送人进行推送
        //过滤已有的创建人和整改人
        var ccrel = await _cCRelationsRepository.AsQueryable()
        .Where(r => r.SourceType == (int)QualityAssuranceSource.UrbanConstructionSafetyInspection
                        && r.IIId == model.Id && r.UserId != model.RCreateBy
                        && !_users.Select(s => s.Value).Contains(r.UserId))
        .GroupBy(r => new { r.UserId, r.UserName })
        .Select(r => new ValueText<long, string>
        {
            Value = r.UserId,
            Text = r.UserName!
        }).ToListAsync(cancellationToken).ConfigureAwait(false);
        // The CC query runs after the record authors were appended, so its exclusion list covers
        // them too, and CC users equal to the triggering author are also left out. Example:
        // creator 7, rectifier 9, record authors 7 and 12, triggering author 12, CC users 9 and 15
        // give recipients 7, 9 and 15.
        if (ccrel.HasVal())
        {
            _users.AddRange(ccrel);
        }
        //公共推送
        return await SendMessageAsync((int)MessageTypeEnum.IssueStateChange,
        _users.Select(s => new SendMessageVoRequest
        {
            UserId = s.Value,
            Params = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                {"Name",s.Text},
            },
            Query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "id",model.Id.ToString()},
                { "tab","0"},
            }
        }), model.ProjectId, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// 发送消息
    /// </summary>
    /// <param name="type"></param>
    /// <param name="items"></param>
    /// <param name="projectId"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    private async Task<bool> SendMessageAsync(int type, IEnumerable<SendMessageVoRequest> items,
        long projectId, CancellationToken cancellationToken = default)
    {
        //这里是业务关系发送消息
        var _msgClient = _provider.GetRequiredService<INotificationClient>();
        // Sends one notification per item, one at a time, each stamped with its own current time.
        // An exception from SendAsync stops the loop and propagates, so later users are not
        // reached.
        foreach (var item in items)
        {
            await _msgClient.SendAsync(new SendTypeNotificationRequest
            {
                UserId = item.UserId,
                ProjectId = projectId,
                Type = type,
                Params = item.Params,
                Query = item.Query,
                SendDate = DateTime.Now,
            }, cancellationToken).ConfigureAwait(false);
        }
        // True whenever the loop finishes, including for an empty sequence; whatever SendAsync
        // returns is not used.
        return true;
    }
    #endregion
}
