<%@ Page language="c#" Codebehind="mpsmenu_middle.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.mpsmenu_middle" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>预测与订单</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="mpsmenu_middle" method="post" runat="server">
			<TABLE cellSpacing="0" cellPadding="0" border="0" style="FONT-SIZE: 9pt">
				<TR>
					<TD vAlign="top">
						<asp:DataList id="model_dltTitle" runat="server" RepeatColumns="1">
							<ItemTemplate>
								<TABLE cellSpacing="1" cellPadding="0" border="0" style="FONT-SIZE: 9pt">
									<TR><TD noWrap height="22"><%# DataBinder.Eval(Container.DataItem, "Date") %></TD></TR>
									<TR><TD noWrap height="22"><%# DataBinder.Eval(Container.DataItem, "Need") %></TD></TR>
									<TR><TD noWrap height="22"><%# DataBinder.Eval(Container.DataItem, "Past") %></TD></TR>
									<TR><TD noWrap height="22"><%# DataBinder.Eval(Container.DataItem, "Fore") %></TD></TR>
									<TR><TD noWrap height="22"><%# DataBinder.Eval(Container.DataItem, "Number") %></TD></TR>
								</TABLE>
							</ItemTemplate>
						</asp:DataList>
					</TD>
					<TD vAlign="top">
						<asp:DataList id="model_dltNumber" runat="server" RepeatColumns="13" RepeatDirection="Horizontal">
							<ItemTemplate>
								<TABLE cellSpacing="1" cellPadding="0" border="0" style="FONT-SIZE: 9pt">
									<TR><TD height="22"><asp:TextBox id="dl_txtDate" runat="server" Width="150px" ReadOnly="True" Text='<%# DataBinder.Eval(Container.DataItem, "mpsDate") %>'></asp:TextBox></TD></TR>
									<TR><TD height="22"><asp:Label id="dl_lblNeed" runat="server" Text='<%# DataBinder.Eval(Container.DataItem, "mpsNeed") %>'></asp:Label></TD></TR>
									<TR><TD height="22"><asp:Label id="dl_lblPast" runat="server" Text='<%# DataBinder.Eval(Container.DataItem, "mpsPast") %>'></asp:Label></TD></TR>
									<TR><TD height="22"><asp:TextBox id="dl_txtMpsF" runat="server" Width="70px" Text='<%# DataBinder.Eval(Container.DataItem, "mpsFore") %>'></asp:TextBox></TD></TR>
									<TR><TD height="22"><asp:TextBox id="dl_txtForeNo" runat="server" Width="70px" Text='<%# DataBinder.Eval(Container.DataItem, "Number") %>'></asp:TextBox></TD></TR>
								</TABLE>
							</ItemTemplate>
						</asp:DataList>
					</TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
