<%@ Page language="c#" Codebehind="stockid_add_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.ManufactureInfo.stockid_add_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>增加仓库编号</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			function dblClick()
			{
				// 双击负责人：在员工中选择；对话框返回 SubmitForm 时重新提交本页，由页面取回所选的员工编号
				JSU.dialog("employeechoose_dialog.aspx",500,400,"document.stockid_add_frame",null);
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="stockid_add_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnNext" Text="下一条" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" width="100%" border="0">
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label1" runat="server">仓库编号</asp:Label></TD>
					<TD><asp:TextBox id="txtStockID" runat="server" Width="150px" MaxLength="18"></asp:TextBox><asp:Label id="Label12" runat="server" ForeColor="Red">*</asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label2" runat="server">仓库名称</asp:Label></TD>
					<TD><asp:TextBox id="txtStockName" runat="server" Width="150px"></asp:TextBox><asp:Label id="Label13" runat="server" ForeColor="Red">*</asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label3" runat="server">所属部门</asp:Label></TD>
					<TD><asp:DropDownList id="ddlAffiliatedDepartment" runat="server" Width="150px"></asp:DropDownList></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label4" runat="server">仓库地址</asp:Label></TD>
					<TD><asp:TextBox id="txtStockAddr" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label5" runat="server">电话</asp:Label></TD>
					<TD><asp:TextBox id="txtTelephone" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label6" runat="server">负责人</asp:Label></TD>
					<TD><asp:TextBox id="txtPrincipal" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label7" runat="server">计价方式</asp:Label></TD>
					<TD><asp:DropDownList id="ddlPriceMode" runat="server" Width="150px"><asp:ListItem Value="全月平均">全月平均</asp:ListItem><asp:ListItem Value="移动平均">移动平均</asp:ListItem><asp:ListItem Value="先进先出">先进先出</asp:ListItem><asp:ListItem Value="计划价">计划价</asp:ListItem></asp:DropDownList></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label8" runat="server">库位管理</asp:Label></TD>
					<TD><asp:CheckBox id="cbxStockManage" runat="server"></asp:CheckBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label9" runat="server">资金定额</asp:Label></TD>
					<TD><asp:TextBox id="txtBankrollRation" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label10" runat="server">期末月份</asp:Label></TD>
					<TD><asp:TextBox id="txtPeriodMonth" runat="server" Width="150px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label11" runat="server">备注</asp:Label></TD>
					<TD><asp:TextBox id="txtRemark" runat="server" TextMode="MultiLine" Rows="3" Width="150px"></asp:TextBox></TD>
				</TR>
			</TABLE>
			<asp:Label id="Label14" runat="server" Visible="False"></asp:Label>
			<asp:Label id="Label15" runat="server" Visible="False"></asp:Label>
			<asp:Label id="Label16" runat="server" Visible="False"></asp:Label>
			<asp:Label id="Label17" runat="server" Visible="False"></asp:Label>
			<asp:Label id="Label18" runat="server" Visible="False"></asp:Label>
			<asp:Label id="Label19" runat="server" Visible="False"></asp:Label>
		</form>
	</body>
</HTML>
