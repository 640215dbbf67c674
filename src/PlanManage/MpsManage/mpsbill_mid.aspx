<%@ Page language="c#" Codebehind="mpsbill_mid.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.mpsbill_mid" %>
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
		<form id="mpsbill_mid" method="post" runat="server">
			<TABLE cellSpacing="0" cellPadding="0" border="0" style="FONT-SIZE: 9pt">
				<TR>
					<TD vAlign="top">
						<asp:DataList id="dltTitle" runat="server">
							<ItemTemplate>
								<TABLE cellSpacing="1" cellPadding="0" border="0" style="FONT-SIZE: 9pt">
									<TR><TD noWrap height="22"><%# DataBinder.Eval(Container.DataItem, "Date") %></TD></TR>
									<TR><TD noWrap height="22"><%# DataBinder.Eval(Container.DataItem, "Need") %></TD></TR>
									<TR><TD noWrap height="22"><%# DataBinder.Eval(Container.DataItem, "History") %></TD></TR>
									<TR><TD noWrap height="22"><%# DataBinder.Eval(Container.DataItem, "Forecast") %></TD></TR>
									<TR><TD noWrap height="22"><%# DataBinder.Eval(Container.DataItem, "Number") %></TD></TR>
								</TABLE>
							</ItemTemplate>
						</asp:DataList>
					</TD>
					<TD vAlign="top">
						<asp:DataList id="dltData" runat="server" RepeatColumns="13" RepeatDirection="Horizontal">
							<ItemTemplate>
								<TABLE cellSpacing="1" cellPadding="0" border="0" style="FONT-SIZE: 9pt">
									<TR><TD noWrap height="22"><asp:TextBox id="txtDdate" runat="server" Width="150px" ReadOnly="True" Text='<%# DataBinder.Eval(Container.DataItem, "Date") %>'></asp:TextBox></TD></TR>
									<TR><TD noWrap height="22"><%# DataBinder.Eval(Container.DataItem, "Need") %></TD></TR>
									<TR><TD noWrap height="22"><%# DataBinder.Eval(Container.DataItem, "History") %></TD></TR>
									<TR><TD noWrap height="22"><asp:TextBox id="txtDfore" runat="server" Width="70px" Text='<%# DataBinder.Eval(Container.DataItem, "Forecast") %>'></asp:TextBox></TD></TR>
									<TR><TD noWrap height="22"><asp:TextBox id="txtDid" runat="server" Width="70px" Text='<%# DataBinder.Eval(Container.DataItem, "ID") %>'></asp:TextBox></TD></TR>
								</TABLE>
							</ItemTemplate>
						</asp:DataList>
					</TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
