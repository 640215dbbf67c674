<%@ Page language="c#" Codebehind="sys_idedit_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.UserManage.sys_idedit_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>修改口令</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			function document_onkeydown(e)
			{
				// 回车即保存：置 hiddenKeyEnter 后提交，由服务器端 DoSavePass 处理
				e=e?e:window.event;
				if(e.keyCode==13)
				{
					document.getElementById("hiddenKeyEnter").value="true";
					document.forms["sys_idedit_frame"].submit();
					return false;
				}
				return true;
			}
			document.onkeydown=document_onkeydown;
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="sys_idedit_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<input id="hiddenKeyEnter" type="hidden" name="hiddenKeyEnter" value="">
			<asp:Label id="lbInfo" runat="server">请输入旧口令和新口令：</asp:Label>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" width="100%" border="0">
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="lbOldPass" runat="server">旧口令</asp:Label></TD>
					<TD><asp:TextBox id="txtOldPass" runat="server" TextMode="Password" MaxLength="18" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="lbNewPass" runat="server">新口令</asp:Label></TD>
					<TD><asp:TextBox id="txtNewPass" runat="server" TextMode="Password" MaxLength="18" Width="150px"></asp:TextBox><asp:RegularExpressionValidator id="vldNewPass" runat="server" ControlToValidate="txtNewPass" ValidationExpression="[A-Za-z0-9_]{1,18}" Display="None" EnableClientScript="False"></asp:RegularExpressionValidator></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="80"><asp:Label id="lbPassAgain" runat="server">确认新口令</asp:Label></TD>
					<TD><asp:TextBox id="txtPassAgain" runat="server" TextMode="Password" MaxLength="18" Width="150px"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
