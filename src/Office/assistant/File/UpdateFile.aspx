<%@ Page language="c#" Codebehind="UpdateFile.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.assistant.File.UpdateFile" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>修改文件</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 附件：显示附件行
		function ClientAttachHandler()
		{
			document.getElementById("attachRow").style.display = "";
		}
		function f_toolbarclick()
		{
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="FlowLayout">
		<form id="UpdateFile" method="post" runat="server" enctype="multipart/form-data">
			<iewc:Toolbar id="f_toolbar" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/yes.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnAttach" Text="附件" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/close.png"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table width="100%">
				<tr><td width="70"><asp:Label id="Label1" runat="server">文件名称</asp:Label></td><td><asp:TextBox id="txtFileName" runat="server" Width="250px"></asp:TextBox></td></tr>
				<tr><td valign="top"><asp:Label id="Label2" runat="server">文件内容</asp:Label></td><td><asp:TextBox id="txtFileContent" runat="server" TextMode="MultiLine" Rows="6" Width="250px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="LbeAttach" runat="server">附件</asp:Label></td><td><asp:Label id="AttachLink" runat="server"></asp:Label></td></tr>
				<tr><td><asp:Label id="LbeAttachBrief" runat="server">附件说明</asp:Label></td><td><asp:TextBox id="txtAttachBrief" runat="server" Width="250px"></asp:TextBox></td></tr>
				<tr id="attachRow"><td><asp:Label id="LbeUpdateAttach" runat="server">附件:</asp:Label></td><td><INPUT id="inputAttach" type="file" runat="server" style="WIDTH:250px"></td></tr>
			</table>
		</form>
	</body>
</HTML>
