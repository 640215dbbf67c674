<%@ Page language="c#" Codebehind="dutysetting_top_add.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.SysManage.dutysetting_top_add" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>排班设置</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="dutysetting_top_add" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table cellSpacing="2" cellPadding="2">
				<tr><td>排班类型说明：</td><td colspan="3"><asp:TextBox id="txtName" runat="server" Width="300px" MaxLength="50"></asp:TextBox></td></tr>
				<tr><td>第1次登记：</td><td><asp:DropDownList id="ddlType1" runat="server" Width="80px"><asp:ListItem Value=""></asp:ListItem><asp:ListItem Value="1">上班</asp:ListItem><asp:ListItem Value="2">下班</asp:ListItem></asp:DropDownList></td><td>规定时间：</td><td><asp:TextBox id="txtTime1" runat="server" Width="80px" MaxLength="5"></asp:TextBox></td></tr>
				<tr><td>第2次登记：</td><td><asp:DropDownList id="ddlType2" runat="server" Width="80px"><asp:ListItem Value=""></asp:ListItem><asp:ListItem Value="1">上班</asp:ListItem><asp:ListItem Value="2">下班</asp:ListItem></asp:DropDownList></td><td>规定时间：</td><td><asp:TextBox id="txtTime2" runat="server" Width="80px" MaxLength="5"></asp:TextBox></td></tr>
				<tr><td>第3次登记：</td><td><asp:DropDownList id="ddlType3" runat="server" Width="80px"><asp:ListItem Value=""></asp:ListItem><asp:ListItem Value="1">上班</asp:ListItem><asp:ListItem Value="2">下班</asp:ListItem></asp:DropDownList></td><td>规定时间：</td><td><asp:TextBox id="txtTime3" runat="server" Width="80px" MaxLength="5"></asp:TextBox></td></tr>
				<tr><td>第4次登记：</td><td><asp:DropDownList id="ddlType4" runat="server" Width="80px"><asp:ListItem Value=""></asp:ListItem><asp:ListItem Value="1">上班</asp:ListItem><asp:ListItem Value="2">下班</asp:ListItem></asp:DropDownList></td><td>规定时间：</td><td><asp:TextBox id="txtTime4" runat="server" Width="80px" MaxLength="5"></asp:TextBox></td></tr>
				<tr><td>第5次登记：</td><td><asp:DropDownList id="ddlType5" runat="server" Width="80px"><asp:ListItem Value=""></asp:ListItem><asp:ListItem Value="1">上班</asp:ListItem><asp:ListItem Value="2">下班</asp:ListItem></asp:DropDownList></td><td>规定时间：</td><td><asp:TextBox id="txtTime5" runat="server" Width="80px" MaxLength="5"></asp:TextBox></td></tr>
				<tr><td>第6次登记：</td><td><asp:DropDownList id="ddlType6" runat="server" Width="80px"><asp:ListItem Value=""></asp:ListItem><asp:ListItem Value="1">上班</asp:ListItem><asp:ListItem Value="2">下班</asp:ListItem></asp:DropDownList></td><td>规定时间：</td><td><asp:TextBox id="txtTime6" runat="server" Width="80px" MaxLength="5"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
