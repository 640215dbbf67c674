<%@ Page language="c#" Codebehind="mpsbill_down.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.mpsbill_down" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>MPS计划</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="mpsbill_down" method="post" runat="server">
			<TABLE cellSpacing="0" cellPadding="0" border="0" style="FONT-SIZE: 9pt">
				<TR>
					<TD vAlign="top">
						<asp:DataList id="dltTitle" runat="server">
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
						<TABLE cellSpacing="1" cellPadding="0" border="0" style="FONT-SIZE: 9pt">
							<TR><TD noWrap height="22">确定MPS计划</TD></TR>
							<TR><TD noWrap height="22">日期</TD></TR>
							<TR><TD noWrap height="22">预测量</TD></TR>
							<TR><TD noWrap height="22">订单量</TD></TR>
							<TR><TD noWrap height="22">毛需求量</TD></TR>
							<TR><TD noWrap height="22">计划接收量</TD></TR>
							<TR><TD noWrap height="22">预计可用量</TD></TR>
							<TR><TD noWrap height="22">MPS计划</TD></TR>
							<TR><TD noWrap height="22">可承诺量</TD></TR>
						</TABLE>
					</TD>
					<TD vAlign="top">
						<asp:DataList id="dltData" runat="server" RepeatDirection="Horizontal">
							<ItemTemplate>
								<TABLE cellSpacing="1" cellPadding="0" border="0" style="FONT-SIZE: 9pt">
									<TR><TD noWrap height="22"><asp:CheckBox id="chkOk" runat="server"></asp:CheckBox></TD></TR>
									<TR><TD noWrap height="22"><asp:TextBox id="txtDate" runat="server" Width="120px" ReadOnly="True" Text='<%# DataBinder.Eval(Container.DataItem, "Date") %>'></asp:TextBox></TD></TR>
									<TR><TD noWrap height="22"><asp:TextBox id="txtPre" runat="server" Width="70px" Text='<%# DataBinder.Eval(Container.DataItem, "Pre") %>'></asp:TextBox></TD></TR>
									<TR><TD noWrap height="22"><asp:TextBox id="txtOrder" runat="server" Width="70px" Text='<%# DataBinder.Eval(Container.DataItem, "Order") %>'></asp:TextBox></TD></TR>
									<TR><TD noWrap height="22"><asp:TextBox id="txtGross" runat="server" Width="70px" Text='<%# DataBinder.Eval(Container.DataItem, "Gross") %>'></asp:TextBox></TD></TR>
									<TR><TD noWrap height="22"><asp:TextBox id="txtPlan" runat="server" Width="70px" Text='<%# DataBinder.Eval(Container.DataItem, "Plan") %>'></asp:TextBox></TD></TR>
									<TR><TD noWrap height="22"><asp:TextBox id="txtAvailue" runat="server" Width="70px" Text='<%# DataBinder.Eval(Container.DataItem, "Availue") %>'></asp:TextBox></TD></TR>
									<TR><TD noWrap height="22"><asp:TextBox id="txtMps" runat="server" Width="70px" Text='<%# DataBinder.Eval(Container.DataItem, "Mps") %>'></asp:TextBox></TD></TR>
									<TR><TD noWrap height="22"><asp:TextBox id="txtPromise" runat="server" Width="70px" Text='<%# DataBinder.Eval(Container.DataItem, "Promise") %>'></asp:TextBox></TD></TR>
								</TABLE>
							</ItemTemplate>
						</asp:DataList>
					</TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
