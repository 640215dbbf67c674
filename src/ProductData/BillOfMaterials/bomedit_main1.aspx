<%@ Page language="c#" Codebehind="bomedit_main1.cs" AutoEventWireup="false" Inherits="brametra.ProductData.BillOfMaterials.bomedit_main1" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>产品结构维护</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 父项物料编号：回车由服务器查出物料；双击打开物料选择
		function Selected() { var t = document.getElementById("TextBox1"); if (t) t.select(); }
		function OnKeyDown()
		{
			if (window.event && window.event.keyCode == 13)
			{
				document.forms["bomedit_main1"].submit();
				return false;
			}
		}
		function main1txtDblClick()
		{
			var r = window.showModalDialog("bomedit_main1_selectMaterielNumber_dialog.aspx", null, "dialogWidth:700px;dialogHeight:480px;help:no;resizable:yes;status:no");
			if (r == "SubmitForm")
				document.forms["bomedit_main1"].submit();
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="bomedit_main1" method="post" runat="server">
						<table cellSpacing="2" cellPadding="0" border="0" style="FONT-SIZE: 12px">
				<tr>
					<td><asp:Label id="Label1" runat="server">父项物料编号</asp:Label></td>
					<td><asp:TextBox id="TextBox1" runat="server" Width="140px"></asp:TextBox></td>
					<td><asp:RadioButton id="selectchild" runat="server" AutoPostBack="True" GroupName="sel" Text="显示子项" Checked="True"></asp:RadioButton>
						<asp:RadioButton id="selectparent" runat="server" AutoPostBack="True" GroupName="sel" Text="显示父项"></asp:RadioButton></td>
					<td><input id="schedule" name="schedule" readOnly style="DISPLAY: none; BORDER: 0px; COLOR: red; WIDTH: 300px" value=""></td>
				</tr>
			</table>
			<asp:Panel id="Panel1" runat="server">
				<uc1:DataGridPro id="DataGridPro1" runat="server" Top="30"></uc1:DataGridPro>
			</asp:Panel>
		</form>
	</body>
</HTML>
