<%@ Page language="c#" Codebehind="bomedit_add_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.BillOfMaterials.bomedit_add_frame" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>产品结构维护</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="bomedit_add_frame" method="post" runat="server">
			<table cellSpacing="2" cellPadding="0" border="0" style="FONT-SIZE: 12px">
				<tr><td><asp:Label id="Label1" runat="server">子项编号</asp:Label></td><td><asp:TextBox id="TextBox1" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label2" runat="server">构成数量</asp:Label></td><td><asp:TextBox id="TextBox2" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label3" runat="server">产品配制</asp:Label></td><td><asp:TextBox id="TextBox3" runat="server"></asp:TextBox></td></tr>
				<tr><td>结构状态</td><td><asp:DropDownList id="DropDownList1" runat="server"></asp:DropDownList></td></tr>
				<tr><td><asp:Label id="Label4" runat="server">图纸序号</asp:Label></td><td><asp:TextBox id="TextBox4" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label5" runat="server">生效日期</asp:Label></td><td><asp:TextBox id="TextBox5" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label6" runat="server">失效日期</asp:Label></td><td><asp:TextBox id="TextBox6" runat="server"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label7" runat="server">备注说明</asp:Label></td><td><asp:TextBox id="TextBox7" runat="server"></asp:TextBox></td></tr>
			</table>
			<asp:CheckBox id="CheckBox1" runat="server" style="DISPLAY: none"></asp:CheckBox>
		</form>
	</body>
</HTML>
