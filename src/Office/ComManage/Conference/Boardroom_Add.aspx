<%@ Page language="c#" Codebehind="Boardroom_Add.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.Conference.Boardroom_Add" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>增加会议室</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="Boardroom_Add" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnNext" Text="继续" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<fieldset id="fieldset1" runat="server" style="MARGIN: 4px">
				<legend>会议室</legend>
				<table cellSpacing="3" cellPadding="0" border="0">
					<tr><td><asp:Label id="Label2" runat="server">编　　号</asp:Label></td><td><asp:TextBox id="txtBoardroomNO" runat="server" Width="140px" MaxLength="20"></asp:TextBox></td>
						<td><asp:Label id="Label5" runat="server">名　　称</asp:Label></td><td><asp:TextBox id="txtBoardroomName" runat="server" Width="140px" MaxLength="50"></asp:TextBox></td></tr>
					<tr><td><asp:Label id="Label6" runat="server">地　　点</asp:Label></td><td><asp:TextBox id="txtBoardroomAddress" runat="server" Width="140px" MaxLength="100"></asp:TextBox></td>
						<td><asp:Label id="Label7" runat="server">可容纳人数</asp:Label></td><td><asp:TextBox id="txtPersonNum" runat="server" Width="140px"></asp:TextBox></td></tr>
				</table>
			</fieldset>
			<fieldset id="fieldset2" runat="server" style="MARGIN: 4px">
				<legend>设备情况</legend>
				<asp:TextBox id="txtEquipment" runat="server" Width="460px" Height="60px" TextMode="MultiLine"></asp:TextBox>
			</fieldset>
			<fieldset id="fieldset3" runat="server" style="MARGIN: 4px">
				<legend>使用说明</legend>
				<asp:TextBox id="txtSay" runat="server" Width="460px" Height="60px" TextMode="MultiLine"></asp:TextBox>
			</fieldset>
			<fieldset id="fieldset4" runat="server" style="MARGIN: 4px">
				<legend>备注</legend>
				<asp:TextBox id="txtRemark" runat="server" Width="460px" Height="60px" TextMode="MultiLine"></asp:TextBox>
			</fieldset>
			<div align="center" style="MARGIN-TOP: 80px">
				<asp:Label id="LbeInfo1" runat="server">会议室已经保存。</asp:Label><br>
				<asp:Label id="LbeInfo2" runat="server">按“继续”增加下一个会议室，</asp:Label><br>
				<asp:Label id="LbeInfo3" runat="server">按“退出”返回。</asp:Label>
			</div>
		</form>
	</body>
</HTML>
