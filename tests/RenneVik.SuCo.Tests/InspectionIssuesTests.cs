/*
 * Drives the inspection-issue endpoints and their message topics against the shared SucoApp
 * fixture, checking stored rows, notification lists and published sync results rather than
 * response bodies alone. Report adds an issue under a unique GUID title and reads it back by that
 * title, and Pass builds the full payload that moves an issue on. Most tests chain the two and
 * then inspect what the server wrote. The tests follow an issue from state 0 through reject (-1)
 * or pass (3), then cover rectification records, overdue reminders, paging, export and plain
 * maintenance over HTTP and topics.
 */
using MiniExcelLibs;
using RenneVik.Request;
using RenneVik.SuCo.DataEntity;
using RenneVik.SuCo.Request;

namespace RenneVik.SuCo.Tests;

/// <summary>
/// xUnit runs test classes in the "app" collection one at a time, and each test receives the
/// SucoApp instance through the primary constructor.
/// </summary>
[Collection("app")]
public class InspectionIssuesTests(SucoApp app)
{
    /// <summary>
    /// xUnit builds a new instance of this class for each test, so this client is created afresh
    /// per test; most reject, pass, browse and maintenance calls go through it.
    /// </summary>
    private readonly HttpClient _inspector = app.As(7);

    /// <summary>Reports an issue as user 7 and returns it as stored.</summary>
    private async Task<InspectionIssues> Report(long project, string title = null)
    {
        // Format "N" gives 32 hex digits with no hyphens, so the lookup by title below matches
        // only this row. Callers pass a shared prefix instead when a later filter must find
        // several issues.
        title ??= Guid.NewGuid().ToString("N");
        Assert.True((await app.As(7, project).Ok("InspectionIssues/add", new { projectId = project, title, description = "railing loose", attachmentPath = "a.jpg" })).GetBoolean());
        // Single throws on zero or several matches, so a failed insert or a reused title fails
        // here rather than later.
        return (await app.Rows<InspectionIssues>(i => i.Title == title)).Single();
    }

    /// <summary>
    /// Builds a complete pass payload. daysLeft shifts the deadline from now, so -1 puts it a day
    /// in the past. cc replaces the default CC only when it is not null, so cc: [] really sends an
    /// empty list.
    /// </summary>
    private object Pass(long id, int daysLeft = 5, object[] cc = null) => new
    {
        id,
        reviewComments = "confirmed",
        rectificationId = 2,
        rectificationName = "rectifier",
        rectificationEndTime = DateTime.Now.AddDays(daysLeft),
        rectificationDescribe = "fix it",
        ccRelations = cc ?? [new { id = 3, name = "consultant", positionName = "QA" }],
    };

    [Fact]
    public async Task Add_StoresIssueAndRecord_AndNotifiesEveryHandler()
    {
        var project = Api.NewProject();
        var issue = await Report(project);

        // A new issue starts in state 0 with CreateBy 7.
        Assert.Equal(0, issue.State);
        Assert.Equal(7, issue.CreateBy);
        // Reporting also writes exactly one rectification record for the issue, with source type
        // 1, state 0 and the attachment copied from the request's attachmentPath.
        var record = (await app.Rows<RectificationRecord>(r => r.IIId == issue.Id)).Single();
        Assert.Equal((1, 0, "a.jpg"), (record.SourceType, record.State, record.Attachment));
        await SucoApp.Eventually(async () => app.Notifications.Of(2, project).Count == 2, "CreateProblemConfirmed");
        // The wait only proves the Of(2, project) list reached two entries. The pause then gives
        // any late third entry time to appear, so the exact comparison below would catch it.
        await Task.Delay(500);
        // Order sorts the user ids, so the check holds whatever order the entries were stored in;
        // the list must hold exactly users 1 and 2.
        Assert.Equal([1L, 2L], app.Notifications.Of(2, project).Select(n => n.UserId).Order());
    }

    [Fact]
    public async Task Reject_MovesToRejected_RecordsAndNotifiesCreator()
    {
        var project = Api.NewProject();
        var issue = await Report(project);

        Assert.True((await _inspector.Ok("InspectionIssues/reject", new { id = issue.Id, reviewComments = "not an issue" })).GetBoolean());

        // Reject moves the issue from 0 to -1.
        Assert.Equal(-1, (await app.Rows<InspectionIssues>(i => i.Id == issue.Id)).Single().State);
        // The reject step is also logged as a record with state -1 whose Description is the
        // reviewComments text.
        Assert.Contains(await app.Rows<RectificationRecord>(r => r.IIId == issue.Id), r => r.State == -1 && r.Description == "not an issue");
        // Single fails on zero or several entries; the one entry in Of(1, project) goes to 7, the
        // CreateBy value seen above.
        Assert.Equal(7, app.Notifications.Of(1, project).Single().UserId);
    }

    [Fact]
    public async Task RejectAndPass_AreRefused_WithoutCommentsOrOnceDecided()
    {
        var issue = await Report(Api.NewProject());
        // A reject without reviewComments is refused, and a pass carrying only a rectifier is
        // refused as incomplete.
        await _inspector.Refused("InspectionIssues/reject", new { id = issue.Id });
        await _inspector.Refused("InspectionIssues/pass", new { id = issue.Id, rectificationId = 2 });

        await _inspector.Ok("InspectionIssues/reject", new { id = issue.Id, reviewComments = "no" });
        // Once the issue is at -1, a second reject returns the state error message instead of
        // overwriting the first decision.
        Assert.Equal("数据状态不正确，无法完整操作", await _inspector.Refused("InspectionIssues/reject", new { id = issue.Id, reviewComments = "again" }));
        // A full pass payload, accepted for a fresh issue in the pass test, is refused once the
        // issue is at -1.
        await _inspector.Refused("InspectionIssues/pass", Pass(issue.Id));
    }

    [Fact]
    public async Task Pass_MovesToRectification_StoresCCs_AndNotifiesCCAndRectifier()
    {
        var project = Api.NewProject();
        var issue = await Report(project);

        Assert.True((await _inspector.Ok("InspectionIssues/pass", Pass(issue.Id))).GetBoolean());

        var stored = (await app.Rows<InspectionIssues>(i => i.Id == issue.Id)).Single();
        // Pass moves the issue to state 3 and copies the rectifier id and description from the
        // payload.
        Assert.Equal((3, 2L, "fix it"), (stored.State, stored.RectificationId, stored.RectificationDescribe));
        // Each CC entry becomes one row keyed by issue id, storing the CC's id (3) as UserId.
        Assert.Equal(3, (await app.Rows<InspectionIssuesCCRelations>(c => c.IIId == issue.Id)).Single().UserId);
        // Pass adds a state-30 record next to the state-0 one from reporting.
        Assert.Contains(await app.Rows<RectificationRecord>(r => r.IIId == issue.Id), r => r.State == 30);
        // Only the Of(5, project) count is waited for; the Of(4, project) check two lines down
        // relies on that entry being stored by then. Rectifier 2 must appear under 5 and CC user 3
        // under 4.
        await SucoApp.Eventually(async () => app.Notifications.Of(5, project).Count == 1, "IsPassNeedRectification");
        Assert.Equal(2, app.Notifications.Of(5, project).Single().UserId);
        Assert.Equal(3, app.Notifications.Of(4, project).Single().UserId);
    }

    [Fact]
    public async Task Pass_IsRefused_OnIncompleteData()
    {
        var issue = await Report(Api.NewProject());
        // This payload lacks the rectifier id, name and description. The array below mixes it with
        // two full payloads, each broken in one field: an empty CC list and a deadline a day in
        // the past.
        var noRectifier = new { id = issue.Id, reviewComments = "ok", rectificationEndTime = DateTime.Now.AddDays(5), ccRelations = new[] { new { id = 3 } } };
        foreach (var request in new[] { noRectifier, Pass(issue.Id, cc: []), Pass(issue.Id, daysLeft: -1) })
            Assert.Equal("请检查数据完整性", await _inspector.Refused("InspectionIssues/pass", request));
        // All three refusals leave the issue untouched at state 0.
        Assert.Equal(0, (await app.Rows<InspectionIssues>(i => i.Id == issue.Id)).Single().State);
    }

    [Fact]
    public async Task Browse_FiltersPagesAndDetails()
    {
        var prefix = Guid.NewGuid().ToString("N");
        // Both issues share the prefix but sit in different projects, so the title filter alone
        // has to find them.
        var first = await Report(Api.NewProject(), prefix + "-1");
        var second = await Report(Api.NewProject(), prefix + "-2");
        // Only the second issue is passed, which gives the two issues different states for the
        // state filter.
        await _inspector.Ok("InspectionIssues/pass", Pass(second.Id));

        // With two matches and pageSize 1, page 2 holds the second row in CreateTime order. The
        // assertion expects the later-created issue there, so this sort is ascending.
        var page = await _inspector.Ok("InspectionIssues/page", new { title = prefix, pageNum = 2, pageSize = 1, sort = "CreateTime" });
        // totalCount counts all matches, not just the single item on this page.
        Assert.Equal(2, page.GetProperty("totalCount").GetInt64());
        Assert.Equal(second.Id, page.GetProperty("items")[0].GetProperty("id").GetInt64());
        var passed = await _inspector.Ok("InspectionIssues/page", new { title = prefix, state = 3 });
        Assert.Equal(second.Id, passed.GetProperty("items").EnumerateArray().Single().GetProperty("id").GetInt64());
        // A begTime one minute ahead excludes both issues, which were created earlier.
        var later = await _inspector.Ok("InspectionIssues/page", new { title = prefix, begTime = DateTime.Now.AddMinutes(1) });
        Assert.Equal(0, later.GetProperty("totalCount").GetInt64());

        Assert.Contains((await _inspector.Ok("InspectionIssues/list", new { })).EnumerateArray(), i => i.GetProperty("id").GetInt64() == first.Id);
        Assert.Equal(first.Title, (await _inspector.Ok($"InspectionIssues/Get?id={first.Id}", method: HttpMethod.Get)).GetProperty("title").GetString());
        // getModel adds related data: CC items whose value is the CC name, and records in the
        // order reporting (0) then pass (30).
        var detail = await _inspector.Ok($"InspectionIssues/getModel?id={second.Id}", method: HttpMethod.Get);
        Assert.Equal("consultant", detail.GetProperty("ccRelationItems")[0].GetProperty("value").GetString());
        Assert.Equal([0, 30], detail.GetProperty("rectificationRecords").EnumerateArray().Select(r => r.GetProperty("state").GetInt32()));
    }

    [Fact]
    public async Task Export_IsAnXlsxWithOneRowPerIssue_NumberedInCreationOrder()
    {
        var prefix = Guid.NewGuid().ToString("N");
        // The issues are created one after another, so the export's order and numbering can be
        // checked against a, b, c.
        foreach (var n in new[] { "a", "b", "c" }) await Report(Api.NewProject(), $"{prefix}-{n}");

        var response = await _inspector.Send("InspectionIssues/export", new { title = prefix });
        Assert.Equal("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", response.Content.Headers.ContentType!.MediaType);
        // MiniExcel's Query with useHeaderRow yields one dictionary per data row, keyed by the
        // header cell text.
        var rows = (await response.Content.ReadAsStreamAsync()).Query(useHeaderRow: true).Cast<IDictionary<string, object>>().ToList();
        // The 标题 column holds the titles in creation order.
        Assert.Equal([$"{prefix}-a", $"{prefix}-b", $"{prefix}-c"], rows.Select(r => (string)r["标题"]));
        Assert.Equal([1.0, 2.0, 3.0], rows.Select(r => Convert.ToDouble(r["序号"])));
    }

    [Fact]
    public async Task OverdueReminders_GoToRectifierOrCreator_ByDeadline()
    {
        var project = Api.NewProject();
        // Set writes issues directly in any state, with a deadline daysLeft days from now,
        // skipping the report and pass steps.
        async Task Set(int state, int daysLeft, string title) => await _inspector.Ok("InspectionIssues/Set", new
        {
            projectId = project, title, state, description = title, rectificationId = 2, rectificationName = "rectifier",
            rectificationEndTime = DateTime.Now.AddDays(daysLeft),
        });
        // Against the cutoff of three days from now used below: late (-2) and soon (+2) fall
        // before it in state 3, accepted (-1) is before it in state 5, and later (+10) lies past
        // it.
        await Set(3, -2, "late");
        await Set(3, 2, "soon");
        await Set(5, -1, "accepted");
        await Set(3, 10, "later");

        // The :s format writes the cutoff as yyyy-MM-ddTHH:mm:ss, a sortable form with no time
        // zone.
        Assert.True((await _inspector.Ok($"InspectionIssues/SendOverdueIssuesMsg?overdueDate={DateTime.Now.AddDays(3):s}", method: HttpMethod.Get)).GetBoolean());

        var sent = app.Notifications.Of(3, project).Select(n => (n.UserId, n.Params)).ToList();
        // Exactly three entries: later, beyond the cutoff, gets none.
        Assert.Equal(3, sent.Count);
        // The past-deadline and near-deadline state-3 issues both go to rectifier 2, with
        // different OverdueType values in Params.
        Assert.Contains(sent, s => s.UserId == 2 && s.Params.Contains("OverdueType=已逾期") && s.Params.Contains("Description=late"));
        Assert.Contains(sent, s => s.UserId == 2 && s.Params.Contains("OverdueType=即将逾期") && s.Params.Contains("Description=soon"));
        // The state-5 issue goes to 7 rather than to its rectifier.
        Assert.Contains(sent, s => s.UserId == 7 && s.Params.Contains("Description=accepted"));
    }

    [Fact]
    public async Task OverdueReminders_RunFromCap()
    {
        var project = Api.NewProject();
        await _inspector.Ok("InspectionIssues/Set", new { projectId = project, title = "late", state = 3, rectificationId = 2, rectificationEndTime = DateTime.Now.AddDays(-1) });
        // The topic takes no payload; publishing null must still produce one Of(3, project) entry
        // for the overdue issue.
        await app.Publish<object>("RenneVik.SuCo.InspectionIssues:SendOverdueIssuesMsg", null);
        await SucoApp.Eventually(async () => app.Notifications.Of(3, project).Count == 1, "IssueOverdue");
    }

    [Fact]
    public async Task BusinessNotifications_ForManagementDepartment_ReachEveryoneInvolvedOnce()
    {
        var project = Api.NewProject();
        var issue = await Report(project);
        await _inspector.Ok("InspectionIssues/pass", Pass(issue.Id));

        // A state-40 record is added after the pass.
        await app.As(2, project).Ok("RectificationRecord/add", new { iiId = issue.Id, type = 1, sourceType = 1, state = 40, description = "done" });

        // The wait uses >= so extra entries cannot stall it. After the pause, the exact sorted
        // list must hold 2, 3 and 7 once each.
        await SucoApp.Eventually(async () => app.Notifications.Of(9, project).Count >= 3, "IssueStateChange");
        await Task.Delay(500);
        Assert.Equal([2L, 3L, 7L], app.Notifications.Of(9, project).Select(n => n.UserId).Order());
    }

    [Fact]
    public async Task BusinessNotifications_ByRecordState()
    {
        var project = Api.NewProject();
        var issue = await Report(project);
        await _inspector.Ok("InspectionIssues/pass", Pass(issue.Id));
        // Set writes records with these states directly, outside the usual flow.
        foreach (var state in new[] { 31, 50, 30 })
            await _inspector.Ok("RectificationRecord/Set", new { iiId = issue.Id, type = 0, sourceType = 1, state, description = $"state {state}" });
        // The "state" prefix excludes the records from reporting and pass, leaving the three
        // written above.
        var records = await app.Rows<RectificationRecord>(r => r.IIId == issue.Id && r.Description.StartsWith("state"));

        // SendMsgByBusiness runs once per record id. Row order is unspecified, and the checks
        // below do not depend on it.
        foreach (var record in records)
            await _inspector.Ok($"InspectionIssues/SendMsgByBusiness?id={record.Id}", method: HttpMethod.Get);

        // Across the three records, Of(8), Of(7) and Of(6) each hold exactly one entry, for users
        // 2, 7 and 2.
        Assert.Equal(2, app.Notifications.Of(8, project).Single().UserId);
        Assert.Equal(7, app.Notifications.Of(7, project).Single().UserId);
        Assert.Equal(2, app.Notifications.Of(6, project).Single().UserId);
    }

    [Fact]
    public async Task Maintain_SetUpdatesAndDeletes_OverHttp()
    {
        var title = Guid.NewGuid().ToString("N");
        // Set with no id inserts a new issue, even without a project.
        Assert.True((await _inspector.Ok("InspectionIssues/Set", new { title, description = "first" })).GetBoolean());
        var issue = (await app.Rows<InspectionIssues>(i => i.Title == title)).Single();

        // Set with an id updates the issue. Description is omitted here yet stays "first", and
        // CreateTime keeps its original value.
        Assert.True((await _inspector.Ok("InspectionIssues/Set", new { id = issue.Id, title, state = 2 })).GetBoolean());
        var updated = (await app.Rows<InspectionIssues>(i => i.Id == issue.Id)).Single();
        Assert.Equal((2, "first", issue.CreateTime), (updated.State, updated.Description, updated.CreateTime));

        Assert.True((await _inspector.Ok($"InspectionIssues/Delete?id={issue.Id}", method: HttpMethod.Delete)).GetBoolean());
        Assert.Empty(await app.Rows<InspectionIssues>(i => i.Id == issue.Id));
        // Deleting an id that no longer exists is refused.
        await _inspector.Refused($"InspectionIssues/Delete?id={issue.Id}", method: HttpMethod.Delete);
    }

    [Fact]
    public async Task Maintain_OverCap_SetSyncAndDelete()
    {
        var title = Guid.NewGuid().ToString("N");
        // Each topic's effect is confirmed with Eventually before the next step depends on it.
        await app.Publish("RenneVik.SuCo.InspectionIssues:Set", new SetInspectionIssuesRequest { Title = title });
        await SucoApp.Eventually(async () => (await app.Rows<InspectionIssues>(i => i.Title == title)).Count == 1, "CAP Set");
        var id = (await app.Rows<InspectionIssues>(i => i.Title == title)).Single().Id;

        // A Sync carrying BusinessId updates that existing row.
        await app.Publish("RenneVik.SuCo.InspectionIssues:Sync", new SyncRequest<SetInspectionIssuesRequest> { TableName = "t", Id = 1, BusinessId = id, Data = new() { Title = title, State = 5 } });
        await SucoApp.Eventually(async () => (await app.Rows<InspectionIssues>(i => i.Id == id && i.State == 5)).Count == 1, "CAP Sync");

        await app.Publish("RenneVik.SuCo.InspectionIssues:Delete", new KeyInspectionIssuesRequest { Id = id });
        await SucoApp.Eventually(async () => (await app.Rows<InspectionIssues>(i => i.Id == id)).Count == 0, "CAP Delete");
    }

    [Fact]
    public async Task Sync_InsertsUpdatesDeletes_AndAnswersOnTheResultTopic()
    {
        // A fresh result topic per run means the published list holds only this test's answers.
        var topic = "test.sync." + Guid.NewGuid().ToString("N");
        var title = Guid.NewGuid().ToString("N");
        async Task Sync(SyncRequest<SetInspectionIssuesRequest> request) => await app.Publish("RenneVik.SuCo.InspectionIssues:Sync", request);

        // With no BusinessId the Sync inserts a row. The result echoes the source Id 41, reports
        // the new row's id as BusinessId and carries SyncStatus 1.
        await Sync(new() { TableName = "src", Id = 41, Data = new() { Title = title }, ResultEventId = topic });
        await SucoApp.Eventually(async () => (await app.Published(topic)).Count == 1, "insert result");
        var inserted = (await app.Rows<InspectionIssues>(i => i.Title == title)).Single();
        var result = (await app.Published(topic)).Single();
        // Sync results use PascalCase property names, unlike the camelCase HTTP responses read
        // elsewhere.
        Assert.Equal((41L, inserted.Id, 1), (result.GetProperty("Id").GetInt64(), result.GetProperty("BusinessId").GetInt64(), result.GetProperty("SyncStatus").GetInt32()));

        // With BusinessId the same row is updated and a second result is published.
        await Sync(new() { TableName = "src", Id = 41, BusinessId = inserted.Id, Data = new() { Title = title, Description = "synced" }, ResultEventId = topic });
        await SucoApp.Eventually(async () => (await app.Published(topic)).Count == 2, "update result");
        Assert.Equal("synced", (await app.Rows<InspectionIssues>(i => i.Id == inserted.Id)).Single().Description);

        // This delete omits ResultEventId, so after the row disappears the count stays at 2.
        await Sync(new() { TableName = "src", Id = 41, BusinessId = inserted.Id, IsDeleted = true });
        await SucoApp.Eventually(async () => (await app.Rows<InspectionIssues>(i => i.Id == inserted.Id)).Count == 0, "delete");
        Assert.Equal(2, (await app.Published(topic)).Count);

        // A delete with no BusinessId fails: the result for source Id 42 carries SyncStatus 0, and
        // no row with the title appears.
        await Sync(new() { TableName = "src", Id = 42, IsDeleted = true, Data = new() { Title = title }, ResultEventId = topic });
        await SucoApp.Eventually(async () => (await app.Published(topic)).Count == 3, "failure result");
        Assert.Equal(0, (await app.Published(topic)).Single(r => r.GetProperty("Id").GetInt64() == 42).GetProperty("SyncStatus").GetInt32());
        Assert.Empty(await app.Rows<InspectionIssues>(i => i.Title == title));
    }
}
