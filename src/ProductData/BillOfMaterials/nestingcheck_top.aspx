<%@ Page language="c#" Codebehind="nestingcheck_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.BillOfMaterials.nestingcheck_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<%@ Register TagPrefix="uc1" TagName="DialogDblMaxMin" Src="~/CustomControl/DialogDblMaxMin.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>结构嵌套检查</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 物料编号文本框：双击打开物料公共查询，选中的物料由服务器放回文本框
		function textbox_onfocus(t) { t.select(); }
		function txt_Onclick(t) { return true; }
		function pick(url)
		{
			var r = window.showModalDialog(url, null, "dialogWidth:700px;dialogHeight:480px;help:no;resizable:yes;status:no");
			if (r == "SubmitForm")
				document.forms[0].submit();
		}
		function dblClick() { pick("public.aspx"); }
		function dblClick1() { pick("public1_dialog.aspx"); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="nestingcheck_top" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnInspect" Text="检查" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnSearch" Text="搜索" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnFilter" Text="筛选" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnSetup" Text="设置" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnOutput" Text="输出" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnPrint" Text="打印" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar>
			<asp:Label id="Label1" runat="server">开始物料编号</asp:Label>
			<asp:TextBox id="TextBox1" runat="server"></asp:TextBox>
			<asp:Label id="Label2" runat="server">结束物料编号</asp:Label>
			<asp:TextBox id="TextBox2" runat="server"></asp:TextBox>
			<asp:Label id="Label3" runat="server">（双击文本框选择物料，ALL 为全部）</asp:Label>
			<uc1:DialogDblMaxMin id="DialogDblMaxMin1" runat="server"></uc1:DialogDblMaxMin>
			<asp:Label id="Label4" runat="server" ForeColor="Red"></asp:Label>
		</form>
	</body>
</HTML>
