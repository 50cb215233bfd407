/*
 * Handles engineering inspection requests (工程报检) for the current project: paged and full listings,
 * an Excel export, a status-count summary, detail loading, and a review workflow of submit,
 * checklist upload, reject, pass, status change, sync and delete. Most queries are scoped by the
 * project id from the injected user manager. The App page query and the count summary take the
 * project from the request instead. Related data comes from services resolved through the service
 * provider on each call: check types, rectification records and CC relations. Most state changes
 * also add a rectification record with SourceType 2, and the detail view reads related data back
 * with that same source type.
 */
using Furion;
using Furion.DynamicApiController;
using Furion.FriendlyException;
using Mapster;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenneVik.Attributes;
using RenneVik.Authentification.Client;
using RenneVik.CAP;
using RenneVik.DataAccess.SqlSugar;
using RenneVik.Enums;
using RenneVik.Extensions;
using RenneVik.Request;
using RenneVik.SuCo.DataEntity;
using RenneVik.SuCo.Request;
using RenneVik.SuCo.Response;
using RenneVik.SuCo.Service.Dto;

namespace RenneVik.SuCo.Service;

/// <summary>
/// 工程报检服务类
/// </summary>
[Description("工程报检服务类")]
[DisplayName("工程报检服务类")]
[ApiDescriptionSettings("SuCo", Module = "suco")]
public class ProjectReportInspectionService : BaseService, IProjectReportInspectionService
{
    /// <summary>
    /// Resolves other services (check types, rectification records, CC relations) on demand inside
    /// each method, instead of injecting them through the constructor.
    /// </summary>
    private readonly IServiceProvider _provider;
    /// <summary>
    /// Supplies the current user's project id, user id and real name, which the queries and the
    /// stored audit fields depend on.
    /// </summary>
    private readonly IUserManager _userManager;
    private readonly ISqlSugarRepository<ProjectReportInspection> _repository;
    /// <summary>
    /// Used only by PassAsync, to insert the CC recipients chosen when a request passes audit.
    /// </summary>
    private readonly ISqlSugarRepository<InspectionIssuesCCRelations> _cCRelationsRepository;
    public ProjectReportInspectionService(IServiceProvider provider, IUserManager userManager
        , ISqlSugarRepository<InspectionIssuesCCRelations> cCRelationsRepository
        , ISqlSugarRepository<ProjectReportInspection> repository) : base(provider)
    {
        _provider = provider;
        _userManager = userManager;
        _cCRelationsRepository = cCRelationsRepository;
        _repository = repository;
    }
    #region 列表
    /// <summary>
    /// 获取工程报检分页列表
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("获取工程报检分页列表"), ApiDescriptionSettings(Name = "page"), HttpPost]
    public async virtual Task<IPagedList<ProjectReportInspectionItemResponse>> PageAsync(PageProjectReportInspectionRequest request, CancellationToken cancellationToken = default)
    {
        // Every row returned is limited to the signed-in user's project, whatever the request
        // contains.
        var _project = _userManager.ProjectId;

        // WhereIF adds a filter only when its condition is true. The date filter needs both
        // bounds, and the range is half-open on the day after the end date. With start and end on
        // the same day D, this keeps rows with D <= date < D+1, which is exactly day D.
        return await _repository.AsQueryable().Where(t => t.ProjectId == _project)
            .WhereIF(request.HopeCheckTime_st.HasValue && request.HopeCheckTime_End.HasValue, t => t.HopeCheckTime.Date >= request.HopeCheckTime_st!.Value && t.HopeCheckTime.Date < request.HopeCheckTime_End!.Value.AddDays(1))
            .WhereIF(request.ProjectName.HasVal(), t => t.ProjectName.Contains(request.ProjectName))
            .WhereIF(request.Status.HasValue, t => t.Status == (int)request.Status!.Value)
            .WhereIF(request.Location.HasVal(), t => t.Location == request.Location)
            .OrderBuilder(request)
            .ToPagedListAsync<ProjectReportInspection, ProjectReportInspectionItemResponse>(request, cancellationToken);
    }

    /// <summary>
    /// 获取工程报检列表
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("获取工程报检列表"), ApiDescriptionSettings(Name = "list"), HttpPost]
    public async virtual Task<IEnumerable<ProjectReportInspectionItemResponse>> GetListAsync(ListProjectReportInspectionRequest request, CancellationToken cancellationToken = default)
    {
        // Returns every row in the user's project with the most recently modified first; no paging
        // or filters are applied here.
        var _project = _userManager.ProjectId;
        return await _repository.AsQueryable().Where(t => t.ProjectId == _project)
            .OrderByDescending(x => x.ModifyTime)
            .Select<ProjectReportInspectionItemResponse>()
            .ToListAsync(cancellationToken);
    }

    /// <summary>
    /// 导出工程上报分页列表
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("导出工程上报分页列表"), ApiDescriptionSettings(Name = "ExportProjectReport"), HttpPost]
    public async virtual Task<FileResult> ExportProjectReportAsync(PageProjectReportInspectionRequest request, CancellationToken cancellationToken = default)
    {
        // Uses the same filters and ordering as PageAsync but maps rows to the full response, so
        // the export covers only the page that the request's paging selects.
        var _projectId = _userManager.ProjectId;
        var _pagedList = await _repository.AsQueryable().Where(g => g.ProjectId == _projectId)
            .WhereIF(request.HopeCheckTime_st.HasValue && request.HopeCheckTime_End.HasValue, t => t.HopeCheckTime.Date >= request.HopeCheckTime_st!.Value && t.HopeCheckTime.Date < request.HopeCheckTime_End!.Value.AddDays(1))
            .WhereIF(request.ProjectName.HasVal(), t => t.ProjectName.Contains(request.ProjectName))
            .WhereIF(request.Status.HasValue, t => t.Status == (int)request.Status!.Value)
            .WhereIF(request.Location.HasVal(), t => t.Location == request.Location)
            .OrderBuilder(request)
            .ToPagedListAsync<ProjectReportInspection, ProjectReportInspectionResponse>(request, cancellationToken);

        var _list = _pagedList.Items;

        // The ids of the exported page are needed to fetch all their check types in a single call,
        // instead of one call per row.
        var _ids = _list?.Select(t => t.Id);

        if (!_ids.HasVal())
        {
            // An empty page produces a null result rather than an empty workbook.
            return null;
        }
        //获取本次检查类型
        var _server = _provider.GetService<ITypeOfThisInspectionService>()!;
        var _typeOfThises = await _server.GetListAsync(new ListTypeOfThisInspectionRequest()
        {
            ProjectReportInspectionIds = _ids,
        }, cancellationToken);
        // Each row gets only its own check types, matched by ProjectReportInspectionId. Rows with
        // none get an empty list.
        if (_typeOfThises.HasVal())
        {
            foreach (var item in _list!)
            {
                item.TypeOfThisInspections = _typeOfThises.Where(t => t.ProjectReportInspectionId == item.Id).ToList();
            }
        }

        // 如果没指定导出文件名，则使用 时间格式
        var exportStr = request.ExportStr;
        if (!exportStr.HasVal())
        {
            // The fallback name is the current local time to the second, e.g. 20240101-093000.
            exportStr = DateTime.Now.ToString("yyyyMMdd-HHmmss");
        }

        // Maps each Excel column header to a value selector. The check-type columns each look for
        // the row's check type with one fixed CheckTypeId and show its CheckTypeName. The cell
        // stays empty when that type is not attached or the row has no check types.
        var propertyMappings = new Dictionary<string, Func<ProjectReportInspectionResponse, object>>
        {
            { "报检编号", e=> e.ApplicationNumber},
            { "位置里程", e=> e.Address },
            { "工程名称", e=> e.ProjectName },
            { "部位", e=> e.Location },
            { "施工内容", e=> e.ConstructionContent },
            { "参考图纸编号", e=> e.DrawingNumber },
             { "施工开始时间", e=> e.ConstructionStartDate },
             { "施工结束时间", e=> e.ConstructionEndDate },
             { "现场工程师", e=> e.FieldEngineer },
             { "状态", e=> e.Status },
             { "地形检查", e=> e.TypeOfThisInspections?.FirstOrDefault(t=>t.CheckTypeId == 1963132037589677009L)?.CheckTypeName },
             { "地质条件检查", e=> e.TypeOfThisInspections?.FirstOrDefault(t=>t.CheckTypeId == 1963132037589677010L)?.CheckTypeName },
             { "结构检查", e=> e.TypeOfThisInspections?.FirstOrDefault(t=>t.CheckTypeId == 1963132037589677011L)?.CheckTypeName },
             { "建筑检查", e=> e.TypeOfThisInspections?.FirstOrDefault(t=>t.CheckTypeId == 1963132037589677012L)?.CheckTypeName },
             { "永久通道检查", e=> e.TypeOfThisInspections?.FirstOrDefault(t=>t.CheckTypeId == 1963132037589677013L)?.CheckTypeName },
             { "机电一体化检查", e=> e.TypeOfThisInspections?.FirstOrDefault(t=>t.CheckTypeId == 1963132037589677014L)?.CheckTypeName },
             { "信号和通信检查", e=> e.TypeOfThisInspections?.FirstOrDefault(t=>t.CheckTypeId == 1963132037589677015L)?.CheckTypeName },
        };

        // Builds the workbook from the current page's rows, using the headers and selectors above.
        // The Excel helper in the base service then wraps it as a file result named after
        // exportStr.
        var excelData = ExcelExportHelper.ExportToExcelAsync<ProjectReportInspectionResponse>(_list, exportStr, propertyMappings);

        return Excel(excelData, exportStr);
    }


    /// <summary>
    /// 获取App端工程报检主分页
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("获取App端工程报检主分页列表"), ApiDescriptionSettings(Name = "appPage"), HttpPost]
    public async Task<IPagedList<ProjectReportInspectionItemResponse>> GetPageListAsync(PageProjectReportInspectionByAppRequest request, CancellationToken cancellationToken = default)
    {
        //获取按钮权限
        var _states = await ValidationButtonAuthAsync(cancellationToken).ConfigureAwait(false);

        // The caller's permitted states are needed only when no project is given. Without either,
        // the caller gets a null page instead of an error.
        if (_states == null && !(request.ProjectId > 0L))
        {
            return null; //根本就木有权限
        }

        // When no project id is given, rows are restricted to the states the caller has button
        // permission for. When a project id is given, only that project filter applies and the
        // state list is not used. Here both date bounds are optional and inclusive, unlike the
        // half-open range in PageAsync.
        var _rows = await _repository.AsSugarClient().Queryable<ProjectReportInspection>()
            .WhereIF(!(request.ProjectId > 0L), t => _states!.Contains((InspectionIssuesState)t.Status))
            .OrderBy(t => t.ModifyTime, OrderByType.Desc)
            .WhereIF(request.ProjectId > 0L, t => t.ProjectId == request.ProjectId)
            .WhereIF(request.ReviewStatus.HasValue, t => t.ReviewStatus == request.ReviewStatus)
            .WhereIF(request.HopeCheckTime_begin.HasValue, t => t.HopeCheckTime.Date >= request.HopeCheckTime_begin)
            .WhereIF(request.HopeCheckTime_end.HasValue, t => t.HopeCheckTime.Date <= request.HopeCheckTime_end)
            .WhereIF(request.ReplyStatus.HasValue, t => t.ReplyStatus == request.ReplyStatus)
            .WhereIF(request.ProjectName.HasVal(), t => t.ProjectName.Contains(request.ProjectName))
            .WhereIF(request.Status.HasValue, t => (int)request.Status!.Value == t.Status)
            .WhereIF(request.TopReplyTime.HasValue, t => t.TopReplyTime >= request.TopReplyTime)
            .WhereIF(request.Location.HasVal(), t => t.Location == request.Location)
            .Select<ProjectReportInspectionItemResponse>()
            .ToPagedListAsync(request.PageNum, request.PageSize, cancellationToken);

        // As in the export, the check types for the whole page are fetched in one call and then
        // split per row by inspection id.
        var _ids = _rows.Items?.Select(t => t.Id);

        if (_ids.HasVal())
        {
            //获取本次检查类型
            var _server = _provider.GetService<ITypeOfThisInspectionService>()!;
            var _typeOfThises = await _server.GetListAsync(new ListTypeOfThisInspectionRequest()
            {
                ProjectReportInspectionIds = _ids,
            }, cancellationToken);
            if (_typeOfThises.HasVal())
            {
                foreach (var item in _rows.Items!)
                {
                    // Assigns a deferred filter over the fetched check-type list, so it is
                    // evaluated whenever the response is enumerated.
                    item.TypeOfThisInspections = _typeOfThises.Where(t => t.ProjectReportInspectionId == item.Id);
                }
            }
        }

        return _rows;
    }

    /// <summary>
    ///  分类统计工程报检统计量
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    /// <exception cref="FriendlyException"></exception>
    [DisplayName("分类统计工程报检统计量"), ApiDescriptionSettings(Name = "stateState")]
    [HttpPost]
    public async Task<IEnumerable<InspectionIssuesStateResponse>> GetStateStateAsync(ProjectReportInspectionStatRequest request, CancellationToken cancellationToken = default)
    {
        // A missing or non-positive UserId in the request falls back to the signed-in user, so the
        // counts are always computed for one specific user.
        long _userId = request.UserId;
        if (!(request.UserId > 0L))
        {
            _userId = _userManager.UserId;
        }

        // Loads only the fields the counting needs for every request in the given project. The
        // consultant id is stored as UserId and the rectifier id as RectificationUserId.
        var _rows = await _repository.AsSugarClient().Queryable<ProjectReportInspection>()
            .Where(t => t.ProjectId == request.ProjectId)
            .Select(t => new ProjectReportInspectionStatResponse
            {
                Id = t.Id,
                Status = (InspectionIssuesState)t.Status,
                UserId = t.CheckingConsultantId,
                RectificationUserId = t.RectificationId,
                RectificationEndTime = t.RectificationEndTime,
            })
            .ToListAsync(cancellationToken);

        // With no rows at all, the result is empty rather than a list of zero counts for each
        // state.
        if (!_rows.HasVal()) { return Enumerable.Empty<InspectionIssuesStateResponse>(); }

        // 获取标签枚举
        var _tags = TagEnumDto.GetTags<InspectionIssuesState>();

        // Iterates over a snapshot copy, because the loop appends rows to _rows. The copies it
        // adds are neither visited nor passed through ValidationButtonAuth.
        foreach (var item in _rows!.ToList())
        {
            //同步当前登录人在当前数据下的操作权限 (*必须在最上面才有意义)
            item.ValidationButtonAuth(_userId);


            // The branches below act only when Item1 is true, and choose extra status copies based
            // on the Item2 outcome for this user.
            var isap = item.ApprovalProcessAuthentication(_userId); // 审批过程的实时当前权限
            if (isap.Item1 && isap.Item2 == IsApprovalProcessAuth.Reject)
            {
                // Adds a copy of the row with another status so the same request is also counted
                // under Rejected_By_Approval. This happens only when that state is a known tag and
                // an equal copy is not already in the list.
                if (_tags.Any(t => t.Value == (int)InspectionIssuesState.Rejected_By_Approval)
                    && !_rows!.Contains(item with { Status = InspectionIssuesState.Rejected_By_Approval }))
                {
                    _rows?.Add(item with { Status = InspectionIssuesState.Rejected_By_Approval });
                }
            }
            else if (isap.Item1 && isap.Item2 == IsApprovalProcessAuth.AcceptAndNextApproval)
            {
                if (_tags.Any(t => t.Value == (int)InspectionIssuesState.Approval_Process))
                {
                    if (!_rows!.Contains(item with { Status = InspectionIssuesState.Approval_Process }))
                    {
                        _rows?.Add(item with { Status = InspectionIssuesState.Approval_Process });
                    }
                }

                // Unlike the copy above, this Audit_Passed copy is added without checking for an
                // existing equal copy.
                if (_tags.Any(t => t.Value == (int)InspectionIssuesState.Audit_Passed))
                {
                    _rows?.Add(item with { Status = InspectionIssuesState.Audit_Passed });
                }
            }
            else if (isap.Item1 && isap.Item2 == IsApprovalProcessAuth.AcceptAndEnd)
            {
                // Ending the approval adds an Audit_Passed copy only for rows that are still
                // PendingReview.
                if (item.Status == InspectionIssuesState.PendingReview && _tags.Any(t => t.Value == (int)InspectionIssuesState.Audit_Passed))
                {
                    _rows?.Add(item with { Status = InspectionIssuesState.Audit_Passed });
                }
            }
        }

        //对每个 _tags 进行 InspectionIssuesState 循环, 将状态相同的进行统计 然后将 状态名称匹配
        return _tags.Select(t => new InspectionIssuesStateResponse
        {
            State = t.Value,
            StateDesc = t.Text,
            Count = _rows!.Count(s => !(s.Status == InspectionIssuesState.PendingReview && s.RectificationUserId != _userId) && t.Value == (int)s.Status),
            RecordCount = _rows!.Count(s => s.IsExistsRecord && t.Value == (int)s.Status),
            EndOfRectificationCount = _rows.Count(s => s.Status == InspectionIssuesState.PendingReview && s.RectificationUserId == _userId),
            OverdueCount = _rows.Count(s => (s.IsBtnAuth == true || s.Status == InspectionIssuesState.PendingReview) && (s.Status == InspectionIssuesState.PendingReview || s.Status == InspectionIssuesState.Reported) && DateTime.Now > s.RectificationEndTime),
        });
    }


    /// <summary>
    /// 上传检查单附件
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    /// <exception cref="FriendlyException"></exception>
    [DisplayName("上传检查单附件"), ApiDescriptionSettings(Name = "ChecklistAttachment"), HttpPost]
    public async virtual Task<bool> ChecklistAttachmentAsync(SetChecklistAttachmentRequest request, CancellationToken cancellationToken = default)
    {
        // The request, its id and the checklist attachment are all required. Any of them missing
        // fails with the generic D9999 error before the database is read.
        if (!request.HasVal() || !request.Id.HasVal() || !request.ChecklistAttachment.HasVal())
        {
            throw Oops.Oh(ErrorCode.D9999);
        }
        // A missing id gives a null record, which is rejected just below with the same D9999
        // error.
        ProjectReportInspection inspectionRecord = await _repository.AsQueryable()
            .Where(t => t.Id == request.Id)
            .FirstAsync(cancellationToken);
        if (!inspectionRecord.HasVal())
        {
            throw Oops.Oh(ErrorCode.D9999);
        }

        // QuantityAttachment is copied as given and may be null. Null columns are skipped by the
        // update below, so a null leaves the stored value unchanged.
        inspectionRecord.ChecklistAttachment = request.ChecklistAttachment;
        inspectionRecord.QuantityAttachment = request.QuantityAttachment;

        // 获取本次检查类型
        var _server = _provider.GetService<ITypeOfThisInspectionService>()!;
        var _types = await _server.GetListAsync(new ListTypeOfThisInspectionRequest()
        {
            ProjectReportInspectionId = inspectionRecord.Id
        }, cancellationToken);

        //判断是否存在驳回记录项
        if (_types.Any(t => t.Status == (int)InspectionIssuesState.Check_denied))
        {
            if (inspectionRecord.Status == (int)InspectionIssuesState.Rejected_By_Approval)
            {
                inspectionRecord.Status = (int)InspectionIssuesState.Audited;
            }
            else
            {
                inspectionRecord.Status = (int)InspectionIssuesState.PendingAudit;
            }
        }
        else
        {
            inspectionRecord.Status = (int)InspectionIssuesState.Completed;
        }
        // The uploader becomes the checking consultant, which the status counting later reads as
        // the row's UserId.
        inspectionRecord.CheckingConsultantId = _userManager.UserId;
        inspectionRecord.CheckingConsultantName = _userManager.RealName;

        //更新工程报检检查单
        return await _repository.AsUpdateable(inspectionRecord)
            .UpdateColumns(t => new { t.CheckingConsultantId, t.CheckingConsultantName, t.ChecklistAttachment, t.QuantityAttachment, t.Status })
            .IgnoreColumns(ignoreAllNullColumns: true, isOffIdempotent: false, useLine: false)
            .Where(t => t.Id == request.Id)
            .ExecuteCommandAsync(cancellationToken) > 0;
    }
    #endregion

    #region 详情

    /// <summary>
    /// 获取单条工程报检对象实例
    /// <para>
    /// 含相关联对象
    /// </para>
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("获取单条工程报检对象实例")]
    [ApiDescriptionSettings(Name = "Get"), HttpGet]
    public async virtual Task<ProjectReportInspectionResponse> GetAsync([FromQuery] KeyProjectReportInspectionRequest request, CancellationToken cancellationToken = default)
    {
        // Only a null request is rejected. An unknown id is not an error here.
        if (request is null)
        {
            throw Oops.Oh(ErrorCode.D9999);
        }
        ProjectReportInspectionResponse entity = await _repository.AsQueryable()
            .Where(x => x.Id == request.Id)
            .Select<ProjectReportInspectionResponse>()
            .FirstAsync(cancellationToken);

        // When the id is not found, the null or empty result is returned as is and no related data
        // is loaded.
        if (!entity.HasVal()) { return entity; }

        var _rrecordService = _provider.GetService<IRectificationRecordService>()!;
        var _ttiService = _provider.GetService<ITypeOfThisInspectionService>()!;
        var _SubscriberService = _provider.GetService<IInspectionIssuesCCRelationsService>()!;

        // Related rectification records and CC relations are read with source type 2, the same
        // value this service uses whenever it writes them.
        entity.RectificationRecords = await _rrecordService.GetListAsync(entity.Id, 2, cancellationToken);

        entity.TypeOfThisInspections = await _ttiService.GetListByHostIdAsync(entity.Id, cancellationToken);

        entity.ICCRelations = await _SubscriberService.GetListAsync(entity.Id, 2, cancellationToken);

        return entity;
    }
    #endregion

    #region 操作 增删改启禁用 

    #region 增删改启禁用 
    /// <summary>
    /// 新增工程上报问题
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    /// <exception cref="FriendlyException"></exception>
    [DisplayName("新增工程上报问题"), ApiDescriptionSettings(Name = "add"), HttpPost]
    public async Task<bool> AddAsync(AddProjectReportInspectionRequest request, CancellationToken cancellationToken = default)
    {
        // All seven text fields checked next are required, and any missing one fails with the
        // localized completeness message.
        if (!request.HasVal())
        {
            throw Oops.Oh(ErrorCode.D9999);
        }

        if (!request.ApplicationNumber.HasVal() || !request.DrawingNumber.HasVal() || !request.StartUpNumber.HasVal()
            || !request.Address.HasVal() || !request.ProjectName.HasVal() || !request.Location.HasVal() || !request.ConstructionContent.HasVal())
        {
            throw Oops.Oh((string)L.Get("Data_Completeness_Check", "请检查数据完整性"));
        }

        // A positive id resubmits an existing request. The row is reloaded, only the editable
        // fields are overwritten, and its status goes back to PendingCheck. This path does not add
        // a rectification record.
        if (request.Id > 0L)
        {
            var _rec = await _repository.AsQueryable().Where(x => x.Id == request.Id).Select<ProjectReportInspectionResponse>().FirstAsync(cancellationToken);
            if (!_rec.HasVal())
            {
                throw Oops.Oh(ErrorCode.D9999);
            }

            var _entity = _rec.Adapt<ProjectReportInspection>();
            _entity.Status = (int)InspectionIssuesState.PendingCheck;
            _entity.ConstructionStartDate = request.ConstructionStartDate;
            _entity.ConstructionEndDate = request.ConstructionEndDate;
            // The previous expected check time must be saved before the new one overwrites it, or
            // the old value would be lost.
            _entity.OldHopeCheckTime = _entity.HopeCheckTime;
            _entity.HopeCheckTime = request.HopeCheckTime;
            _entity.FieldEngineer = request.FieldEngineer;
            _entity.FieldEngineerId = request.FieldEngineerId;
            _entity.Location = request.Location;
            _entity.Address = request.Address;
            _entity.ConstructionContent = request.ConstructionContent;
            _entity.DrawingNumber = request.DrawingNumber;
            _entity.ApplicationNumber = request.ApplicationNumber;

            // AsUpdateable on an entity updates by its primary key. Only the listed columns are
            // written, and null values among them are skipped.
            return await _repository.AsUpdateable(_entity)
                .UpdateColumns(t => new { t.Status, t.ConstructionEndDate, t.OldHopeCheckTime, t.HopeCheckTime, t.Location, t.ConstructionStartDate, t.Address, t.FieldEngineer, t.FieldEngineerId, t.ConstructionContent, t.DrawingNumber, t.ApplicationNumber })
                .IgnoreColumns(ignoreAllNullColumns: true, isOffIdempotent: false, useLine: false)
                .ExecuteCommandAsync(cancellationToken) > 0;
        }

        // A new request starts in PendingCheck, and the creator's display name comes from the
        // signed-in user rather than the request.
        var _model = request.Adapt<ProjectReportInspection>();
        _model.Status = (int)InspectionIssuesState.PendingCheck;
        _model.PositionName = request.PositionName;
        _model.CreateName = _userManager.RealName;

        var _rrecordService = _provider.GetService<IRectificationRecordService>()!;

        // The initial rectification record is added only after the insert succeeds, and it links
        // to the inserted model's id. The method's result is then the outcome of that record
        // write.
        var _isOk = await _repository.InsertAsync(_model, cancellationToken);
        if (_isOk)
        {
            _isOk = await _rrecordService.AddAsync(new BaseSetRectificationRecordRequest
            {
                IIId = _model.Id,
                Type = 0,
                SourceType = 2,
                State = RectificationRecordState.Without_operation,
                PositionName = _model.PositionName,
            }, cancellationToken);
        }

        return _isOk;
    }

    /// <summary>
    /// 设置工程报检
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("设置工程报检")]
    [ApiDescriptionSettings(Name = "Set"), HttpPost]
    public async virtual Task<bool> SetAsync(SetProjectReportInspectionRequest request, CancellationToken cancellationToken = default)
    {
        if (request is null)
        {
            throw Oops.Oh(ErrorCode.D9999);
        }
        // Starts as the incoming id and is replaced with the new id when the request is inserted.
        long _id = request.Id;

        // A positive id is treated as an update only if a row with that id exists. Otherwise the
        // request is inserted, even if it carries an id.
        bool _ = request.Id > 0L;
        if (_)
        {
            _ = await _repository.IsAnyAsync(x => x.Id == request.Id, cancellationToken);
        }

        if (_)
        {
            var _rec = await _repository.AsQueryable().Where(x => x.Id == request.Id).Select<ProjectReportInspectionResponse>().FirstAsync(cancellationToken);
            // Copies the stored expected check time into OldHopeCheckTime before the update, so
            // the update writes the previous value alongside the new one.
            request.OldHopeCheckTime = _rec.HopeCheckTime;

            await UpdateAsync(request, cancellationToken);
        }
        else
        {
            // Calls the private tuple-returning overload. Its id is 0 when the insert fails, which
            // ends the method with false.
            _id = (await AddAsync(request, cancellationToken)).Item2;
            if (_id <= 0L)
            {
                return false;
            }
        }

        // Both the update and the insert path end by adding a rectification record that describes
        // the construction content. The method returns that record's outcome.
        return await _provider.GetService<IRectificationRecordService>()!
            .AddAsync(new BaseSetRectificationRecordRequest
            {
                IIId = _id,
                Type = 0,
                Description = request.ConstructionContent,
                AttachmentPath = default,
                SourceType = 2,
                State = RectificationRecordState.Without_operation,
                PositionName = request.PositionName,
            }, cancellationToken);
    }

    /// <summary>
    /// 设置工程报检启/禁用状态
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("设置工程报检启/禁用状态")]
    [ApiDescriptionSettings(Name = "SetStatus"), HttpPost]
    public async virtual Task<bool> SetStatusAsync(SetProjectReportInspectionStatusRequest request, CancellationToken cancellationToken = default)
    {
        if (request is null)
        {
            throw Oops.Oh(ErrorCode.D9999);
        }
        bool result = false;

        // An unknown id leaves result false without raising an error.
        var model = await _repository.AsQueryable().FirstAsync(x => x.Id == request.Id, cancellationToken);

        if (model.HasVal())
        {
            // ReSetValue sets Status on the loaded entity. Columns whose value is null are then
            // skipped, so null fields are not written back.
            var i = await _repository.AsUpdateable(model)
                .ReSetValue(x => x.Status = request.Status)
                .IgnoreColumns(ignoreAllNullColumns: true, isOffIdempotent: false, useLine: false)
                .ExecuteCommandAsync(cancellationToken);
            result = i > 0;
        }

        return result;
    }

    /// <summary>
    /// 驳回审核
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    /// <exception cref="FriendlyException"></exception>
    [DisplayName("驳回审核"), ApiDescriptionSettings(Name = "reject"), HttpPost]
    public async Task<bool> RejectAsync(BaseProblemAuditRequest request, CancellationToken cancellationToken = default)
    {
        // Rejecting requires a positive id and non-empty review comments.
        if (!request.HasVal() || request.Id <= 0 || request.ReviewComments.IsEmpty())
        {
            throw Oops.Oh(ErrorCode.D9999);
        }

        var _model = await _repository.GetByIdAsync(request.Id, cancellationToken);
        if (!_model.HasVal())
        {
            throw Oops.Oh(ErrorCode.D9999);
        }

        // Only requests in PendingAudit can be rejected. Any other state fails with the localized
        // state message.
        if (_model.Status != (int)InspectionIssuesState.PendingAudit)
        {
            throw Oops.Oh((string)L.Get("Inspection_State", "数据状态不正确，无法完整操作"));
        }

        _model.Status = (int)InspectionIssuesState.Check_denied;
        _model.ReviewComments = request.ReviewComments;

        // The Check_denied rectification record, carrying the review comments, is added only if
        // the status update changed a row.
        if (await _repository.AsUpdateable(_model)
            .UpdateColumns(it => new { it.Status, it.ReviewComments })
            .IgnoreNullColumns(ignoreAllNullColumns: true)
            .ExecuteCommandAsync(cancellationToken) > 0)
        {
            return await _provider.GetService<IRectificationRecordService>()!
                .AddAsync(new BaseSetRectificationRecordRequest
                {
                    IIId = _model.Id,
                    Type = 0,
                    Description = _model.ReviewComments,
                    SourceType = 2,
                    State = RectificationRecordState.Check_denied,
                    PositionName = _model.PositionName,
                }, cancellationToken);
        }

        return false;
    }

    /// <summary>
    ///  通过审核
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    /// <exception cref="FriendlyException"></exception>
    [DisplayName("通过审核")]
    [ApiDescriptionSettings(Name = "pass"), HttpPost]
    public async Task<bool> PassAsync(ProblemAuditRequest request, CancellationToken cancellationToken = default)
    {
        // Passing needs the same basic checks as rejecting, plus the rectification details checked
        // next.
        if (!request.HasVal() || request.Id <= 0 || request.ReviewComments.IsEmpty())
        {
            throw Oops.Oh(ErrorCode.D9999);
        }

        // A rectifier id and name, at least one CC recipient, and an end time later than now are
        // all required. An end time equal to the current moment is rejected.
        if (request.RectificationId <= 0L || request.RectificationName.IsEmpty() || !request.CCRelations.HasVal() || request.RectificationEndTime <= DateTime.Now)
        {
            throw Oops.Oh((string)L.Get("Data_Completeness_Check", "请检查数据完整性"));
        }

        var _model = await _repository.GetByIdAsync(request.Id, cancellationToken);
        if (!_model.HasVal())
        {
            throw Oops.Oh(ErrorCode.D9999);
        }

        // As with rejection, only requests in PendingAudit can pass.
        if (_model.Status != (int)InspectionIssuesState.PendingAudit)
        {
            throw Oops.Oh((string)L.Get("Inspection_State", "数据状态不正确，无法完整操作"));
        }

        var _rrecordService = _provider.GetService<IRectificationRecordService>()!;

        // Copies the request's matching properties onto the loaded entity, which supplies the
        // rectification fields listed in the update below.
        _model = request.Adapt(_model);

        _model.Status = (int)InspectionIssuesState.Audited;



        // If the update changes no row, the method stops here with false, and no check types, CC
        // rows or records are touched.
        if (await _repository.AsUpdateable(_model)
            .UpdateColumns(it => new { it.Status, it.RectificationId, it.RectificationName, it.RectificationPositionName, it.RectificationEndTime, it.ReviewComments, it.RectificationDescribe })
            .IgnoreNullColumns(ignoreAllNullColumns: true)
            .ExecuteCommandAsync(cancellationToken) <= 0)
        {
            return false;
        }

        // After the main row is updated, the rejected check-type records of this request are
        // updated through the check-type service.
        await _provider.GetService<ITypeOfThisInspectionService>()!.SetRejectedRecordsReviewStatusAsync(request.Id, cancellationToken);

        // Each CC recipient becomes a relation row linked to this request, with SourceType 2 so
        // that GetAsync finds it.
        var _cClist = request.CCRelations!.Select(s => new InspectionIssuesCCRelations
        {
            IIId = _model.Id,
            UserId = s.Id,
            UserName = s.Name,
            PositionName = s.PositionName,
            SourceType = 2
        }).ToList();

        // The Audited rectification record is written only if the CC insert succeeded. The result
        // reflects whichever of the two steps ran last.
        var _rb = await _cCRelationsRepository.InsertRangeAsync(_cClist, cancellationToken);

        if (_rb)
        {
            _rb = await _rrecordService.AddAsync(new BaseSetRectificationRecordRequest
            {
                IIId = _model.Id,
                Type = 0,
                Description = _model.ReviewComments,
                SourceType = 2,
                State = RectificationRecordState.Audited,
                PositionName = _model.PositionName
            }, cancellationToken);
        }

        return _rb;
    }




    /// <summary>
    /// 改变状态
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    /// <exception cref="FriendlyException"></exception>
    [DisplayName("改变状态")]
    [NonAction]
    public async Task<bool> ChangeStateAsync(ValueText<long, InspectionIssuesState> request, CancellationToken cancellationToken = default)
    {
        // Value holds the request id and Text the new state. A missing request or a non-positive
        // id throws, while an unknown id returns false.
        if (!request.HasVal() || request!.Value <= 0L)
        {
            throw Oops.Oh(ErrorCode.D9999);
        }

        var model = await _repository.GetByIdAsync(request.Value, cancellationToken);

        if (!model.HasVal()) { return false; }

        model.Status = (int)request.Text!;
        // The modifier is taken from the base service's User, which must be set for this call.
        model.ModifyBy = User!.UserId;
        model.ModifyTime = DateTime.Now;

        return await _repository.AsUpdateable(model)
             .UpdateColumns(it => new { it.Status, it.ModifyBy, it.ModifyTime })
             .IgnoreNullColumns(ignoreAllNullColumns: true)
             .ExecuteCommandAsync(cancellationToken) > 0;
    }

    #endregion

    #region 数据同步
    /// <summary>
    /// 同步工程报检
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("同步工程报检")]
    [NonAction]
    public async virtual Task<bool> SyncAsync(SyncRequest<SetProjectReportInspectionRequest> request, CancellationToken cancellationToken = default)
    {
        // The result starts as a failure, so a request that matches neither branch below is
        // reported as failed.
        SyncResult result = SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
        // A deletion is honoured only when a positive business id says which row to remove.
        if (request.IsDeleted && request.BusinessId > 0L)
        {
            result = await DeleteAsync(new KeyProjectReportInspectionRequest { Id = request.BusinessId }, cancellationToken)
                ? SyncResult.Success(request.TableName, request.Id, request.BusinessId)
                : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
        }
        else if (!request.IsDeleted && request.Data.HasVal())
        {
            // A positive business id takes precedence over the id inside the payload.
            if (request.BusinessId > 0L) { request.Data!.Id = request.BusinessId; }
            bool _ = request.Data!.Id > 0L;
            if (_)
            {
                // As in SetAsync, an id counts as an update only if the row already exists.
                _ = await _repository.IsAnyAsync(x => x.Id == request.Data.Id, cancellationToken);
            }

            if (_)
            {
                request.BusinessId = request.Data.Id;
                result = await UpdateAsync(request.Data, cancellationToken)
                    ? SyncResult.Success(request.TableName, request.Id, request.BusinessId)
                    : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
            }
            else
            {
                // When the insert succeeds, the business id is replaced with the newly created id,
                // so the published result names the stored row.
                var _tuple = await AddAsync(request.Data, cancellationToken);
                if (_tuple.Item1)
                {
                    request.BusinessId = _tuple.Item2;
                }

                result = _tuple.Item1
                    ? SyncResult.Success(request.TableName, request.Id, request.BusinessId)
                    : SyncResult.Fail(request.TableName, request.Id, request.BusinessId);
            }
        }

        // The outcome is published only when a result event id is given. Failures are published
        // too.
        if (result.HasVal() && !string.IsNullOrWhiteSpace(request.ResultEventId))
        {
            await MessageCenter.PublishSyncResultAsync(request.ResultEventId, result, cancellationToken);
        }

        // Returns true only for a successful sync. Every path that reaches here produces either a
        // success or a failure result.
        return result.SyncStatus == SyncStatus.Success;
    }

    #endregion
    #endregion

    #region 删除
    /// <summary>
    /// 删除工程报检
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("删除工程报检")]
    [ApiDescriptionSettings(Name = "Delete"), HttpDelete, UnitOfWork]
    public async virtual Task<bool> DeleteAsync([FromQuery] KeyProjectReportInspectionRequest request, CancellationToken cancellationToken = default)
    {
        if (request is null)
        {
            throw Oops.Oh(ErrorCode.D9999);
        }
        // A missing id fails with D0007 before anything is removed.
        _ = await _repository.IsAnyAsync(x => x.Id == request.Id, cancellationToken) ? true : throw Oops.Oh(ErrorCode.D0007);

        // 删除本次检查类型
        await _provider.GetService<ITypeOfThisInspectionService>()!.DeleteByProjectReportInspectionIdAsync(request.Id, cancellationToken);

        // The check types are removed before the main row. The UnitOfWork attribute groups both
        // deletes, presumably as one unit of work.
        var isSuccess = await _repository.DeleteAsync(x => x.Id == request.Id, cancellationToken);

        return isSuccess;
    }
    #endregion 删除

    #region 通用 
    /// <summary>
    /// 新增
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    /// <exception cref="FriendlyException"></exception>
    private async Task<(bool, long)> AddAsync(SetProjectReportInspectionRequest request, CancellationToken cancellationToken = default)
    {
        if (request is null)
        {
            throw Oops.Oh(ErrorCode.D9999);
        }
        // Maps the whole request onto a new entity, so every mapped field is inserted as given.
        ProjectReportInspection item = request.Adapt<ProjectReportInspection>();

        bool result = false;
        if (item.HasVal())
        {
            bool flag = await _repository.InsertAsync(item, cancellationToken);
            if (flag)
            {
                // Success also requires that the insert left a positive id on the entity.
                result = item.Id > 0;
            }
        }

        // Returns the new id only on success, otherwise 0, which callers check.
        return (result, result ? item.Id : 0L);
    }

    /// <summary>
    /// 更新
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    /// <exception cref="FriendlyException"></exception>
    private async Task<bool> UpdateAsync(SetProjectReportInspectionRequest request, CancellationToken cancellationToken = default)
    {
        if (request is null)
        {
            throw Oops.Oh(ErrorCode.D9999);
        }
        // Updates the row by its primary key from the mapped request. Null fields are skipped, so
        // they keep their stored values instead of being cleared.
        ProjectReportInspection item = request.Adapt<ProjectReportInspection>();
        var result = false;

        if (item.HasVal())
        {
            result = await _repository.AsUpdateable(item)
                .IgnoreColumns(ignoreAllNullColumns: true, isOffIdempotent: false, useLine: false)
                .ExecuteCommandAsync(cancellationToken) > 0;
        }

        return result;
    }
    #endregion 通用

    #region 权限处理
    /// <summary>
    /// 校验按钮权限
    /// </summary>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    private async Task<IEnumerable<InspectionIssuesState>?> ValidationButtonAuthAsync(CancellationToken cancellationToken = default)
    {
        // Maps each workflow state to the permission code that unlocks it. Key -1 is not a state;
        // it stands for the opinion permission.
        var _dic = new Dictionary<int, string>
        {
            { (int)InspectionIssuesState.PendingCheck, "suco:engineering:check" },
            { (int)InspectionIssuesState.PendingAudit, "suco:engineering:audit" },
            { (int)InspectionIssuesState.PendingReview, "suco:engineering:review" },
            { -1, "suco:engineering:opinion" },
        };

        var authService = App.GetRequiredService<IAuthClient>();
        // Asks the auth client which of these permission codes the current user holds. The result
        // is read as key-to-granted pairs.
        var _isOkDic = await authService.HasPermissionAsync(_dic, 0, cancellationToken).ConfigureAwait(false);

        // Without any granted permission the method returns null, which GetPageListAsync treats as
        // having no access.
        if (!_isOkDic.HasVal() || !_isOkDic.Any(t => t.Value)) { return null; }

        // The granted state keys become the allowed states, with the -1 opinion entry left out.
        var _states = _isOkDic
            .Where(t => t.Value && t.Key != -1)
            .Select(s => (InspectionIssuesState)s.Key)?.ToList();

        // The opinion permission adds CheckingCancelled, Audited and PendingReview.
        if (_isOkDic.Any(t => t.Value && t.Key == -1))
        {
            _states ??= new List<InspectionIssuesState>();

            _states.Add(InspectionIssuesState.CheckingCancelled);
            _states.Add(InspectionIssuesState.Audited);
            _states.Add(InspectionIssuesState.PendingReview);
        }

        // Distinct removes repeats. For example, holding both review and opinion would otherwise
        // list PendingReview twice.
        return _states?.Distinct();
    }

    #endregion 

}
