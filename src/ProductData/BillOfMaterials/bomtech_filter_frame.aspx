<%@ Page language="c#" Codebehind="bomtech_filter_frame.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.BillOfMaterials.bomtech_filter_frame" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>筛选</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="bomtech_filter_frame" method="post" runat="server">
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarButton id="btnAdd" Text="添加" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarButton id="btnChoose" Text="选择" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarButton id="btnClear" Text="清除" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar>
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="FONT-SIZE: 12px">
				<TR><TD>逻辑</TD><TD>字段</TD><TD>条件</TD><TD>值</TD></TR>
				<TR>
					<TD><asp:DropDownList id="ddlLogic" runat="server"><asp:ListItem Value=""></asp:ListItem><asp:ListItem Value=" and ">并且</asp:ListItem><asp:ListItem Value=" or ">或者</asp:ListItem></asp:DropDownList></TD>
					<TD><asp:DropDownList id="ddlField" runat="server" AutoPostBack="True"><asp:ListItem Value="工序号">工序号</asp:ListItem><asp:ListItem Value="工序类型">工序类型</asp:ListItem><asp:ListItem Value="工序名称">工序名称</asp:ListItem><asp:ListItem Value="工序内容">工序内容</asp:ListItem><asp:ListItem Value="相关信息">相关信息</asp:ListItem><asp:ListItem Value="工作中心编号">工作中心编号</asp:ListItem><asp:ListItem Value="生产设备编号">生产设备编号</asp:ListItem><asp:ListItem Value="配备人数">配备人数</asp:ListItem><asp:ListItem Value="准备工时">准备工时</asp:ListItem><asp:ListItem Value="单件工时">单件工时</asp:ListItem><asp:ListItem Value="单件机时">单件机时</asp:ListItem><asp:ListItem Value="记数点">记数点</asp:ListItem><asp:ListItem Value="质量控制点">质量控制点</asp:ListItem><asp:ListItem Value="选择选项">选择选项</asp:ListItem><asp:ListItem Value="产品配制">产品配制</asp:ListItem><asp:ListItem Value="备注">备注</asp:ListItem></asp:DropDownList></TD>
					<TD><asp:DropDownList id="ddlOperator" runat="server"><asp:ListItem Value="=" Text="="></asp:ListItem><asp:ListItem Value=">" Text=">"></asp:ListItem><asp:ListItem Value=">=" Text=">="></asp:ListItem><asp:ListItem Value="<" Text="<"></asp:ListItem><asp:ListItem Value="<=" Text="<="></asp:ListItem><asp:ListItem Value="!=" Text="!="></asp:ListItem><asp:ListItem Value=" like " Text="包含"></asp:ListItem></asp:DropDownList></TD>
					<TD><asp:TextBox id="txtFilterValue" runat="server" Width="110px"></asp:TextBox><asp:DropDownList id="ddlFieldMembers" runat="server" Visible="False" Width="110px"></asp:DropDownList></TD>
				</TR>
				<TR><TD colSpan="4">筛选字符串</TD></TR>
				<TR><TD colSpan="4"><asp:TextBox id="txtFilterClause" runat="server" TextMode="MultiLine" Rows="7" Width="100%"></asp:TextBox></TD></TR>
			</TABLE>
		</form>
	</body>
</HTML>
