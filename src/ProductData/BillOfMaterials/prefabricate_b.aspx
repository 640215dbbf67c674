<%@ Page language="c#" Codebehind="prefabricate_b.aspx.cs" AutoEventWireup="false" Inherits="brametra.ProductData.BillOfMaterials.prefabricate_b" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>预配置物料维护</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
		<script language="javascript">
		// 预配置号、矩阵物料编号：回车或离开时由服务器查出物料（查找的标志只随那一次提交：表单本身总是提交到
		// prefabricate_b.aspx，免得保存时又查一次、清掉产品配置）；双击打开选择对话框
		// 服务器让输入框 setActive()（IE 的方法）；别的浏览器用 focus()
		if (window.HTMLElement && !HTMLElement.prototype.setActive) HTMLElement.prototype.setActive = function () { this.focus(); };
		function myMax() { }
		function myMin() { }
		function post(flag)
		{
			var f = document.forms["prefabricate_b"];
			f.action = "prefabricate_b.aspx?" + flag + "=1";
			f.submit();
		}
		function txtMatrixMaterielOnKeyDown() { if (window.event && window.event.keyCode == 13) { post("txtMatrixMaterielOnKeyDown"); return false; } }
		function txtMatrixMaterielOnBlur() { var t = document.getElementById("txtMatrixMateriel"); if (t.value != t.defaultValue) post("txtMatrixMaterielOnBlur"); }
		function txtPrefabricateNumOnKeyDown() { if (window.event && window.event.keyCode == 13) { post("txtPrefabricateNumOnKeyDown"); return false; } }
		// 打开选择对话框，返回后提交本页，由页面读取选中的值
		function pick(url, w, h)
		{
			JSU.dialog(url, w, h, "document.prefabricate_b", null);
		}
		function txtMatrixMaterielOnDblClick() { pick("SelectMatrixMaterielNumber_dialog.aspx", 700, 480); }
		function txtProductConfigureOnDblClick() { pick("bomproductconfigure_dialog.aspx", 480, 400); }
		// 预配置号没有选择对话框：直接输入后回车
		function btxtDblClick() { }
		</script>
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="GridLayout">
		<form id="prefabricate_b" method="post" runat="server" action="prefabricate_b.aspx">
						<asp:Literal id="Literal1" runat="server"></asp:Literal>
			<asp:TextBox id="txtPrefabricateNum" style="Z-INDEX: 101; LEFT: 115px; POSITION: absolute; TOP: 30px" runat="server" Width="200px" Font-Size="9pt"></asp:TextBox>
			<asp:TextBox id="txtPrefabricateName" style="Z-INDEX: 101; LEFT: 115px; POSITION: absolute; TOP: 62px" runat="server" Width="200px" Font-Size="9pt"></asp:TextBox>
			<asp:TextBox id="txtMatrixMateriel" style="Z-INDEX: 101; LEFT: 115px; POSITION: absolute; TOP: 93px" runat="server" Width="200px" Font-Size="9pt"></asp:TextBox>
			<asp:TextBox id="txtMaterielStandard" style="Z-INDEX: 101; LEFT: 115px; POSITION: absolute; TOP: 124px" runat="server" Width="200px" Font-Size="9pt"></asp:TextBox>
			<asp:TextBox id="txtMaterielName" style="Z-INDEX: 101; LEFT: 115px; POSITION: absolute; TOP: 156px" runat="server" Width="200px" Font-Size="9pt"></asp:TextBox>
			<asp:TextBox id="txtMaterielSerial" style="Z-INDEX: 101; LEFT: 115px; POSITION: absolute; TOP: 188px" runat="server" Width="200px" Font-Size="9pt"></asp:TextBox>
			<asp:TextBox id="txtProductConfigure" style="Z-INDEX: 101; LEFT: 115px; POSITION: absolute; TOP: 220px" runat="server" Width="400px" Font-Size="9pt"></asp:TextBox>
			<asp:TextBox id="TextBox11" style="Z-INDEX: 101; LEFT: 115px; POSITION: absolute; TOP: 277px" runat="server" Width="200px" Font-Size="9pt" ReadOnly="True"></asp:TextBox>
			<asp:TextBox id="TextBox22" style="Z-INDEX: 101; LEFT: 115px; POSITION: absolute; TOP: 308px" runat="server" Width="200px" Font-Size="9pt" ReadOnly="True"></asp:TextBox>
			<asp:TextBox id="TextBox33" style="Z-INDEX: 101; LEFT: 115px; POSITION: absolute; TOP: 340px" runat="server" Width="200px" Font-Size="9pt" ReadOnly="True"></asp:TextBox>
			<asp:TextBox id="TextBox44" style="Z-INDEX: 101; LEFT: 115px; POSITION: absolute; TOP: 372px" runat="server" Width="200px" Font-Size="9pt" ReadOnly="True"></asp:TextBox>
			<asp:Label id="Label1" style="Z-INDEX: 102; LEFT: 31px; POSITION: absolute; TOP: 250px" runat="server" Font-Size="9pt" ForeColor="DarkCyan">（双击矩阵物料编号、产品配置选择）</asp:Label>
			<asp:Label id="Label2" style="Z-INDEX: 103; LEFT: 330px; POSITION: absolute; TOP: 277px" runat="server" Font-Size="9pt" ForeColor="DarkCyan">（由矩阵物料的计划成本得出）</asp:Label>
		</form>
	</body>
</HTML>
