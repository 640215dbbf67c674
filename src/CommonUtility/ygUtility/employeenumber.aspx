<%@ Page language="c#" Codebehind="employeenumber.aspx.cs" AutoEventWireup="false" Inherits="brametra.CommonUtility.ygUtility.employeenumber" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>选择人员</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body MS_POSITIONING="FlowLayout" style="FONT-SIZE:9pt">
		<form id="employeenumber" method="post" runat="server">
			<div style="OVERFLOW:auto;HEIGHT:420px"><asp:CheckBoxList id="cblEmployee" runat="server" RepeatColumns="2"></asp:CheckBoxList></div>
			<asp:Button id="btnOK" runat="server" Text="确定"></asp:Button>
			<asp:Button id="btnCancel" runat="server" Text="取消"></asp:Button>
		</form>
	</body>
</HTML>
