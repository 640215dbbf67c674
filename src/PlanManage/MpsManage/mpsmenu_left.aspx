<%@ Page language="c#" Codebehind="mpsmenu_left.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.mpsmenu_left" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>MPS参数</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="mpsmenu_left" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="2" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 4px">
				<TR>
					<TD noWrap align="right"><asp:Label id="Label1" runat="server">最大订货量</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtMax" runat="server" Width="90px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label2" runat="server">最小订货量</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtMin" runat="server" Width="90px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label3" runat="server">订货基数</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtBase" runat="server" Width="90px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label4" runat="server">安全库存</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtSafe" runat="server" Width="90px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label5" runat="server">需求时界(周)</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtNeed" runat="server" Width="90px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label6" runat="server">计划时界(周)</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtPlan" runat="server" Width="90px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label7" runat="server">MRP提前期</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtPre" runat="server" Width="90px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label8" runat="server">消耗算法</asp:Label></TD>
					<TD noWrap><asp:DropDownList id="ddlMethod" runat="server" Width="90px">
							<asp:ListItem Value="取最大值">取最大值</asp:ListItem>
							<asp:ListItem Value="反推法">反推法</asp:ListItem>
							<asp:ListItem Value="反推前查">反推前查</asp:ListItem>
						</asp:DropDownList></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label9" runat="server">超过时界算法</asp:Label></TD>
					<TD noWrap><asp:DropDownList id="ddlOver" runat="server" Width="90px">
							<asp:ListItem Value="取预测值">取预测值</asp:ListItem>
							<asp:ListItem Value="与消耗算法相同">与消耗算法相同</asp:ListItem>
						</asp:DropDownList></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label10" runat="server"></asp:Label></TD>
					<TD noWrap><asp:CheckBox id="chkSafe" runat="server" Text="考虑安全库存"></asp:CheckBox><br><asp:CheckBox id="chkForecast" runat="server" Text="车间订单消耗"></asp:CheckBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
