<%@ Page language="c#" Codebehind="credence_edit_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.FinanceInfo.credence_edit_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>修改凭证类别</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 双击受限科目：记下并提交本页，由服务器打开选择框
			function TextBox_OnDblClick()
			{
				document.all.editlick.value="true";
				document.forms[0].submit();
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="credence_edit_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" width="100%" border="0">
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label1" runat="server">凭证类别字</asp:Label></TD>
					<TD><asp:TextBox id="txtWord" runat="server" Width="150px"></asp:TextBox><font color="red">*</font></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label2" runat="server">凭证类别排序号</asp:Label></TD>
					<TD><asp:TextBox id="txtID" runat="server" Width="150px"></asp:TextBox><font color="red">*</font><asp:RegularExpressionValidator id="Regular1" runat="server" ControlToValidate="txtID" ValidationExpression="\d+" Display="Dynamic">*</asp:RegularExpressionValidator></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label3" runat="server">凭证类别名称</asp:Label></TD>
					<TD><asp:TextBox id="txtName" runat="server" Width="150px"></asp:TextBox><font color="red">*</font></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label4" runat="server">限制方式</asp:Label></TD>
					<TD><asp:DropDownList id="ddlLimit" runat="server" Width="150px"><asp:ListItem Value="0">无限制</asp:ListItem><asp:ListItem Value="1">借方必有</asp:ListItem><asp:ListItem Value="2">贷方必有</asp:ListItem><asp:ListItem Value="3">凭证必无</asp:ListItem><asp:ListItem Value="4">凭证必有</asp:ListItem></asp:DropDownList></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="100"><asp:Label id="Label6" runat="server">受限科目</asp:Label></TD>
					<TD><asp:TextBox id="txtControlSubject" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
