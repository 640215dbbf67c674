<%@ Page language="c#" Codebehind="compare_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.BillOfMaterials.compare_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<%@ Register TagPrefix="uc1" TagName="DialogDblMaxMin" Src="~/CustomControl/DialogDblMaxMin.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>产品结构比较</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 物料A/B：双击打开物料公共查询；离开时记下已手工修改，下次提交时由服务器检查该物料
		function pick(url)
		{
			var r = window.showModalDialog(url, null, "dialogWidth:700px;dialogHeight:480px;help:no;resizable:yes;status:no");
			if (r == "SubmitForm")
				document.forms[0].submit();
		}
		function TB1_DblClick() { pick("public.aspx"); }
		function TB2_DblClick() { pick("public1_dialog.aspx"); }
		function changed(box, flag)
		{
			var f = document.getElementsByName(flag)[0];
			if (f && box.value != box.defaultValue)
				f.value = "true";
		}
		function txt1_onblur() { changed(document.getElementById("TextBox1"), "txt1"); }
		function txt2_onblur() { changed(document.getElementById("TextBox2"), "txt2"); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="compare_top" method="post" runat="server">
						<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
							<iewc:ToolbarButton id="btnCompare" Text="比较" ImageUrl="~/images/blank.gif"/>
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
					<td><asp:Label id="Label1" runat="server">物料A</asp:Label></td>
					<td><asp:TextBox id="TextBox1" runat="server" Width="120px"></asp:TextBox></td>
					<td><asp:Label id="Label2" runat="server">物料B</asp:Label></td>
					<td><asp:TextBox id="TextBox2" runat="server" Width="120px"></asp:TextBox></td>
				</tr>
			</table>
			<asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal" style="FONT-SIZE: 12px">
				<asp:ListItem Value="0" Selected="True">相同的子项</asp:ListItem>
				<asp:ListItem Value="1">物料A</asp:ListItem>
				<asp:ListItem Value="2">物料B</asp:ListItem>
			</asp:RadioButtonList>
		</form>
	</body>
</HTML>
