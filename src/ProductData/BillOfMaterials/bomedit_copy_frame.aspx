<%@ Page language="c#" Codebehind="bomedit_copy_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.BillOfMaterials.bomedit_copy_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>复制产品结构</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		function SelectMateriel()
		{
			var r = window.showModalDialog("bomedit_main1_selectMaterielNumber_dialog.aspx", null, "dialogWidth:700px;dialogHeight:480px;help:no;resizable:yes;status:no");
			if (r == "SubmitForm")
				document.forms["bomedit_copy_frame"].submit();
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="bomedit_copy_frame" method="post" runat="server">
						<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
							<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"/>
							<iewc:ToolbarSeparator/>
							<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"/>
							<iewc:ToolbarSeparator/>
							<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"/>
						</iewc:Toolbar>
			<table cellSpacing="2" cellPadding="0" border="0" style="FONT-SIZE: 12px">
				<tr><td colSpan="2"><asp:Label id="Label7" runat="server" ForeColor="DarkCyan">把下面物料的全部子项复制到指定的物料编号下</asp:Label></td></tr>
				<tr><td><asp:Label id="Label2" runat="server">物料编号</asp:Label></td><td><asp:TextBox id="TextBox2" runat="server" ReadOnly="True" Width="130px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label3" runat="server">物料名称</asp:Label></td><td><asp:TextBox id="TextBox3" runat="server" ReadOnly="True" Width="130px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label4" runat="server">物料规格</asp:Label></td><td><asp:TextBox id="TextBox4" runat="server" ReadOnly="True" Width="130px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label5" runat="server">物料序号</asp:Label></td><td><asp:TextBox id="TextBox5" runat="server" ReadOnly="True" Width="130px"></asp:TextBox></td></tr>
				<tr><td colSpan="2"><asp:Label id="Label6" runat="server">复制到</asp:Label></td></tr>
				<tr><td><asp:Label id="Label1" runat="server">物料编号</asp:Label></td><td><asp:TextBox id="TextBox1" runat="server" Width="130px"></asp:TextBox></td></tr>
				<tr><td colSpan="2"><asp:Label id="Label8" runat="server" ForeColor="DarkCyan">（双击选择物料）</asp:Label></td></tr>
			</table>
		</form>
	</body>
</HTML>
