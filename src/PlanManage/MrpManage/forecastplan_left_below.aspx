<%@ Page language="c#" Codebehind="forecastplan_left_below.aspx.cs" AutoEventWireup="false" Inherits="brametra.PlanManage.MrpManage.forecastplan_left_below" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>forecastplan_left_below</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 点击月份：右边的框架列出所显示物料在本年该月的预测（SetMonth = "月份,物料编号,产品配制"）
		function ShowMonth(sMonth)
		{
			if(isNaN(parseInt(sMonth)) || document.getElementById("hiddenValue").value == "") return;
			parent.frames["frame_right"].location = "forecastplan_right.aspx?SetMonth="
				+ encodeURIComponent(sMonth + "," + document.getElementById("hiddenValue").value);
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="forecastplan_left_below" method="post" runat="server">
			<asp:DataList id="DataList1" runat="server" RepeatDirection="Horizontal">
				<ItemTemplate>
					<TABLE cellSpacing="1" cellPadding="0" border="0" style="FONT-SIZE: 9pt">
						<TR><TD noWrap height="22" style="CURSOR: pointer" onclick="ShowMonth('<%# DataBinder.Eval(Container.DataItem, "Month") %>')"><%# DataBinder.Eval(Container.DataItem, "Month") %></TD></TR>
						<TR><TD height="22"><asp:TextBox id="txtPast" runat="server" Width="56px" ReadOnly="True" Text='<%# DataBinder.Eval(Container.DataItem, "Past") %>'></asp:TextBox></TD></TR>
						<TR><TD height="22"><asp:TextBox id="txtNow" runat="server" Width="56px" ReadOnly="True" Text='<%# DataBinder.Eval(Container.DataItem, "Now") %>'></asp:TextBox></TD></TR>
					</TABLE>
				</ItemTemplate>
			</asp:DataList>
			<input type="hidden" id="hiddenValue" name="hiddenValue" value="" runat="server">
		</form>
	</body>
</HTML>
