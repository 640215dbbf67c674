<%@ Page language="c#" Codebehind="reduce_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.BillOfMaterials.reduce_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<%@ Register TagPrefix="uc1" TagName="DialogDblMaxMin" Src="~/CustomControl/DialogDblMaxMin.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>产品结构分解</title>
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
		// 商品代码：物料档案的商品代码选择；物料分类没有选择对话框，直接输入
		function dblClick2() { }
		function dblClick3() { pick("../Item/SHang_code_choose_dialog.aspx"); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="reduce_top" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnAnalyze" Text="分解" ImageUrl="~/images/blank.gif"/>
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
			<uc1:DialogDblMaxMin id="DialogDblMaxMin1" runat="server"></uc1:DialogDblMaxMin>
			<table cellSpacing="2" cellPadding="0" border="0" style="FONT-SIZE: 12px">
				<tr>
					<td><asp:Label id="Label1" runat="server">开始物料</asp:Label></td>
					<td><asp:TextBox id="TextBox1" runat="server" Width="110px"></asp:TextBox></td>
					<td><asp:Label id="Label2" runat="server">结束物料</asp:Label></td>
					<td><asp:TextBox id="TextBox2" runat="server" Width="110px"></asp:TextBox></td>
					<td><asp:Label id="Label3" runat="server">层次</asp:Label></td>
					<td><asp:RadioButton id="RadioButton1" runat="server" GroupName="depth" Text="单层"></asp:RadioButton>
						<asp:RadioButton id="RadioButton2" runat="server" GroupName="depth" Text="多层" Checked="True"></asp:RadioButton></td>
					<td><asp:Label id="lblFlag" runat="server" ForeColor="Red"></asp:Label></td>
				</tr>
				<tr>
					<td><asp:Label id="Label4" runat="server">物料分类</asp:Label></td>
					<td><asp:TextBox id="txtBomType" runat="server" Width="110px"></asp:TextBox></td>
					<td><asp:Label id="Label5" runat="server">商品代码</asp:Label></td>
					<td><asp:TextBox id="txtShangCode" runat="server" Width="110px"></asp:TextBox></td>
					<td><asp:Label id="Label6" runat="server">库存</asp:Label></td>
					<td><asp:DropDownList id="ddlStock" runat="server">
							<asp:ListItem Value="A" Selected="True">全部</asp:ListItem>
							<asp:ListItem Value="S">库存件</asp:ListItem>
							<asp:ListItem Value="N">非库存件</asp:ListItem>
							<asp:ListItem Value="R">参考件</asp:ListItem>
						</asp:DropDownList>
						<asp:Label id="Label7" runat="server">控制</asp:Label>
						<asp:DropDownList id="ddlControl" runat="server">
							<asp:ListItem Value="A" Selected="True">全部</asp:ListItem>
							<asp:ListItem Value="C">控制件</asp:ListItem>
							<asp:ListItem Value="N">非控制件</asp:ListItem>
						</asp:DropDownList>
						<asp:Label id="Label8" runat="server">购制</asp:Label>
						<asp:DropDownList id="ddlBuy" runat="server">
							<asp:ListItem Value="A" Selected="True">全部</asp:ListItem>
							<asp:ListItem Value="M">自制</asp:ListItem>
							<asp:ListItem Value="P">外购</asp:ListItem>
							<asp:ListItem Value="W">外协</asp:ListItem>
							<asp:ListItem Value="C">客供</asp:ListItem>
						</asp:DropDownList></td>
					<td></td>
				</tr>
			</table>
		</form>
	</body>
</HTML>
