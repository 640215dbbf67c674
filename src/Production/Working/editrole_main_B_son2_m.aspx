<%@ Page language="c#" Codebehind="editrole_main_B_son2_m.aspx.cs" AutoEventWireup="false" Inherits="brametra.Production.Working.editrole_main_B_son2_m" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>工序备注</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		// 双击组群码：打开备注组群选择对话框（只在编辑时可用）
		function OnDbClick(id)
		{
			if (document.getElementById(id).readOnly)
				return;
			document.forms["editrole_main_B_son2_m"].action = "editrole_main_B_son2_m.aspx?db=true&txtdb=" + id;
			document.forms["editrole_main_B_son2_m"].submit();
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="GridLayout" bottomMargin="0" leftMargin="0" topMargin="0" rightMargin="0">
		<form id="editrole_main_B_son2_m" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="2" cellPadding="0" border="0" style="MARGIN-LEFT: 6px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server">生产订单号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox1" runat="server" Width="90px" ReadOnly="True" BackColor="Silver"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label2" runat="server">行号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox2" runat="server" Width="40px" ReadOnly="True" BackColor="Silver"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label3" runat="server">工序号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox3" runat="server" Width="40px" ReadOnly="True" BackColor="Silver"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label4" runat="server">工序代号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox4" runat="server" Width="90px" ReadOnly="True" BackColor="Silver"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label5" runat="server">工序名称：</asp:Label></TD>
					<TD colSpan="3"><asp:TextBox id="TextBox5" runat="server" Width="150px" ReadOnly="True" BackColor="Silver"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label6" runat="server">物料编号：</asp:Label></TD>
					<TD><asp:TextBox id="TextBox6" runat="server" Width="90px" ReadOnly="True" BackColor="Silver"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label7" runat="server">生产数量：</asp:Label></TD>
					<TD colSpan="3"><asp:TextBox id="TextBox7" runat="server" Width="80px" ReadOnly="True" BackColor="Silver"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label8" runat="server">组群码：</asp:Label></TD>
					<TD colSpan="5"><asp:TextBox id="TextBox8" runat="server" Width="90px" ReadOnly="True" BackColor="Silver" title="请双击选择备注组群" ondblclick="OnDbClick('TextBox8')"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
