<%@ Page language="c#" Codebehind="rateproduct_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Statistics.rateproduct_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>销售比率 (产品)</title>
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
					var f = document.forms["rateproduct_main"];
					f.action = "rateproduct_main.aspx?clickedid=" + id;
					f.submit();
				}
			});
		}
		function DblClickDepartmentID() { pick("../Object/branch_choose.aspx"); }
		function DblClickProductID() { pick("../Price/public_dialog.aspx"); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="rateproduct_main" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="打印" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table cellSpacing="2" cellPadding="2" border="0">
				<tr>
					<td><asp:Label id="Label8" runat="server">打印方式</asp:Label></td>
					<td><asp:DropDownList id="ddlPrint" runat="server" AutoPostBack="True">
						<asp:ListItem Value="0" Selected="True">按产品</asp:ListItem>
						<asp:ListItem Value="1">按部门+产品</asp:ListItem>
					</asp:DropDownList></td>
					<td></td>
					<td></td>
				</tr>
				<tr>
					<td><asp:Label id="LabelDepartmentID1" runat="server">起始 部门编号</asp:Label></td>
					<td><asp:TextBox id="txtDepartmentID1" runat="server"></asp:TextBox></td>
					<td><asp:Label id="LabelDepartmentID2" runat="server">结束 部门编号</asp:Label></td>
					<td><asp:TextBox id="txtDepartmentID2" runat="server"></asp:TextBox></td>
				</tr>
				<tr>
					<td><asp:Label id="Label2" runat="server">起始 产品编号</asp:Label></td>
					<td><asp:TextBox id="txtProductID1" runat="server"></asp:TextBox></td>
					<td><asp:Label id="Label4" runat="server">结束 产品编号</asp:Label></td>
					<td><asp:TextBox id="txtProductID2" runat="server"></asp:TextBox></td>
				</tr>
				<tr>
					<td><asp:Label id="Label5" runat="server">起始 年份</asp:Label></td>
					<td><asp:TextBox id="txtYear1" runat="server"></asp:TextBox></td>
					<td><asp:Label id="Label6" runat="server">结束 年份</asp:Label></td>
					<td><asp:TextBox id="txtYear2" runat="server"></asp:TextBox></td>
				</tr>
				<tr>
					<td><asp:Label id="Label7" runat="server">起始 月份</asp:Label></td>
					<td><asp:TextBox id="txtMonth1" runat="server"></asp:TextBox></td>
					<td><asp:Label id="Label9" runat="server">结束 月份</asp:Label></td>
					<td><asp:TextBox id="txtMonth2" runat="server"></asp:TextBox></td>
				</tr>
			</table>
			<asp:Label id="Label10" runat="server"></asp:Label>
		</form>
	</body>
</HTML>
