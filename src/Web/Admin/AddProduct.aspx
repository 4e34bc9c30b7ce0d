<%@ Page Language="C#" MasterPageFile="~/Admin/Admin.master" CodeFile="AddProduct.aspx.cs" Inherits="Admin_AddProduct" ValidateRequest="false" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:Label ID="lblerror" runat="server" Visible="false" ForeColor="Red" Text="Only .jpg, .gif, .bmp, .jpeg and .png images can be uploaded." />
    <table>
        <tr><td>Product</td><td><asp:TextBox ID="txtProduct" runat="server" /></td></tr>
        <tr id="trproductCode" runat="server"><td>Product code</td><td><asp:TextBox ID="txtProductCode" runat="server" /></td></tr>
        <tr><td>Parent</td><td><asp:DropDownList ID="ddlshowParent" runat="server" /></td></tr>
        <tr><td>Fast mover</td><td><asp:CheckBox ID="chkFastMovers" runat="server" /></td></tr>
        <tr><td>Has child</td><td>
            <asp:DropDownList ID="ddlHasChild" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlHasChild_SelectedIndexChanged">
                <asp:ListItem Value="">---Select---</asp:ListItem><asp:ListItem>False</asp:ListItem><asp:ListItem>True</asp:ListItem>
            </asp:DropDownList></td></tr>
        <tr><td>Has size</td><td>
            <asp:DropDownList ID="ddlhasSize" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlhasSize_SelectedIndexChanged">
                <asp:ListItem Value="">---Select---</asp:ListItem><asp:ListItem>False</asp:ListItem><asp:ListItem>True</asp:ListItem>
            </asp:DropDownList></td></tr>
        <tr><td>Main image</td><td><asp:FileUpload ID="fileUploadMainProdImg" runat="server" /> <asp:Label ID="lblProductmainImage" runat="server" /></td></tr>
        <tr><td>Description</td><td><CKEditor:CKEditorControl ID="txtDescription" runat="server" /></td></tr>
        <tr><td>Uses</td><td><CKEditor:CKEditorControl ID="CKEditorUses" runat="server" /></td></tr>
        <tr><td>Features</td><td><CKEditor:CKEditorControl ID="CKEditorControlFeatures" runat="server" /></td></tr>
        <tr><td>Optional features</td><td><CKEditor:CKEditorControl ID="CKEditorControlOptionalFeatures" runat="server" /></td></tr>
    </table>

    <asp:Panel ID="pnlFeatures" runat="server" Visible="false">
        <h2>Features</h2>
        <asp:Button ID="btnaddFeatures" runat="server" Text="Add feature" OnClick="btnaddFeatures_Click" />
        <asp:GridView ID="GrdFeatures" runat="server" AutoGenerateColumns="false" OnRowCommand="GrdFeatures_RowCommand">
            <Columns><asp:TemplateField>
                <HeaderTemplate><asp:Button ID="btnAddFeature" runat="server" CommandName="AddFeature" Text="Add feature" /></HeaderTemplate>
                <ItemTemplate>
                    <asp:ImageButton ID="ImgBanner" runat="server" ImageUrl='<%# "~/Upload/FeatureBanners/" + Eval("ImagePath") %>' AlternateText="Edit" ProductFeaturesID='<%# Eval("ProductFeaturesID") %>' OnClick="ImgBanner_Click" />
                    <%# Eval("Description") %>
                    <asp:ImageButton ID="ImgDelete" runat="server" AlternateText="Delete" ProductFeaturesID='<%# Eval("ProductFeaturesID") %>' OnClick="DeleteProductFeaturesID" />
                    <asp:Button ID="btnup" runat="server" Text="Up" ProductFeaturesID='<%# Eval("ProductFeaturesID") %>' CommandArgument='<%# Container.DataItemIndex - 1 %>' OnClick="ChangeOrder" />
                    <asp:Button ID="btndown" runat="server" Text="Down" ProductFeaturesID='<%# Eval("ProductFeaturesID") %>' CommandArgument='<%# Container.DataItemIndex + 1 %>' OnClick="ChangeOrder" />
                </ItemTemplate>
            </asp:TemplateField></Columns>
        </asp:GridView>

        <h2>Optional features</h2>
        <asp:Button ID="btnaddOptionalFeatures" runat="server" Text="Add optional feature" OnClick="btnaddOptionalFeatures_Click" />
        <asp:GridView ID="GrdOptional" runat="server" AutoGenerateColumns="false" OnRowCommand="GrdOptional_RowCommand">
            <Columns><asp:TemplateField>
                <HeaderTemplate><asp:Button ID="btnAddOptional" runat="server" CommandName="AddOptional" Text="Add optional feature" /></HeaderTemplate>
                <ItemTemplate>
                    <asp:ImageButton ID="ImgBanner1" runat="server" ImageUrl='<%# "~/Upload/FeatureBanners/" + Eval("ImagePath") %>' AlternateText="Edit" ProductFeaturesID='<%# Eval("ProductFeaturesID") %>' OnClick="ImgBanner1_Click" />
                    <%# Eval("Description") %>
                    <asp:ImageButton ID="ImgDelete1" runat="server" AlternateText="Delete" ProductFeaturesID='<%# Eval("ProductFeaturesID") %>' OnClick="DeleteProductFeaturesID" />
                    <asp:Button ID="btnup" runat="server" Text="Up" ProductFeaturesID='<%# Eval("ProductFeaturesID") %>' CommandArgument='<%# Container.DataItemIndex - 1 %>' OnClick="ChangeOrderOptional" />
                    <asp:Button ID="btndown" runat="server" Text="Down" ProductFeaturesID='<%# Eval("ProductFeaturesID") %>' CommandArgument='<%# Container.DataItemIndex + 1 %>' OnClick="ChangeOrderOptional" />
                </ItemTemplate>
            </asp:TemplateField></Columns>
        </asp:GridView>

        <asp:Button ID="btnAddSizes" runat="server" Text="Add size" Visible="false" OnClick="btnAddSizes_Click" />
        <asp:GridView ID="GrdProducts" runat="server" AutoGenerateColumns="false" Visible="false" OnRowCommand="GrdProducts_RowCommand">
            <Columns><asp:TemplateField>
                <HeaderTemplate><asp:Button ID="btnAddSize" runat="server" CommandName="AddHasSizesProduct" Text="Add size" /></HeaderTemplate>
                <ItemTemplate>
                    <asp:ImageButton ID="ImgBanner2" runat="server" ImageUrl='<%# "~/Upload/FeatureBanners/" + Eval("UsedForImage") %>' AlternateText="Edit" ProductHasSizeID='<%# Eval("ProductID") %>' OnClick="ImgBanner2_Click" />
                    <%# Eval("Product") %> <%# Eval("ProductCode") %> <%# Eval("Size") %>
                    <asp:ImageButton ID="ImgDelete2" runat="server" AlternateText="Delete" ProductHasSizeID='<%# Eval("ProductID") %>' OnClick="DeleteHasSizesProductById" />
                    <asp:Button ID="btnup" runat="server" Text="Up" ProductHasSizeID='<%# Eval("ProductID") %>' CommandArgument='<%# Container.DataItemIndex - 1 %>' OnClick="ChangeOrderProductHasSizes" />
                    <asp:Button ID="btndown" runat="server" Text="Down" ProductHasSizeID='<%# Eval("ProductID") %>' CommandArgument='<%# Container.DataItemIndex + 1 %>' OnClick="ChangeOrderProductHasSizes" />
                </ItemTemplate>
            </asp:TemplateField></Columns>
        </asp:GridView>
    </asp:Panel>

    <asp:Panel ID="pnlFeaturePopup" runat="server">
        Description <asp:TextBox ID="txtFeatureDescription" runat="server" />
        Image <asp:Label ID="lblImageFile" runat="server" /> <asp:FileUpload ID="FileUpload1" runat="server" />
        <asp:Button ID="btnSaveRecs" runat="server" Text="Save feature" OnClick="btnSaveRecs_Click" />
    </asp:Panel>
    <ajaxToolkit:ModalPopupExtender ID="modalpopup" runat="server" PopupControlID="pnlFeaturePopup" />

    <asp:Panel ID="pnlOptionalPopup" runat="server">
        Description <asp:TextBox ID="txtOptionalDescription" runat="server" />
        Image <asp:Label ID="lblOptionalFileNames" runat="server" /> <asp:FileUpload ID="FileUpload2" runat="server" />
        <asp:Button ID="btnSaveRecs1" runat="server" Text="Save optional feature" OnClick="btnSaveRecs1_Click" />
    </asp:Panel>
    <ajaxToolkit:ModalPopupExtender ID="ModalPopupExtender1" runat="server" PopupControlID="pnlOptionalPopup" />

    <asp:Panel ID="pnlSizePopup" runat="server">
        Product <asp:TextBox ID="txtHasSizesProductName" runat="server" />
        Code <asp:TextBox ID="txtSizesProductCode" runat="server" />
        Size <asp:TextBox ID="txtsizesproduct" runat="server" />
        Gauge <asp:TextBox ID="txtSizesProductGuage" runat="server" />
        Features <asp:TextBox ID="txtSizesProductFeatures" runat="server" />
        Pack quantity <asp:TextBox ID="txtSizesProductPackQty" runat="server" />
        Used for <asp:TextBox ID="txtSizesProductUsedForText" runat="server" />
        Image <asp:Label ID="lblSizesProductImage" runat="server" /> <asp:FileUpload ID="FileUpload3" runat="server" />
        <asp:Button ID="btnSaveRecs2" runat="server" Text="Save size" OnClick="btnSaveRecs2_Click" />
    </asp:Panel>
    <ajaxToolkit:ModalPopupExtender ID="ModalPopupExtender2" runat="server" PopupControlID="pnlSizePopup" />
</asp:Content>
