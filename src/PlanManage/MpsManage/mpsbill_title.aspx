<%@ Page language="c#" Codebehind="mpsbill_title.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MpsManage.mpsbill_title" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>mpsbill_title</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="mpsbill_title" method="post" runat="server">
			<asp:DataList id="dltTitle" runat="server" RepeatDirection="Horizontal">
				<ItemTemplate>
					<TABLE cellSpacing="1" cellPadding="0" border="0" style="FONT-SIZE: 9pt"><TR>
						<TD noWrap><%# DataBinder.Eval(Container.DataItem, "Title1") %></TD>
						<TD noWrap><%# DataBinder.Eval(Container.DataItem, "Title2") %></TD>
						<TD noWrap><%# DataBinder.Eval(Container.DataItem, "Title3") %></TD>
						<TD noWrap><%# DataBinder.Eval(Container.DataItem, "Title4") %></TD>
						<TD noWrap><%# DataBinder.Eval(Container.DataItem, "Title5") %></TD>
						<TD noWrap><%# DataBinder.Eval(Container.DataItem, "Title6") %></TD>
						<TD noWrap><%# DataBinder.Eval(Container.DataItem, "Title7") %></TD>
						<TD noWrap><%# DataBinder.Eval(Container.DataItem, "Title8") %></TD>
						<TD noWrap><%# DataBinder.Eval(Container.DataItem, "Title9") %></TD>
					</TR></TABLE>
				</ItemTemplate>
			</asp:DataList>
		</form>
	</body>
</HTML>
