<%@ Page language="c#" Codebehind="UnderConstruction.aspx.cs" AutoEventWireup="false" Inherits="brametra.UnderConstruction" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>正在建设中</title>
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
	</HEAD>
	<body MS_POSITIONING="FlowLayout">
		<form id="UnderConstruction" method="post" runat="server">
			<P align="center" style="MARGIN-TOP: 80px; FONT-SIZE: 11pt">此功能正在建设中，敬请期待。</P>
		</form>
	</body>
</HTML>
