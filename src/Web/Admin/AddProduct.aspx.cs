/*
 * Backs an admin page that edits one product, chosen by the ProductId query-string value, along
 * with its feature lists and size variants. On first load it fills the parent dropdown, locks the
 * fields when the id is nonzero, and sets the editor upload URLs. On every request it builds a
 * ProductDetailsPresenter with this page as its view, and the presenter reads and writes the
 * product through the view properties. The feature, optional-feature and size grids are saved,
 * deleted and reordered directly through AdObjComm, and each such action rebinds the grids it
 * touches. Uploaded images are saved under folders in ~/Upload, and their file names are kept in
 * labels that the later save calls read.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using AlravanMVP.View;
using MVPClassLib.DataAccess;
using MVPClassLib.General;
using System.Data.SqlClient;
using AlravanMVP.Presenters;
using AlravanMVP.General;

public partial class Admin_AddProduct : System.Web.UI.Page, IProductDetailsView
{
    /// <summary>
    /// Assigned at the end of every Page_Load. Postback event handlers such as SaveButtonClicked
    /// run after Page_Load, so they can call it.
    /// </summary>
    ProductDetailsPresenter _PDP;
    /// <summary>
    /// Exposed through errorMessage, whose setter can replace this instance.
    /// </summary>
    Message ErrMsg = new Message();

    /// <summary>
    /// Feeds the parent dropdown and the three grids, and performs every save, delete and reorder
    /// for features and sizes. It uses its own DataAccess instance, separate from the presenter's.
    /// </summary>
    AlravanMVP.General.AdminCommonFunctions AdObjComm = new AlravanMVP.General.AdminCommonFunctions(new DataAccess("DBServer", "DBCredential"));

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The master page must contain a Label with this exact id. Otherwise FindControl
            // returns null and the next line throws a NullReferenceException.
            Label lbl = (Label)Master.FindControl("lblPageHEading");
            lbl.Text = "Product Master";
            FillParent();
            // The ProductId key must be present and numeric, or this line throws. A nonzero id
            // opens an existing product with its fields read-only until EditButtonClicked unlocks
            // them. Zero leaves them editable for a new product.
            if (Convert.ToInt32(Request.QueryString["ProductId"].ToString()) != 0)
            {
                EnableDisableControl(false);
            }
            SetEditorPath();
        }
        // Built after FillParent, so on first load the parent list already holds its items when
        // the presenter is created. The last argument is true only on that first request.
        _PDP = new ProductDetailsPresenter(this, new DataAccess("DBServer", "DBCredential"), !IsPostBack);
    }

    private void SetEditorPath()
    {
        // Collapsing "//" handles a root application. With ApplicationPath "/", the raw
        // "//UploadFile.ashx?ImagePath=//CkEditorStuff" becomes
        // "/UploadFile.ashx?ImagePath=/CkEditorStuff". With "/shop" nothing changes. All four
        // editors get the same URL.
        this.txtDescription.config.filebrowserImageUploadUrl = (Request.ApplicationPath + "/UploadFile.ashx?ImagePath=" + Request.ApplicationPath + "/CkEditorStuff").Replace("//", "/");
        this.CKEditorUses.config.filebrowserImageUploadUrl = (Request.ApplicationPath + "/UploadFile.ashx?ImagePath=" + Request.ApplicationPath + "/CkEditorStuff").Replace("//", "/");
        this.CKEditorControlOptionalFeatures.config.filebrowserImageUploadUrl = (Request.ApplicationPath + "/UploadFile.ashx?ImagePath=" + Request.ApplicationPath + "/CkEditorStuff").Replace("//", "/");
        this.CKEditorControlFeatures.config.filebrowserImageUploadUrl = (Request.ApplicationPath + "/UploadFile.ashx?ImagePath=" + Request.ApplicationPath + "/CkEditorStuff").Replace("//", "/");
    }
    /// <summary>
    /// Toggles the name, fast-mover flag, parent and hierarchy dropdowns, main image upload and the
    /// four rich editors. The product code box and the grids are not included.
    /// </summary>
    private void EnableDisableControl(Boolean Bval)
    {
        txtProduct.Enabled = Bval;
        chkFastMovers.Enabled = Bval;
        ddlshowParent.Enabled = Bval;
        ddlHasChild.Enabled = Bval;
        ddlhasSize.Enabled = Bval;
        fileUploadMainProdImg.Enabled = Bval;
        txtDescription.Enabled = Bval;
        CKEditorUses.Enabled = Bval;
        CKEditorControlFeatures.Enabled = Bval;
        CKEditorControlOptionalFeatures.Enabled = Bval;

    }
    private void FillParent()
    {
        // Only rows whose ParentID is 0 are offered as parents, so a product can be placed under a
        // top-level product only.
        DataView dv = AdObjComm.GetProductsMaster().DefaultView;
        dv.RowFilter = "ParentID=0";
        ddlshowParent.DataSource = dv;
        ddlshowParent.DataTextField = "Product";
        ddlshowParent.DataValueField = "ProductId";
        ddlshowParent.DataBind();
        // The "---Select---" placeholder maps to parent 0. When editing, the presenter then selects
        // the stored parent through ParentId.
        ddlshowParent.Items.Insert(0, new ListItem("---Select---", "0"));
    }

    #region IButtonEvents Region

    /// <summary>
    /// Add and Delete do no work on this page and just report true to the caller.
    /// </summary>
    public bool AddButtonClicked()
    {
        return true;
    }

    public bool EditButtonClicked()
    {
        // Unlocks the fields that Page_Load locked for an existing product.
        EnableDisableControl(true);
        return true;
    }

    public bool DeleteButtonClicked()
    {
        return true;
    }

    public bool SaveButtonClicked()
    {
        // The upload runs first so lblProductmainImage already holds the new file name when the
        // presenter reads productMainImage during Save.
        UploadMainProductImage();
        _PDP.Save();
        EnableDisableControl(false);
        // Response.Redirect with one argument ends the request, so the return below is not reached
        // in the normal path.
        Response.Redirect("AdminProductMaster.aspx");
        return true;
    }
    private void UploadMainProductImage()
    {
        // Without a posted file, the label keeps its current name and the stored image stays as it
        // was.
        if (fileUploadMainProdImg.HasFile)
        {
            string Extension;
            // The extension is lowercased before the checks, so "Photo.JPG" yields ".jpg" and is
            // accepted.
            Extension = System.IO.Path.GetExtension(fileUploadMainProdImg.FileName).ToLower();

            if (Extension == ".jpg" || Extension == ".gif" || Extension == ".bmp" || Extension == ".jpeg" || Extension == ".png")
            {
                // GetFileName drops any client directory part, so "C:\pics\a.png" becomes "a.png".
                // That bare name is both shown in the label and used as the file name under
                // ~/Upload/Products/.
                string FileValue = System.IO.Path.GetFileName(fileUploadMainProdImg.FileName);
                lblProductmainImage.Text = FileValue;
                fileUploadMainProdImg.SaveAs(Server.MapPath("~/Upload/Products/") + lblProductmainImage.Text);

            }
            else
            {
                // A rejected extension only shows the error label. The image label is left
                // unchanged, so the previous file name is what gets saved.
                lblerror.Visible = true;
            }
        }
    }

    public bool CancelButtonClicked()
    {
        Response.Redirect("AdminProductMaster.aspx");
        return true;
    }
    #endregion IButtonEvents Region

    #region IView Region

    public string Description
    {
        get
        {
            return txtDescription.Text;
        }
        set
        {
            txtDescription.Text = value;
        }
    }
    public bool HasChild
    {
        // The dropdown item values must be exactly "True" and "False". The setter writes
        // bool.ToString(), and ShowFeaturePanel compares against the same strings.
        get { return ddlHasChild.SelectedValue == "True"; }
        set { ddlHasChild.SelectedValue = value.ToString(); }
    }

    public bool HasSize
    {
        get { return ddlhasSize.SelectedValue == "True"; }
        set { ddlhasSize.SelectedValue = value.ToString(); }
    }


    public string Product
    {
        get { return txtProduct.Text; }
        set { txtProduct.Text = value; }
    }

    public string ProductCode
    {
        get { return txtProductCode.Text; }
        set { txtProductCode.Text = value; }
    }

    public int ProductId
    {
        // Read from the URL on every access and throws if the value is not an integer. The empty
        // setter means the id can only change by loading a different URL.
        get { return Convert.ToInt32(Request.QueryString["ProductID"].ToString()); }
        set
        {

        }
    }


    public int ParentId
    {
        // String2Int turns the selected value into an int, so the "---Select---" item reads as 0.
        get { return MVPClassLib.General.Util.String2Int(ddlshowParent.SelectedItem.Value); }
        set
        {
            // Setting SelectedValue to a value not in a filled list throws
            // ArgumentOutOfRangeException, which is why FillParent must run first.
            ddlshowParent.SelectedValue = value.ToString();

        }
    }

    public System.Data.DataTable dtProductFeatureMaster
    {
        get
        {
            // Every read re-queries the database and stores the fresh first table in StateManager
            // before returning it. A value assigned through the setter is therefore replaced on
            // the next read.
            MVPClassLib.General.StateManager.SaveState("dtProductFeatureMaster", AdObjComm.GetProductFeatureMaster(ProductId).Tables[0]);
            return MVPClassLib.General.StateManager.GetState<System.Data.DataTable>("dtProductFeatureMaster");
        }
        set { MVPClassLib.General.StateManager.SaveState("dtProductFeatureMaster", value); }
    }

    public System.Data.DataTable dtProductsHasSizes
    {
        get
        {
            // Same pattern as dtProductFeatureMaster: each read fetches the size rows again, so
            // BindProductGrid's two reads are two queries.
            MVPClassLib.General.StateManager.SaveState("dtProductsHasSizes", AdObjComm.GetHasSizesProducts(ProductId));
            return MVPClassLib.General.StateManager.GetState<System.Data.DataTable>("dtProductsHasSizes");
        }
        set { MVPClassLib.General.StateManager.SaveState("dtProductsHasSizes", value); }
    }

    public System.Data.DataTable dtProducts
    {
        get
        {
            // Unlike the two tables above, this one is loaded only when the key is absent. Later
            // reads reuse the stored table until the setter replaces it.
            if (!MVPClassLib.General.StateManager.Exist("dtProducts"))
            {
                MVPClassLib.General.StateManager.SaveState("dtProducts", AdObjComm.GetProductsMaster());

            }

            return MVPClassLib.General.StateManager.GetState<System.Data.DataTable>("dtProducts");
        }
        set { MVPClassLib.General.StateManager.SaveState("dtProducts", value); }
    }

    public void ClearVariables()
    {
        throw new NotSupportedException();
    }

    public int KeyId
    {
        get
        {
            throw new NotSupportedException();
        }
    }

    public int UserId
    {
        get
        {
            // Passes straight through to the logged-in user id held by CurrentUser.
            return MVPClassLib.General.CurrentUser.LoggedInUserId;
        }
        set
        {
            MVPClassLib.General.CurrentUser.LoggedInUserId = value;
        }
    }

    public int ProductFeaturesID
    {
        get
        {
            // Kept in ViewState so the id chosen when a popup opened survives the postback that
            // saves it. An unset value reads as -1, the same value the row-command handlers assign
            // before saving a new entry.
            if (ViewState["ProductFeaturesID"] == null)
            {
                ViewState["ProductFeaturesID"] = -1;
            }
            return (int)ViewState["ProductFeaturesID"];
        }
        set { ViewState["ProductFeaturesID"] = value; }
    }

    public int ProductHasSizeID
    {
        get
        {
            // Same ViewState pattern for size rows, also defaulting to -1.
            if (ViewState["ProductHasSizeID"] == null)
            {
                ViewState["ProductHasSizeID"] = -1;
            }
            return (int)ViewState["ProductHasSizeID"];
        }
        set { ViewState["ProductHasSizeID"] = value; }
    }

    public Message errorMessage
    {
        get
        {
            return ErrMsg;
        }
        set
        {
            ErrMsg = value;
        }
    }

    public bool validateUI()
    {
        return true;
    }
    public int ParentID
    {
        // Reads and writes the same dropdown as ParentId, with the same list rules.
        get { return MVPClassLib.General.Util.String2Int(ddlshowParent.SelectedItem.Value); }
        set
        {
            ddlshowParent.SelectedValue = value.ToString();

        }
    }

    public bool IsFastMovers
    {
        get { return chkFastMovers.Checked; }
        set { chkFastMovers.Checked = value; }
    }
    public string productMainImage
    {
        // Holds the bare file name set by UploadMainProductImage, or the name loaded for the
        // product.
        get { return lblProductmainImage.Text; }
        set { lblProductmainImage.Text = value; }
    }
    public string Uses
    {
        get
        {
            return CKEditorUses.Text;
        }
        set
        {
            CKEditorUses.Text = value;
        }
    }
    public string Features
    {
        get
        {
            return CKEditorControlFeatures.Text;
        }
        set
        {
            this.CKEditorControlFeatures.Text = value;
        }
    }
    public string OptionalFeatures
    {
        get
        {
            return CKEditorControlOptionalFeatures.Text;
        }
        set
        {
            this.CKEditorControlOptionalFeatures.Text = value;
        }
    }
    #endregion IView Region
    protected void ddlHasChild_SelectedIndexChanged(object sender, EventArgs e)
    {
        ShowFeaturePanel();
    }
    protected void ddlhasSize_SelectedIndexChanged(object sender, EventArgs e)
    {
        ShowFeaturePanel();
    }
    private void ShowFeaturePanel()
    {
        // Both "False" shows the features panel without the sizes grid and with the product code
        // row. HasSize alone shows features plus the sizes grid and hides the code row. HasChild
        // alone changes nothing, so earlier visibility stays. Both "True" hides the features
        // panel.
        if (ddlHasChild.SelectedItem.Value == "False" && ddlhasSize.SelectedItem.Value == "False")
        {
            pnlFeatures.Visible = true;
            GrdProducts.Visible = false;
            btnAddSizes.Visible = false;
            trproductCode.Visible = true;
            BindFeatureGrid();
        }
        else if (ddlHasChild.SelectedItem.Value == "False" && ddlhasSize.SelectedItem.Value == "True")
        {
            pnlFeatures.Visible = true;
            BindFeatureGrid();
            GrdProducts.Visible = true;
            trproductCode.Visible = false;
            BindProductGrid();

        }
        else if (ddlHasChild.SelectedItem.Value == "True" && ddlhasSize.SelectedItem.Value == "False")
        {

        }
        else
        {
            pnlFeatures.Visible = false;
        }
    }
    private void BindProductGrid()
    {
        // When there are rows, the grid is bound and its edge arrows trimmed. When there are none,
        // an alert is registered and the stand-alone add button is shown so a first size can still
        // be added.
        GrdProducts.DataSource = dtProductsHasSizes;
        GrdProducts.DataBind();
        if (dtProductsHasSizes.Rows.Count > 0)
        {
            btnAddSizes.Visible = false;
            ShowProductUpDown();
        }
        else
        {
            System.Web.UI.ScriptManager.RegisterStartupScript(this, GetType(), "", "alert('No Records Found of Sizes');", true);
            btnAddSizes.Visible = true;
        }
    }
    private void BindFeatureGrid()
    {
        DataView dvFeatures = dtProductFeatureMaster.DefaultView;
        // IsOptional is compared with a boolean literal in RowFilter syntax. Non-optional features
        // go to GrdFeatures here, and optional ones go to GrdOptional below.
        dvFeatures.RowFilter = "IsOptional=False";
        GrdFeatures.DataSource = dvFeatures;
        GrdFeatures.DataBind();
        // The count is read before the optional filter is applied below. An empty list shows the
        // stand-alone add button and a startup alert instead of trimming arrows.
        if (dvFeatures.Count > 0)
        {
            btnaddFeatures.Visible = false;
            ShowUpDown();
        }
        else
        {
            System.Web.UI.ScriptManager.RegisterStartupScript(this, GetType(), "", "alert('No Records Found of Features');", true);
            btnaddFeatures.Visible = true;
        }

        DataView dvFeaturesOptional = dtProductFeatureMaster.DefaultView;
        dvFeaturesOptional.RowFilter = "IsOptional=True";
        GrdOptional.DataSource = dvFeaturesOptional;
        GrdOptional.DataBind();
        if (dvFeaturesOptional.Count > 0)
        {
            btnaddOptionalFeatures.Visible = false;
            ShowOptionalUpDown();
        }
        else
        {
            System.Web.UI.ScriptManager.RegisterStartupScript(this, GetType(), "", "alert('No Records Found of Optional Features');", true);
            btnaddOptionalFeatures.Visible = true;
        }
    }

    /// <summary>
    /// Hides Up on the first row and Down on the last. With three rows, row 0 loses Up, row 2 loses
    /// Down and row 1 keeps both. With one row, both buttons are hidden. Each row template must
    /// contain btnup and btndown, or FindControl returns null and the cast throws.
    /// </summary>
    private void ShowUpDown()
    {
        if (GrdFeatures.Rows.Count > 0)
        {
            GridViewRow firstRow = GrdFeatures.Rows[0];
            Button btnUp = (Button)firstRow.FindControl("btnup");
            btnUp.Visible = false;

            GridViewRow lastRow = GrdFeatures.Rows[GrdFeatures.Rows.Count - 1];
            Button btnDown = (Button)lastRow.FindControl("btndown");
            btnDown.Visible = false;
        }

    }

    private void ShowProductUpDown()
    {
        if (GrdProducts.Rows.Count > 0)
        {
            GridViewRow firstRow = GrdProducts.Rows[0];
            Button btnUp = (Button)firstRow.FindControl("btnup");
            btnUp.Visible = false;

            GridViewRow lastRow = GrdProducts.Rows[GrdProducts.Rows.Count - 1];
            Button btnDown = (Button)lastRow.FindControl("btndown");
            btnDown.Visible = false;
        }

    }
    private void ShowOptionalUpDown()
    {
        if (GrdOptional.Rows.Count > 0)
        {
            GridViewRow firstRow = GrdOptional.Rows[0];
            Button btnUp = (Button)firstRow.FindControl("btnup");
            btnUp.Visible = false;

            GridViewRow lastRow = GrdOptional.Rows[GrdOptional.Rows.Count - 1];
            Button btnDown = (Button)lastRow.FindControl("btndown");
            btnDown.Visible = false;
        }

    }

    protected void ImgBanner_Click(object sender, EventArgs e)
    {
        ImageButton btn = (ImageButton)sender;
        // The row's id comes from a custom attribute on the image button. Storing it in
        // ProductFeaturesID makes the popup's later save update this row.
        ProductFeaturesID = Convert.ToInt32(btn.Attributes["ProductFeaturesID"]);

        DataView dvFeatures = dtProductFeatureMaster.DefaultView;
        dvFeatures.RowFilter = "ProductFeaturesID=" + ProductFeaturesID;
        // An id not found in the fresh table clears the popup fields instead of showing stale
        // text.
        if (dvFeatures.Count > 0)
        {
            txtFeatureDescription.Text = dvFeatures[0]["Description"].ToString();
            lblImageFile.Text = dvFeatures[0]["ImagePath"].ToString();
        }
        else
        {
            txtFeatureDescription.Text = "";
            lblImageFile.Text = "";
        }
        modalpopup.Show();
    }
    protected void ImgBanner1_Click(object sender, EventArgs e)
    {
        ImageButton btn = (ImageButton)sender;
        // Same flow as ImgBanner_Click, but it fills the optional-feature popup and shows a
        // different extender.
        ProductFeaturesID = Convert.ToInt32(btn.Attributes["ProductFeaturesID"]);

        DataView dvFeatures = dtProductFeatureMaster.DefaultView;
        dvFeatures.RowFilter = "ProductFeaturesID=" + ProductFeaturesID;
        if (dvFeatures.Count > 0)
        {
            txtOptionalDescription.Text = dvFeatures[0]["Description"].ToString();
            lblOptionalFileNames.Text = dvFeatures[0]["ImagePath"].ToString();
        }
        else
        {
            txtOptionalDescription.Text = "";
            lblOptionalFileNames.Text = "";
        }
        ModalPopupExtender1.Show();
    }
    protected void ImgBanner2_Click(object sender, EventArgs e)
    {
        ImageButton btn = (ImageButton)sender;
        ProductHasSizeID = Convert.ToInt32(btn.Attributes["ProductHasSizeID"]);

        DataView dvProducts = dtProductsHasSizes.DefaultView;
        // Size rows are matched on their ProductID column, so a size variant's id is its own
        // product id.
        dvProducts.RowFilter = "ProductID=" + ProductHasSizeID;
        if (dvProducts.Count > 0)
        {
            txtHasSizesProductName.Text = dvProducts[0]["Product"].ToString();
            txtSizesProductCode.Text = dvProducts[0]["ProductCode"].ToString();
            txtsizesproduct.Text = dvProducts[0]["Size"].ToString();
            txtSizesProductGuage.Text = dvProducts[0]["Guage"].ToString();
            txtSizesProductFeatures.Text = dvProducts[0]["Feature"].ToString();
            txtSizesProductPackQty.Text = dvProducts[0]["PackQty"].ToString();
            lblSizesProductImage.Text = dvProducts[0]["UsedForImage"].ToString();
            txtSizesProductUsedForText.Text = dvProducts[0]["UsedForText"].ToString();
        }
        else
        {
            txtHasSizesProductName.Text = "";
            txtSizesProductCode.Text = "";
            txtsizesproduct.Text = "";
            txtSizesProductGuage.Text = "";
            txtSizesProductFeatures.Text = "";
            txtSizesProductPackQty.Text = "";
            lblSizesProductImage.Text = "";
            txtSizesProductUsedForText.Text = "";
        }
        ModalPopupExtender2.Show();
    }

    /// <summary>
    /// Feature, optional-feature and size images all go to ~/Upload/FeatureBanners/, not the main
    /// product folder. Each uses the same extension list and bare-name rule as
    /// UploadMainProductImage.
    /// </summary>
    private void UploadFeatureImage()
    {
        if (FileUpload1.HasFile)
        {
            string Extension;
            Extension = System.IO.Path.GetExtension(FileUpload1.FileName).ToLower();

            if (Extension == ".jpg" || Extension == ".gif" || Extension == ".bmp" || Extension == ".jpeg" || Extension == ".png")
            {
                string FileValue = System.IO.Path.GetFileName(FileUpload1.FileName);
                lblImageFile.Text = FileValue;
                FileUpload1.SaveAs(Server.MapPath("~/Upload/FeatureBanners/") + lblImageFile.Text);

            }
            else
            {
                lblerror.Visible = true;
            }
        }
    }

    private void UploadOptionalFeatureImage()
    {
        if (FileUpload2.HasFile)
        {
            string Extension;
            Extension = System.IO.Path.GetExtension(FileUpload2.FileName).ToLower();

            if (Extension == ".jpg" || Extension == ".gif" || Extension == ".bmp" || Extension == ".jpeg" || Extension == ".png")
            {
                string FileValue = System.IO.Path.GetFileName(FileUpload2.FileName);
                lblOptionalFileNames.Text = FileValue;
                FileUpload2.SaveAs(Server.MapPath("~/Upload/FeatureBanners/") + lblOptionalFileNames.Text);

            }
            else
            {
                lblerror.Visible = true;
            }
        }
    }
    private void UploadHasProductSizesImage()
    {
        if (FileUpload3.HasFile)
        {
            string Extension;
            Extension = System.IO.Path.GetExtension(FileUpload3.FileName).ToLower();

            if (Extension == ".jpg" || Extension == ".gif" || Extension == ".bmp" || Extension == ".jpeg" || Extension == ".png")
            {
                string FileValue = System.IO.Path.GetFileName(FileUpload3.FileName);
                lblSizesProductImage.Text = FileValue;
                FileUpload3.SaveAs(Server.MapPath("~/Upload/FeatureBanners/") + lblSizesProductImage.Text);

            }
            else
            {
                lblerror.Visible = true;
            }
        }
    }
    protected void btnSaveRecs_Click(object sender, EventArgs e)
    {
        SaveFeatures();
    }

    protected void btnSaveRecs1_Click(object sender, EventArgs e)
    {
        SaveOptionalFeatures();
    }
    protected void btnSaveRecs2_Click(object sender, EventArgs e)
    {
        SaveProductHasSizes();
    }
    private void SaveFeatures()
    {
        // The upload runs first so lblImageFile holds the new name before it is saved. A rejected
        // or missing file keeps the name loaded when the popup opened.
        UploadFeatureImage();

        // The false argument marks the entry as non-optional. The id is either the one stored when
        // the popup opened or -1 from GrdFeatures_RowCommand.
        AdObjComm.SaveProductFeatureMaster(ProductFeaturesID, ProductId, false, lblImageFile.Text, txtFeatureDescription.Text);
        BindFeatureGrid();
    }
    private void SaveOptionalFeatures()
    {
        UploadOptionalFeatureImage();
        // Uses a separate AdObjComm method with the optional flag set to true, then rebinds both
        // feature grids.
        AdObjComm.SaveProductFeatureMasterIsOptional(ProductFeaturesID, ProductId, true, lblOptionalFileNames.Text, txtOptionalDescription.Text);
        BindFeatureGrid();
    }
    protected void btnaddFeatures_Click(object sender, EventArgs e)
    {
        SaveFeatures();
    }
    protected void btnaddOptionalFeatures_Click(object sender, EventArgs e)
    {
        SaveOptionalFeatures();
    }
    protected void btnAddSizes_Click(object sender, EventArgs e)
    {
        SaveProductHasSizes();
    }
    private void SaveProductHasSizes()
    {
        UploadHasProductSizesImage();
        // Gauge and pack quantity go through String2Int, while the other size fields are passed as
        // raw text. The image name is whatever UploadHasProductSizesImage left in
        // lblSizesProductImage.
        AdObjComm.SaveHasSizeaProducts(ProductHasSizeID, ProductId, txtHasSizesProductName.Text, txtSizesProductCode.Text, txtsizesproduct.Text, MVPClassLib.General.Util.String2Int(txtSizesProductGuage.Text), MVPClassLib.General.Util.String2Int(txtSizesProductPackQty.Text), lblSizesProductImage.Text, txtSizesProductUsedForText.Text, txtSizesProductFeatures.Text);
        // Both grids are rebound after a size change.
        BindProductGrid();
        BindFeatureGrid();
    }

    protected void DeleteProductFeaturesID(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        ImageButton btn = (ImageButton)sender;
        // The deleted id also stays in ViewState as the current feature id after this call.
        ProductFeaturesID = Convert.ToInt32(btn.Attributes["ProductFeaturesID"]);
        AdObjComm.DeleteProductFeaturesID(ProductFeaturesID);
        BindFeatureGrid();
    }
    protected void DeleteHasSizesProductById(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        ImageButton btn = (ImageButton)sender;
        ProductHasSizeID = Convert.ToInt32(btn.Attributes["ProductHasSizeID"]);
        AdObjComm.DeleteHasSizesProductById(ProductHasSizeID);
        BindProductGrid();
    }

    protected void ChangeOrder(object sender, EventArgs e)
    {
        Button btn = (Button)sender;
        ProductFeaturesID = Convert.ToInt32(btn.Attributes["ProductFeaturesID"]);
        // The target position comes from the button's CommandArgument, and Convert.ToInt32 throws
        // if it is not numeric. The false argument tells ChangeOrderProductFeatureMaster to
        // reorder the non-optional list.
        int NewOrder = Convert.ToInt32(btn.CommandArgument);
        AdObjComm.ChangeOrderProductFeatureMaster(ProductFeaturesID, ProductId, false, NewOrder);
        BindFeatureGrid();
    }

    protected void ChangeOrderOptional(object sender, EventArgs e)
    {
        Button btn = (Button)sender;
        ProductFeaturesID = Convert.ToInt32(btn.Attributes["ProductFeaturesID"]);
        int NewOrder = Convert.ToInt32(btn.CommandArgument);
        // Same call as ChangeOrder, with true so that the optional list is reordered.
        AdObjComm.ChangeOrderProductFeatureMaster(ProductFeaturesID, ProductId, true, NewOrder);
        BindFeatureGrid();
    }

    protected void ChangeOrderProductHasSizes(object sender, EventArgs e)
    {
        Button btn = (Button)sender;
        ProductHasSizeID = Convert.ToInt32(btn.Attributes["ProductHasSizeID"]);
        int NewOrder = Convert.ToInt32(btn.CommandArgument);
        // Size rows are reordered with their own method keyed by ProductHasSizeID, and then both
        // grids are rebound.
        AdObjComm.ChangeOrderProductHasSizes(ProductHasSizeID, ProductId, NewOrder);

        BindProductGrid();
        BindFeatureGrid();
    }

    protected void GrdOptional_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName == "AddOptional")
        {
            // Saves a blank optional feature with id -1. The fields are cleared first, but if
            // FileUpload2 also carries a valid file, its name refills the label during the save.
            this.ProductFeaturesID = -1;
            lblOptionalFileNames.Text = "";
            txtOptionalDescription.Text = "";
            SaveOptionalFeatures();

        }
    }

    protected void GrdFeatures_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName == "AddFeature")
        {
            // The same blank-entry flow for standard features, through SaveFeatures and
            // FileUpload1.
            this.ProductFeaturesID = -1;
            lblImageFile.Text = "";
            txtFeatureDescription.Text = "";
            SaveFeatures();

        }
    }

    protected void GrdProducts_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName == "AddHasSizesProduct")
        {
            // Adds an empty size row with id -1. Gauge and pack quantity are cleared here, so
            // String2Int receives empty strings for them.
            this.ProductHasSizeID = -1;
            txtHasSizesProductName.Text = "";
            txtSizesProductCode.Text = "";
            txtsizesproduct.Text = "";
            txtSizesProductGuage.Text = "";
            txtSizesProductPackQty.Text = "";
            lblSizesProductImage.Text = "";
            txtSizesProductUsedForText.Text = "";
            txtSizesProductFeatures.Text = "";
            SaveProductHasSizes();

        }
    }
}
