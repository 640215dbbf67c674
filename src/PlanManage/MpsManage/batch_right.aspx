<%@ Page language="c#" Codebehind="batch_right.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.batch_right" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>MPS批量参数</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="batch_right" method="post" runat="server">
			<asp:TextBox id="TextBox1" runat="server" Visible="False"></asp:TextBox>
			<TABLE id="Table1" cellSpacing="2" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 8px">
				<TR>
					<TD noWrap align="right"></TD>
					<TD noWrap><b>批量设置的MPS参数</b></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:TextBox id="TextBox2" runat="server" ReadOnly="True" BorderStyle="None" Width="110px">最大订货量</asp:TextBox></TD>
					<TD noWrap><asp:TextBox id="txtMax" runat="server" Width="120px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:TextBox id="TextBox3" runat="server" ReadOnly="True" BorderStyle="None" Width="110px">最小订货量</asp:TextBox></TD>
					<TD noWrap><asp:TextBox id="txtMin" runat="server" Width="120px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:TextBox id="TextBox4" runat="server" ReadOnly="True" BorderStyle="None" Width="110px">订货基数</asp:TextBox></TD>
					<TD noWrap><asp:TextBox id="txtBase" runat="server" Width="120px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:TextBox id="TextBox5" runat="server" ReadOnly="True" BorderStyle="None" Width="110px">MRP提前期(天)</asp:TextBox></TD>
					<TD noWrap><asp:TextBox id="txtPre" runat="server" Width="120px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:TextBox id="TextBox6" runat="server" ReadOnly="True" BorderStyle="None" Width="110px">需求时界(周)</asp:TextBox></TD>
					<TD noWrap><asp:TextBox id="txtNeed" runat="server" Width="120px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:TextBox id="TextBox7" runat="server" ReadOnly="True" BorderStyle="None" Width="110px">计划时界(周)</asp:TextBox></TD>
					<TD noWrap><asp:TextBox id="txtPlan" runat="server" Width="120px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:TextBox id="TextBox8" runat="server" ReadOnly="True" BorderStyle="None" Width="110px">安全库存</asp:TextBox></TD>
					<TD noWrap><asp:TextBox id="txtSafe" runat="server" Width="120px"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:TextBox id="TextBox9" runat="server" ReadOnly="True" BorderStyle="None" Width="110px">消耗算法</asp:TextBox></TD>
					<TD noWrap><asp:DropDownList id="ddlUse" runat="server" Width="120px">
							<asp:ListItem Value="取最大值">取最大值</asp:ListItem>
							<asp:ListItem Value="反推法">反推法</asp:ListItem>
							<asp:ListItem Value="反推前查">反推前查</asp:ListItem>
						</asp:DropDownList></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:TextBox id="TextBox10" runat="server" ReadOnly="True" BorderStyle="None" Width="110px">超过时界算法</asp:TextBox></TD>
					<TD noWrap><asp:DropDownList id="ddlOver" runat="server" Width="120px">
							<asp:ListItem Value="取预测值">取预测值</asp:ListItem>
							<asp:ListItem Value="与消耗算法相同">与消耗算法相同</asp:ListItem>
						</asp:DropDownList></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:TextBox id="TextBox11" runat="server" ReadOnly="True" BorderStyle="None" Width="110px"></asp:TextBox></TD>
					<TD noWrap><asp:CheckBox id="chkSafe" runat="server" Text="考虑安全库存"></asp:CheckBox>&nbsp;<asp:CheckBox id="chkSO" runat="server" Text="车间订单消耗"></asp:CheckBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
