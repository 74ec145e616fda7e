<%@ Page Language="C#" %>
<%@ Import Namespace="System.Data" %>
<script runat="server">
    void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            DataTable table = new DataTable();
            table.Columns.Add("ID", typeof(int));
            table.Columns.Add("ParentID", typeof(int));
            table.Columns.Add("Name");
            table.Rows.Add(1, null, "Fruit");
            table.Rows.Add(2, 1, "Apples");
            table.Rows.Add(3, 1, "Pears");
            table.Rows.Add(4, null, "Vegetables");
            table.Rows.Add(5, 4, "Carrots");
            TableBar.DataSource = table;
            TableBar.DataBind();
        }
    }

    void Declared_ItemClick(object sender, Telerik.WebControls.RadPanelbarEventArgs e)
    {
        Clicked.Text = "You clicked " + e.Item.Text + ".";
    }
</script>
<html>
<head runat="server"><title>RadPanelbar example</title></head>
<body>
<form runat="server">
  <h1>RadPanelbar example</h1>
  <p><asp:Label ID="Clicked" runat="server" EnableViewState="false" Text="Click a header." /></p>

  <h2>Declared in markup</h2>
  <rad:RadPanelbar ID="Declared" runat="server" AutoFormat="true" Skin="Default" OnItemClick="Declared_ItemClick">
    <Items>
      <rad:RadPanelItem Text="Products" Expanded="true">
        <Items>
          <rad:RadPanelItem Text="Phones" />
          <rad:RadPanelItem Text="Starred" ImageUrl="~/images/star.svg" ToolTip="Our best" />
          <rad:RadPanelItem Text="Discontinued" Enabled="false" />
        </Items>
      </rad:RadPanelItem>
      <rad:RadPanelItem Text="Contact">
        <ItemTemplate>Call us on 555 0100.</ItemTemplate>
        <Items>
          <rad:RadPanelItem Text="Offices" />
        </Items>
      </rad:RadPanelItem>
      <rad:RadPanelItem Text="News (a link)" NavigateUrl="~/Default.aspx?section=news" />
    </Items>
  </rad:RadPanelbar>

  <h2>Bound to Web.sitemap</h2>
  <asp:SiteMapDataSource ID="MapSource" runat="server" />
  <rad:RadPanelbar ID="SiteMapBar" runat="server" DataSourceID="MapSource" />

  <h2>Bound in code to a DataTable tree</h2>
  <rad:RadPanelbar ID="TableBar" runat="server" DataFieldID="ID" DataFieldParentID="ParentID" DataTextField="Name" />
</form>
</body>
</html>
