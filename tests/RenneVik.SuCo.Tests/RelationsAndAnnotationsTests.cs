/*
 * Integration tests that drive the service both over HTTP under the "app" collection fixture and
 * over CAP topics, then check the stored rows through the service's own database context. Each
 * test keys its rows with a fresh random id, GUID or change number so that its queries only see
 * what it created in the shared database. CAP messages are handled in the background, so each CAP
 * step is followed by SucoApp.Eventually polling the table until the expected row appears or
 * disappears. HTTP updates send only some fields, and the tests then check that the fields left
 * out keep their stored values.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using RenneVik.Request;
using RenneVik.SuCo.DataEntity;
using RenneVik.SuCo.Request;
using SqlSugar;

namespace RenneVik.SuCo.Tests;

[Collection("app")]
public class RelationsAndAnnotationsTests(SucoApp app)
{
    /// <summary>
    /// A client whose headers name user 1 in the default project, so rows it creates carry CreateBy
    /// 1.
    /// </summary>
    private readonly HttpClient _user = app.As(1);

    [Fact]
    public async Task Start_CreatesTheTablesOfAllNineEntities()
    {
        using var scope = app.Services.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<SugarDbContext>();
        // Only the public schema is listed, so CAP's own tables in schema cap are not part of the
        // comparison.
        var tables = db.Database.SqlQueryRaw<string>("SELECT table_name AS \"Value\" FROM information_schema.tables WHERE table_schema = 'public'").ToList();
        // Sorting makes the comparison independent of catalogue order; the exact match also fails
        // if any extra table exists.
        Assert.Equal(["ChangeImpactMapping", "CheckAnnotation", "DesignChange", "InspectionIssues", "InspectionIssuesCCRelations",
            "ProjectReportInspection", "RectificationRecord", "StatusChangeLogs", "TypeOfThisInspection"], tables.Order());
        // Even on an empty body, the list endpoint must answer with a JSON array.
        Assert.Equal(System.Text.Json.JsonValueKind.Array, (await _user.Ok("CheckAnnotation/list", new { })).ValueKind);
    }

    [Fact]
    public async Task CCRelations_GetListPageGetSetDelete_AndCap()
    {
        // A random IIId from 1 to long.MaxValue keeps this test's relations apart from rows made
        // by other tests in the same database.
        var issue = Random.Shared.NextInt64(1, long.MaxValue);
        await _user.Ok("InspectionIssuesCCRelations/Set", new { iiId = issue, userId = 3, userName = "consultant", sourceType = 1 });
        await _user.Ok("InspectionIssuesCCRelations/Set", new { iiId = issue, userId = 4, userName = "manager", sourceType = 2 });
        // Ordering by UserId fixes the positions used below: rows[0] is user 3 ("consultant") and
        // rows[1] is user 4 ("manager").
        var rows = (await app.Rows<InspectionIssuesCCRelations>(c => c.IIId == issue)).OrderBy(c => c.UserId).ToList();

        // The filters ride in the query string of a body-less POST, and sourceType 1 narrows the
        // two relations to the single user 3 row.
        Assert.Equal(3, (await _user.Ok($"InspectionIssuesCCRelations/GetList?iid={issue}&sourceType=1")).EnumerateArray().Single().GetProperty("userId").GetInt64());
        Assert.Equal(2, (await _user.Ok("InspectionIssuesCCRelations/list", new { iiId = issue })).GetArrayLength());
        // A page size of 1 caps the items at one even though the table holds more rows.
        Assert.Equal(1, (await _user.Ok("InspectionIssuesCCRelations/page", new { pageSize = 1 })).GetProperty("items").GetArrayLength());
        Assert.Equal("manager", (await _user.Ok($"InspectionIssuesCCRelations/Get?id={rows[1].Id}", method: HttpMethod.Get)).GetProperty("userName").GetString());
        // The update omits userName, so the next assertion shows that user 4 becomes 5 while
        // "manager" is kept.
        await _user.Ok("InspectionIssuesCCRelations/Set", new { id = rows[1].Id, iiId = issue, userId = 5, sourceType = 2 });
        Assert.Equal((5L, "manager"), (await app.Rows<InspectionIssuesCCRelations>(c => c.Id == rows[1].Id)).Select(c => (c.UserId, c.UserName)).Single());
        Assert.True((await _user.Ok($"InspectionIssuesCCRelations/Delete?id={rows[0].Id}", method: HttpMethod.Delete)).GetBoolean());
        // Deleting the same id a second time must be refused with HTTP 400 and a message.
        await _user.Refused($"InspectionIssuesCCRelations/Delete?id={rows[0].Id}", method: HttpMethod.Delete);

        await app.Publish("RenneVik.SuCo.InspectionIssuesCCRelations:Set", new SetInspectionIssuesCCRelationsRequest { IIId = issue, UserId = 6 });
        await SucoApp.Eventually(async () => (await app.Rows<InspectionIssuesCCRelations>(c => c.IIId == issue && c.UserId == 6)).Count == 1, "CAP Set");
        // A Sync that carries a BusinessId updates that existing row, here changing rows[1] from
        // user 5 to user 8.
        await app.Publish("RenneVik.SuCo.InspectionIssuesCCRelations:Sync", new SyncRequest<SetInspectionIssuesCCRelationsRequest> { BusinessId = rows[1].Id, Data = new() { IIId = issue, UserId = 8 } });
        await SucoApp.Eventually(async () => (await app.Rows<InspectionIssuesCCRelations>(c => c.Id == rows[1].Id && c.UserId == 8)).Count == 1, "CAP Sync");
        // A Sync marked IsDeleted and with no BusinessId must answer SyncStatus 0 on its result
        // topic and insert nothing, which the next two lines check.
        var answer = await app.SyncResult("RenneVik.SuCo.InspectionIssuesCCRelations:Sync", new SyncRequest<SetInspectionIssuesCCRelationsRequest> { IsDeleted = true, Data = new() { IIId = issue, UserId = 9 } });
        Assert.Equal(0, answer.GetProperty("SyncStatus").GetInt32());
        Assert.Empty(await app.Rows<InspectionIssuesCCRelations>(c => c.IIId == issue && c.UserId == 9));
        await app.Publish("RenneVik.SuCo.InspectionIssuesCCRelations:Delete", new KeyInspectionIssuesCCRelationsRequest { Id = rows[1].Id });
        await SucoApp.Eventually(async () => (await app.Rows<InspectionIssuesCCRelations>(c => c.Id == rows[1].Id)).Count == 0, "CAP Delete");
    }

    [Fact]
    public async Task ChangeImpactMappings_ByDesignChange_AndCrud()
    {
        // Two random design-change ids: dc gets two mappings and other gets one.
        var (dc, other) = (Random.Shared.NextInt64(1, long.MaxValue), Random.Shared.NextInt64(1, long.MaxValue));
        Assert.True((await _user.Ok("ChangeImpactMapping/AddList", new[] { new { dcId = dc, itId = 1, impactTypeName = "cost" }, new { dcId = dc, itId = 2, impactTypeName = "time" } })).GetBoolean());
        Assert.True((await _user.Ok("ChangeImpactMapping/Set", new { dcId = other, itId = 3, impactTypeName = "scope" })).GetBoolean());

        Assert.Equal(2, (await _user.Ok($"ChangeImpactMapping/GetListByDCId?DcId={dc}")).GetArrayLength());
        // The id list names dc twice, but the expected count is 3 (two rows for dc plus one for
        // other), so a repeated id must not return its rows twice.
        Assert.Equal(3, (await _user.Ok("ChangeImpactMapping/GetListByDCIds", new[] { dc, other, dc })).GetArrayLength());
        // Page 2 at size 1 holds one item only because at least two mappings exist by now.
        Assert.Equal(1, (await _user.Ok("ChangeImpactMapping/page", new { pageNum = 2, pageSize = 1 })).GetProperty("items").GetArrayLength());
        var scope = (await app.Rows<ChangeImpactMapping>(m => m.DCId == other)).Single();
        Assert.Contains((await _user.Ok("ChangeImpactMapping/list", new { })).EnumerateArray(), m => m.GetProperty("id").GetInt64() == scope.Id);
        Assert.Equal("scope", (await _user.Ok($"ChangeImpactMapping/Get?id={scope.Id}", method: HttpMethod.Get)).GetProperty("impactTypeName").GetString());
        // Only impactContext is sent, so the following assertion expects impactTypeName to stay
        // "scope".
        await _user.Ok("ChangeImpactMapping/Set", new { id = scope.Id, dcId = other, impactContext = "more scope" });
        Assert.Equal(("scope", "more scope"), (await app.Rows<ChangeImpactMapping>(m => m.Id == scope.Id)).Select(m => (m.ImpactTypeName, m.ImpactContext)).Single());

        // DeleteByDCId removes both dc mappings at once, and the row for other is left for the
        // single delete below.
        Assert.True((await _user.Ok($"ChangeImpactMapping/DeleteByDCId?DcId={dc}")).GetBoolean());
        Assert.Empty(await app.Rows<ChangeImpactMapping>(m => m.DCId == dc));
        Assert.True((await _user.Ok($"ChangeImpactMapping/Delete?id={scope.Id}", method: HttpMethod.Delete)).GetBoolean());
        await _user.Refused($"ChangeImpactMapping/Delete?id={scope.Id}", method: HttpMethod.Delete);
        // An empty list for AddList must be refused with a 400 message.
        await _user.Refused("ChangeImpactMapping/AddList", Array.Empty<object>());
    }

    [Fact]
    public async Task ChangeImpactMappings_OverCap()
    {
        var dc = Random.Shared.NextInt64(1, long.MaxValue);
        await app.Publish("RenneVik.SuCo.ChangeImpactMapping:Set", new SetChangeImpactMappingRequest { DCId = dc, ImpactTypeName = "cost" });
        await SucoApp.Eventually(async () => (await app.Rows<ChangeImpactMapping>(m => m.DCId == dc)).Count == 1, "CAP Set");
        var id = (await app.Rows<ChangeImpactMapping>(m => m.DCId == dc)).Single().Id;
        // The Sync targets the row created by the CAP Set through BusinessId and rewrites its
        // ImpactTypeName from "cost" to "time".
        await app.Publish("RenneVik.SuCo.ChangeImpactMapping:Sync", new SyncRequest<SetChangeImpactMappingRequest> { BusinessId = id, Data = new() { DCId = dc, ImpactTypeName = "time" } });
        await SucoApp.Eventually(async () => (await app.Rows<ChangeImpactMapping>(m => m.Id == id && m.ImpactTypeName == "time")).Count == 1, "CAP Sync");
        // A deleted-flagged Sync with no BusinessId answers status 0, and no "deleted" row may
        // appear.
        var answer = await app.SyncResult("RenneVik.SuCo.ChangeImpactMapping:Sync", new SyncRequest<SetChangeImpactMappingRequest> { IsDeleted = true, Data = new() { DCId = dc, ImpactTypeName = "deleted" } });
        Assert.Equal(0, answer.GetProperty("SyncStatus").GetInt32());
        Assert.Empty(await app.Rows<ChangeImpactMapping>(m => m.DCId == dc && m.ImpactTypeName == "deleted"));
        await app.Publish("RenneVik.SuCo.ChangeImpactMapping:Delete", new KeyChangeImpactMappingRequest { Id = id });
        await SucoApp.Eventually(async () => (await app.Rows<ChangeImpactMapping>(m => m.Id == id)).Count == 0, "CAP Delete");
    }

    [Fact]
    public async Task CheckAnnotations_UpdateKeepsUnsentColumns_PageAndDelete()
    {
        // A GUID title lets the test find exactly its own annotation.
        var title = Guid.NewGuid().ToString("N");
        Assert.True((await _user.Ok("CheckAnnotation/Set", new { title, content = "kept" })).GetBoolean());
        var first = (await app.Rows<CheckAnnotation>(a => a.Title == title)).Single();
        // The pause makes a fresh CreateTime differ from the first one, so overwriting it on
        // update would fail the tuple assertion.
        await Task.Delay(20);
        // Only id and title are sent, so content, CreateTime and CreateBy must survive the update.
        Assert.True((await _user.Ok("CheckAnnotation/Set", new { id = first.Id, title = title + "!" })).GetBoolean());
        var updated = (await app.Rows<CheckAnnotation>(a => a.Id == first.Id)).Single();
        Assert.Equal((title + "!", "kept", first.CreateTime, 1L), (updated.Title, updated.Content, updated.CreateTime, updated.CreateBy));

        // A second annotation gets a higher Id, so under "Id desc" it takes page 1 and the first
        // annotation becomes the single item on page 2.
        await _user.Ok("CheckAnnotation/Set", new { title = title + "2" });
        var page = await _user.Ok("CheckAnnotation/page", new { pageNum = 2, pageSize = 1, sort = "Id desc" });
        var all = (await _user.Ok("CheckAnnotation/list", new { })).GetArrayLength();
        // totalCount counts every annotation and matches the unfiltered list length, not the page
        // size.
        Assert.Equal(all, page.GetProperty("totalCount").GetInt64());
        Assert.Equal(first.Id, page.GetProperty("items").EnumerateArray().Single().GetProperty("id").GetInt64());
        Assert.Equal("kept", (await _user.Ok($"CheckAnnotation/Get?id={first.Id}", method: HttpMethod.Get)).GetProperty("content").GetString());

        Assert.True((await _user.Ok($"CheckAnnotation/Delete?id={first.Id}", method: HttpMethod.Delete)).GetBoolean());
        // After deletion the second delete is refused, and the returned message must match this
        // exact text.
        Assert.Equal("数据不存在", await _user.Refused($"CheckAnnotation/Delete?id={first.Id}", method: HttpMethod.Delete));
    }

    [Fact]
    public async Task CheckAnnotations_SyncStoresAndAnswersWithTheNewId_OverCap()
    {
        var (title, topic) = (Guid.NewGuid().ToString("N"), "test.annotation." + Guid.NewGuid().ToString("N"));
        // A Sync without BusinessId inserts a new annotation, and its answer goes to a topic
        // unique to this test.
        await app.Publish("RenneVik.SuCo.CheckAnnotation:Sync", new SyncRequest<SetCheckAnnotationRequest> { TableName = "a", Id = 9, Data = new() { Title = title }, ResultEventId = topic });
        await SucoApp.Eventually(async () => (await app.Published(topic)).Count == 1, "sync result");
        var id = (await app.Rows<CheckAnnotation>(a => a.Title == title)).Single().Id;
        // The answer's BusinessId must be the id of the row the Sync just created.
        Assert.Equal(id, (await app.Published(topic)).Single().GetProperty("BusinessId").GetInt64());

        await app.Publish("RenneVik.SuCo.CheckAnnotation:Set", new SetCheckAnnotationRequest { Id = id, Title = title, Content = "set" });
        await SucoApp.Eventually(async () => (await app.Rows<CheckAnnotation>(a => a.Id == id && a.Content == "set")).Count == 1, "CAP Set");
        await app.Publish("RenneVik.SuCo.CheckAnnotation:Delete", new KeyCheckAnnotationRequest { Id = id });
        await SucoApp.Eventually(async () => (await app.Rows<CheckAnnotation>(a => a.Id == id)).Count == 0, "CAP Delete");
    }

    [Fact]
    public async Task DesignChanges_OverCap_AndHttp()
    {
        // The first 20 hex characters of a fresh GUID give a change number that no other test
        // uses.
        var number = Guid.NewGuid().ToString("N")[..20];
        await app.Publish("RenneVik.SuCo.DesignChange:Set", new SetDesignChangeRequest { ChangeNo = number, Title = "move wall" });
        await SucoApp.Eventually(async () => (await app.Rows<DesignChange>(d => d.ChangeNo == number)).Count == 1, "CAP Set");
        var id = (await app.Rows<DesignChange>(d => d.ChangeNo == number)).Single().Id;

        await app.Publish("RenneVik.SuCo.DesignChange:SetStatus", new SetProjectReportInspectionStatusRequest { Id = id, Status = 2 });
        await SucoApp.Eventually(async () => (await app.Rows<DesignChange>(d => d.Id == id && d.Status == 2)).Count == 1, "CAP SetStatus");
        await app.Publish("RenneVik.SuCo.DesignChange:Sync", new SyncRequest<SetDesignChangeRequest> { BusinessId = id, Data = new() { ChangeNo = number, Title = "synced" } });
        await SucoApp.Eventually(async () => (await app.Rows<DesignChange>(d => d.Id == id && d.Title == "synced")).Count == 1, "CAP Sync");

        // The HTTP Set leaves out title, so the later assertion expects the CAP-synced "synced"
        // title to remain beside the new reasonChange.
        Assert.True((await _user.Ok("DesignChange/Set", new { id, changeNo = number, reasonChange = "site" })).GetBoolean());
        Assert.True((await _user.Ok("DesignChange/SetStatus", new { id, status = 3 })).GetBoolean());
        // Status 3 comes from the HTTP SetStatus, which overrides the 2 that was set over CAP.
        Assert.Equal((3, "synced", "site"), (await app.Rows<DesignChange>(d => d.Id == id)).Select(d => (d.Status, d.Title, d.ReasonChange)).Single());

        await app.Publish("RenneVik.SuCo.DesignChange:Delete", new KeyDesignChangeRequest { Id = id });
        await SucoApp.Eventually(async () => (await app.Rows<DesignChange>(d => d.Id == id)).Count == 0, "CAP Delete");
        // Once the CAP Delete has removed the row, the HTTP delete of the same id is refused.
        await _user.Refused($"DesignChange/Delete?id={id}", method: HttpMethod.Delete);
    }
}
