<%@ Page language="c#" Codebehind="Common_Filter.aspx.cs" AutoEventWireup="false" Inherits="brametra.CommonUtility.FlsUtility.Common_Filter" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>筛选</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<base target="_self">
	</HEAD>
	<body MS_POSITIONING="FlowLayout">
		<form id="Common_Filter" method="post" runat="server">
			<TABLE cellSpacing="4" cellPadding="0" width="100%" border="0">
				<TR>
					<TD colSpan="4"><asp:Label id="Label_Title" runat="server" Font-Bold="True">筛选条件</asp:Label>&nbsp;
						<asp:Label id="Label_TableName" runat="server"></asp:Label></TD>
				</TR>
				<TR>
					<TD noWrap>连接</TD>
					<TD noWrap>字段</TD>
					<TD noWrap>条件</TD>
					<TD noWrap>内容</TD>
				</TR>
				<TR>
					<TD><asp:DropDownList id="DropDownList_Connector" runat="server">
							<asp:ListItem Value="And">并且</asp:ListItem>
							<asp:ListItem Value="Or">或者</asp:ListItem>
						</asp:DropDownList></TD>
					<TD><asp:DropDownList id="DropDownList_FieldName" runat="server"></asp:DropDownList></TD>
					<TD><asp:DropDownList id="DropDownList_Condition" runat="server">
							<asp:ListItem Value="=">等于</asp:ListItem>
							<asp:ListItem Value="&lt;&gt;">不等于</asp:ListItem>
							<asp:ListItem Value="&gt;">大于</asp:ListItem>
							<asp:ListItem Value="&gt;=">大于等于</asp:ListItem>
							<asp:ListItem Value="&lt;">小于</asp:ListItem>
							<asp:ListItem Value="&lt;=">小于等于</asp:ListItem>
							<asp:ListItem Value="Like">包含</asp:ListItem>
						</asp:DropDownList></TD>
					<TD><asp:TextBox id="TextBox_Content" runat="server" Width="120px"></asp:TextBox>
						<asp:DropDownList id="DropDownList_Content" runat="server" Visible="False"></asp:DropDownList></TD>
				</TR>
				<TR>
					<TD colSpan="4">
						<asp:Button id="Button_Search" runat="server" Text="查找"></asp:Button>
						<asp:Button id="Button_Insert" runat="server" Text="加入"></asp:Button>
						<asp:Button id="Button_Clear" runat="server" Text="清除"></asp:Button></TD>
				</TR>
				<TR>
					<TD colSpan="4"><asp:TextBox id="TextBox_Answer" runat="server" Width="100%" Rows="4" TextMode="MultiLine"></asp:TextBox></TD>
				</TR>
				<TR>
					<TD align="center" colSpan="4">
						<asp:Button id="Button_OK" runat="server" Text="确定" Width="60px"></asp:Button>&nbsp;
						<asp:Button id="Button_Cancel" runat="server" Text="取消" Width="60px"></asp:Button></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
