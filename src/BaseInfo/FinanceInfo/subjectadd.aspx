<%@ Page language="c#" Codebehind="subjectadd.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.FinanceInfo.subjectadd" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>会计科目</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 双击开始日期、结束日期或核算科目：记下要选的内容并提交本页，由服务器打开相应的选择框
			function TxtStatrTime_OnDblClick()
			{
				document.all.ChooseTime.value="StartTime";
				document.forms[0].submit();
			}
			function TxtEndTime_OnDblClick()
			{
				document.all.ChooseTime.value="EndTime";
				document.forms[0].submit();
			}
			function TxtTimeOrSubject_OnDblClick()
			{
				document.all.Subject.value="true";
				document.forms[0].submit();
			}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="WebForm1" method="post" runat="server">
			<input type="hidden" id="ChooseTime" name="ChooseTime" value="null">
			<input type="hidden" id="Subject" name="Subject" value="false">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarSeparator></iewc:ToolbarSeparator>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<iewc:TabStrip id="TabStrip1" runat="server" TargetID="MultiPage1">
				<iewc:Tab Text="基本信息"></iewc:Tab>
				<iewc:Tab Text="辅助核算"></iewc:Tab>
			</iewc:TabStrip>
			<iewc:MultiPage id="MultiPage1" runat="server" Width="440px" Height="280px">
				<iewc:PageView id="PageView1">
					<TABLE cellSpacing="3" cellPadding="0" border="0">
						<TR>
							<TD noWrap align="right" width="120">科目类型</TD>
							<TD><asp:DropDownList id="f0" runat="server" Width="150px"><asp:ListItem>资产</asp:ListItem><asp:ListItem>负债</asp:ListItem><asp:ListItem>权益</asp:ListItem><asp:ListItem>成本</asp:ListItem><asp:ListItem>损益</asp:ListItem></asp:DropDownList></TD>
						</TR>
						<TR>
							<TD noWrap align="right" width="120">科目编码</TD>
							<TD><asp:TextBox id="f1" runat="server" Width="150px"></asp:TextBox></TD>
						</TR>
						<TR>
							<TD noWrap align="right" width="120">科目名称</TD>
							<TD><asp:TextBox id="f2" runat="server" Width="150px"></asp:TextBox></TD>
						</TR>
						<TR>
							<TD noWrap align="right" width="120">英文名称</TD>
							<TD><asp:TextBox id="f3" runat="server" Width="150px"></asp:TextBox></TD>
						</TR>
						<TR>
							<TD noWrap align="right" width="120">助记码</TD>
							<TD><asp:TextBox id="f4" runat="server" Width="150px"></asp:TextBox></TD>
						</TR>
						<TR>
							<TD noWrap align="right" width="120">级次</TD>
							<TD><asp:TextBox id="f5" runat="server" Width="150px"></asp:TextBox></TD>
						</TR>
						<TR>
							<TD noWrap align="right" width="120">上级科目</TD>
							<TD><asp:TextBox id="f6" runat="server" Width="150px"></asp:TextBox></TD>
						</TR>
						<TR>
							<TD noWrap align="right" width="120">计量单位</TD>
							<TD><asp:TextBox id="f7" runat="server" Width="150px"></asp:TextBox></TD>
						</TR>
						<TR>
							<TD noWrap align="right" width="120">余额方向</TD>
							<TD><asp:DropDownList id="f8" runat="server" Width="150px"><asp:ListItem>借</asp:ListItem><asp:ListItem>贷</asp:ListItem></asp:DropDownList></TD>
						</TR>
						<TR>
							<TD noWrap align="right" width="120">科目性质</TD>
							<TD><asp:DropDownList id="f9" runat="server" Width="150px"><asp:ListItem>一般科目</asp:ListItem><asp:ListItem>现金科目</asp:ListItem><asp:ListItem>银行科目</asp:ListItem></asp:DropDownList></TD>
						</TR>
						<TR>
							<TD noWrap align="right" width="120">外币名称</TD>
							<TD><asp:TextBox id="f10" runat="server" Width="150px"></asp:TextBox></TD>
						</TR>
						<TR>
							<TD noWrap align="right" width="120">汇率</TD>
							<TD><asp:TextBox id="f11" runat="server" Width="150px"></asp:TextBox></TD>
						</TR>
						<TR>
							<TD noWrap align="right" width="120">账页格式</TD>
							<TD><asp:DropDownList id="f12" runat="server" Width="150px"><asp:ListItem>金额式</asp:ListItem><asp:ListItem>外币金额式</asp:ListItem><asp:ListItem>数量金额式</asp:ListItem></asp:DropDownList></TD>
						</TR>
						<TR>
							<TD noWrap align="right" width="120">备注</TD>
							<TD><asp:TextBox id="f13" runat="server" Width="300px"></asp:TextBox></TD>
						</TR>
					</TABLE>
				</iewc:PageView>
				<iewc:PageView id="PageView2">
					<TABLE cellSpacing="3" cellPadding="0" border="0">
						<TR>
							<TD noWrap align="right" width="120">辅助核算</TD>
							<TD><asp:CheckBox id="f14" runat="server" Text="部门核算"></asp:CheckBox> <asp:CheckBox id="f15" runat="server" Text="个人往来"></asp:CheckBox> <asp:CheckBox id="f16" runat="server" Text="客户往来"></asp:CheckBox> <asp:CheckBox id="f17" runat="server" Text="供应商往来"></asp:CheckBox> <asp:CheckBox id="f18" runat="server" Text="项目核算"></asp:CheckBox></TD>
						</TR>
						<TR>
							<TD noWrap align="right" width="120">项目大类</TD>
							<TD><asp:DropDownList id="f19" runat="server" Width="150px"><asp:ListItem></asp:ListItem><asp:ListItem>项目</asp:ListItem><asp:ListItem>产品</asp:ListItem></asp:DropDownList></TD>
						</TR>
						<TR>
							<TD noWrap align="right" width="120"></TD>
							<TD><asp:CheckBox id="f20" runat="server" Text="数量核算"></asp:CheckBox> <asp:CheckBox id="f21" runat="server" Text="外币核算"></asp:CheckBox></TD>
						</TR>
						<TR>
							<TD noWrap align="right" width="120">银行帐科目对帐方向</TD>
							<TD><asp:DropDownList id="f22" runat="server" Width="150px"><asp:ListItem></asp:ListItem><asp:ListItem>借</asp:ListItem><asp:ListItem>贷</asp:ListItem></asp:DropDownList></TD>
						</TR>
						<TR>
							<TD noWrap align="right" width="120">账簿</TD>
							<TD><asp:CheckBox id="f23" runat="server" Text="日记账"></asp:CheckBox> <asp:CheckBox id="f24" runat="server" Text="银行账"></asp:CheckBox> <asp:CheckBox id="f25" runat="server" Text="现金流量"></asp:CheckBox> <asp:CheckBox id="f26" runat="server" Text="汇总打印"></asp:CheckBox> <asp:CheckBox id="f27" runat="server" Text="封存"></asp:CheckBox></TD>
						</TR>
						<TR>
							<TD noWrap align="right" width="120">余额控制</TD>
							<TD><asp:RadioButtonList id="f28" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="0" Selected="True">不控制</asp:ListItem><asp:ListItem Value="1">提示</asp:ListItem><asp:ListItem Value="2">禁止</asp:ListItem></asp:RadioButtonList></TD>
						</TR>
						<TR>
							<TD noWrap align="right" width="120">开始日期</TD>
							<TD><asp:TextBox id="f29" runat="server" Width="150px"></asp:TextBox>（双击选择）</TD>
						</TR>
						<TR>
							<TD noWrap align="right" width="120">结束日期</TD>
							<TD><asp:TextBox id="f30" runat="server" Width="150px"></asp:TextBox>（双击选择）</TD>
						</TR>
						<TR>
							<TD noWrap align="right" width="120">受控系统</TD>
							<TD><asp:DropDownList id="f31" runat="server" Width="150px"><asp:ListItem></asp:ListItem><asp:ListItem>应收系统</asp:ListItem><asp:ListItem>应付系统</asp:ListItem></asp:DropDownList></TD>
						</TR>
						<TR>
							<TD noWrap align="right" width="120"></TD>
							<TD><asp:CheckBox id="f32" runat="server" Text="受控科目"></asp:CheckBox></TD>
						</TR>
						<TR>
							<TD noWrap align="right" width="120">核算科目</TD>
							<TD><asp:DropDownList id="f33" runat="server" Width="150px"><asp:ListItem></asp:ListItem></asp:DropDownList>（双击选择）</TD>
						</TR>
						<TR>
							<TD noWrap align="right" width="120"></TD>
							<TD><asp:CheckBox id="f34" runat="server" Text="按核算科目汇总"></asp:CheckBox></TD>
						</TR>
					</TABLE>
				</iewc:PageView>
			</iewc:MultiPage>
		</form>
	</body>
</HTML>
