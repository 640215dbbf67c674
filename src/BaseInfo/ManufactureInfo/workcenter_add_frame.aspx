<%@ Page language="c#" Codebehind="workcenter_add_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.ManufactureInfo.workcenter_add_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>增加工作中心</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="workcenter_add_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnNext" Text="下一条" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" width="100%" border="0">
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label1" runat="server">工作中心编号</asp:Label></TD>
					<TD><asp:TextBox id="txtWorkCenterID" runat="server" Width="150px" MaxLength="18"></asp:TextBox><asp:Label id="Label12" runat="server" ForeColor="Red">*</asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label2" runat="server">工作中心名称</asp:Label></TD>
					<TD><asp:TextBox id="txtWorkCenterName" runat="server" Width="150px"></asp:TextBox><asp:Label id="Label13" runat="server" ForeColor="Red">*</asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label3" runat="server">所属部门</asp:Label></TD>
					<TD><asp:DropDownList id="ddlAffiliatedDepartment" runat="server" Width="150px"></asp:DropDownList></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label4" runat="server">是否关键</asp:Label></TD>
					<TD><asp:CheckBox id="cbxWhetherKey" runat="server"></asp:CheckBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label5" runat="server">人工费用费率</asp:Label></TD>
					<TD><asp:TextBox id="txtManpowerFeeRatio" runat="server" Width="150px"></asp:TextBox><asp:Label id="Label14" runat="server" ForeColor="Red">*</asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label6" runat="server">制造费用费率</asp:Label></TD>
					<TD><asp:TextBox id="txtMakeFeeRatio" runat="server" Width="150px"></asp:TextBox><asp:Label id="Label15" runat="server" ForeColor="Red">*</asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label7" runat="server">日最大工时</asp:Label></TD>
					<TD><asp:TextBox id="txtMaxManhour" runat="server" Width="150px"></asp:TextBox><asp:Label id="Label16" runat="server" ForeColor="Red">*</asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label8" runat="server">日额定工时</asp:Label></TD>
					<TD><asp:TextBox id="txtRatingManhour" runat="server" Width="150px"></asp:TextBox><asp:Label id="Label17" runat="server" ForeColor="Red">*</asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label9" runat="server">日最大机时</asp:Label></TD>
					<TD><asp:TextBox id="txtMaxMachinehour" runat="server" Width="150px"></asp:TextBox><asp:Label id="Label18" runat="server" ForeColor="Red">*</asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label10" runat="server">日额定机时</asp:Label></TD>
					<TD><asp:TextBox id="txtRatingMachinehour" runat="server" Width="150px"></asp:TextBox><asp:Label id="Label19" runat="server" ForeColor="Red">*</asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90"><asp:Label id="Label11" runat="server">备注</asp:Label></TD>
					<TD><asp:TextBox id="txtRemark" runat="server" TextMode="MultiLine" Rows="3" Width="150px"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
