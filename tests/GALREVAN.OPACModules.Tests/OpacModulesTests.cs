using System.Net;
using System.Net.Http.Json;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using PortalHost;

namespace GALREVAN.OPACModules.Tests;

/// <summary>
/// Các khối và thao tác của module OPAC, qua cổng thay thế (stubs/PortalHost) với danh mục mẫu của nó.
/// </summary>
public class OpacModulesTests(WebApplicationFactory<Program> factory) : IClassFixture<WebApplicationFactory<Program>>
{
    /// <summary>
    /// The ids are kept as text so they can go straight into URLs and JSON bodies, and into
    /// InlineData attributes, which need constants; each reader id is named for the card case it is
    /// expected to reach.
    /// </summary>
    private const string Kieu = "b0000000-0000-0000-0000-000000000001";
    private const string ReaderApproved = "d0000000-0000-0000-0000-000000000001";
    private const string ReaderDisabled = "d0000000-0000-0000-0000-000000000002";
    private const string ReaderOtherWarehouse = "d0000000-0000-0000-0000-000000000003";
    private const string ReaderWithoutCard = "d0000000-0000-0000-0000-000000000004";

    /// <summary>
    /// With a null userId the client stays anonymous; otherwise the sign-in response sets the auth
    /// cookie, which the factory's client keeps by default, so every later request from this client
    /// runs as that reader. The optional host lets a test sign in on a separately configured
    /// portal.
    /// </summary>
    private async Task<HttpClient> Reader(string? userId, WebApplicationFactory<Program>? host = null)
    {
        var client = (host ?? factory).CreateClient();
        if (userId != null)
        {
            (await client.GetAsync($"/dang-nhap?userId={userId}")).EnsureSuccessStatusCode();
        }
        return client;
    }

    /// <summary>
    /// EnsureSuccessStatusCode throws on any error status, so callers only ever see the HTML of a
    /// successful action; the failing LoadFlipBook call is checked without this helper.
    /// </summary>
    private static async Task<string> Post(HttpClient client, string action, object body)
    {
        var response = await client.PostAsJsonAsync($"/LibraryBookList/{action}", body);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadAsStringAsync();
    }

    [Fact]
    public async Task SearchResults_KeywordCollectionQueryFilterAndPaging()
    {
        var client = factory.CreateClient();
        const string search = "/thu-vien/ket-qua-tim-kiem.html";

        // A lowercase keyword still has to find the title that is written with a capital, so the
        // match must ignore case.
        var keyword = await client.GetStringAsync(search + "?keyword=kiều");
        Assert.Contains($"<a href=\"/thu-vien/filenet-record.html?id={Kieu}\">Truyện Kiều</a>", keyword);
        Assert.DoesNotContain("Số đỏ", keyword);

        var collection = await client.GetStringAsync(search + "?collectionId=c0000000-0000-0000-0000-000000000002");
        Assert.Contains("<h2>Lịch sử</h2>", collection);
        Assert.Contains("Đại Việt sử ký toàn thư", collection);
        Assert.DoesNotContain("Truyện Kiều", collection);

        // Author is not in LibraryHelper's list parameters, so BuildPropertiesFilters turns it
        // into a Property filter, and the search keeps only nodes whose Author field matches the
        // value.
        var filtered = await client.GetStringAsync(search + "?Author=Nam%20Cao");
        Assert.Contains("Chí Phèo", filtered);
        Assert.DoesNotContain("Truyện Kiều", filtered);

        // With size=2, Catalogue.Page computes TotalPages = (count + 1) / 2, so "Trang 2 / 2"
        // holds only when 3 or 4 books match. The previous-page link must keep sort and size and
        // change only page, with & written as &amp; inside the HTML attribute.
        var paged = await client.GetStringAsync(search + "?sort=-Code&size=2&page=2");
        Assert.Contains("Trang 2 / 2", paged);
        Assert.Contains("Chí Phèo", paged);
        Assert.DoesNotContain("Số đỏ", paged);
        Assert.Contains("?sort=-Code&amp;size=2&amp;page=1\">Trang trước", paged);
    }

    [Fact]
    public async Task DetailPage_ShowsTheBookWithItsParts_OrTheModuleWithoutId()
    {
        var client = factory.CreateClient();

        var page = await client.GetStringAsync($"/thu-vien/filenet-record.html?id={Kieu}");
        Assert.Contains("<h1>Truyện Kiều</h1>", page);
        Assert.Contains("collectionId=c0000000-0000-0000-0000-000000000001\">Văn học</a> › <span>Truyện Kiều</span>", page);
        Assert.Contains("<td>TK-001-04</td>", page);
        Assert.Contains("<a href=\"/tep-tin/f0000000-0000-0000-0000-000000000001\">", page);
        Assert.Contains("<th>245$a</th><td>Truyện Kiều</td>", page);
        Assert.Contains("Truyện Kiều. — Nguyễn Du. — Hà Nội", page);
        Assert.Contains("data:image/png;base64,", page);

        // Without an id the detail page must still render the module's own heading instead of
        // failing.
        Assert.Contains("<h2>Chi tiết sách</h2>", await client.GetStringAsync("/thu-vien/filenet-record.html"));
    }

    [Fact]
    public async Task BlocksPage_RendersEachBlock_LoginLinkOnlyWhenSignedOut()
    {
        var url = $"/thu-vien/khoi-chi-tiet.html?id={Kieu}";

        // The anonymous client is checked first for the login prompt; the signed-in approved
        // reader below must not see it.
        var page = await (await Reader(null)).GetStringAsync(url);
        Assert.Contains("› <span>Truyện Kiều</span>", page);
        Assert.Contains("<h1>Truyện Kiều</h1>", page);
        Assert.Contains("<td>TK-001-01</td><td>kho-muon</td><td>Được mượn</td>", page);
        Assert.Contains("<td>TK-001-04</td><td>kho-doc</td><td>Không được mượn</td>", page);
        Assert.Contains("Đăng nhập để mượn sách", page);
        Assert.Contains("data:image/png;base64,", page);
        Assert.Contains("<figcaption>Truyện Kiều</figcaption>", page);

        Assert.DoesNotContain("Đăng nhập để mượn sách", await (await Reader(ReaderApproved)).GetStringAsync(url));
    }

    [Fact]
    public async Task PostActions_ReturnTheirPartials()
    {
        var client = factory.CreateClient();
        var record = new { id = Kieu };

        Assert.Contains("<h1>Truyện Kiều</h1>", await Post(client, "GetBookDetailInformation", record));
        Assert.Contains("<th>260$b</th><td>Văn học</td>", await Post(client, "GetBookDetailInformation21", record));
        Assert.Contains("Hà Nội. — Văn học. — 2015", await Post(client, "GetBookDetailInformationISBD", record));
        // LoadFlipBook takes the file address itself as a JSON string body, and the partial embeds
        // that address as the viewer's source.
        Assert.Contains("src=\"/tep-tin/f0000000-0000-0000-0000-000000000001\"",
            await Post(client, "LoadFlipBook", "/tep-tin/f0000000-0000-0000-0000-000000000001"));
        // An empty address has to be refused with 400 rather than rendered.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.PostAsJsonAsync("/LibraryBookList/LoadFlipBook", "")).StatusCode);
    }

    /// <summary>
    /// Each row gives a reader, a copy code and the text expected in that copy's row. The same
    /// verdict must come from the GetVariantsView partial and from the full detail page, so the two
    /// paths cannot disagree on a borrowing rule. The last row adds the reading-room warehouse to
    /// the lendable list.
    /// </summary>
    [Theory]
    [InlineData(null, "TK-001-03", "Bạn chưa đăng nhập")]
    [InlineData(ReaderWithoutCard, "TK-001-03", "Bạn đọc chưa có thẻ thư viện")]
    [InlineData(ReaderOtherWarehouse, "TK-001-01", "thẻ thư viện của bạn không được mượn được sách kho này")]
    [InlineData(ReaderDisabled, "TK-001-03", "Thẻ bị vô hiệu hóa")]
    [InlineData(ReaderApproved, "TK-001-01", "Bạn đã đặt mượn sách này")]
    [InlineData(ReaderOtherWarehouse, "TK-001-04", "Kho này không được mượn sách mang về")]
    [InlineData(ReaderApproved, "TK-001-02", "Sách đang được mượn bởi bạn đọc khác")]
    [InlineData(ReaderApproved, "TK-001-03", "<td>Được mượn</td>")]
    [InlineData(ReaderApproved, "TK-001-03", "<td>Được mượn</td>", "kho-muon,kho-doc")]
    public async Task BorrowingRules_SameVerdictFromGetVariantsViewAndDetailPage(string? userId, string copy, string verdict,
        string warehouseIds = "kho-muon")
    {
        var host = factory;
        if (warehouseIds != "kho-muon")
        {
            // Một cổng riêng, có trang chi tiết sách (Pages[2]) cấu hình các kho cho mượn là warehouseIds.
            host = factory.WithWebHostBuilder(_ => { });
            var pages = host.Services.GetRequiredService<List<PortalPage>>();
            pages[2] = pages[2] with { Modules = [new("LibraryBookDetailPage",
                $"{{\"ModuleConfig\":[{{\"FieldName\":\"WarehouseIds\",\"FieldValue\":\"{warehouseIds}\"}}]}}")] };
        }
        var client = await Reader(userId, host);

        var variants = await Post(client, "GetVariantsView", new { filenetRecordId = Kieu, warehouseids = warehouseIds });
        var page = await client.GetStringAsync($"/thu-vien/filenet-record.html?id={Kieu}");

        foreach (var html in new[] { variants, page })
        {
            // The lazy .*? stops at the first </tr> after that copy's code cell, and without
            // Singleline the row must sit on one line. If no row matches, Value is empty and
            // Contains fails.
            Assert.Contains(verdict, Regex.Match(html, $"<tr><td>{copy}</td>.*?</tr>").Value);
        }
    }
}
