<%@ Page language="c#" Codebehind="client_add_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.CorporationInfo.client_add_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>增加客户档案</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="client_add_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<iewc:TabStrip id="TabStrip1" runat="server" TargetID="MultiPage1">
				<iewc:Tab Text="基本信息"></iewc:Tab>
				<iewc:Tab Text="联系方式"></iewc:Tab>
				<iewc:Tab Text="信用信息"></iewc:Tab>
				<iewc:Tab Text="其他信息"></iewc:Tab>
			</iewc:TabStrip>
			<asp:Panel id="Panel1" runat="server">
			<iewc:MultiPage id="MultiPage1" runat="server" Width="440px">
				<iewc:PageView id="PageView1">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" width="100%" border="0">
				<TR>
					<TD noWrap align="right" width="90">客户编号</TD>
					<TD><asp:TextBox id="txtNumber1" runat="server" Width="160px"></asp:TextBox><FONT color="red">*</FONT></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">客户名称</TD>
					<TD><asp:TextBox id="txtNume1" runat="server" Width="160px"></asp:TextBox><FONT color="red">*</FONT></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">客户简称</TD>
					<TD><asp:TextBox id="txtShort1" runat="server" Width="160px"></asp:TextBox><FONT color="red">*</FONT></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">客户分类</TD>
					<TD><asp:DropDownList id="ddlKind1" runat="server" Width="160px"></asp:DropDownList></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">地区</TD>
					<TD><asp:DropDownList id="ddlArea1" runat="server" Width="160px"></asp:DropDownList></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">行业</TD>
					<TD><asp:DropDownList id="ddlCalling1" runat="server" Width="160px"></asp:DropDownList></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">税号</TD>
					<TD><asp:TextBox id="txtTax1" runat="server" Width="160px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">开户银行</TD>
					<TD><asp:TextBox id="txtOpenBank1" runat="server" Width="160px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">银行帐号</TD>
					<TD><asp:TextBox id="txtBankNumber1" runat="server" Width="160px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">法人</TD>
					<TD><asp:TextBox id="txtPerson1" runat="server" Width="160px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">总公司编号</TD>
					<TD><asp:DropDownList id="ddlCompany1" runat="server" Width="160px"></asp:DropDownList></TD>
				</TR>
			</TABLE>
				</iewc:PageView>
				<iewc:PageView id="PageView2">
			<TABLE id="Table2" cellSpacing="4" cellPadding="0" width="100%" border="0">
				<TR>
					<TD noWrap align="right" width="90">地址</TD>
					<TD><asp:TextBox id="txtAddress2" runat="server" Width="160px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">邮政编码</TD>
					<TD><asp:TextBox id="txtPostalcode2" runat="server" Width="160px"></asp:TextBox><asp:RegularExpressionValidator id="revcoding" runat="server" ControlToValidate="txtPostalcode2" ValidationExpression="\d{6}" Display="None" EnableClientScript="False"></asp:RegularExpressionValidator></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">联系人</TD>
					<TD><asp:TextBox id="txtLinkman2" runat="server" Width="160px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">电话</TD>
					<TD><asp:TextBox id="txtPhone2" runat="server" Width="160px"></asp:TextBox><asp:RegularExpressionValidator id="revphone" runat="server" ControlToValidate="txtPhone2" ValidationExpression="[0-9\-\(\)\s]+" Display="None" EnableClientScript="False"></asp:RegularExpressionValidator></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">传真</TD>
					<TD><asp:TextBox id="txtFax2" runat="server" Width="160px"></asp:TextBox><asp:RegularExpressionValidator id="revfax" runat="server" ControlToValidate="txtFax2" ValidationExpression="[0-9\-\(\)\s]+" Display="None" EnableClientScript="False"></asp:RegularExpressionValidator></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">呼机</TD>
					<TD><asp:TextBox id="txtBP2" runat="server" Width="160px"></asp:TextBox><asp:RegularExpressionValidator id="REVBP" runat="server" ControlToValidate="txtBP2" ValidationExpression="\d+" Display="None" EnableClientScript="False"></asp:RegularExpressionValidator></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">手机</TD>
					<TD><asp:TextBox id="txtHandset2" runat="server" Width="160px"></asp:TextBox><asp:RegularExpressionValidator id="REVHandset" runat="server" ControlToValidate="txtHandset2" ValidationExpression="\d{11}" Display="None" EnableClientScript="False"></asp:RegularExpressionValidator></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">发货地址</TD>
					<TD><asp:TextBox id="txtConsignment2" runat="server" Width="160px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">发货仓库</TD>
					<TD><asp:DropDownList id="ddlConsignment2" runat="server" Width="160px"></asp:DropDownList></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">发运方式</TD>
					<TD><asp:DropDownList id="ddlCarry2" runat="server" Width="160px"></asp:DropDownList></TD>
				</TR>
			</TABLE>
				</iewc:PageView>
				<iewc:PageView id="PageView3">
			<TABLE id="Table3" cellSpacing="4" cellPadding="0" width="100%" border="0">
				<TR>
					<TD noWrap align="right" width="90">折扣率</TD>
					<TD><asp:TextBox id="txtAgio3" runat="server" Width="160px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">信用等级</TD>
					<TD><asp:TextBox id="txtCreditGrade3" runat="server" Width="160px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">信用额度</TD>
					<TD><asp:TextBox id="txtCreditFroehead3" runat="server" Width="160px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">信用期限</TD>
					<TD><asp:TextBox id="txtCreditTerm3" runat="server" Width="160px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">付款条件</TD>
					<TD><asp:DropDownList id="ddlMoneyIF3" runat="server" Width="160px"></asp:DropDownList></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">应收余额</TD>
					<TD><asp:TextBox id="txtAcceptBalance3" runat="server" Width="160px"></asp:TextBox></TD>
				</TR>
			</TABLE>
				</iewc:PageView>
				<iewc:PageView id="PageView4">
			<TABLE id="Table4" cellSpacing="4" cellPadding="0" width="100%" border="0">
				<TR>
					<TD noWrap align="right" width="90">业务员</TD>
					<TD><asp:DropDownList id="ddlOperation4" runat="server" Width="160px"></asp:DropDownList></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">分管部门</TD>
					<TD><asp:DropDownList id="ddlCentCanal4" runat="server" Width="160px"></asp:DropDownList></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">电子信箱</TD>
					<TD><asp:TextBox id="txtEamil4" runat="server" Width="160px"></asp:TextBox><asp:RegularExpressionValidator id="revmail" runat="server" ControlToValidate="txtEamil4" ValidationExpression="\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" Display="None" EnableClientScript="False"></asp:RegularExpressionValidator></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">最后交易日期</TD>
					<TD><asp:TextBox id="txtFinallyData4" runat="server" Width="160px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">最后交易金额</TD>
					<TD><asp:TextBox id="txtFinallyMoney4" runat="server" Width="160px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">最后收款日期</TD>
					<TD><asp:TextBox id="txtfinallyGathering4" runat="server" Width="160px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">最后收款金额</TD>
					<TD><asp:TextBox id="txtFinallyGatheringMoney4" runat="server" Width="160px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">发展日期</TD>
					<TD><asp:TextBox id="txtDevelop4" runat="server" Width="160px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">停用日期</TD>
					<TD><asp:TextBox id="txtStopDate4" runat="server" Width="160px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right" width="90">使用频度</TD>
					<TD><asp:TextBox id="txtUse4" runat="server" Width="160px"></asp:TextBox></TD>
				</TR>
			</TABLE>
				</iewc:PageView>
			</iewc:MultiPage>
			</asp:Panel>
		</form>
	</body>
</HTML>
