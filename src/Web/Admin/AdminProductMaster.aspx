<%@ Page Language="C#" %>
<%@ Import Namespace="MVPClassLib.DataAccess" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        rptProducts.DataSource = new AlravanMVP.General.AdminCommonFunctions(new DataAccess("DBServer", "DBCredential")).GetProductsMaster();
        rptProducts.DataBind();
    }
</script>
<!DOCTYPE html>
<html>
<head><title>Products</title></head>
<body>
    <h1>Products</h1>
    <p><a href="AddProduct.aspx?ProductID=0">New product</a></p>
    <ul>
        <asp:Repeater ID="rptProducts" runat="server">
            <ItemTemplate>
                <li><a href='AddProduct.aspx?ProductID=<%# Eval("ProductId") %>'><%# Server.HtmlEncode(Eval("Product").ToString()) %></a></li>
            </ItemTemplate>
        </asp:Repeater>
    </ul>
</body>
</html>
