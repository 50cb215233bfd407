/*
 * Drives the project report inspection endpoints through the status changes an inspection goes
 * through, reading the stored rows back after every call. Add submits a complete report built by
 * Report under a unique application number and can force a starting status with SetStatus. AddType
 * attaches a check type whose own status later decides what ChecklistAttachment and pass produce.
 * Tests cover submission and resubmission, the consultant checklist, reject and pass from status
 * 1, browsing with per-state counts, the Excel export with its check-type columns, and maintenance
 * over HTTP and message topics.
 */
using MiniExcelLibs;
using RenneVik.Request;
using RenneVik.SuCo.DataEntity;
using RenneVik.SuCo.Request;

namespace RenneVik.SuCo.Tests;

[Collection("app")]
public class ProjectReportInspectionTests(SucoApp app)
{
    /// <summary>
    /// All required fields are filled, so add accepts the payload. id 0 submits a new inspection,
    /// while a stored id resubmits that one; hope defaults to tomorrow.
    /// </summary>
    private static object Report(long project, string number, long id = 0, DateTime? hope = null) => new
    {
        id, projectId = project, applicationNumber = number, drawingNumber = "D-1", startUpNumber = "S-1", address = "K1+200",
        projectName = "Line 3", location = "pier 4", constructionContent = "rebar", hopeCheckTime = hope ?? DateTime.Today.AddDays(1), positionName = "engineer",
    };

    /// <summary>Reports an inspection in the project and returns it as stored.</summary>
    private async Task<ProjectReportInspection> Add(long project, int status = 0)
    {
        // The unique application number is the key for reading the row back.
        var number = Guid.NewGuid().ToString("N");
        Assert.True((await app.As(7, project).Ok("ProjectReportInspection/add", Report(project, number))).GetBoolean());
        var stored = (await app.Rows<ProjectReportInspection>(p => p.ApplicationNumber == number)).Single();
        // A non-zero status is forced with SetStatus, so tests can start from states add never
        // produces. The row is read again so the returned copy shows the forced status.
        if (status != 0) await app.As(7, project).Ok("ProjectReportInspection/SetStatus", new { id = stored.Id, status });
        return (await app.Rows<ProjectReportInspection>(p => p.Id == stored.Id)).Single();
    }

    /// <summary>
    /// status is the check type's own result, which ChecklistAttachment and pass read; these tests
    /// use 1 and -1.
    /// </summary>
    private Task AddType(long inspectionId, long checkTypeId, int status, string name = "check")
        => app.As(3).Ok("TypeOfThisInspection/Set", new { projectReportInspectionId = inspectionId, checkTypeId, checkTypeName = name, status });

    private object Pass(long id) => new
    {
        id, reviewComments = "fine", rectificationId = 2, rectificationName = "rectifier", rectificationEndTime = DateTime.Now.AddDays(3),
        ccRelations = new[] { new { id = 3, name = "consultant", positionName = "QA" } },
    };

    [Fact]
    public async Task Add_StoresPendingInspectionWithRecord_AndResubmits()
    {
        var project = Api.NewProject();
        var stored = await Add(project);
        // A new inspection starts at status 0 with CreateName "user7".
        Assert.Equal((0, "user7"), (stored.Status, stored.CreateName));
        // Add writes one record with source type 2 and state 0. Records for inspection issues
        // carry source type 1 under the same IIId column.
        Assert.Equal((2, 0), (await app.Rows<RectificationRecord>(r => r.IIId == stored.Id)).Select(r => (r.SourceType, r.State)).Single());

        // Forcing -1 makes the add below, which reuses the stored id, act as a resubmission.
        await app.As(7, project).Ok("ProjectReportInspection/SetStatus", new { id = stored.Id, status = -1 });
        var again = Report(project, stored.ApplicationNumber + "-2", stored.Id, DateTime.Today.AddDays(9));
        Assert.True((await app.As(7, project).Ok("ProjectReportInspection/add", again)).GetBoolean());
        var resubmitted = (await app.Rows<ProjectReportInspection>(p => p.Id == stored.Id)).Single();
        // Resubmission returns the status to 0, keeps the previous HopeCheckTime in
        // OldHopeCheckTime and takes the new date.
        Assert.Equal((0, stored.HopeCheckTime, DateTime.Today.AddDays(9)), (resubmitted.Status, resubmitted.OldHopeCheckTime, resubmitted.HopeCheckTime));
        // The new application number replaces the old one, while RectificationDescribe, absent
        // from the payload, stays as it was.
        Assert.Equal((stored.ApplicationNumber + "-2", stored.RectificationDescribe), (resubmitted.ApplicationNumber, resubmitted.RectificationDescribe));
    }

    [Fact]
    public async Task Add_IsRefused_WhenARequiredFieldIsBlank()
    {
        var project = Api.NewProject();
        // Only two fields are given; the blank rest fails the integrity check with this message.
        Assert.Equal("请检查数据完整性", await app.As(7, project).Refused("ProjectReportInspection/add", new { projectId = project, applicationNumber = "A", drawingNumber = "D" }));
    }

    [Fact]
    public async Task ChecklistAttachment_SetsStatusFromCheckTypes_AndRecordsConsultant()
    {
        var project = Api.NewProject();
        // Three cases: a denied type on a status-0 inspection, a denied type on an inspection
        // forced to 9, and an approved type on a status-0 inspection.
        var denied = await Add(project);
        await AddType(denied.Id, 11, -1);
        var deniedAfterApproval = await Add(project, status: 9);
        await AddType(deniedAfterApproval.Id, 11, -1);
        var approved = await Add(project);
        await AddType(approved.Id, 11, 1);

        foreach (var inspection in new[] { denied, deniedAfterApproval, approved })
            Assert.True((await app.As(3, project).Ok("ProjectReportInspection/ChecklistAttachment", new { id = inspection.Id, checklistAttachment = "list.pdf" })).GetBoolean());

        var rows = await app.Rows<ProjectReportInspection>(p => p.ProjectId == project);
        // Trace: denied from 0 gives 1, denied from 9 gives 2 and approved from 0 gives 5, so the
        // result depends on both the check type and the prior status.
        Assert.Equal(1, rows.Single(p => p.Id == denied.Id).Status);
        Assert.Equal(2, rows.Single(p => p.Id == deniedAfterApproval.Id).Status);
        Assert.Equal(5, rows.Single(p => p.Id == approved.Id).Status);
        // Every call stores consultant 3 with the name "user3" and the attachment path.
        Assert.All(rows, p => Assert.Equal((3L, "user3", "list.pdf"), (p.CheckingConsultantId, p.CheckingConsultantName, p.ChecklistAttachment)));
        // Without checklistAttachment the call is refused.
        await app.As(3, project).Refused("ProjectReportInspection/ChecklistAttachment", new { id = approved.Id });
    }

    [Fact]
    public async Task Reject_FromPendingAudit_RecordsTheDenial()
    {
        var project = Api.NewProject();
        // Reject and pass need status 1, which is forced here.
        var inspection = await Add(project, status: 1);

        Assert.True((await app.As(3, project).Ok("ProjectReportInspection/reject", new { id = inspection.Id, reviewComments = "redo" })).GetBoolean());

        // Reject stores -1 and the review comments.
        Assert.Equal((-1, "redo"), (await app.Rows<ProjectReportInspection>(p => p.Id == inspection.Id)).Select(p => (p.Status, p.ReviewComments)).Single());
        // The denial is logged as a record with state -1 and source type 2.
        Assert.Contains(await app.Rows<RectificationRecord>(r => r.IIId == inspection.Id), r => r.State == -1 && r.SourceType == 2);
    }

    [Fact]
    public async Task Pass_FromPendingAudit_SetsRectifierCCsAndUnreviewsDeniedTypes()
    {
        var project = Api.NewProject();
        var inspection = await Add(project, status: 1);
        await AddType(inspection.Id, 11, -1);
        // UpdatOpinion on the denied type sets IsReviewed, giving the pass below a flag to clear.
        await app.As(3).Ok($"TypeOfThisInspection/UpdatOpinion", new { id = (await app.Rows<TypeOfThisInspection>(t => t.ProjectReportInspectionId == inspection.Id)).Single().Id, status = -1 });

        Assert.True((await app.As(3, project).Ok("ProjectReportInspection/pass", Pass(inspection.Id))).GetBoolean());

        var stored = (await app.Rows<ProjectReportInspection>(p => p.Id == inspection.Id)).Single();
        // Pass moves the status from 1 to 2 and stores the rectifier.
        Assert.Equal((2, 2L, "rectifier"), (stored.Status, stored.RectificationId, stored.RectificationName));
        // The CC row carries source type 2, which separates it from issue CCs in the same table.
        Assert.Equal((3L, 2), (await app.Rows<InspectionIssuesCCRelations>(c => c.IIId == inspection.Id)).Select(c => (c.UserId, c.SourceType)).Single());
        // Pass clears IsReviewed on the denied type.
        Assert.False((await app.Rows<TypeOfThisInspection>(t => t.ProjectReportInspectionId == inspection.Id)).Single().IsReviewed);
        // Pass logs a state-20 record whose PositionName comes from the original report.
        Assert.Contains(await app.Rows<RectificationRecord>(r => r.IIId == inspection.Id), r => r.State == 20 && r.PositionName == "engineer");
    }

    [Fact]
    public async Task RejectAndPass_AreRefused_UnlessPendingAudit()
    {
        var project = Api.NewProject();
        var inspection = await Add(project);
        // From status 0, both reject and pass return the state error message.
        Assert.Equal("数据状态不正确，无法完整操作", await app.As(3, project).Refused("ProjectReportInspection/reject", new { id = inspection.Id, reviewComments = "x" }));
        Assert.Equal("数据状态不正确，无法完整操作", await app.As(3, project).Refused("ProjectReportInspection/pass", Pass(inspection.Id)));
        // A reject without reviewComments is refused as well, and none of these calls changes the
        // status.
        await app.As(3, project).Refused("ProjectReportInspection/reject", new { id = inspection.Id });
        Assert.Equal(0, (await app.Rows<ProjectReportInspection>(p => p.Id == inspection.Id)).Single().Status);
    }

    [Fact]
    public async Task Browse_PageListGetAppPageAndStateCounts()
    {
        var project = Api.NewProject();
        // The project ends up with one inspection at 0 (pending) and two at 2: audited is forced
        // there, and a third is forced to 1 and then passed.
        var pending = await Add(project);
        var audited = await Add(project, status: 2);
        await AddType(pending.Id, 11, 1, "structure");
        await app.As(3, project).Ok("ProjectReportInspection/pass", Pass((await Add(project, status: 1)).Id));

        var page = await app.As(7, project).Ok("ProjectReportInspection/page", new { status = 2, pageNum = 1, pageSize = 10 });
        // Order().First() picks the lowest id among status-2 items. The test expects that to be
        // audited, which was created before the passed inspection.
        Assert.Equal(audited.Id, page.GetProperty("items").EnumerateArray().Select(i => i.GetProperty("id").GetInt64()).Order().First());
        // Called with another fresh project, page and list return nothing.
        Assert.Equal(0, (await app.As(7, Api.NewProject()).Ok("ProjectReportInspection/page", new { })).GetProperty("totalCount").GetInt64());
        Assert.Contains((await app.As(7, project).Ok("ProjectReportInspection/list", new { })).EnumerateArray(), i => i.GetProperty("id").GetInt64() == pending.Id);
        Assert.Empty((await app.As(7, Api.NewProject()).Ok("ProjectReportInspection/list", new { })).EnumerateArray());

        var detail = await app.As(7).Ok($"ProjectReportInspection/Get?id={pending.Id}", method: HttpMethod.Get);
        Assert.Equal("structure", detail.GetProperty("typeOfThisInspections")[0].GetProperty("checkTypeName").GetString());
        // Get nests the check types and the single record written by add.
        Assert.Equal(1, detail.GetProperty("rectificationRecords").GetArrayLength());

        // appPage with neither a project nor a projectName filter answers 204 No Content for this
        // caller.
        Assert.Equal(System.Net.HttpStatusCode.NoContent, (await app.As(7).Send("ProjectReportInspection/appPage", new { pageSize = 100 })).StatusCode);
        // With a projectName filter, every returned item is at status 0, and the pending
        // inspection is among them.
        var byPermission = await app.As(3).Ok("ProjectReportInspection/appPage", new { projectName = "Line 3", pageSize = 1000 });
        Assert.All(byPermission.GetProperty("items").EnumerateArray(), i => Assert.Equal(0, i.GetProperty("status").GetInt32()));
        Assert.Contains(byPermission.GetProperty("items").EnumerateArray(), i => i.GetProperty("id").GetInt64() == pending.Id);
        var byProject = await app.As(7).Ok("ProjectReportInspection/appPage", new { projectId = project, pageSize = 100 });
        // With projectId, all three inspections come back, each with its check types nested.
        Assert.Equal(3, byProject.GetProperty("totalCount").GetInt64());
        Assert.Equal("structure", byProject.GetProperty("items").EnumerateArray().Single(i => i.GetProperty("id").GetInt64() == pending.Id).GetProperty("typeOfThisInspections")[0].GetProperty("checkTypeName").GetString());

        // stateState returns state and count pairs; for this project, state 0 has 1 inspection and
        // state 2 has 2.
        var counts = (await app.As(7).Ok("ProjectReportInspection/stateState", new { projectId = project, userId = 9 })).EnumerateArray()
            .ToDictionary(s => s.GetProperty("state").GetInt32(), s => s.GetProperty("count").GetInt32());
        Assert.Equal((1, 2), (counts[0], counts[2]));
        // Without userId, the entry at index 1 carries this description, so the test relies on the
        // states coming in a fixed order.
        Assert.Equal("待确认", (await app.As(7).Ok("ProjectReportInspection/stateState", new { projectId = project }))[1].GetProperty("stateDesc").GetString());
    }

    [Fact]
    public async Task Export_HasTheNamedAndCheckTypeColumns()
    {
        var project = Api.NewProject();
        var inspection = await Add(project);
        // The check type with this id shows its name under the 结构检查 column below.
        await AddType(inspection.Id, 1963132037589677011L, 1, "结构检查项");

        var response = await app.As(7, project).Send("ProjectReportInspection/ExportProjectReport", new { exportStr = "report" });
        // The download name is exportStr plus .xlsx.
        Assert.Equal("report.xlsx", response.Content.Headers.ContentDisposition!.FileName);
        var rows = (await response.Content.ReadAsStreamAsync()).Query(useHeaderRow: true).Cast<IDictionary<string, object>>().ToList();
        // The project has one inspection, so there is one row. Its keys must be these headers in
        // this order: ten fixed columns, then seven check-type columns.
        Assert.Equal(["报检编号", "位置里程", "工程名称", "部位", "施工内容", "参考图纸编号", "施工开始时间", "施工结束时间", "现场工程师", "状态",
            "地形检查", "地质条件检查", "结构检查", "建筑检查", "永久通道检查", "机电一体化检查", "信号和通信检查"], rows.Single().Keys);
        Assert.Equal((inspection.ApplicationNumber, "结构检查项"), ((string)rows.Single()["报检编号"], (string)rows.Single()["结构检查"]));
    }

    [Fact]
    public async Task Maintain_SetStatusAndDeleteWithItsCheckTypes_OverHttp()
    {
        var project = Api.NewProject();
        var number = Guid.NewGuid().ToString("N");
        // Set without an id creates the inspection and also writes one record.
        Assert.True((await app.As(7, project).Ok("ProjectReportInspection/Set", Report(project, number))).GetBoolean());
        var stored = (await app.Rows<ProjectReportInspection>(p => p.ApplicationNumber == number)).Single();
        Assert.Single(await app.Rows<RectificationRecord>(r => r.IIId == stored.Id));

        // Set with the id updates the inspection. The previous HopeCheckTime moves to
        // OldHopeCheckTime, and a second record is written.
        await app.As(7, project).Ok("ProjectReportInspection/Set", Report(project, number, stored.Id, DateTime.Today.AddDays(5)));
        var updated = (await app.Rows<ProjectReportInspection>(p => p.Id == stored.Id)).Single();
        Assert.Equal((stored.HopeCheckTime, DateTime.Today.AddDays(5)), (updated.OldHopeCheckTime, updated.HopeCheckTime));
        Assert.Equal(2, (await app.Rows<RectificationRecord>(r => r.IIId == stored.Id)).Count);

        // SetStatus stores the given status directly, here 6.
        Assert.True((await app.As(7).Ok("ProjectReportInspection/SetStatus", new { id = stored.Id, status = 6 })).GetBoolean());
        Assert.Equal(6, (await app.Rows<ProjectReportInspection>(p => p.Id == stored.Id)).Single().Status);

        await AddType(stored.Id, 11, 1);
        await AddType(stored.Id, 12, 1);
        // Delete removes the inspection together with its two check types; a second delete of the
        // same id is refused.
        Assert.True((await app.As(7).Ok($"ProjectReportInspection/Delete?id={stored.Id}", method: HttpMethod.Delete)).GetBoolean());
        Assert.Empty(await app.Rows<ProjectReportInspection>(p => p.Id == stored.Id));
        Assert.Empty(await app.Rows<TypeOfThisInspection>(t => t.ProjectReportInspectionId == stored.Id));
        await app.As(7).Refused($"ProjectReportInspection/Delete?id={stored.Id}", method: HttpMethod.Delete);
    }

    [Fact]
    public async Task Maintain_OverCap_SetSetStatusSyncAndDelete()
    {
        var number = Guid.NewGuid().ToString("N");
        // Each topic's effect is confirmed with Eventually before the next step depends on it. The
        // Sync below updates by BusinessId without a ResultEventId.
        await app.Publish("RenneVik.SuCo.ProjectReportInspection:Set", new SetProjectReportInspectionRequest { ApplicationNumber = number });
        await SucoApp.Eventually(async () => (await app.Rows<ProjectReportInspection>(p => p.ApplicationNumber == number)).Count == 1, "CAP Set");
        var id = (await app.Rows<ProjectReportInspection>(p => p.ApplicationNumber == number)).Single().Id;

        await app.Publish("RenneVik.SuCo.ProjectReportInspection:SetStatus", new SetProjectReportInspectionStatusRequest { Id = id, Status = 5 });
        await SucoApp.Eventually(async () => (await app.Rows<ProjectReportInspection>(p => p.Id == id && p.Status == 5)).Count == 1, "CAP SetStatus");

        await app.Publish("RenneVik.SuCo.ProjectReportInspection:Sync", new SyncRequest<SetProjectReportInspectionRequest> { BusinessId = id, Data = new() { ApplicationNumber = number, ProjectName = "synced" } });
        await SucoApp.Eventually(async () => (await app.Rows<ProjectReportInspection>(p => p.Id == id && p.ProjectName == "synced")).Count == 1, "CAP Sync");

        await app.Publish("RenneVik.SuCo.ProjectReportInspection:Delete", new KeyProjectReportInspectionRequest { Id = id });
        await SucoApp.Eventually(async () => (await app.Rows<ProjectReportInspection>(p => p.Id == id)).Count == 0, "CAP Delete");
    }
}
