<%@ Page language="c#" Codebehind="Lock.aspx.cs" AutoEventWireup="false" Inherits="brametra.Lock" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>数据锁定</title>
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<body MS_POSITIONING="FlowLayout">
		<form id="Lock" method="post" runat="server">
			<iewc:Toolbar id="tlbrOption" runat="server">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<INPUT id="sGuid" type="hidden" name="sGuid" runat="server">
			<TABLE cellSpacing="0" cellPadding="4" border="0" style="FONT-SIZE: 10pt">
				<TR>
					<TD><asp:Label id="Label1" runat="server">全部岗位：</asp:Label></TD>
					<TD></TD>
					<TD><asp:Label id="Label2" runat="server">锁定给的岗位（只有这些岗位看得到所选数据）：</asp:Label></TD>
				</TR>
				<TR>
					<TD><asp:ListBox id="lstbxAllPos" runat="server" Width="180px" Height="240px" SelectionMode="Multiple"></asp:ListBox></TD>
					<TD id="TD1" align="center" runat="server">
						<asp:Button id="btnAdd" runat="server" Text="&gt;" Width="40px"></asp:Button><BR>
						<asp:Button id="btnAddAll" runat="server" Text="&gt;&gt;" Width="40px"></asp:Button><BR>
						<asp:Button id="btnRemove" runat="server" Text="&lt;" Width="40px"></asp:Button><BR>
						<asp:Button id="btnRemoveAll" runat="server" Text="&lt;&lt;" Width="40px"></asp:Button>
					</TD>
					<TD><asp:ListBox id="lstbxLockPos" runat="server" Width="180px" Height="240px" SelectionMode="Multiple"></asp:ListBox></TD>
				</TR>
			</TABLE>
			<script language="javascript">
			// 打开本对话框的页面用 dialogArguments 传入要锁定的数据的自动编号（以逗号分隔）
			if(document.getElementById('sGuid').value=='' && window.dialogArguments!=null)
				document.getElementById('sGuid').value=window.dialogArguments;
			</script>
			<asp:Literal id="ltrlClientScript" runat="server"></asp:Literal>
		</form>
	</body>
</HTML>
