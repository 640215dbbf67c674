<%@ Page language="c#" Codebehind="bomedit_replace_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.BillOfMaterials.bomedit_replace_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>替换产品结构</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		function SelectMateriel()
		{
			var r = window.showModalDialog("bomedit_main1_selectMaterielNumber_dialog.aspx", null, "dialogWidth:700px;dialogHeight:480px;help:no;resizable:yes;status:no");
			if (r == "SubmitForm")
				document.forms["bomedit_replace_frame"].submit();
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="bomedit_replace_frame" method="post" runat="server">
						<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
							<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"/>
							<iewc:ToolbarSeparator/>
							<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"/>
						</iewc:Toolbar>
			<table cellSpacing="2" cellPadding="0" border="0" style="FONT-SIZE: 12px">
				<tr><td colSpan="2" style="COLOR: darkcyan">在使用下面物料的所有产品结构中，用指定的物料替换它</td></tr>
				<tr><td>物料编号</td><td><asp:TextBox id="TextBox2" runat="server" ReadOnly="True" Width="160px"></asp:TextBox></td></tr>
				<tr><td>物料名称</td><td><asp:TextBox id="TextBox3" runat="server" ReadOnly="True" Width="160px"></asp:TextBox></td></tr>
				<tr><td>物料规格</td><td><asp:TextBox id="TextBox4" runat="server" ReadOnly="True" Width="160px"></asp:TextBox></td></tr>
				<tr><td colSpan="2">替换为</td></tr>
				<tr><td>物料编号</td><td><asp:TextBox id="TextBox1" runat="server" Width="160px"></asp:TextBox></td></tr>
				<tr><td colSpan="2" style="COLOR: darkcyan">（双击选择物料）</td></tr>
			</table>
		</form>
	</body>
</HTML>
