<%@ Page language="c#" Codebehind="Common_Search.aspx.cs" AutoEventWireup="false" Inherits="brametra.CommonUtility.FlsUtility.Common_Search" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>搜索</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<base target="_self">
	</HEAD>
	<body MS_POSITIONING="FlowLayout">
		<form id="Common_Search" method="post" runat="server">
			<TABLE cellSpacing="4" cellPadding="0" width="100%" border="0">
				<TR>
					<TD colSpan="2"><asp:Label id="Label_Title" runat="server" Font-Bold="True">在所有字段中搜索</asp:Label></TD>
				</TR>
				<TR>
					<TD colSpan="2"><asp:Label id="Label_TableName" runat="server"></asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="60">关键字</TD>
					<TD><asp:TextBox id="TextBox_Key" runat="server" Width="180px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD align="center" colSpan="2">
						<asp:Button id="Button_OK" runat="server" Text="确定" Width="60px"></asp:Button>&nbsp;
						<asp:Button id="Button_Cancel" runat="server" Text="取消" Width="60px"></asp:Button></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
