<%@ Page language="c#" Codebehind="consignment_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.Purchase.Query.consignment_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>采购交货查询</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击选择：第一版没有把选中值放回 Session 的选择页，这里只选中框内文字，由用户输入
		function selectText() { var o = window.event ? window.event.srcElement : null; if (o && o.select) o.select(); }
		function SelectMaterial() { selectText(); }
		function SelectStockOrderNum() { selectText(); }
		function SelectSalesOrderNum() { selectText(); }
		function SelectProvider() { selectText(); }
		function SelectDate() { selectText(); }
		// 日期框失去焦点：带上日期和框名回发，由服务器检查日期（dateonblur / dateonblurid）
		function HaveDate()
		{
			var o = window.event ? window.event.srcElement : document.activeElement;
			if (!o || o.value == "") return;
			var f = document.forms[0];
			f.action = location.pathname + "?dateonblur=" + encodeURIComponent(o.value) + "&dateonblurid=" + o.id;
			f.submit();
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="consignment_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<iewc:TabStrip id="TabStrip" runat="server" TargetID="MultiPage1">
				<iewc:Tab Text="按物料"></iewc:Tab>
				<iewc:Tab Text="按采购订单"></iewc:Tab>
				<iewc:Tab Text="按销售订单"></iewc:Tab>
				<iewc:Tab Text="按供应商"></iewc:Tab>
				<iewc:Tab Text="按预交日期"></iewc:Tab>
			</iewc:TabStrip>
			<iewc:MultiPage id="MultiPage1" runat="server" Width="100%">
				<iewc:PageView id="PageView1">
					<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 10px">
						<TR>
							<TD noWrap>物料编号从</TD>
							<TD><asp:TextBox id="txtMaterial11" runat="server" Width="110px"></asp:TextBox></TD>
							<TD noWrap>至</TD>
							<TD><asp:TextBox id="txtMaterial22" runat="server" Width="110px"></asp:TextBox></TD>
						</TR>
						<TR>
							<TD noWrap>交货状况</TD>
							<TD colSpan="3">
								<asp:RadioButtonList id="RadioButtonList1" runat="server" RepeatDirection="Horizontal">
									<asp:ListItem Value="1">未交完</asp:ListItem>
									<asp:ListItem Value="2">已交完</asp:ListItem>
									<asp:ListItem Value="3">全部</asp:ListItem>
								</asp:RadioButtonList></TD>
						</TR>
						<TR>
							<TD colSpan="4" align="center"><asp:Button id="Button11" runat="server" Text="确定" Width="70px"></asp:Button>&nbsp;
								<asp:Button id="Button12" runat="server" Text="取消" Width="70px"></asp:Button></TD>
						</TR>
					</TABLE>
				</iewc:PageView>
				<iewc:PageView id="PageView2">
					<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 10px">
						<TR>
							<TD noWrap>采购订单号从</TD>
							<TD><asp:TextBox id="txtOrderNum1" runat="server" Width="110px"></asp:TextBox></TD>
							<TD noWrap>至</TD>
							<TD><asp:TextBox id="txtOrderNum2" runat="server" Width="110px"></asp:TextBox></TD>
						</TR>
						<TR>
							<TD noWrap>交货状况</TD>
							<TD colSpan="3">
								<asp:RadioButtonList id="RadioButtonList2" runat="server" RepeatDirection="Horizontal">
									<asp:ListItem Value="1">未交完</asp:ListItem>
									<asp:ListItem Value="2">已交完</asp:ListItem>
									<asp:ListItem Value="3">全部</asp:ListItem>
								</asp:RadioButtonList></TD>
						</TR>
						<TR>
							<TD colSpan="4" align="center"><asp:Button id="Button1" runat="server" Text="确定" Width="70px"></asp:Button>&nbsp;
								<asp:Button id="Button2" runat="server" Text="取消" Width="70px"></asp:Button></TD>
						</TR>
					</TABLE>
				</iewc:PageView>
				<iewc:PageView id="PageView3">
					<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 10px">
						<TR>
							<TD noWrap>销售订单号从</TD>
							<TD><asp:TextBox id="txtSalesOrderNum1" runat="server" Width="110px"></asp:TextBox></TD>
							<TD noWrap>至</TD>
							<TD><asp:TextBox id="txtSalesOrderNum2" runat="server" Width="110px"></asp:TextBox></TD>
						</TR>
						<TR>
							<TD noWrap>交货状况</TD>
							<TD colSpan="3">
								<asp:RadioButtonList id="RadioButtonList3" runat="server" RepeatDirection="Horizontal">
									<asp:ListItem Value="1">未交完</asp:ListItem>
									<asp:ListItem Value="2">已交完</asp:ListItem>
									<asp:ListItem Value="3">全部</asp:ListItem>
								</asp:RadioButtonList></TD>
						</TR>
						<TR>
							<TD colSpan="4" align="center"><asp:Button id="Button3" runat="server" Text="确定" Width="70px"></asp:Button>&nbsp;
								<asp:Button id="Button4" runat="server" Text="取消" Width="70px"></asp:Button></TD>
						</TR>
					</TABLE>
				</iewc:PageView>
				<iewc:PageView id="PageView4">
					<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 10px">
						<TR>
							<TD noWrap>供应商编号从</TD>
							<TD><asp:TextBox id="txtProvider1" runat="server" Width="110px"></asp:TextBox></TD>
							<TD noWrap>至</TD>
							<TD><asp:TextBox id="txtProvider2" runat="server" Width="110px"></asp:TextBox></TD>
						</TR>
						<TR>
							<TD noWrap>交货状况</TD>
							<TD colSpan="3">
								<asp:RadioButtonList id="RadioButtonList4" runat="server" RepeatDirection="Horizontal">
									<asp:ListItem Value="1">未交完</asp:ListItem>
									<asp:ListItem Value="2">已交完</asp:ListItem>
									<asp:ListItem Value="3">全部</asp:ListItem>
								</asp:RadioButtonList></TD>
						</TR>
						<TR>
							<TD colSpan="4" align="center"><asp:Button id="Button5" runat="server" Text="确定" Width="70px"></asp:Button>&nbsp;
								<asp:Button id="Button6" runat="server" Text="取消" Width="70px"></asp:Button></TD>
						</TR>
					</TABLE>
				</iewc:PageView>
				<iewc:PageView id="PageView5">
					<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 10px">
						<TR>
							<TD noWrap>预交日期从</TD>
							<TD><asp:TextBox id="txtDate1" runat="server" Width="110px"></asp:TextBox></TD>
							<TD noWrap>至</TD>
							<TD><asp:TextBox id="txtDate2" runat="server" Width="110px"></asp:TextBox></TD>
						</TR>
						<TR>
							<TD noWrap>交货状况</TD>
							<TD colSpan="3">
								<asp:RadioButtonList id="RadioButtonList5" runat="server" RepeatDirection="Horizontal">
									<asp:ListItem Value="1">未交完</asp:ListItem>
									<asp:ListItem Value="2">已交完</asp:ListItem>
									<asp:ListItem Value="3">全部</asp:ListItem>
								</asp:RadioButtonList></TD>
						</TR>
						<TR>
							<TD colSpan="4" align="center"><asp:Button id="Button7" runat="server" Text="确定" Width="70px"></asp:Button>&nbsp;
								<asp:Button id="Button8" runat="server" Text="取消" Width="70px"></asp:Button></TD>
						</TR>
					</TABLE>
				</iewc:PageView>
			</iewc:MultiPage>
		</form>
	</body>
</HTML>
