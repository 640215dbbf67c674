<%@ Page language="c#" Codebehind="techedit_copy_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.StandardRouting.techedit_copy_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>工艺复制</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			function SelectMateriel()
			{
				// 打开选择对话框，返回后提交本页，由页面读取选中的值
				var o=window.event?window.event.srcElement:null;
				var id=(o&&o.id)?o.id:"";
				JSU.dialog("techedit_c_txtDbl_dialog1.aspx",700,450,"document.techedit_copy_frame",null);
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="techedit_copy_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 9pt">
				<TR>
					<TD colSpan="2"><asp:Label id="Label6" runat="server" Font-Bold="True">复制工艺路线的物料</asp:Label></TD>
				</TR>
				<TR>
					<TD><asp:Label id="Label2" runat="server">物料编号</asp:Label></TD>
					<TD><asp:TextBox id="TextBox2" runat="server" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD><asp:Label id="Label3" runat="server">物料名称</asp:Label></TD>
					<TD><asp:TextBox id="TextBox3" runat="server" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD><asp:Label id="Label4" runat="server">物料规格</asp:Label></TD>
					<TD><asp:TextBox id="TextBox4" runat="server" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD><asp:Label id="Label5" runat="server">物料序号</asp:Label></TD>
					<TD><asp:TextBox id="TextBox5" runat="server" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD><asp:Label id="Label1" runat="server">复制到物料</asp:Label></TD>
					<TD><asp:TextBox id="TextBox1" runat="server" ToolTip="双击选择物料"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
