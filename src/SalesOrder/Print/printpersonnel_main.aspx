<%@ Page language="c#" Codebehind="printpersonnel_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Print.printpersonnel_main" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>printpersonnel_main</title>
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
					var f = document.forms["printpersonnel_main"];
					f.action = "printpersonnel_main.aspx?clickedid=" + id;
					f.submit();
				}
			});
		}
		function DblClickProductClass() { pick("../Object/class_choose.aspx"); }
		function DblClickProductID() { pick("../Price/public_dialog.aspx"); }
		function DblClickSalesID() { pick("../Object/personnel_choose.aspx"); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="printpersonnel_main" method="post" runat="server">
			<asp:Label id="Label8" runat="server"></asp:Label>
			<asp:Label id="Label2" runat="server"></asp:Label>
			<asp:Label id="Label6" runat="server"></asp:Label>
			<asp:Label id="Label7" runat="server"></asp:Label>
			<asp:TextBox id="txtYear1" runat="server"></asp:TextBox>
			<asp:TextBox id="txtYear2" runat="server"></asp:TextBox>
			<asp:TextBox id="txtMonth2" runat="server"></asp:TextBox>
			<asp:TextBox id="txtMonth1" runat="server"></asp:TextBox>
			<asp:Label id="Label9" runat="server"></asp:Label>
			<asp:Label id="Label10" runat="server"></asp:Label>
			<asp:DropDownList id="ddlPrint" runat="server" AutoPostBack="True">
				<asp:ListItem Value="0">业务员销售统计表</asp:ListItem>
				<asp:ListItem Value="1">业务员产品销售统计表</asp:ListItem>
				<asp:ListItem Value="2">业务员产品类别销售统计表</asp:ListItem>
			</asp:DropDownList>
			<asp:Label id="Label13" runat="server"></asp:Label>
			<asp:Label id="Label12" runat="server"></asp:Label>
			<asp:Label id="LabProductID1" runat="server"></asp:Label>
			<asp:Label id="LabProductID2" runat="server"></asp:Label>
			<asp:Label id="LabProductClass1" runat="server"></asp:Label>
			<asp:Label id="LabProductClass2" runat="server"></asp:Label>
			<asp:TextBox id="txtSalesID2" runat="server"></asp:TextBox>
			<asp:TextBox id="txtSalesID1" runat="server"></asp:TextBox>
			<asp:TextBox id="txtProductID1" runat="server"></asp:TextBox>
			<asp:TextBox id="txtProductID2" runat="server"></asp:TextBox>
			<asp:TextBox id="txtProductClass1" runat="server"></asp:TextBox>
			<asp:TextBox id="txtProductClass2" runat="server"></asp:TextBox>
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
		</form>
	</body>
</HTML>
