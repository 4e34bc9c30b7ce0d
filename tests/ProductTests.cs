/*
 * Runs each admin task through a fresh Browser and checks the HTML it gets back, following the
 * page's own order: open, Edit, change the drop-down lists, click grid buttons, save. Products get
 * unique names so that tests can share one database and still find their own rows in the lists.
 * Uploads are checked by downloading the stored file and comparing it byte for byte.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>What an admin does on the Product Master pages, run against the started site.</summary>
public class ProductTests
{
    /// <summary>
    /// The same eight bytes are the content of every uploaded file, so any download can be compared
    /// with them.
    /// </summary>
    private static readonly byte[] Png = { 137, 80, 78, 71, 13, 10, 26, 10 };
    private readonly Browser _browser = new Browser();

    /// <summary>
    /// Twelve hex characters of a new Guid keep names from clashing between tests and between runs.
    /// </summary>
    private static string Unique(string name) => name + Guid.NewGuid().ToString("N").Substring(0, 12);

    /// <summary>
    /// A new client without the session cookie; GetByteArrayAsync throws when the answer is not a
    /// success, which the refused-upload checks rely on.
    /// </summary>
    private static byte[] Download(string url) => new HttpClient().GetByteArrayAsync("http://127.0.0.1:8080/" + url).Result;

    /// <summary>Saves a new product through the form and answers its ProductID, read from the list's link.</summary>
    private int SaveNew(string name, params (string, object)[] set)
    {
        _browser.Get("Admin/AddProduct.aspx?ProductID=0");
        // The name is added last, so it overrides any txtProduct value in set.
        _browser.Post(_browser.Name("btnSave"), set.Append(("txtProduct", name)).ToArray());
        Assert.Equal("/Admin/AdminProductMaster.aspx", _browser.Page.AbsolutePath);
        // The unique name makes the list's link to this product the only match.
        return int.Parse(Regex.Match(_browser.Html, "ProductID=(\\d+)'>" + name + "<").Groups[1].Value);
    }

    /// <summary>Opens the product, clicks Edit and picks Has size "True", which shows the features and the sizes.</summary>
    private void OpenWithPanels(int id)
    {
        _browser.Get("Admin/AddProduct.aspx?ProductID=" + id);
        _browser.Post(_browser.Name("btnEdit"));
        // HasChild False with HasSize True is the combination under which the features, optional
        // features and sizes buttons all appear, as HasChildAndHasSizeChooseThePanels shows.
        _browser.Post(_browser.Name("ddlhasSize"), ("ddlHasChild", "False"), ("ddlhasSize", "True"));
    }

    [Fact]
    public void NewProductFormOffersTopLevelParentsAndEditorUpload()
    {
        string top = Unique("Top"), child = Unique("Child");
        // The child gets top as its parent, so the parent list should offer top but not the child.
        SaveNew(child, ("ddlshowParent", SaveNew(top).ToString()));

        _browser.Get("Admin/AddProduct.aspx?ProductID=0");
        Assert.Contains(">Product Master</span>", _browser.Html);
        string parents = Regex.Match(_browser.Html, "ddlshowParent\">(.*?)</select>", RegexOptions.Singleline).Groups[1].Value;
        Assert.StartsWith("<option value=\"0\">---Select---</option>", parents.Trim());
        Assert.Contains(top, parents);
        Assert.DoesNotContain(child, parents);
        // One upload URL appears for each of the four rich-text editors: description, uses,
        // features and optional features.
        Assert.Equal(4, Regex.Matches(_browser.Html, "filebrowserImageUploadUrl: '/UploadFile.ashx\\?ImagePath=/CkEditorStuff'").Count);
    }

    [Fact]
    public void SaveStoresNewProductWithItsImage()
    {
        string name = Unique("Pipe"), top = Unique("Top"), parent = SaveNew(top).ToString();
        int id = SaveNew(name, ("txtProductCode", "P-17"), ("chkFastMovers", "on"), ("ddlshowParent", parent), ("ddlHasChild", "True"), ("ddlhasSize", "True"),
            ("txtDescription", "<p>desc</p>"), ("CKEditorUses", "<p>uses</p>"), ("CKEditorControlFeatures", "<p>feat</p>"),
            ("CKEditorControlOptionalFeatures", "<p>opt</p>"), ("fileUploadMainProdImg", (name + ".PNG", Png)));
        // The image is stored under the name it was uploaded with, keeping the upper-case
        // extension.
        Assert.Equal(Png, Download("Upload/Products/" + name + ".PNG"));

        string html = _browser.Get("Admin/AddProduct.aspx?ProductID=" + id);
        // The rich-text fields come back HTML-encoded inside their textareas.
        foreach (string stored in new[] { "value=\"" + name + "\"", "value=\"P-17\"", "checked=\"checked\"", "selected=\"selected\" value=\"" + parent + "\">" + top + "<",
            "&lt;p&gt;desc", "&lt;p&gt;uses", "&lt;p&gt;feat", "&lt;p&gt;opt", ">" + name + ".PNG</span>" })
        {
            Assert.Contains(stored, html);
        }
        // One True each for HasChild and HasSize.
        Assert.Equal(2, Regex.Matches(html, "selected=\"selected\" value=\"True\"").Count);
        // The parent has no parent of its own, so the placeholder option is the one selected.
        Assert.Contains("selected=\"selected\" value=\"0\">---Select---<", _browser.Get("Admin/AddProduct.aspx?ProductID=" + parent));
    }

    [Fact]
    public void OpenedProductIsReadOnlyUntilEditAndKeepsItsImageOnRefusedUpload()
    {
        string name = Unique("Open");
        int id = SaveNew(name, ("fileUploadMainProdImg", (name + ".png", Png)));

        _browser.Get("Admin/AddProduct.aspx?ProductID=" + id);
        // An opened product starts with its inputs disabled, and Fields skips disabled inputs, so
        // Edit has to be posted before any change.
        Assert.Matches("value=\"" + name + "\" name=\"[^\"]*txtProduct\" disabled", _browser.Html);
        _browser.Post(_browser.Name("btnEdit"));
        Assert.DoesNotContain("disabled", _browser.Html);
        // The .txt file is refused, so the product keeps its .png and only the name changes.
        _browser.Post(_browser.Name("btnSave"), ("txtProduct", name + "x"), ("fileUploadMainProdImg", (name + ".txt", Png)));

        _browser.Get("Admin/AddProduct.aspx?ProductID=" + id);
        Assert.Contains("value=\"" + name + "x\"", _browser.Html);
        Assert.Contains(">" + name + ".png</span>", _browser.Html);
        Assert.ThrowsAny<Exception>(() => Download("Upload/Products/" + name + ".txt"));
    }

    [Fact]
    public void CancelReturnsToTheListWithoutSaving()
    {
        string name = Unique("Cancel");
        _browser.Get("Admin/AddProduct.aspx?ProductID=0");
        // A name is typed before Cancel to show that typed data is not saved.
        _browser.Post(_browser.Name("btnCancel"), ("txtProduct", name));
        Assert.Equal("/Admin/AdminProductMaster.aspx", _browser.Page.AbsolutePath);
        Assert.DoesNotContain(name, _browser.Html);
    }

    [Fact]
    public void FeaturesAddedToANewProductGoToItWhenItIsSaved()
    {
        // Features added before the product exists are stored under ProductID 0 and handed to the
        // product when it is saved.
        OpenWithPanels(0);
        _browser.Post(_browser.Name("btnaddFeatures"));
        int id = SaveNew(Unique("Handed"));

        OpenWithPanels(id);
        Assert.Single(_browser.Names("GrdFeatures\\S*ImgBanner"));
        OpenWithPanels(0);
        // The save moved every row stored under 0, so a new product's grid starts empty.
        Assert.Empty(_browser.Names("GrdFeatures\\S*ImgBanner"));
    }

    [Fact]
    public void HasChildAndHasSizeChooseThePanels()
    {
        _browser.Get("Admin/AddProduct.aspx?ProductID=" + SaveNew(Unique("Panels")));
        _browser.Post(_browser.Name("btnEdit"));
        Assert.DoesNotContain("btnaddFeatures", _browser.Html);

        _browser.Post(_browser.Name("ddlhasSize"), ("ddlHasChild", "False"), ("ddlhasSize", "True"));
        Assert.Contains("btnAddSizes", _browser.Html);
        Assert.DoesNotContain("trproductCode", _browser.Html);
        Assert.Contains("alert('No Records Found of Features')", _browser.Html);

        _browser.Post(_browser.Name("ddlhasSize"), ("ddlhasSize", "False"));
        Assert.Contains("btnaddOptionalFeatures", _browser.Html);
        Assert.Contains("trproductCode", _browser.Html);
        Assert.DoesNotContain("btnAddSizes", _browser.Html);

        _browser.Post(_browser.Name("ddlHasChild"), ("ddlHasChild", "True"), ("ddlhasSize", "True"));
        Assert.DoesNotContain("btnaddOptionalFeatures", _browser.Html);
    }

    [Fact]
    public void FeaturesAreAddedEditedMovedAndDeleted()
    {
        OpenWithPanels(SaveNew(Unique("Feat")));
        _browser.Post(_browser.Name("btnaddFeatures"));
        // After these two clicks the grid has two rows, edited below as rows 0 and 1.
        _browser.Post(_browser.Name("btnAddFeature"));
        foreach (var (row, text) in new[] { (0, "first"), (1, "second") })
        {
            _browser.Post(_browser.Name("ImgBanner", row));
            // The popup is displayed only in the response in which its row's banner was clicked.
            Assert.Contains("pnlFeaturePopup\" style=\"display:block;", _browser.Html);
            _browser.Post(_browser.Name("btnSaveRecs"), ("txtFeatureDescription", text), ("FileUpload1", (text + ".gif", Png)));
        }
        Assert.Equal(Png, Download("Upload/FeatureBanners/second.gif"));
        _browser.Post(_browser.Name("ImgBanner", 1));
        Assert.Contains("value=\"second\"", _browser.Html);
        Assert.Contains(">second.gif</span>", _browser.Html);
        // The first row has no up button and the last no down button, so with two rows each
        // appears once.
        Assert.Single(_browser.Names("GrdFeatures\\S*btnup"));
        Assert.Single(_browser.Names("GrdFeatures\\S*btndown"));

        _browser.Post(_browser.Name("GrdFeatures\\S*btnup"));
        // The up button sits on the second row, so clicking it puts "second" first.
        Assert.True(_browser.Html.IndexOf("second") < _browser.Html.IndexOf("first"));
        _browser.Post(_browser.Name("ImgDelete"));
        // Each delete removes the first row; after two the grid is empty and the add button shows
        // again.
        _browser.Post(_browser.Name("ImgDelete"));
        Assert.Empty(_browser.Names("GrdFeatures\\S*ImgBanner"));
        Assert.Contains("btnaddFeatures", _browser.Html);
    }

    [Fact]
    public void OptionalFeaturesAreKeptApartAndMoved()
    {
        OpenWithPanels(SaveNew(Unique("Optional")));
        _browser.Post(_browser.Name("btnaddOptionalFeatures"));
        _browser.Post(_browser.Name("btnAddOptional"));
        _browser.Post(_browser.Name("ImgBanner1"));
        _browser.Post(_browser.Name("btnSaveRecs1"), ("txtOptionalDescription", "extra"));
        // The edited first row moves down to position 1, which is why "extra" follows the second
        // banner.
        _browser.Post(_browser.Name("GrdOptional\\S*btndown"));

        // Optional features never show in the features grid.
        Assert.Empty(_browser.Names("GrdFeatures\\S*ImgBanner"));
        Assert.Equal(2, _browser.Names("ImgBanner1").Count);
        Assert.Contains("extra", _browser.Html.Substring(_browser.Html.IndexOf(_browser.Name("ImgBanner1", 1))));
    }

    [Fact]
    public void SizesAreAddedEditedMovedAndDeleted()
    {
        OpenWithPanels(SaveNew(Unique("Sizes")));
        _browser.Post(_browser.Name("btnAddSizes"));
        _browser.Post(_browser.Name("btnAddSize"));
        _browser.Post(_browser.Name("ImgBanner2"));
        var fields = new[] { ("txtHasSizesProductName", "Elbow"), ("txtSizesProductCode", "E-1"), ("txtsizesproduct", "2in"), ("txtSizesProductGuage", "heavy"),
            ("txtSizesProductFeatures", "bends"), ("txtSizesProductPackQty", "12"), ("txtSizesProductUsedForText", "water") };
        _browser.Post(_browser.Name("btnSaveRecs2"), fields.Select(f => (f.Item1, (object)f.Item2)).Append(("FileUpload3", ("elbow.png", Png))).ToArray());
        // Moves the edited row from position 0 to 1, so it is row 1 when it is opened again.
        _browser.Post(_browser.Name("GrdProducts\\S*btndown"));

        _browser.Post(_browser.Name("ImgBanner2", 1));
        foreach (var (id, value) in fields)
        {
            // The gauge is stored as a number, so "heavy", which is not one, reads back as 0.
            Assert.Matches("value=\"" + (value == "heavy" ? "0" : value) + "\" name=\"[^\"]*" + id + "\"", _browser.Html);
        }
        Assert.Contains(">elbow.png</span>", _browser.Html);
        _browser.Post(_browser.Name("ImgDelete2"));
        _browser.Post(_browser.Name("ImgDelete2"));
        Assert.Empty(_browser.Names("GrdProducts\\S*ImgBanner2"));
    }

    [Fact]
    public void EditorUploadStoresImagesOnlyAndCallsTheEditorBack()
    {
        var http = new HttpClient();
        foreach (string file in new[] { Unique("photo") + ".JPG", Unique("notes") + ".txt" })
        {
            var form = new MultipartFormDataContent { { new ByteArrayContent(Png), "upload", file } };
            // The CKEditorFuncNum value, 7 here, must come back as the first argument of
            // callFunction.
            string answer = http.PostAsync("http://127.0.0.1:8080/UploadFile.ashx?ImagePath=/CkEditorStuff&CKEditor=x&CKEditorFuncNum=7", form)
                .Result.Content.ReadAsStringAsync().Result;
            // The .JPG upload is accepted despite its upper-case extension, while the .txt one
            // gets an empty URL and a message beginning "Only".
            if (file.EndsWith(".JPG"))
            {
                Assert.Contains("callFunction(7, '/CkEditorStuff/" + file + "', '')", answer);
                Assert.Equal(Png, Download("CkEditorStuff/" + file));
            }
            else
            {
                Assert.Matches("callFunction\\(7, '', 'Only", answer);
                Assert.ThrowsAny<Exception>(() => Download("CkEditorStuff/" + file));
            }
        }
    }
}
