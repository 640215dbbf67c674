<%@ Page language="c#" Codebehind="create_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.SalesOrder.Price.create_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>create_main</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击选择：选择窗口把所选放进会话后返回 "SubmitForm"，本页回传取回
		function Choose(url, w, h)
		{
			JSU.dialog(url, w || 480, h || 350, function(r)
			{
				if (r == "SubmitForm")
					document.forms[0].submit();
			});
		}
		// 双击打开的日期选择由服务器端打开（隐藏字段为 true 时回传）
		function PostFlag(name)
		{
			var f = document.forms[0];
			if (f.elements[name] == null)
			{
				var h = document.createElement("input"); h.type = "hidden"; h.name = name; f.appendChild(h);
			}
			f.elements[name].value = "true";
			f.submit();
		}
		// 离开输入框时回传：服务器检查所填内容并带出相关数据（双击打开的选择窗口还开着时不回传，由它交回时回传）
		function Blur()
		{
			window.setTimeout(function()
			{
				if (!(window.JSU && JSU.pending.length))
					document.forms[0].submit();
			}, 0);
		}
		function dblClick() { Choose("clientid_choose.aspx"); }
		function dblClick1() { Choose("deptid_choose.aspx"); }
		function dblClick2() { Choose("saleman_choose.aspx"); }
		function dblClick3() { Choose("lucrename_choose.aspx"); }
		function dblClick4() { Choose("prefix_choose.aspx"); }
		function dblClickDate() { Choose("datetime_choose.aspx", 320, 225); }
		function dblAvailaDate() { PostFlag("Dbl_AvailaDate"); }
		function dblUrgeDate() { PostFlag("Dbl_UrgeDate"); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="create_main" method="post" runat="server">
			<TABLE id="tblForm" cellSpacing="1" cellPadding="1" border="0" style="FONT-SIZE: 9pt">
				<TR>
					<TD noWrap align="right"><asp:Label id="Label1" runat="server">报价单号</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtPrefix" runat="server"></asp:TextBox><asp:TextBox id="txtQuoteID" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label2" runat="server">报价日期</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtQuoteDate" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label3" runat="server">客户编号</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtClientID" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label4" runat="server">部门编号</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtDeptID" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label5" runat="server">业务员</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtSaleMan" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label6" runat="server">货币名称</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtLucreName" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label7" runat="server">汇率</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtExchange_rate" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label8" runat="server">有效日期</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtAvailaDate" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label9" runat="server">跟催日期</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtUrgeDate" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label12" runat="server">制单人</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtMakeList" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label13" runat="server">状态</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtState" runat="server"></asp:TextBox></TD>
					<TD noWrap align="right"><asp:Label id="Label14" runat="server">备注</asp:Label></TD>
					<TD noWrap><asp:TextBox id="txtRemark" runat="server"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD noWrap align="right"><asp:Label id="Label15" runat="server"></asp:Label></TD>
					<TD noWrap></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
