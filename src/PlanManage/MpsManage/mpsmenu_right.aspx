<%@ Page language="c#" Codebehind="mpsmenu_right.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.mpsmenu_right" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>确定MPS订货</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="mpsmenu_right" method="post" runat="server">
			<TABLE cellSpacing="0" cellPadding="0" border="0" style="FONT-SIZE: 9pt">
				<TR>
					<TD vAlign="top">
						<asp:DataList id="model_dtlTitle" runat="server">
							<ItemTemplate>
								<TABLE cellSpacing="1" cellPadding="0" border="0" style="FONT-SIZE: 9pt">
									<TR><TD noWrap height="22"><%# DataBinder.Eval(Container.DataItem, "Title1") %></TD></TR>
									<TR><TD noWrap height="22"><%# DataBinder.Eval(Container.DataItem, "Title2") %></TD></TR>
									<TR><TD noWrap height="22"><%# DataBinder.Eval(Container.DataItem, "Title3") %></TD></TR>
									<TR><TD noWrap height="22"><%# DataBinder.Eval(Container.DataItem, "Title4") %></TD></TR>
									<TR><TD noWrap height="22"><%# DataBinder.Eval(Container.DataItem, "Title5") %></TD></TR>
									<TR><TD noWrap height="22"><%# DataBinder.Eval(Container.DataItem, "Title6") %></TD></TR>
									<TR><TD noWrap height="22"><%# DataBinder.Eval(Container.DataItem, "Title7") %></TD></TR>
									<TR><TD noWrap height="22"><%# DataBinder.Eval(Container.DataItem, "Title8") %></TD></TR>
									<TR><TD noWrap height="22"><%# DataBinder.Eval(Container.DataItem, "Title9") %></TD></TR>
								</TABLE>
							</ItemTemplate>
						</asp:DataList>
					</TD>
					<TD vAlign="top">
						<asp:DataList id="model_dltMenu" runat="server" RepeatDirection="Horizontal">
							<ItemTemplate>
								<TABLE cellSpacing="1" cellPadding="0" border="0" style="FONT-SIZE: 9pt">
									<TR><TD height="22">&nbsp;</TD></TR>
									<TR><TD height="22"><asp:TextBox id="m_txtDate" runat="server" Width="120px" ReadOnly="True" Text='<%# DataBinder.Eval(Container.DataItem, "Date") %>'></asp:TextBox></TD></TR>
									<TR><TD height="22"><asp:TextBox id="m_txtPre" runat="server" Width="70px" Text='<%# DataBinder.Eval(Container.DataItem, "PreNumber") %>'></asp:TextBox></TD></TR>
									<TR><TD height="22"><asp:TextBox id="m_txtOrder" runat="server" Width="70px" Text='<%# DataBinder.Eval(Container.DataItem, "OrderNumber") %>'></asp:TextBox></TD></TR>
									<TR><TD height="22"><asp:TextBox id="m_txtGross" runat="server" Width="70px" Text="0"></asp:TextBox></TD></TR>
									<TR><TD height="22"><asp:TextBox id="m_txtReceipt" runat="server" Width="70px" Text='<%# DataBinder.Eval(Container.DataItem, "ReceiptNumber") %>'></asp:TextBox></TD></TR>
									<TR><TD height="22"><asp:TextBox id="m_txtAvailue" runat="server" Width="70px" Text="0"></asp:TextBox></TD></TR>
									<TR><TD height="22"><asp:TextBox id="m_txtMPS" runat="server" Width="70px" Text="0"></asp:TextBox></TD></TR>
									<TR><TD height="22"><asp:TextBox id="m_txtPromise" runat="server" Width="70px" Text="0"></asp:TextBox></TD></TR>
								</TABLE>
							</ItemTemplate>
						</asp:DataList>
					</TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
