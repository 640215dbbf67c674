<%@ Page language="c#" Codebehind="autonumber_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.BaseInfo.SoftwareInfo.autonumber_main" %>
<%@ Register TagPrefix="uc1" TagName="DataGridPro" Src="~/CustomControl/DataGridPro.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>单据编号</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
			// 编辑行的输入框失去焦点时回发本页，由服务器检查输入（前缀、当前编号、结束编号）
			function PostCheck(sQuery)
			{
				document.autonumber_main.action="autonumber_main.aspx?"+sQuery;
				document.autonumber_main.submit();
			}
			function OnblurText1(){ PostCheck("Onblur=true"); }
			function OnblurText2(){ PostCheck("Onblur2=true"); }
			function OnblurText3(){ PostCheck("Onblur3=true"); }
			function Onblur2(){ PostCheck("Onblurt2=true"); }
			function Onblur3(){ PostCheck("Onblurt3=true"); }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="autonumber_main" method="post" runat="server">
			<uc1:DataGridPro id="DataGridPro1" runat="server"></uc1:DataGridPro>
		</form>
	</body>
</HTML>
