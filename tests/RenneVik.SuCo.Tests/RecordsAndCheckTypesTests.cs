/*
 * Covers rectification records and per-inspection check types, and how writes to either one move
 * the parent issue or inspection. The Inspection and CheckType helpers create parents and children
 * through Set. They return ids by reading rows back under a unique application number or an
 * (inspection, check type id) pair. Tests run both entities through HTTP and topic maintenance,
 * then check parent status changes caused by new records and by opinions, along with the check-in
 * and IsReviewed flags.
 */
using RenneVik.Request;
using RenneVik.SuCo.DataEntity;
using RenneVik.SuCo.Request;

namespace RenneVik.SuCo.Tests;

[Collection("app")]
public class RecordsAndCheckTypesTests(SucoApp app)
{
    /// <summary>
    /// Like every field in an xUnit test class, this client is created anew for each test.
    /// </summary>
    private readonly HttpClient _user = app.As(3);

    /// <summary>
    /// Set accepts just a number and a status, so a test can start an inspection at any status
    /// without the fields add requires.
    /// </summary>
    private async Task<long> Inspection(int status = 0)
    {
        var number = Guid.NewGuid().ToString("N");
        await _user.Ok("ProjectReportInspection/Set", new { applicationNumber = number, status });
        return (await app.Rows<ProjectReportInspection>(p => p.ApplicationNumber == number)).Single().Id;
    }

    /// <summary>
    /// Status defaults to 1. The lookup by inspection and check type id expects a single row, so
    /// the pair must be new for that inspection.
    /// </summary>
    private async Task<long> CheckType(long inspectionId, long checkTypeId, int status = 1)
    {
        await _user.Ok("TypeOfThisInspection/Set", new { projectReportInspectionId = inspectionId, checkTypeId, checkTypeName = $"type {checkTypeId}", status });
        return (await app.Rows<TypeOfThisInspection>(t => t.ProjectReportInspectionId == inspectionId && t.CheckTypeId == checkTypeId)).Single().Id;
    }

    [Fact]
    public async Task AddRecord_MovesTheParentIssueOrInspection_ByState()
    {
        var issues = new List<long>();
        // Creates four issues in state 3, one for each record state in the list reused below.
        foreach (var _ in new[] { 40, 70, 60, 30 })
        {
            var title = Guid.NewGuid().ToString("N");
            await _user.Ok("InspectionIssues/Set", new { title, state = 3 });
            issues.Add((await app.Rows<InspectionIssues>(i => i.Title == title)).Single().Id);
        }
        var inspection = await Inspection(status: 3);

        // Zip pairs each issue with the record state at the same position.
        foreach (var (issue, state) in issues.Zip(new[] { 40, 70, 60, 30 }))
            Assert.True((await _user.Ok("RectificationRecord/add", new { iiId = issue, sourceType = 1, state, description = "step" })).GetBoolean());
        // This inspection record has source type 2 and no description, so the "step" count below
        // ignores it.
        await _user.Ok("RectificationRecord/add", new { iiId = inspection, sourceType = 2, state = 40 });

        // Each issue's state becomes the record state divided by ten: 40 gives 4, 70 gives 7, 60
        // gives 6, and 30 leaves 3.
        Assert.Equal([4, 7, 6, 3], issues.Select(id => app.Rows<InspectionIssues>(i => i.Id == id).Result.Single().State));
        // The state-40 record also moves the inspection from 3 to 4.
        Assert.Equal(4, (await app.Rows<ProjectReportInspection>(p => p.Id == inspection)).Single().Status);
        Assert.Equal(4, (await app.Rows<RectificationRecord>(r => r.Description == "step" && issues.Contains(r.IIId))).Count);
    }

    [Fact]
    public async Task Records_PageListGetSetDelete_OverHttp()
    {
        // A random IIId limits the rows found below to the two records written here.
        var issue = Random.Shared.NextInt64(1, long.MaxValue);
        Assert.True((await _user.Ok("RectificationRecord/Set", new { iiId = issue, sourceType = 2, state = 20, description = "first" })).GetBoolean());
        await _user.Ok("RectificationRecord/Set", new { iiId = issue, sourceType = 2, state = 30, description = "second" });
        // Sorting by CreateTime makes records[0] "first" and records[1] "second".
        var records = (await app.Rows<RectificationRecord>(r => r.IIId == issue)).OrderBy(r => r.CreateTime).ToList();

        // Page 1 of size 1 sorted "CreateTime desc" holds the newest record, expected to be
        // "second". totalCount only has to reach 2, because records from other tests are counted
        // too.
        var page = await _user.Ok("RectificationRecord/page", new { pageNum = 1, pageSize = 1, sort = "CreateTime desc" });
        Assert.True(page.GetProperty("totalCount").GetInt64() >= 2);
        Assert.Equal(records[1].Id, page.GetProperty("items")[0].GetProperty("id").GetInt64());
        Assert.Contains((await _user.Ok("RectificationRecord/list", new { })).EnumerateArray(), r => r.GetProperty("id").GetInt64() == records[0].Id);
        Assert.Equal("first", (await _user.Ok($"RectificationRecord/Get?id={records[0].Id}", method: HttpMethod.Get)).GetProperty("description").GetString());

        // Updating by id changes the state to 50, while Description and CreateTime keep their
        // values.
        await _user.Ok("RectificationRecord/Set", new { id = records[0].Id, iiId = issue, sourceType = 2, state = 50 });
        var updated = (await app.Rows<RectificationRecord>(r => r.Id == records[0].Id)).Single();
        Assert.Equal((50, "first", records[0].CreateTime), (updated.State, updated.Description, updated.CreateTime));

        Assert.True((await _user.Ok($"RectificationRecord/Delete?id={records[0].Id}", method: HttpMethod.Delete)).GetBoolean());
        // A second delete is refused with the missing-record message.
        Assert.Equal("整改记录不存在", await _user.Refused($"RectificationRecord/Delete?id={records[0].Id}", method: HttpMethod.Delete));
    }

    [Fact]
    public async Task Records_OverCap_SetSyncAndDelete()
    {
        var issue = Random.Shared.NextInt64(1, long.MaxValue);
        await app.Publish("RenneVik.SuCo.RectificationRecord:Set", new SetRectificationRecordRequest { IIId = issue, Description = "cap" });
        await SucoApp.Eventually(async () => (await app.Rows<RectificationRecord>(r => r.IIId == issue)).Count == 1, "CAP Set");
        var id = (await app.Rows<RectificationRecord>(r => r.IIId == issue)).Single().Id;

        // The enum value Accepted is stored, and compared below, as 50.
        await app.Publish("RenneVik.SuCo.RectificationRecord:Sync", new SyncRequest<SetRectificationRecordRequest> { BusinessId = id, Data = new() { IIId = issue, State = RenneVik.Enums.RectificationRecordState.Accepted } });
        await SucoApp.Eventually(async () => (await app.Rows<RectificationRecord>(r => r.Id == id && r.State == 50)).Count == 1, "CAP Sync");

        await app.Publish("RenneVik.SuCo.RectificationRecord:Delete", new KeyRectificationRecordRequest { Id = id });
        await SucoApp.Eventually(async () => (await app.Rows<RectificationRecord>(r => r.Id == id)).Count == 0, "CAP Delete");
    }

    [Fact]
    public async Task CheckTypes_PageListGetSetStatusDelete_OverHttp()
    {
        var inspection = await Inspection();
        var first = await CheckType(inspection, 1);
        var second = await CheckType(inspection, 2);
        // This check type belongs to another inspection, so the list filter below must leave it
        // out.
        await CheckType(await Inspection(), 1);

        var listed = (await _user.Ok("TypeOfThisInspection/list", new { projectReportInspectionId = inspection })).EnumerateArray().Select(t => t.GetProperty("id").GetInt64());
        Assert.Equal([first, second], listed.Order());
        // The unfiltered page of size 2 returns two items once at least two rows exist.
        var page = await _user.Ok("TypeOfThisInspection/page", new { pageNum = 1, pageSize = 2, sort = "Id desc" });
        Assert.Equal(2, page.GetProperty("items").GetArrayLength());
        Assert.Equal("type 2", (await _user.Ok($"TypeOfThisInspection/Get?id={second}", method: HttpMethod.Get)).GetProperty("checkTypeName").GetString());

        Assert.True((await _user.Ok("TypeOfThisInspection/SetStatus", new { id = first, status = -1 })).GetBoolean());
        Assert.Equal(-1, (await app.Rows<TypeOfThisInspection>(t => t.Id == first)).Single().Status);
        Assert.True((await _user.Ok($"TypeOfThisInspection/Delete?id={first}", method: HttpMethod.Delete)).GetBoolean());
        await _user.Refused($"TypeOfThisInspection/Delete?id={first}", method: HttpMethod.Delete);
    }

    [Fact]
    public async Task CheckTypes_OverCap_SetSetStatusSyncAndDelete()
    {
        var inspection = Random.Shared.NextInt64(1, long.MaxValue);
        await app.Publish("RenneVik.SuCo.TypeOfThisInspection:Set", new SetTypeOfThisInspectionRequest { ProjectReportInspectionId = inspection, CheckTypeId = 5 });
        await SucoApp.Eventually(async () => (await app.Rows<TypeOfThisInspection>(t => t.ProjectReportInspectionId == inspection)).Count == 1, "CAP Set");
        var id = (await app.Rows<TypeOfThisInspection>(t => t.ProjectReportInspectionId == inspection)).Single().Id;

        // The SetStatus topic takes the inspection status request type, with the check type's id
        // in Id.
        await app.Publish("RenneVik.SuCo.TypeOfThisInspection:SetStatus", new SetProjectReportInspectionStatusRequest { Id = id, Status = 2 });
        await SucoApp.Eventually(async () => (await app.Rows<TypeOfThisInspection>(t => t.Id == id && t.Status == 2)).Count == 1, "CAP SetStatus");
        await app.Publish("RenneVik.SuCo.TypeOfThisInspection:Sync", new SyncRequest<SetTypeOfThisInspectionRequest> { BusinessId = id, Data = new() { ProjectReportInspectionId = inspection, CheckTypeName = "synced" } });
        await SucoApp.Eventually(async () => (await app.Rows<TypeOfThisInspection>(t => t.Id == id && t.CheckTypeName == "synced")).Count == 1, "CAP Sync");
        // A Sync with empty data yields SyncStatus 0 from SyncResult.
        Assert.Equal(0, (await app.SyncResult("RenneVik.SuCo.TypeOfThisInspection:Sync", new SyncRequest<SetTypeOfThisInspectionRequest>())).GetProperty("SyncStatus").GetInt32());
        await app.Publish("RenneVik.SuCo.TypeOfThisInspection:Delete", new KeyTypeOfThisInspectionRequest { Id = id });
        await SucoApp.Eventually(async () => (await app.Rows<TypeOfThisInspection>(t => t.Id == id)).Count == 0, "CAP Delete");
    }

    [Fact]
    public async Task Opinions_AddOncePerType_AndUpdateMovesTheInspection()
    {
        // The inspection starts at status 2, so the opinion updates below show when it moves.
        var inspection = await Inspection(status: 2);
        Assert.True((await _user.Ok("TypeOfThisInspection/AddOpinion", new { projectReportInspectionId = inspection, checkTypeId = 1, status = -1, comments = "no" })).GetBoolean());
        Assert.True((await _user.Ok("TypeOfThisInspection/AddOpinion", new { projectReportInspectionId = inspection, checkTypeId = 2, status = -1, comments = "no" })).GetBoolean());
        // A second opinion for the same inspection and check type is refused, whatever its status.
        Assert.Equal("数据已存在,不需要再次添加", await _user.Refused("TypeOfThisInspection/AddOpinion", new { projectReportInspectionId = inspection, checkTypeId = 1, status = 1 }));
        var types = (await app.Rows<TypeOfThisInspection>(t => t.ProjectReportInspectionId == inspection)).OrderBy(t => t.CheckTypeId).ToList();

        // Denying only the first type leaves the inspection at 2.
        Assert.True((await _user.Ok("TypeOfThisInspection/UpdatOpinion", new { id = types[0].Id, status = -1, comments = "still no" })).GetBoolean());
        Assert.Equal(2, (await app.Rows<ProjectReportInspection>(p => p.Id == inspection)).Single().Status);
        await _user.Ok("TypeOfThisInspection/UpdatOpinion", new { id = types[1].Id, status = -1 });
        // Once the second type is denied too, the inspection drops to 1.
        Assert.Equal(1, (await app.Rows<ProjectReportInspection>(p => p.Id == inspection)).Single().Status);
        var reviewed = (await app.Rows<TypeOfThisInspection>(t => t.Id == types[1].Id)).Single();
        // The update sets IsReviewed and, with comments omitted, keeps "no" from AddOpinion.
        Assert.Equal((true, "no"), (reviewed.IsReviewed, reviewed.Comments));

        foreach (var type in types) await _user.Ok("TypeOfThisInspection/UpdatOpinion", new { id = type.Id, status = 1 });
        // Approving every type moves the inspection to 5.
        Assert.Equal(5, (await app.Rows<ProjectReportInspection>(p => p.Id == inspection)).Single().Status);
    }

    [Fact]
    public async Task CheckIn_OnceOrInBatch_ReviewFlagsAndDeleteByInspection()
    {
        var inspection = await Inspection();
        // Types 1 and 2 start at -1, and type 3 starts at 1.
        var single = await CheckType(inspection, 1, -1);
        var batch = new[] { await CheckType(inspection, 2, -1), await CheckType(inspection, 3) };
        // A fixed time lets the stored PhotoTime be compared exactly.
        var photoTime = new DateTime(2026, 5, 1, 9, 30, 0);

        Assert.True((await _user.Ok("TypeOfThisInspection/CheckIn", new { id = single, checkInImage = "in.jpg", photoTime, photoLocation = "gate" })).GetBoolean());
        // A second check-in on the same type returns false and leaves the first image in place.
        Assert.False((await _user.Ok("TypeOfThisInspection/CheckIn", new { id = single, checkInImage = "again.jpg", photoTime, photoLocation = "gate" })).GetBoolean());
        // The body is a JSON array with one entry per type; each entry sets IsCheck, the image,
        // the time and the location.
        Assert.True((await _user.Ok("TypeOfThisInspection/BatchCheckIn", batch.Select(id => new { id, checkInImage = $"{id}.jpg", photoTime, photoLocation = "yard" }))).GetBoolean());
        var rows = await app.Rows<TypeOfThisInspection>(t => t.ProjectReportInspectionId == inspection);
        Assert.Equal("in.jpg", rows.Single(t => t.Id == single).CheckInImage);
        Assert.All(rows.Where(t => batch.Contains(t.Id)), t => Assert.Equal((true, $"{t.Id}.jpg", photoTime, "yard"), (t.IsCheck, t.CheckInImage, t.PhotoTime, t.PhotoLocation)));

        // Updating each type with its own status sets IsReviewed on all three without changing any
        // status.
        foreach (var id in rows.Select(t => t.Id)) await _user.Ok("TypeOfThisInspection/UpdatOpinion", new { id, status = rows.Single(t => t.Id == id).Status });
        // Clears IsReviewed on the types at -1, so ordered by CheckTypeId the flags become false,
        // false, true.
        Assert.True((await _user.Ok($"TypeOfThisInspection/SetRejectedRecordsReviewStatus?Id={inspection}")).GetBoolean());
        Assert.Equal([false, false, true], (await app.Rows<TypeOfThisInspection>(t => t.ProjectReportInspectionId == inspection)).OrderBy(t => t.CheckTypeId).Select(t => t.IsReviewed));

        // Removes every check type of the inspection in one call.
        Assert.True((await _user.Ok($"TypeOfThisInspection/DeleteByProjectReportInspectionId?Id={inspection}")).GetBoolean());
        Assert.Empty(await app.Rows<TypeOfThisInspection>(t => t.ProjectReportInspectionId == inspection));
    }
}
