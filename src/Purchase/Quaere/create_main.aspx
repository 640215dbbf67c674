<%@ Page language="c#" Codebehind="Create_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Quaere.create_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>create_main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		function src() { return window.event ? window.event.srcElement : document.activeElement; }
		// 离开单价、税率、日期：带上框名回发，由服务器计算含税单价或检查
		function post(q)
		{
			var f = document.forms["create_main"];
			f.action = "create_main.aspx?" + q;
			f.submit();
		}
		function PriceOnBlur() { var o = src(); if (o && !o.disabled) post("priceonblur=" + o.id); }
		function RateOnBlur() { var o = src(); if (o && !o.disabled) post("rateonblur=true"); }
		function DataOnBlur() { var o = src(); if (o && !o.disabled) post("havedate=" + o.id); }
		function x1OnBlur() { }
		// 双击选择：没有把税率、币别、物料放回 Session 的选择页，只选中框内文字，由用户输入
		function pick() { var o = src(); if (o && o.select) o.select(); }
		// 双击供应商：采购管理的供应商选择对话框把所选编号和简称放进 Session，返回后回发本页，带出币别和税率
		function x1OnDblClick()
		{
			var o = src(); if (!o || o.disabled) return;
			JSU.dialog("../Petition/SelectProvider_dialog.aspx", 300, 450, "document.forms[0]", "create_main.aspx");
		}
		function x3OnDblClick() { pick(); }
		function x4OnDblClick() { pick(); }
		function x5OnDblClick() { pick(); }
		// 双击日期：生产控制的日期选择页把所选日期放进 Session，返回后带上框名回发本页（dblclickedid）
		function SelectDate()
		{
			var o = src(); if (!o || o.disabled) return;
			JSU.dialog("../../Production/Working/selectdata.frame.aspx", 270, 280, "document.forms[0]", "create_main.aspx?dblclickedid=" + o.id);
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="create_main" method="post" runat="server">
			<TABLE id="Table1" cellSpacing="3" cellPadding="0" border="0" style="FONT-SIZE: 9pt; MARGIN: 8px">
				<TR>
					<TD noWrap><asp:Label id="Label1" runat="server" CssClass="MustFillItem">供应商编号</asp:Label></TD>
					<TD><asp:TextBox id="x1" runat="server" Width="120px" Enabled="False" ToolTip="双击选择"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label2" runat="server">供应商简称</asp:Label></TD>
					<TD><asp:TextBox id="x2" runat="server" Width="140px" Enabled="False" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label5" runat="server" CssClass="MustFillItem">物料编号</asp:Label></TD>
					<TD><asp:TextBox id="x5" runat="server" Width="120px" Enabled="False" ToolTip="双击选择"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label6" runat="server">物料名称</asp:Label></TD>
					<TD><asp:TextBox id="x6" runat="server" Width="140px" Enabled="False" ReadOnly="True"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label4" runat="server" CssClass="MustFillItem">货币名称</asp:Label></TD>
					<TD><asp:TextBox id="x4" runat="server" Width="120px" Enabled="False" ToolTip="双击选择"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label3" runat="server">税率</asp:Label></TD>
					<TD><asp:TextBox id="x3" runat="server" Width="140px" Enabled="False" ToolTip="双击选择"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label7" runat="server">供应商物料编号</asp:Label></TD>
					<TD><asp:TextBox id="x7" runat="server" Width="120px" Enabled="False"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label8" runat="server">供应商物料简称</asp:Label></TD>
					<TD><asp:TextBox id="x8" runat="server" Width="140px" Enabled="False"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label9" runat="server">供应商物料说明</asp:Label></TD>
					<TD colSpan="3"><asp:TextBox id="x9" runat="server" Width="380px" Enabled="False"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label10" runat="server">单价</asp:Label></TD>
					<TD><asp:TextBox id="x10" runat="server" Width="120px" Enabled="False"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label11" runat="server">含税单价</asp:Label></TD>
					<TD><asp:TextBox id="x11" runat="server" Width="140px" Enabled="False"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap><asp:Label id="Label12" runat="server">有效时间</asp:Label></TD>
					<TD><asp:TextBox id="x12" runat="server" Width="120px" Enabled="False"></asp:TextBox></TD>
					<TD noWrap><asp:Label id="Label13" runat="server">询价时间</asp:Label></TD>
					<TD><asp:TextBox id="x13" runat="server" Width="140px" Enabled="False"></asp:TextBox></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
