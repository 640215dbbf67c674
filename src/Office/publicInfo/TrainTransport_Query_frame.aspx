<%@ Page language="c#" Codebehind="TrainTransport_Query_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.publicInfo.TrainTransport_Query_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>列车时刻查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		function dbStation()
		{
			var id = window.event.srcElement.id;
			// 确定 closes the chooser without a return value, a double click returns "SubmitForm": the form is
			// submitted either way once it closes, and the server fills the box only when a station was chosen
			JSU.dialog("TrainTransport_Query_frame_choose.aspx", 500, 400, function(r)
			{
				document.getElementById("ClickID").value = id;
				document.forms[0].submit();
			}, null);
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="TrainTransport_Query_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOk" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<input type="hidden" id="ClickID" name="ClickID">
			<asp:RadioButtonList id="RadioButtonList1" runat="server" AutoPostBack="True" RepeatDirection="Horizontal">
				<asp:ListItem Value="Station" Selected="True">按站点查询</asp:ListItem>
				<asp:ListItem Value="TrainID">按车次查询</asp:ListItem>
			</asp:RadioButtonList>
			<table cellSpacing="2" cellPadding="2">
				<tr><td><asp:Label id="Label1" runat="server"></asp:Label><asp:Label id="Label2" runat="server">起始站：</asp:Label></td><td><asp:TextBox id="TxtStartStation" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label3" runat="server">终点站：</asp:Label></td><td><asp:TextBox id="TxtEndStation" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label4" runat="server">车次：</asp:Label></td><td><asp:TextBox id="TxtTrainID" runat="server"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
