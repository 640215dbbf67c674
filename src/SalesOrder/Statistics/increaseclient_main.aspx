<%@ Page language="c#" Codebehind="increaseclient_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Statistics.increaseclient_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>销售增长 (客户)</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击输入框：打开选择窗口（SalesOrder/Object 的选择页面，产品用物料公共选择），选定后带 clickedid 回发，由服务器从 Session 取回所选的值
		function pick(url)
		{
			var id = event.srcElement ? event.srcElement.id : "";
			JSU.dialog(url, 600, 450, function(r)
			{
				if (r == "SubmitForm")
				{
					var f = document.forms["increaseclient_main"];
					f.action = "increaseclient_main.aspx?clickedid=" + id;
					f.submit();
				}
			});
		}
		function DblClickClientID() { pick("../Object/client_choose.aspx"); }
		function DblClickCurrency() { pick("../Object/Currency_choose.aspx"); }
		function DblClickProductClass() { pick("../Object/class_choose.aspx"); }
		function DblClickProductID() { pick("../Price/public_dialog.aspx"); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="increaseclient_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="打印" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table cellSpacing="2" cellPadding="2" border="0">
				<tr>
					<td><asp:Label id="Label13" runat="server">打印方式</asp:Label></td>
					<td><asp:DropDownList id="ddlPrint" runat="server" AutoPostBack="True">
						<asp:ListItem Value="0" Selected="True">按客户</asp:ListItem>
						<asp:ListItem Value="1">按客户+产品</asp:ListItem>
						<asp:ListItem Value="2">按客户+产品类别</asp:ListItem>
					</asp:DropDownList></td>
					<td></td>
					<td></td>
				</tr>
				<tr>
					<td><asp:Label id="Label12" runat="server">起始 客户编号</asp:Label></td>
					<td><asp:TextBox id="txtClientID1" runat="server"></asp:TextBox></td>
					<td><asp:Label id="Label8" runat="server">结束 客户编号</asp:Label></td>
					<td><asp:TextBox id="txtClientID2" runat="server"></asp:TextBox></td>
				</tr>
				<tr>
					<td><asp:Label id="LabProductID1" runat="server">起始 产品编号</asp:Label></td>
					<td><asp:TextBox id="txtProductID1" runat="server"></asp:TextBox></td>
					<td><asp:Label id="LabProductID2" runat="server">结束 产品编号</asp:Label></td>
					<td><asp:TextBox id="txtProductID2" runat="server"></asp:TextBox></td>
				</tr>
				<tr>
					<td><asp:Label id="LabProductClass1" runat="server">起始 产品类别</asp:Label></td>
					<td><asp:TextBox id="txtProductClass1" runat="server"></asp:TextBox></td>
					<td><asp:Label id="LabProductClass2" runat="server">结束 产品类别</asp:Label></td>
					<td><asp:TextBox id="txtProductClass2" runat="server"></asp:TextBox></td>
				</tr>
				<tr>
					<td><asp:Label id="Label2" runat="server">年份</asp:Label></td>
					<td><asp:TextBox id="txtYear1" runat="server"></asp:TextBox></td>
					<td></td>
					<td></td>
				</tr>
				<tr>
					<td><asp:Label id="Label6" runat="server">起始 月份</asp:Label></td>
					<td><asp:TextBox id="txtMonth1" runat="server"></asp:TextBox></td>
					<td><asp:Label id="Label7" runat="server">结束 月份</asp:Label></td>
					<td><asp:TextBox id="txtMonth2" runat="server"></asp:TextBox></td>
				</tr>
				<tr>
					<td><asp:Label id="Label10" runat="server">币别</asp:Label></td>
					<td><asp:TextBox id="txtCurrency" runat="server"></asp:TextBox></td>
					<td></td>
					<td></td>
				</tr>
			</table>
			<asp:Label id="Label1" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
