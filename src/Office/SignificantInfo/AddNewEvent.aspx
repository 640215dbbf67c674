<%@ Page language="c#" Codebehind="AddNewEvent.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.SignificantInfo.AddNewEvent" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>新建事件</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 双击发生时间：选择日期（CommonUtility/comInterface/Calendar_choose 返回 yyyy/m/d）
			function time_ondblclick()
			{
				JSU.dialog("../../CommonUtility/comInterface/Calendar_choose.aspx", 300, 260, function(r){ if(r) document.getElementById("txtTime").value = r; });
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="AddNewEvent" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnNext" Text="继续" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<fieldset id="fieldset1" runat="server" style="MARGIN: 6px">
				<legend>事件</legend>
				<table cellSpacing="4" cellPadding="0" border="0">
					<tr><td><asp:Label id="Label4" runat="server">主　　题</asp:Label></td><td colspan="3"><asp:TextBox id="txtSubject" runat="server" Width="360px" MaxLength="100"></asp:TextBox></td></tr>
					<tr><td><asp:Label id="Label2" runat="server">发生时间</asp:Label></td><td><asp:TextBox id="txtTime" runat="server" Width="120px"></asp:TextBox></td>
						<td><asp:Label id="Label9" runat="server">记 录 人</asp:Label></td><td><asp:TextBox id="txtWriter" runat="server" Width="120px" ReadOnly="True"></asp:TextBox></td></tr>
					<tr><td><asp:Label id="Label1" runat="server">密级程度</asp:Label></td><td colspan="3"><asp:DropDownList id="ddlGrade" runat="server">
						<asp:ListItem Value="1">※秘密※</asp:ListItem>
						<asp:ListItem Value="2">☆机密☆</asp:ListItem>
						<asp:ListItem Value="3">★绝密★</asp:ListItem>
					</asp:DropDownList></td></tr>
				</table>
			</fieldset>
			<fieldset id="fieldset2" runat="server" style="MARGIN: 6px">
				<legend>内容</legend>
				<asp:TextBox id="txtContent" runat="server" Width="440px" Height="140px" TextMode="MultiLine"></asp:TextBox>
			</fieldset>
			<fieldset id="fieldset3" runat="server" style="MARGIN: 6px">
				<legend><asp:Label id="Label3" runat="server">备注</asp:Label></legend>
				<asp:TextBox id="txtRemark" runat="server" Width="440px" Height="40px" TextMode="MultiLine"></asp:TextBox>
			</fieldset>
			<div align="center" style="MARGIN-TOP: 60px">
				<asp:Label id="LbeInfo1" runat="server">事件已经保存。</asp:Label><br>
				<asp:Label id="LbeInfo2" runat="server">按“继续”新建下一个事件，</asp:Label><br>
				<asp:Label id="LbeInfo3" runat="server">按“退出”返回。</asp:Label>
			</div>
		</form>
	</body>
</HTML>
