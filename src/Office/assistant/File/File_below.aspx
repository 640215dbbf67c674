<%@ Page language="c#" Codebehind="File_below.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.assistant.File.File_below" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>文件内容</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="File_below" method="post" runat="server">
			<asp:Label id="LbeFileName" runat="server" Font-Bold="True"></asp:Label>&nbsp;
			<asp:Label id="lbeAttach" runat="server" Visible="False"></asp:Label><br>
			<asp:TextBox id="txtFileContent" runat="server" TextMode="MultiLine" ReadOnly="True" Width="100%" Rows="10"></asp:TextBox>
		</form>
	</body>
</HTML>
