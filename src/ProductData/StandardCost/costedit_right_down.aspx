<%@ Page language="c#" Codebehind="costedit_right_down.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.StandardCost.costedit_right_down" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>当前成本</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="costedit_right_down" method="post" runat="server">
			<table style="FONT-SIZE: 12px" cellSpacing="2" cellPadding="0" border="0">
				<tr><td><asp:TextBox id="t10" runat="server" ReadOnly="True" BorderStyle="None" Width="100px"></asp:TextBox></td><td><asp:TextBox id="t11" runat="server" ReadOnly="True" Width="150px"></asp:TextBox></td></tr>
				<tr><td><asp:TextBox id="t20" runat="server" ReadOnly="True" BorderStyle="None" Width="100px"></asp:TextBox></td><td><asp:TextBox id="t21" runat="server" Width="150px"></asp:TextBox></td></tr>
				<tr><td><asp:TextBox id="t30" runat="server" ReadOnly="True" BorderStyle="None" Width="100px"></asp:TextBox></td><td><asp:TextBox id="t31" runat="server" Width="150px"></asp:TextBox></td></tr>
				<tr><td><asp:TextBox id="t40" runat="server" ReadOnly="True" BorderStyle="None" Width="100px"></asp:TextBox></td><td><asp:TextBox id="t41" runat="server" Width="150px"></asp:TextBox></td></tr>
				<tr><td><asp:TextBox id="t50" runat="server" ReadOnly="True" BorderStyle="None" Width="100px"></asp:TextBox></td><td><asp:TextBox id="t51" runat="server" ReadOnly="True" Width="150px"></asp:TextBox></td></tr>
				<tr><td><asp:TextBox id="t60" runat="server" ReadOnly="True" BorderStyle="None" Width="100px"></asp:TextBox></td><td><asp:TextBox id="t61" runat="server" ReadOnly="True" Width="150px"></asp:TextBox></td></tr>
				<tr><td><asp:TextBox id="t70" runat="server" ReadOnly="True" BorderStyle="None" Width="100px"></asp:TextBox></td><td><asp:TextBox id="t71" runat="server" ReadOnly="True" Width="150px"></asp:TextBox></td></tr>
				<tr><td><asp:TextBox id="t80" runat="server" ReadOnly="True" BorderStyle="None" Width="100px"></asp:TextBox></td><td><asp:TextBox id="t81" runat="server" ReadOnly="True" Width="150px"></asp:TextBox></td></tr>
				<tr><td><asp:TextBox id="t90" runat="server" ReadOnly="True" BorderStyle="None" Width="100px"></asp:TextBox></td><td><asp:TextBox id="t91" runat="server" ReadOnly="True" Width="150px"></asp:TextBox></td></tr>
				<tr><td><asp:TextBox id="t100" runat="server" ReadOnly="True" BorderStyle="None" Width="100px"></asp:TextBox></td><td><asp:TextBox id="t101" runat="server" ReadOnly="True" Width="150px"></asp:TextBox></td></tr>
				<tr><td><asp:TextBox id="t110" runat="server" ReadOnly="True" BorderStyle="None" Width="100px"></asp:TextBox></td><td><asp:TextBox id="t111" runat="server" ReadOnly="True" Width="150px"></asp:TextBox></td></tr>
				<tr><td><asp:TextBox id="t120" runat="server" ReadOnly="True" BorderStyle="None" Width="100px"></asp:TextBox></td><td><asp:TextBox id="t121" runat="server" ReadOnly="True" Width="150px"></asp:TextBox></td></tr>
				<tr><td><asp:TextBox id="t130" runat="server" ReadOnly="True" BorderStyle="None" Width="100px"></asp:TextBox></td><td><asp:TextBox id="t131" runat="server" ReadOnly="True" Width="150px"></asp:TextBox></td></tr>
				<tr><td><asp:TextBox id="t140" runat="server" ReadOnly="True" BorderStyle="None" Width="100px" style="DISPLAY: none"></asp:TextBox></td><td><asp:TextBox id="t141" runat="server" ReadOnly="True" Width="150px" style="DISPLAY: none"></asp:TextBox></td></tr>
			</table>
		</form>
	</body>
</HTML>
