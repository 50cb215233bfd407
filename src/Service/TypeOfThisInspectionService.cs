/*
 * Continues the check-type service with its constructor and the methods that work with parent
 * inspections, each looked up by `ProjectReportInspectionId`. The opinion methods add or update a
 * record's `Status`, `Comments` and review flag. Updating an opinion also recalculates the parent
 * inspection's status through `IProjectReportInspectionService`, which is resolved from the stored
 * service provider when each call runs. The check-in methods record a photo, time and location for
 * one or many records. The remaining methods reset the review flag on Status -1 records or delete
 * all records under a parent.
 */
using System.ComponentModel;
using Furion.FriendlyException;
using Mapster;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using RenneVik.DataAccess.SqlSugar;
using RenneVik.Enums;
using RenneVik.SuCo.DataEntity;
using RenneVik.SuCo.Request;
using RenneVik.SuCo.Response;

namespace RenneVik.SuCo.Service;

/// <summary>
/// 本次检查类型服务类
/// </summary>
[Description("本次检查类型服务类")]
[DisplayName("本次检查类型服务类")]
[ApiDescriptionSettings("SuCo", Module = "suco")]
public partial class TypeOfThisInspectionService : BaseService, ITypeOfThisInspectionService
{
    /// <summary>
    /// The provider is kept so that `IProjectReportInspectionService` can be resolved inside each
    /// method instead of being injected through the constructor.
    /// </summary>
    private readonly IServiceProvider _provider;
    private readonly ISqlSugarRepository<TypeOfThisInspection> _repository;

    public TypeOfThisInspectionService(IServiceProvider provider, ISqlSugarRepository<TypeOfThisInspection> repository) : base(provider)
    {
        _provider = provider;
        _repository = repository;
    }

    /// <summary>
    /// 根据工程报检Id获取关联的数据信息
    /// </summary>
    /// <param name="iid"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("根据工程报检Id获取关联的数据信息")]
    [NonAction, ApiDescriptionSettings(Name = "GetListByHostId"), HttpPost]
    public async Task<IEnumerable<TypeOfThisInspectionItemResponse>> GetListByHostIdAsync(long iid, CancellationToken cancellationToken = default)
    {
        // A non-positive parent Id returns an empty list without running a query.
        if (iid <= 0)
            return [];
        var data = await _repository.AsQueryable().Where(g => g.ProjectReportInspectionId == iid).ToListAsync(cancellationToken);
        // Rows are loaded as entities and then mapped to item responses with Mapster. An empty
        // result becomes an empty list.
        return data.HasVal() ? data.Adapt<List<TypeOfThisInspectionItemResponse>>() : [];
    }

    /// <summary>
    /// 设置咨询代表意见
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("设置咨询代表意见")]
    [ApiDescriptionSettings(Name = "AddOpinion"), HttpPost]
    public virtual async Task<bool> AddOpinionAsync(AddOpinionRequest request, CancellationToken cancellationToken = default)
    {
        if (!request.HasVal())
            throw Oops.Oh(ErrorCode.D4000);
        // The parent Id, check type and status are all required. Any one missing raises the
        // data-completeness error.
        if (!request.ProjectReportInspectionId.HasVal() || !request.CheckTypeId.HasVal() || !request.Status.HasVal())
            throw Oops.Oh(L.Get("Data_Completeness_Check", "请检查数据完整性"));
        var _ProjectReportInspectionService = _provider.GetService<IProjectReportInspectionService>();
        // The parent inspection must exist before a record can be attached to it.
        if (!(await _ProjectReportInspectionService.GetAsync(new KeyProjectReportInspectionRequest { Id = request.ProjectReportInspectionId }, cancellationToken)).HasVal())
            throw Oops.Oh(L.Get("Data_Completeness_Check", "请检查数据完整性"));
        // Only one record is allowed per pair of check type and parent inspection. A second add
        // for the same pair throws instead of inserting a duplicate.
        if ((await _repository.AsQueryable().Where(t => t.CheckTypeId == request.CheckTypeId && t.ProjectReportInspectionId == request.ProjectReportInspectionId).FirstAsync(cancellationToken)).HasVal())
            throw Oops.Oh(L.Get("Data_exists_no_re-add.", "数据已存在,不需要再次添加"));
        var d = request.Adapt<TypeOfThisInspection>();
        // The insert succeeds when at least one row is written.
        return await _repository.AsInsertable(d).ExecuteCommandAsync(cancellationToken) > 0;
    }

    /// <summary>
    /// 修改咨询代表意见
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("修改咨询代表意见")]
    [ApiDescriptionSettings(Name = "UpdatOpinion"), HttpPost]
    public virtual async Task<bool> UpdateOpinionAsync(UpdateOpinionRequest request, CancellationToken cancellationToken = default)
    {
        if (!request.HasVal())
            throw Oops.Oh(ErrorCode.D4000);
        // Both the record Id and the new status are required.
        if (!request.Id.HasVal() || !request.Status.HasVal())
            throw Oops.Oh(L.Get("Data_Completeness_Check", "请检查数据完整性"));
        // A missing record raises D4000, the same code used for a null request.
        var model = await _repository.AsQueryable().Where(t => t.Id == request.Id).FirstAsync(cancellationToken);
        if (!model.HasVal())
            throw Oops.Oh(ErrorCode.D4000);
        // The parent inspection is loaded so its status can be recalculated after this record
        // changes.
        var inspectionIssuesService = _provider.GetService<IProjectReportInspectionService>();
        var hostModel = await inspectionIssuesService.GetAsync(new KeyProjectReportInspectionRequest { Id = model.ProjectReportInspectionId }, cancellationToken);
        if (!hostModel.HasVal())
            throw Oops.Oh(L.Get("Data_Completeness_Check", "请检查数据完整性"));
        // Editing an opinion always marks the record as reviewed, whatever the new status is.
        model.Status = request.Status;
        model.Comments = request.Comments;
        model.IsReviewed = true;
        // Only `Comments`, `Status` and `IsReviewed` are written, so other columns on the loaded
        // entity are not touched.
        var count = await _repository.AsUpdateable(model).UpdateColumns(t => new { t.Comments, t.Status, t.IsReviewed }).IgnoreColumns(true).ExecuteCommandAsync(cancellationToken);
        var result = count > 0;
        // This query runs after the update, so the record just edited is counted with its new
        // status and review flag.
        var opinionList = await _repository.AsQueryable().Where(t => t.ProjectReportInspectionId == model.ProjectReportInspectionId && t.Status == -1).ToListAsync(cancellationToken);
        if (result)
        {
            if (opinionList.HasVal())
            {
                // The parent moves to status 1 only when every Status -1 record under it is
                // reviewed. If any is unreviewed, the parent keeps the status it was loaded with,
                // and that status is still written back. For example, with three -1 records of
                // which two are reviewed, the status is unchanged.
                if (!opinionList.Any(t => !t.IsReviewed))
                    hostModel.Status = 1;
                result = await inspectionIssuesService.SetStatusAsync(new SetProjectReportInspectionStatusRequest { Id = hostModel.Id, Status = hostModel.Status }, cancellationToken);
            }
            else
            {
                // With no Status -1 records left under the parent, its status is set to 5.
                hostModel.Status = 5;
                result = await inspectionIssuesService.SetStatusAsync(new SetProjectReportInspectionStatusRequest { Id = hostModel.Id, Status = hostModel.Status }, cancellationToken);
            }
        }
        // If this record's update changed no rows, the parent status is left alone and false is
        // returned.
        return result;
    }

    /// <summary>
    /// 设置咨询代表签到
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("设置咨询代表签到")]
    [ApiDescriptionSettings(Name = "CheckIn"), HttpPost]
    public virtual async Task<bool> CheckInAsync(CheckinRequest request, CancellationToken cancellationToken = default)
    {
        if (!request.HasVal())
            throw Oops.Oh(ErrorCode.D4000);
        // All four check-in fields are required together. Any one missing raises the
        // data-completeness error.
        if (!(request.CheckInImage.HasVal() && request.PhotoTime.HasVal() && request.PhotoLocation.HasVal() && request.Id.HasVal()))
            throw Oops.Oh(L.Get("Data_Completeness_Check", "请检查数据完整性"));
        var inspectionType = await _repository.AsQueryable().Where(t => t.Id == request.Id).FirstAsync(cancellationToken);
        // A missing record or one already checked in returns false instead of throwing, so
        // repeating a check-in has no effect.
        if (!inspectionType.HasVal() || inspectionType.IsCheck)
            return false;
        var inspectionIssuesService = _provider.GetService<IProjectReportInspectionService>();
        // The parent inspection must still exist. A missing parent raises the data-completeness
        // error.
        if (!(await inspectionIssuesService.GetAsync(new KeyProjectReportInspectionRequest { Id = inspectionType.ProjectReportInspectionId }, cancellationToken)).HasVal())
            throw Oops.Oh(L.Get("Data_Completeness_Check", "请检查数据完整性"));
        inspectionType.IsCheck = true;
        inspectionType.CheckInImage = request.CheckInImage;
        inspectionType.PhotoTime = request.PhotoTime;
        inspectionType.PhotoLocation = request.PhotoLocation;
        // Only the four check-in columns are written.
        var flag = await _repository.AsUpdateable(inspectionType).UpdateColumns(t => new { t.IsCheck, t.CheckInImage, t.PhotoLocation, t.PhotoTime }).IgnoreColumns(true).ExecuteCommandAsync(cancellationToken) > 0;
        return flag;
    }

    /// <summary>
    /// 设置咨询代表签到
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("设置咨询代表签到")]
    [ApiDescriptionSettings(Name = "BatchCheckIn"), HttpPost]
    public virtual async Task<bool> BatchCheckInAsync(IEnumerable<CheckinRequest> request, CancellationToken cancellationToken = default)
    {
        if (!request.HasVal())
            throw Oops.Oh(ErrorCode.D4000);
        // The whole batch is rejected if any single item lacks one of the four fields. Nothing is
        // saved in that case.
        if (request.Any(t => !t.CheckInImage.HasVal()) || request.Any(t => !t.PhotoTime.HasVal()) || request.Any(t => !t.PhotoLocation.HasVal()) || request.Any(t => !t.Id.HasVal()))
            throw Oops.Oh(L.Get("Data_Completeness_Check", "请检查数据完整性"));
        // Requested Ids with no stored row are skipped without error. Only rows that were found
        // get updated.
        var inspectionTypes = await _repository.AsQueryable().Where(t => request.Select(g => g.Id).Contains(t.Id)).ToListAsync(cancellationToken);
        inspectionTypes.ForEach(item =>
        {
            // If the same Id appears more than once in the batch, the first matching request
            // supplies the values.
            var model = request.FirstOrDefault(t => t.Id == item.Id);
            item.IsCheck = true;
            item.CheckInImage = model?.CheckInImage;
            item.PhotoTime = model?.PhotoTime ?? item.PhotoTime;
            item.PhotoLocation = model?.PhotoLocation;
        });
        // This returns true when at least one row was updated, even if some requested Ids were not
        // found.
        var flag = await _repository.AsUpdateable(inspectionTypes).UpdateColumns(t => new { t.IsCheck, t.CheckInImage, t.PhotoLocation, t.PhotoTime }).IgnoreColumns(true).ExecuteCommandAsync(cancellationToken) > 0;
        return flag;
    }

    /// <summary>
    /// 设置未通过状态的数据是否复核字段为未复核
    /// </summary>
    /// <param name="Id"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    [DisplayName("设置未通过状态的数据是否复核字段为未复核")]
    [ApiDescriptionSettings(Name = "SetRejectedRecordsReviewStatus"), HttpPost]
    public virtual async Task<bool> SetRejectedRecordsReviewStatusAsync(long Id, CancellationToken cancellationToken = default)
    {
        // Only negative Ids are rejected. An Id of 0 passes and runs the query with it.
        if (Id < 0)
            throw Oops.Oh(ErrorCode.D4000);
        // Only records with Status -1 under this parent are selected.
        var models = await _repository.AsQueryable().Where(t => t.ProjectReportInspectionId == Id && t.Status == -1).ToListAsync(cancellationToken);
        // Clearing the review flag means `UpdateOpinionAsync` will not move the parent to status 1
        // until these records are reviewed again.
        models.ForEach(t => t.IsReviewed = false);
        // Only the `IsReviewed` column is written. When no rows match, nothing is updated and the
        // result is false.
        return await _repository.AsUpdateable(models).UpdateColumns(t => t.IsReviewed).IgnoreColumns(true).ExecuteCommandAsync(cancellationToken) > 0;
    }

    /// <summary>
    /// Removes every record whose parent is the given Id. Only negative Ids are rejected, so 0 runs
    /// a delete filtered on parent Id 0.
    /// </summary>
    public virtual async Task<bool> DeleteByProjectReportInspectionIdAsync(long Id, CancellationToken cancellationToken = default)
    {
        if (Id < 0)
            throw Oops.Oh(ErrorCode.D4000);
        return await _repository.DeleteAsync(x => x.ProjectReportInspectionId == Id, cancellationToken);
    }
}
