<%@ Page language="c#" Codebehind="work_main_manage_add.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.work_main_manage_add" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>办公用品</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="work_main_manage_add" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOk" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnContinue" Text="继续" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnCancle" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table cellSpacing="0" cellPadding="4" border="0" style="FONT-SIZE: 9pt">
				<tr>
					<td><asp:Label id="Label1" runat="server">用品名称</asp:Label></td>
					<td><asp:TextBox id="txtName" runat="server" Width="120px"></asp:TextBox></td>
					<td><asp:Label id="Label2" runat="server">所属类别</asp:Label></td>
					<td><asp:DropDownList id="DropDownList1" runat="server" Width="120px"></asp:DropDownList></td>
				</tr>
				<tr>
					<td><asp:Label id="Label3" runat="server">规格</asp:Label></td>
					<td><asp:TextBox id="txtSpec" runat="server" Width="120px"></asp:TextBox></td>
					<td><asp:Label id="Label6" runat="server">单位</asp:Label></td>
					<td><asp:TextBox id="txtUnit" runat="server" Width="120px"></asp:TextBox></td>
				</tr>
				<tr>
					<td><asp:Label id="Label4" runat="server">平均进价</asp:Label></td>
					<td><asp:TextBox id="txtAverage" runat="server" Width="120px"></asp:TextBox></td>
					<td><asp:Label id="Label5" runat="server">库存报警</asp:Label></td>
					<td><asp:TextBox id="txtStore" runat="server" Width="120px"></asp:TextBox></td>
				</tr>
				<tr>
					<td><asp:Label id="Label7" runat="server">入库总数</asp:Label></td>
					<td><asp:TextBox id="txtAllStore" runat="server" Width="120px"></asp:TextBox></td>
					<td><asp:Label id="Label8" runat="server">当前库存</asp:Label></td>
					<td><asp:TextBox id="txtCurrentStore" runat="server" Width="120px"></asp:TextBox></td>
				</tr>
				<tr>
					<td><asp:Label id="Label9" runat="server">领用总数</asp:Label></td>
					<td><asp:TextBox id="txtAllrealm" runat="server" Width="120px" ReadOnly="True"></asp:TextBox></td>
					<td><asp:Label id="Label11" runat="server"></asp:Label></td>
					<td><asp:TextBox id="TextBox1" runat="server" style="DISPLAY:none"></asp:TextBox></td>
				</tr>
			</table>
		</form>
	</body>
</HTML>
