<%@ Page language="c#" Codebehind="rolemateriel_m.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Query.rolemateriel_m" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>工序用料查询</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 双击生产订单号：打开任务工序选择对话框
		function OnDbClick(id)
		{
			document.forms["rolemateriel_m"].action = "rolemateriel_m.aspx?db=true&txtdb=" + id;
			document.forms["rolemateriel_m"].submit();
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="GridLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="rolemateriel_m" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="4" cellPadding="0" border="0" style="MARGIN-LEFT: 10px">
				<TR><TD noWrap><asp:Label id="Label1" runat="server" CssClass="MustFillItem">生产订单号：</asp:Label></TD><TD><asp:TextBox id="TextBox1" runat="server" Width="110px" title="请双击选择生产订单" ondblclick="OnDbClick('TextBox1')"></asp:TextBox></TD><TD noWrap><asp:Label id="Label2" runat="server" CssClass="MustFillItem">行号：</asp:Label></TD><TD><asp:TextBox id="TextBox2" runat="server" Width="50px"></asp:TextBox></TD><TD noWrap><asp:Label id="Label6" runat="server">工序代号：</asp:Label></TD><TD><asp:TextBox id="TextBox6" runat="server" Width="80px"></asp:TextBox></TD><TD noWrap><asp:Label id="Label7" runat="server">工序名称：</asp:Label></TD><TD><asp:TextBox id="TextBox7" runat="server" Width="110px" ReadOnly="True"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label3" runat="server">物料编号：</asp:Label></TD><TD><asp:TextBox id="TextBox3" runat="server" Width="110px" ReadOnly="True"></asp:TextBox></TD><TD noWrap><asp:Label id="Label4" runat="server">生产数量：</asp:Label></TD><TD><asp:TextBox id="TextBox4" runat="server" Width="110px" ReadOnly="True"></asp:TextBox></TD><TD noWrap><asp:Label id="Label5" runat="server">完工日期：</asp:Label></TD><TD><asp:TextBox id="TextBox5" runat="server" Width="130px" ReadOnly="True"></asp:TextBox></TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
