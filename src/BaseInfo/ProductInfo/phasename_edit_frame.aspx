<%@ Page language="c#" Codebehind="phasename_edit_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.ProductInfo.phasename_edit_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>修改工序</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			function Mark_Click()
			{
				// 双击备注：选择工作中心（隐藏字段由页面注册；提交本页，由页面打开工作中心的选择对话框）
				document.forms["phasename_edit_frame"].elements["center"].value="true";
				document.forms["phasename_edit_frame"].submit();
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="phasename_edit_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" width="100%" border="0">
				<TR>
					<TD noWrap align="right" width="70"><asp:Label id="Label1" runat="server">工序名称</asp:Label></TD>
					<TD><asp:TextBox id="txtName" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label4" runat="server">工序分类</asp:Label></TD>
					<TD><asp:TextBox id="txtClassify" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label5" runat="server">工作中心</asp:Label></TD>
					<TD><asp:TextBox id="txtRemark" runat="server" Width="150px" ToolTip="双击选择工作中心"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
