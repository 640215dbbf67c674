<%@ Page language="c#" Codebehind="roleuntread_choose_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Complete.roleuntread_choose_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>选择单据</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击单据号码：提交本页，由服务器打开单据选择对话框
		function OnDbClick(id)
		{
			document.forms["roleuntread_choose_frame"].action = "roleuntread_choose_frame.aspx?db=true&txtdb=" + id;
			document.forms["roleuntread_choose_frame"].submit();
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="roleuntread_choose_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnYes" Text="确定" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar>
			<TABLE cellSpacing="6" cellPadding="0" border="0" style="MARGIN: 10px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">起始单据号码：</asp:Label></TD>
					<TD><asp:TextBox id="bgProduceID" runat="server" Width="120px" title="双击选择单据" ondblclick="OnDbClick('bgProduceID')"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label2" runat="server" CssClass="MustFillItem">结束单据号码：</asp:Label></TD>
					<TD><asp:TextBox id="endProduceID" runat="server" Width="120px" title="双击选择单据" ondblclick="OnDbClick('endProduceID')"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD colSpan="2"><asp:Label id="Label3" runat="server" ForeColor="Gray">双击栏位选择单据</asp:Label></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
