<%@ Page language="c#" Codebehind="writeEmail.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.Communion.Email.WriteEmail" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>写邮件</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 双击收件人：选择内部邮件用户（email_user_choose 把所选用户放进 Session，返回 SubmitForm 后重新提交本页）
		function OnDblclick_txtReceiver()
		{
			var r = window.showModalDialog("../email_user_choose.aspx", null, "dialogWidth:500px;dialogHeight:400px;help:no;status:no");
			if (r == "SubmitForm")
				document.forms["WriteEmail"].submit();
		}
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="WriteEmail" method="post" runat="server" enctype="multipart/form-data">
			<iewc:Toolbar id="f_toolbar" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnSend" Text="发送" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarButton id="btnSave" Text="保存" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarSeparator/>
				<iewc:ToolbarButton id="btnHelp" Text="帮助" ImageUrl="~/images/blank.gif"/>
				<iewc:ToolbarButton id="btnExit" Text="退出" ImageUrl="~/images/blank.gif"/>
			</iewc:Toolbar>
			<iewc:Toolbar id="Toolbar1" runat="server" Width="100%" Visible="False">
			</iewc:Toolbar>
			<TABLE cellSpacing="4" cellPadding="0" border="0" style="MARGIN: 6px" width="95%">
				<TR><TD noWrap><asp:Label id="Label1" runat="server" CssClass="MustFillItem">收件人：</asp:Label></TD>
					<TD><asp:TextBox id="txtReceiver" runat="server" Width="100%"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label2" runat="server">抄送：</asp:Label></TD>
					<TD><asp:TextBox id="txtCopy" runat="server" Width="100%"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label3" runat="server">密送：</asp:Label></TD>
					<TD><asp:TextBox id="txtSecretCopy" runat="server" Width="100%"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label4" runat="server" CssClass="MustFillItem">主题：</asp:Label></TD>
					<TD><asp:TextBox id="txtSubject" runat="server" Width="100%"></asp:TextBox></TD></TR>
				<TR><TD noWrap><asp:Label id="Label5" runat="server">附件：</asp:Label></TD>
					<TD><asp:TextBox id="txtAttach" runat="server" Width="60%" ReadOnly="True"></asp:TextBox>
						<input type="file" id="AttachFile" name="AttachFile" runat="server">
						<iewc:Toolbar id="Toolbar2" runat="server">
							<iewc:ToolbarButton id="btnAttach" Text="附件" ImageUrl="~/images/blank.gif"/>
						</iewc:Toolbar></TD></TR>
				<TR><TD colSpan="2"><asp:TextBox id="txtContent" runat="server" TextMode="MultiLine" Rows="14" Width="100%"></asp:TextBox></TD></TR>
			</TABLE>
			<input type="hidden" id="HidEmailNO" name="HidEmailNO" runat="server">
		</form>
	</body>
</HTML>
