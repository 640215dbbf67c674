<%@ Page language="c#" Codebehind="NewFilePage.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.assistant.File.NewFilePage" %>
<%@ Register TagPrefix="iewc" Namespace="Microsoft.Web.UI.WebControls" Assembly="Microsoft.Web.UI.WebControls" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>新建文件</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 附件：显示附件行（attachFlag 记下附件行已显示）
		function ClientAttachHandler()
		{
			document.getElementById("attachRow").style.display = "";
			document.getElementById("attachBriefRow").style.display = "";
			document.getElementById("attachFlag").value = "1";
		}
		// 点击工具条：有附件上传时显示提示
		function f_toolbarclick()
		{
			var f = document.getElementById("inputAttach");
			if (f && f.value != "")
				document.getElementById("txtProgressTip").value = "正在上传附件，请稍候……";
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="FlowLayout">
		<form id="NewFilePage" method="post" runat="server" enctype="multipart/form-data">
			<iewc:Toolbar id="f_toolbar" runat="server" Width="100%">
				<iewc:ToolbarButton id="btnOK" Text="确定" ImageUrl="~/images/yes.png"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnAttach" Text="附件" ImageUrl="~/images/blank.gif"></iewc:ToolbarButton>
				<iewc:ToolbarButton id="btnCancel" Text="取消" ImageUrl="~/images/close.png"></iewc:ToolbarButton>
			</iewc:Toolbar>
			<table width="100%">
				<tr><td width="70"><asp:Label id="Label1" runat="server">文件名称</asp:Label></td><td><asp:TextBox id="txtFileName" runat="server" Width="250px"></asp:TextBox></td></tr>
				<tr><td valign="top"><asp:Label id="Label2" runat="server">文件内容</asp:Label></td><td><asp:TextBox id="txtFileContent" runat="server" TextMode="MultiLine" Rows="6" Width="250px"></asp:TextBox></td></tr>
				<tr id="attachRow" style="DISPLAY:none"><td><asp:Label id="LbeAttach" runat="server">附件</asp:Label></td><td><INPUT id="inputAttach" type="file" runat="server" style="WIDTH:250px"></td></tr>
				<tr id="attachBriefRow" style="DISPLAY:none"><td><asp:Label id="Label4" runat="server">附件说明</asp:Label></td><td><asp:TextBox id="txtAttachBrief" runat="server" Width="250px"></asp:TextBox></td></tr>
				<tr><td><asp:Label id="Label5" runat="server"></asp:Label></td><td><asp:TextBox id="txtProgressTip" runat="server" BorderStyle="None" ReadOnly="True" Width="250px"></asp:TextBox></td></tr>
			</table>
			<asp:TextBox id="LabelTip" runat="server" style="DISPLAY:none"></asp:TextBox>
			<asp:TextBox id="attachFlag" runat="server" style="DISPLAY:none"></asp:TextBox>
		</form>
	</body>
</HTML>
