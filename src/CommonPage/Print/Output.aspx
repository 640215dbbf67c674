<%@ Page language="c#" Codebehind="../../Print/Output.aspx.cs" AutoEventWireup="false" Inherits="brametra.Print.Output" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>数据输出</title>
		<meta content="Microsoft Visual Studio .NET 7.1" name="GENERATOR">
		<meta content="C#" name="CODE_LANGUAGE">
		<meta content="JavaScript" name="vs_defaultClientScript">
		<meta content="http://schemas.microsoft.com/intellisense/ie5" name="vs_targetSchema">
		<script language="javascript">
		function btnGenerateFile_onclick()
		{
			document.getElementById("lblOutputFile").innerHTML="正在生成文件，请稍候...";
		}
		</script>
	</HEAD>
	<body MS_POSITIONING="FlowLayout">
		<form id="Output" method="post" runat="server">
			<TABLE cellSpacing="0" cellPadding="6" border="0" style="FONT-SIZE: 10pt; MARGIN: 20px">
				<TR>
					<TD><asp:Label id="Label1" runat="server">输出文件格式：</asp:Label></TD>
					<TD>
						<asp:DropDownList id="ddlFileExt" runat="server">
							<asp:ListItem Value="xls">xls</asp:ListItem>
							<asp:ListItem Value="csv">csv</asp:ListItem>
							<asp:ListItem Value="xml">xml</asp:ListItem>
							<asp:ListItem Value="htm">htm</asp:ListItem>
						</asp:DropDownList>
					</TD>
					<TD><asp:Button id="btnGenerateFile" runat="server" Text="生成文件"></asp:Button></TD>
				</TR>
				<TR>
					<TD colSpan="3"><asp:Label id="lblOutputFile" runat="server"></asp:Label></TD>
				</TR>
			</TABLE>
		</form>
	</body>
</HTML>
