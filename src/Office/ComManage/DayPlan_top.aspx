<%@ Page language="c#" Codebehind="DayPlan_top.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.DayPlan_top" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>日程安排</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 新建：在月历中点选的日子里增加事务；查询、删除：列出该日的事务，在其中删除
		function btnNew()
		{
			JSU.dialog("DayPlan_New.aspx", 560, 360, "parent.frames['frame_main'].DayPlan_main", null);
		}
		function btnQuery()
		{
			JSU.dialog("DayPlan_Query.aspx", 640, 420, "parent.frames['frame_main'].DayPlan_main", null);
		}
		function btnDelete()
		{
			btnQuery();
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="DayPlan_top" method="post" runat="server">
			<table cellSpacing="0" cellPadding="0" width="100%" border="0">
				<tr>
					<td><iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
							<iewc:ToolbarButton id="btnNew" Text="新建" ImageUrl="~/images/add.png"></iewc:ToolbarButton>
							<iewc:ToolbarButton id="btnDelete" Text="删除" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
							<iewc:ToolbarButton id="btnQuery" Text="查询" ImageUrl="~/images/query.png"></iewc:ToolbarButton>
							<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
							<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
						</iewc:Toolbar></td>
					<td noWrap style="FONT-SIZE: 9pt">
						<asp:Button id="Button1" runat="server" Text="&lt;&lt;" ToolTip="上一年"></asp:Button>
						<asp:DropDownList id="DropDownList1" runat="server" AutoPostBack="True">
						<asp:ListItem Value="2000">2000</asp:ListItem>
						<asp:ListItem Value="2001">2001</asp:ListItem>
						<asp:ListItem Value="2002">2002</asp:ListItem>
						<asp:ListItem Value="2003">2003</asp:ListItem>
						<asp:ListItem Value="2004">2004</asp:ListItem>
						<asp:ListItem Value="2005">2005</asp:ListItem>
						<asp:ListItem Value="2006">2006</asp:ListItem>
						<asp:ListItem Value="2007">2007</asp:ListItem>
						<asp:ListItem Value="2008">2008</asp:ListItem>
						<asp:ListItem Value="2009">2009</asp:ListItem>
						<asp:ListItem Value="2010">2010</asp:ListItem>
						<asp:ListItem Value="2011">2011</asp:ListItem>
						<asp:ListItem Value="2012">2012</asp:ListItem>
						<asp:ListItem Value="2013">2013</asp:ListItem>
						<asp:ListItem Value="2014">2014</asp:ListItem>
						<asp:ListItem Value="2015">2015</asp:ListItem>
						<asp:ListItem Value="2016">2016</asp:ListItem>
						<asp:ListItem Value="2017">2017</asp:ListItem>
						<asp:ListItem Value="2018">2018</asp:ListItem>
						<asp:ListItem Value="2019">2019</asp:ListItem>
						<asp:ListItem Value="2020">2020</asp:ListItem>
						<asp:ListItem Value="2021">2021</asp:ListItem>
						<asp:ListItem Value="2022">2022</asp:ListItem>
						<asp:ListItem Value="2023">2023</asp:ListItem>
						<asp:ListItem Value="2024">2024</asp:ListItem>
						<asp:ListItem Value="2025">2025</asp:ListItem>
						<asp:ListItem Value="2026">2026</asp:ListItem>
						<asp:ListItem Value="2027">2027</asp:ListItem>
						<asp:ListItem Value="2028">2028</asp:ListItem>
						<asp:ListItem Value="2029">2029</asp:ListItem>
						<asp:ListItem Value="2030">2030</asp:ListItem>
						</asp:DropDownList>年
						<asp:Button id="Button2" runat="server" Text="&gt;&gt;" ToolTip="下一年"></asp:Button>
						<asp:Button id="Button3" runat="server" Text="&lt;" ToolTip="上一月"></asp:Button>
						<asp:DropDownList id="DropDownList2" runat="server" AutoPostBack="True">
						<asp:ListItem Value="1">1</asp:ListItem>
						<asp:ListItem Value="2">2</asp:ListItem>
						<asp:ListItem Value="3">3</asp:ListItem>
						<asp:ListItem Value="4">4</asp:ListItem>
						<asp:ListItem Value="5">5</asp:ListItem>
						<asp:ListItem Value="6">6</asp:ListItem>
						<asp:ListItem Value="7">7</asp:ListItem>
						<asp:ListItem Value="8">8</asp:ListItem>
						<asp:ListItem Value="9">9</asp:ListItem>
						<asp:ListItem Value="10">10</asp:ListItem>
						<asp:ListItem Value="11">11</asp:ListItem>
						<asp:ListItem Value="12">12</asp:ListItem>
						</asp:DropDownList>月
						<asp:Button id="Button4" runat="server" Text="&gt;" ToolTip="下一月"></asp:Button>
					</td>
				</tr>
			</table>
		</form>
	</body>
</HTML>
