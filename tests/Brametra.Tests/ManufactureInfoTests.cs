using Xunit;
using static Brametra.Tests.Jobs;

namespace Brametra.Tests;

/// <summary>
/// BaseInfo/ManufactureInfo (基础信息 / 生产信息): 生产类型, 采购类型, 仓库编号, 工作中心 (list pages: toolbar
/// frame over a grid, add/edit/filter dialogs) and 收发类型 (a tree whose nodes are added and edited in the
/// main frame), opened from the menu and driven as the pages' script drives them.
/// 工厂日历维护 has its own file (PlantDateTests).
/// </summary>
[Collection("brametra")]
public class ManufactureInfoTests
{
	const string Dir = "BaseInfo/ManufactureInfo/";
	const string Group = "生产信息";
	readonly BrametraFixture fx;
	public ManufactureInfoTests(BrametraFixture fx) { this.fx = fx; }

	static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 6);

	static Job Open(Browser b, string entry) => Jobs.Open(b, Group, Dir + entry);

	/// <summary>The dialog's 保存: no alert, and the dialog closes (the opener resubmits the grid whatever
	/// the dialog returns).</summary>
	static Page Save(Page frame, Action<Form> fill)
	{
		var f = frame.Form();
		fill(f);
		var r = f.Toolbar("Toolbar1", "btnSave");
		Assert.True(r.Alerts.Count == 0, "alert: " + string.Join(" | ", r.Alerts));
		Assert.True(r.HasScript("JSU.close(window)"), string.Join("\n", r.Scripts));
		return r;
	}

	/// <summary>增加 on the toolbar: the add dialog filled and saved, then the grid resubmitted.</summary>
	static void Add(Job j, string family, Action<Form> fill)
	{
		Save(OpenDialog(j.Top, "btnAdd", family + "_add_dialog.aspx"), fill);
		j.Main = j.Main.Form().Submit();
	}

	/// <summary>修改 on the chosen row: the edit dialog filled and saved, then the grid resubmitted.</summary>
	static Page Edit(Job j, string family, string header, string key, Action<Form> fill)
	{
		SelectRow(j, header, key);
		var frame = OpenDialog(j.Top, "btnEdit", family + "_edit_dialog.aspx");
		Save(frame, fill);
		j.Main = j.Main.Form().Submit();
		return frame;
	}

	/// <summary>A 收发类型 for the types that name one, made by 收发类型维护: a child of S9 (codes by the rule "22").</summary>
	string DispatchType()
	{
		var rnd = new Random();
		string code;
		do
			code = "S9" + (char)('A' + rnd.Next(26)) + (char)('A' + rnd.Next(26));
		while (fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_收发类型 WHERE 类型编号 = @c", ("@c", code)) > 0);
		var t = OpenTree();
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_收发类型 WHERE 类型编号 = 'S9'") == 0)
			Assert.Empty(SaveNode(t, "btnAdd", "S9", "其他收发", true).Alerts);
		Click(t, "S9");
		Assert.Empty(SaveNode(t, "btnAdd", code, "收" + code, true).Alerts);
		return code;
	}

	// ---------------------------------------------------------------- one test per job

	[Fact]
	public void Production_type_add_edit_delete()
	{
		var dispatch = DispatchType();
		var j = Open(fx.Login(), "mantype.aspx");
		var a = Unique("M");
		var c = Unique("M");
		Add(j, "mantype", f => { f["txtTypeID"] = a; f["txtTypeName"] = "自制"; f.Select("ddlDispatchType", dispatch + " , 收" + dispatch); f.Check("cbxDefault"); });
		Add(j, "mantype", f => { f["txtTypeID"] = c; f["txtTypeName"] = "外协"; f.Select("ddlDispatchType", dispatch + " , 收" + dispatch); f.Check("cbxDefault"); });
		Assert.Equal(dispatch, fx.Scalar<string>("SELECT 收发类型 FROM 生产控制_生产类型 WHERE 类型编号 = @t", ("@t", a)));
		// only one type is the default: the second one took it over
		Assert.False(fx.Scalar<bool>("SELECT 默认值 FROM 生产控制_生产类型 WHERE 类型编号 = @t", ("@t", a)));
		Assert.True(RowIndex(j.Main, "类型编号", c) >= 0, j.Main.Text);

		Edit(j, "mantype", "类型编号", a, f => f["txtTypeName"] = "自制件");
		Assert.Equal("自制件", fx.Scalar<string>("SELECT 类型名称 FROM 生产控制_生产类型 WHERE 类型编号 = @t", ("@t", a)));

		SelectRow(j, "类型编号", a);
		ConfirmDelete(j, "mantype_top");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 生产控制_生产类型 WHERE 类型编号 = @t", ("@t", a)));
		Assert.True(RowIndex(j.Main, "类型编号", c) >= 0, j.Main.Text);
	}

	/// <summary>筛选 with 选择: the field's values are offered (refreshed when the field changes), the clause
	/// built from one of them filters the grid.</summary>
	[Fact]
	public void Production_type_filter_by_a_chosen_value()
	{
		var dispatch = DispatchType();
		var j = Open(fx.Login(), "mantype.aspx");
		var a = Unique("F");
		var c = Unique("F");
		Add(j, "mantype", f => { f["txtTypeID"] = a; f["txtTypeName"] = "名" + a; f.Select("ddlDispatchType", dispatch + " , 收" + dispatch); });
		Add(j, "mantype", f => { f["txtTypeID"] = c; f["txtTypeName"] = "名" + c; f.Select("ddlDispatchType", dispatch + " , 收" + dispatch); });

		var frame = OpenDialog(j.Top, "btnFilter", "mantype_filter_dialog.aspx");
		var chosen = frame.Form().Toolbar("Toolbar1", "btnChoose");
		Assert.Contains(chosen.Form().Options("ddlFieldMembers"), o => o.Text == a);     // 类型编号 values
		var f = chosen.Form();
		f.Select("ddlField", "类型名称");
		var changed = f.Submit();
		Assert.Contains(changed.Form().Options("ddlFieldMembers"), o => o.Text == "名" + a);
		f = changed.Form();
		f.Select("ddlFieldMembers", "名" + a);
		var added = f.Toolbar("Toolbar1", "btnAdd");
		Assert.Contains("名" + a, added.Form()["txtFilterClause"]);
		Assert.True(Returned(added.Form().Toolbar("Toolbar1", "btnOK")));
		j.Top = j.Top.Form().Submit();
		Assert.Contains("全部", j.Top.Text);
		j.Main = j.Main.Form().Submit();
		Assert.True(RowIndex(j.Main, "类型编号", a) >= 0, j.Main.Text);
		Assert.True(RowIndex(j.Main, "类型编号", c) < 0, j.Main.Text);
	}

	/// <summary>How many cells of the grid hold exactly this text.</summary>
	static int Cells(Page grid, string text) => grid.Document.QuerySelectorAll("td").Count(c => c.TextContent.Trim() == text);

	/// <summary>筛选 with two conditions, the second joined by 或者: the dialog builds the clause, 确定 closes
	/// it and the grid is submitted again.</summary>
	static void FilterEither(Job j, string family, (string Field, string Op, string Value) first, (string Field, string Op, string Value) second)
	{
		var f = OpenDialog(j.Top, "btnFilter", family + "_filter_dialog.aspx").Form();
		var conditions = new[] { first, second };
		for (int i = 0; i < conditions.Length; i++)
		{
			f.Select("ddlField", conditions[i].Field);
			f = f.Submit().Form();
			if (i > 0)
				f.Select("ddlLogic", "或者");
			f.Select("ddlOperator", conditions[i].Op);
			f["txtFilterValue"] = conditions[i].Value;
			f = f.Toolbar("Toolbar1", "btnAdd").Form();
		}
		Assert.True(Returned(f.Toolbar("Toolbar1", "btnOK")));
		j.Top = j.Top.Form().Submit();
		j.Main = j.Main.Form().Submit();
	}

	/// <summary>The list joins each type to its 收发类型: a type that meets either condition is listed once.</summary>
	[Fact]
	public void Production_type_filter_with_either_of_two_conditions()
	{
		var dispatch = DispatchType();
		var j = Open(fx.Login(), "mantype.aspx");
		var a = Unique("G");
		var c = Unique("G");
		foreach (var t in new[] { a, c })
			Add(j, "mantype", f => { f["txtTypeID"] = t; f["txtTypeName"] = "名" + t; f.Select("ddlDispatchType", dispatch + " , 收" + dispatch); });
		FilterEither(j, "mantype", ("类型名称", "包含", a), ("类型编号", "=", c));
		Assert.Equal(1, Cells(j.Main, a));
		Assert.Equal(1, Cells(j.Main, c));
		Assert.Equal(2, Cells(j.Main, dispatch + ",收" + dispatch));
	}

	[Fact]
	public void Purchase_type_add_edit_delete()
	{
		var dispatch = DispatchType();
		var j = Open(fx.Login(), "ordertype.aspx");
		var a = Unique("P");
		var c = Unique("P");
		Add(j, "ordertype", f => { f["txtOrderType"] = a; f["txtTypeName"] = "普通采购"; f.Select("ddlDispatchType", dispatch + " , 收" + dispatch); });
		Add(j, "ordertype", f => { f["txtOrderType"] = c; f["txtTypeName"] = "委外采购"; f.Select("ddlDispatchType", dispatch + " , 收" + dispatch); });
		Assert.Equal(dispatch, fx.Scalar<string>("SELECT 收发类型 FROM 采购进货_采购类型 WHERE 采购类型 = @t", ("@t", a)));
		Assert.True(RowIndex(j.Main, "采购类型", c) >= 0, j.Main.Text);

		Edit(j, "ordertype", "采购类型", c, f => { f["txtTypeName"] = "委外"; f.Check("cbxDefault"); });
		Assert.Equal("委外", fx.Scalar<string>("SELECT 类型名称 FROM 采购进货_采购类型 WHERE 采购类型 = @t", ("@t", c)));
		Assert.True(fx.Scalar<bool>("SELECT 默认值 FROM 采购进货_采购类型 WHERE 采购类型 = @t", ("@t", c)));

		SelectRow(j, "采购类型", c);
		ConfirmDelete(j, "ordertype_top");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 采购进货_采购类型 WHERE 采购类型 = @t", ("@t", c)));
		Assert.True(RowIndex(j.Main, "采购类型", a) >= 0, j.Main.Text);
	}

	/// <summary>A department (部门编号维护 is CorporationInfo's job) and an employee in it.</summary>
	(string Dept, string Name, string Employee) Department()
	{
		// a code by the 部门编码级次 rule (222), or 部门编号维护's tree can't be drawn; not the first one, whose
		// text the add frame blanks
		var e = Unique("E");
		fx.Execute("INSERT INTO 基础信息_部门编号 (部门编号, 部门名称, 末级标志, 编码级次) SELECT N'98', N'生产部', 1, 1 WHERE NOT EXISTS (SELECT * FROM 基础信息_部门编号 WHERE 部门编号 = N'98')");
		fx.Execute("INSERT INTO 基础信息_员工编号 (员工编号, 员工姓名, 部门编号) VALUES (@e, @n, N'98')", ("@e", e), ("@n", "员" + e));
		return ("98", "生产部", e);
	}

	[Fact]
	public void Warehouse_add_with_a_chosen_principal_edit_delete()
	{
		var dept = Department();
		var b = fx.Login();
		var j = Open(b, "stockid.aspx");
		var a = Unique("W");
		var c = Unique("W");

		var frame = OpenDialog(j.Top, "btnAdd", "stockid_add_dialog.aspx");
		// 负责人: double-click opens the employee chooser; ticking one and 确定 hands it back
		Assert.Contains("employeechoose_dialog.aspx", frame.Html);
		var chooser = frame.Get("employeechoose_dialog.aspx");
		var top = chooser.Frame("frame_top");
		var main = chooser.Frame("frame_main");
		Assert.True(top.Form().Toolbar("Toolbar1", "btnOK").HasScript("employeechoose_main"));
		var pick = main.Form();
		int row = RowIndex(main, "员工编号", dept.Employee);
		Assert.True(row >= 0, main.Text);
		pick.Check(main.Document.QuerySelectorAll("input[type=checkbox]").ElementAt(row).GetAttribute("name"));
		var chosen = pick.Submit();
		Assert.True(chosen.HasScript("window.returnValue='SubmitForm'"), chosen.Html);
		frame = frame.Form().Submit();
		Assert.Equal("员" + dept.Employee, frame.Form()["txtPrincipal"]);     // the chooser hands back the name

		Save(frame, f => { f["txtStockID"] = a; f["txtStockName"] = "原料库"; f.Select("ddlAffiliatedDepartment", dept.Dept + " , " + dept.Name); f.Select("ddlPriceMode", "移动平均"); f["txtPeriodMonth"] = "12"; });
		j.Main = j.Main.Form().Submit();
		Add(j, "stockid", f => { f["txtStockID"] = c; f["txtStockName"] = "成品库"; });
		var r = fx.Query("SELECT 仓库名称, 负责人, 计价方式, 期末月份 FROM 仓储库存_仓库编号 WHERE 仓库编号 = @s AND 所属部门 = @d", ("@s", a), ("@d", dept.Dept)).Rows[0];
		Assert.Equal(new object[] { "原料库", "员" + dept.Employee, "移动平均", 12 }, r.ItemArray);
		Assert.True(RowIndex(j.Main, "仓库编号", c) >= 0, j.Main.Text);

		Edit(j, "stockid", "仓库编号", c, f => f["txtStockAddr"] = "二号楼");
		Assert.Equal("二号楼", fx.Scalar<string>("SELECT 仓库地址 FROM 仓储库存_仓库编号 WHERE 仓库编号 = @s", ("@s", c)));

		SelectRow(j, "仓库编号", a);
		ConfirmDelete(j, "stockid_top");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_仓库编号 WHERE 仓库编号 = @s", ("@s", a)));
	}

	/// <summary>仓库编号's dialogs keep what is chosen and typed: the department list keeps its first
	/// department, 负责人's chooser filters its staff, 电话 and 备注 are saved on add and on edit, and the edit
	/// frame shows the stored 计价方式 among all four.</summary>
	[Fact]
	public void Warehouse_dialogs_keep_every_field()
	{
		var dept = Department();
		var j = Open(fx.Login(), "stockid.aspx");
		var a = Unique("W");

		var frame = OpenDialog(j.Top, "btnAdd", "stockid_add_dialog.aspx");
		var first = fx.Scalar<string>("SELECT TOP 1 部门编号 FROM 基础信息_部门编号 ORDER BY 部门编号");
		Assert.Contains(frame.Form().Options("ddlAffiliatedDepartment"), o => o.Text.StartsWith(first + " , "));
		var chooser = frame.Get("employeechoose_dialog.aspx");
		var top = chooser.Frame("frame_top");
		var main = chooser.Frame("frame_main");
		var filter = OpenDialog(top, "btnFilter", "employeechoose_filter_dialog.aspx").Form();
		filter.Select("ddlField", "员工姓名");
		filter["txtFilterValue"] = "员" + dept.Employee;
		Assert.True(Returned(filter.Toolbar("Toolbar1", "btnAdd").Form().Toolbar("Toolbar1", "btnOK")));
		Assert.True(top.Form().Submit().HasScript("employeechoose_main"));
		main = main.Form().Submit();
		Assert.Equal(200, main.Status);
		Assert.True(RowIndex(main, "员工编号", dept.Employee) >= 0, main.Text);

		Save(frame, f => { f["txtStockID"] = a; f["txtStockName"] = "备件库"; f["txtTelephone"] = "0571-1234"; f["txtRemark"] = "二楼"; });
		j.Main = j.Main.Form().Submit();
		Assert.Equal("0571-1234 二楼", string.Join(" ", fx.Query("SELECT 电话, 备注 FROM 仓储库存_仓库编号 WHERE 仓库编号 = @s", ("@s", a)).Rows[0].ItemArray));

		fx.Execute("UPDATE 仓储库存_仓库编号 SET 计价方式 = N'先进先出' WHERE 仓库编号 = @s", ("@s", a));
		var edit = Edit(j, "stockid", "仓库编号", a, f => { f["txtTelephone"] = "0571-5678"; f["txtRemark"] = "三楼"; });
		Assert.Equal("0571-5678 三楼", string.Join(" ", fx.Query("SELECT 电话, 备注 FROM 仓储库存_仓库编号 WHERE 仓库编号 = @s", ("@s", a)).Rows[0].ItemArray));
		var modes = edit.Form().Options("ddlPriceMode");
		Assert.Equal(new[] { "全月平均", "移动平均", "先进先出", "计划价" }, modes.Select(o => o.Text));
		Assert.Equal("先进先出", modes.Single(o => o.Selected).Text);
	}

	/// <summary>With 仓库编号 moved after 仓库名称 by 显示设置, two rows picked together (the second with Ctrl)
	/// are both deleted.</summary>
	[Fact]
	public void Warehouses_picked_together_are_deleted_with_the_key_not_first()
	{
		var j = Open(fx.Login(), "stockid.aspx");
		var keys = new[] { Unique("W"), Unique("W") };
		foreach (var k in keys)
			Add(j, "stockid", f => { f["txtStockID"] = k; f["txtStockName"] = "库" + k; });
		var setup = OpenDialog(j.Top, "btnSetup", "../SaleInfo/salefee_setup_dialog.aspx").Form();
		setup.SelectMany("lstShow", "仓库编号");
		Assert.True(Returned(setup.Click("btnDown").Form().Toolbar("Toolbar1", "btnSave")));
		j.Main = j.Main.Form().Submit();
		SelectRow(j, "仓库编号", keys[0]);
		var f = j.Main.Form();
		f["DataGridPro1_iMouseClickedRowIndex"] = RowIndex(j.Main, "仓库编号", keys[1]).ToString();
		f["DataGridPro1_bCtrl"] = "true";
		f["DataGridPro1_bShift"] = "false";
		j.Main = f.Submit();
		j.Top = j.Top.Form().Submit();
		ConfirmDelete(j, "stockid_top");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_仓库编号 WHERE 仓库编号 IN (@a, @c)", ("@a", keys[0]), ("@c", keys[1])));
	}

	[Fact]
	public void Work_centre_add_edit_delete()
	{
		var dept = Department();
		var j = Open(fx.Login(), "workcenter.aspx");
		var a = Unique("C");
		var c = Unique("C");
		Action<Form> fill(string id, string name) => f =>
		{
			f["txtWorkCenterID"] = id; f["txtWorkCenterName"] = name; f.Select("ddlAffiliatedDepartment", dept.Dept + " , " + dept.Name);
			f["txtManpowerFeeRatio"] = "1.5"; f["txtMakeFeeRatio"] = "2"; f["txtMaxManhour"] = "16"; f["txtRatingManhour"] = "8"; f["txtMaxMachinehour"] = "20"; f["txtRatingMachinehour"] = "10";
		};
		Add(j, "workcenter", fill(a, "机加工"));
		Add(j, "workcenter", fill(c, "装配"));
		var r = fx.Query("SELECT 所属部门, 人工费用费率, 日额定工时 FROM 基础信息_工作中心 WHERE 工作中心编号 = @w", ("@w", a)).Rows[0];
		Assert.Equal(new object[] { dept.Dept, 1.5, 8.0 }, r.ItemArray);
		Assert.True(RowIndex(j.Main, "工作中心编号", c) >= 0, j.Main.Text);

		Edit(j, "workcenter", "工作中心编号", c, f => { f["txtWorkCenterName"] = "总装"; f.Check("cbxWhetherKey"); });
		Assert.True(fx.Scalar<bool>("SELECT 是否关键 FROM 基础信息_工作中心 WHERE 工作中心编号 = @w AND 工作中心名称 = N'总装'", ("@w", c)));

		SelectRow(j, "工作中心编号", a);
		ConfirmDelete(j, "workcenter_top");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_工作中心 WHERE 工作中心编号 = @w", ("@w", a)));
	}

	/// <summary>The list joins each work centre to its department: a centre that meets either condition (the
	/// second on a rate) is listed once.</summary>
	[Fact]
	public void Work_centre_filter_with_either_of_two_conditions()
	{
		var dept = Department();
		var j = Open(fx.Login(), "workcenter.aspx");
		var a = Unique("C");
		var c = Unique("C");
		foreach (var (id, rate) in new[] { (a, "1"), (c, "7.25") })
			Add(j, "workcenter", f =>
			{
				f["txtWorkCenterID"] = id; f["txtWorkCenterName"] = "名" + id; f.Select("ddlAffiliatedDepartment", dept.Dept + " , " + dept.Name);
				f["txtManpowerFeeRatio"] = rate; f["txtMakeFeeRatio"] = "1"; f["txtMaxManhour"] = "8"; f["txtRatingManhour"] = "8"; f["txtMaxMachinehour"] = "8"; f["txtRatingMachinehour"] = "8";
			});
		FilterEither(j, "workcenter", ("工作中心名称", "包含", a), ("人工费用费率", "=", "7.25"));
		Assert.Equal(1, Cells(j.Main, a));
		Assert.Equal(1, Cells(j.Main, c));
		Assert.Equal(2, Cells(j.Main, dept.Dept + "," + dept.Name));
	}

	/// <summary>工作中心's edit saved again after the database refused a rate: the second save goes through
	/// with the department chosen.</summary>
	[Fact]
	public void Work_centre_edit_saves_after_a_refused_rate()
	{
		var dept = Department();
		var j = Open(fx.Login(), "workcenter.aspx");
		var a = Unique("C");
		Add(j, "workcenter", f =>
		{
			f["txtWorkCenterID"] = a; f["txtWorkCenterName"] = "喷漆"; f.Select("ddlAffiliatedDepartment", dept.Dept + " , " + dept.Name);
			f["txtManpowerFeeRatio"] = "1"; f["txtMakeFeeRatio"] = "1"; f["txtMaxManhour"] = "8"; f["txtRatingManhour"] = "8"; f["txtMaxMachinehour"] = "8"; f["txtRatingMachinehour"] = "8";
		});
		SelectRow(j, "工作中心编号", a);
		var f = OpenDialog(j.Top, "btnEdit", "workcenter_edit_dialog.aspx").Form();
		f["txtManpowerFeeRatio"] = "abc";
		var refused = f.Toolbar("Toolbar1", "btnSave");
		Assert.Contains(refused.Alerts, x => x.Contains("更新数据库出错"));
		Save(refused, x => x["txtManpowerFeeRatio"] = "3");
		Assert.Equal(new object[] { dept.Dept, 3.0 }, fx.Query("SELECT 所属部门, 人工费用费率 FROM 基础信息_工作中心 WHERE 工作中心编号 = @w", ("@w", a)).Rows[0].ItemArray);
	}

	// ---------------------------------------------------------------- 收发类型维护 (tree; codes by the rule of parameter 122, "22")

	class Tree
	{
		public Page Top, Left, Main;
	}

	Tree OpenTree()
	{
		var entry = Jobs.OpenEntry(fx.Login(), Group, Dir + "srtype.aspx");
		var t = new Tree { Top = entry.Frame("frame_top"), Left = entry.Frame("frame_left"), Main = entry.Frame("frame_main") };
		t.Top = t.Top.Form().Submit();            // the main frame opened on the root enables 增加
		return t;
	}

	/// <summary>A node of the left tree clicked: its link opens srtype_main in frame_main, which enables
	/// the toolbar (the main page submits the top frame).</summary>
	static void Click(Tree t, string id)
	{
		var link = t.Left.Links.First(l => l.Href.Contains("srtypeID=" + id + "&"));
		t.Main = t.Left.Get(System.Net.WebUtility.HtmlDecode(link.Href));
		Assert.True(t.Main.HasScript("srtype_top"), t.Main.Html);
		t.Top = t.Top.Form().Submit();
	}

	/// <summary>增加 or 修改 on the top toolbar, the fields filled in frame_main, then 保存: the main frame
	/// checks them and submits frame_left, which writes the row and the tree. Returns the left frame's answer.</summary>
	static Page SaveNode(Tree t, string button, string id, string name, bool receive)
	{
		t.Top = t.Top.Form().Toolbar("Toolbar1", button);
		Assert.True(t.Top.HasScript("srtype_main"), t.Top.Text);
		t.Main = t.Main.Form().Submit();
		var f = t.Main.Form();
		if (id != null)
			f["txtTypeID"] = id;
		f["txtTypeName"] = name;
		f.Check("cbxSrFlag", receive);
		return Save(t, f);
	}

	/// <summary>保存 on the editing toolbar, then the main frame's form (as filled) submitted.</summary>
	static Page Save(Tree t, Form f)
	{
		t.Top = t.Top.Form().Toolbar("Toolbar2", "btnEditSave");
		Assert.True(t.Top.HasScript("srtype_main"), t.Top.Text);
		t.Main = f.Submit();
		if (t.Main.Alerts.Count > 0)
			return t.Main;
		Assert.True(t.Main.HasScript("srtype_left"), t.Main.Html);
		t.Left = t.Left.Form().Submit();
		t.Top = t.Top.Form().Submit();
		if (t.Top.HasScript("srtype_main"))       // after a refused code the top frame reopens the form
			t.Main = t.Main.Form().Submit();
		return t.Left;
	}

	/// <summary>取消 on the editing toolbar.</summary>
	static void Cancel(Tree t)
	{
		t.Top = t.Top.Form().Toolbar("Toolbar2", "btnEditExit");
		t.Main = t.Main.Form().Submit();
	}

	[Fact]
	public void Dispatch_type_tree_add_child_edit_delete()
	{
		fx.Execute("DELETE FROM 仓储库存_收发类型 WHERE 类型编号 LIKE 'R%'");
		var t = OpenTree();

		Assert.Empty(SaveNode(t, "btnAdd", "R1", "入库", true).Alerts);
		Click(t, "R1");
		Assert.Empty(SaveNode(t, "btnAdd", "R101", "采购入库", true).Alerts);
		Click(t, "R1");
		Assert.Empty(SaveNode(t, "btnAdd", "R2", "出库", false).Alerts);
		var rows = fx.Query("SELECT 类型编号, 收发标志, 末级标志, 编码级次 FROM 仓储库存_收发类型 WHERE 类型编号 LIKE 'R%' ORDER BY 类型编号").Rows
			.Cast<System.Data.DataRow>().Select(r => string.Join(" ", r.ItemArray.Select(v => v.ToString()))).ToList();
		Assert.Equal(new[] { "R1 True False 1", "R101 True True 2", "R2 False True 1" }, rows);
		Assert.Contains("R101 采购入库", t.Left.Text);

		// mistakes the pages check: a code that fits no level of the rule (then corrected in the form the
		// page gives back), a code twice, a code under no parent
		Click(t, "R2");
		Assert.Contains(SaveNode(t, "btnAdd", "R23", "三位", false).Scripts, x => x.Contains("编码规则"));
		var f = t.Main.Form();                    // the form is back in add mode with the typed values
		Assert.Equal("R23", f["txtTypeID"]);
		f["txtTypeID"] = "R3";
		Assert.Empty(Save(t, f).Alerts);
		Assert.Equal("三位", fx.Scalar<string>("SELECT 类型名称 FROM 仓储库存_收发类型 WHERE 类型编号 = 'R3'"));
		Click(t, "R3");
		Assert.Contains(SaveNode(t, "btnAdd", "R1", "重复", false).Alerts, a => a.Contains("已经存在"));
		Cancel(t);
		Click(t, "R3");
		Assert.Contains(SaveNode(t, "btnAdd", "R901", "无父", false).Alerts, a => a.Contains("R9"));
		Cancel(t);
		Assert.Equal(4, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_收发类型 WHERE 类型编号 LIKE 'R%'"));

		Click(t, "R101");
		SaveNode(t, "btnEdit", null, "退货入库", false);
		Assert.Equal("退货入库 False", string.Join(" ", fx.Query("SELECT 类型名称, 收发标志 FROM 仓储库存_收发类型 WHERE 类型编号 = 'R101'").Rows[0].ItemArray));

		// 删除: a node with children stays; a leaf goes, and its parent becomes a leaf
		Assert.Contains(Delete(t, "R1").Alerts, a => a.Contains("子结点"));
		Delete(t, "R101");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_收发类型 WHERE 类型编号 = 'R101'"));
		Assert.True(fx.Scalar<bool>("SELECT 末级标志 FROM 仓储库存_收发类型 WHERE 类型编号 = 'R1'"));
		Assert.DoesNotContain("R101", t.Left.Text);
	}

	/// <summary>The tree is drawn whatever order the rows come in (SQL Server gives them in the order of
	/// the random 自动编号): here a child is stored before its parent.</summary>
	[Fact]
	public void Dispatch_type_tree_draws_a_child_stored_before_its_parent()
	{
		fx.Execute("DELETE FROM 仓储库存_收发类型 WHERE 类型编号 LIKE 'Q%'");
		fx.Execute("INSERT INTO 仓储库存_收发类型 (类型编号, 类型名称, 收发标志, 末级标志, 编码级次) VALUES (N'Q101', N'调拨入库', 1, 1, 2)");
		fx.Execute("INSERT INTO 仓储库存_收发类型 (类型编号, 类型名称, 收发标志, 末级标志, 编码级次) VALUES (N'Q1', N'调拨', 1, 0, 1)");
		var t = OpenTree();
		Assert.Contains("Q101 调拨入库", t.Left.Text);
		fx.Execute("DELETE FROM 仓储库存_收发类型 WHERE 类型编号 LIKE 'Q%'");
	}

	/// <summary>删除 of a tree node: the confirm posts the top frame to ?Event=Delete, which submits the
	/// main frame (it names the node), which submits the left frame (it deletes).</summary>
	static Page Delete(Tree t, string id)
	{
		Click(t, id);
		var r = t.Top.Form().Toolbar("Toolbar1", "btnDelete");
		Assert.True(r.HasScript("srtype_top.aspx?Event=Delete"), string.Join("\n", r.Scripts));
		t.Top = r.Browser.Post(new Uri(r.Url, "srtype_top.aspx?Event=Delete"), r.Form().Fields);
		Assert.True(t.Top.HasScript("srtype_main"));
		t.Main = t.Main.Form().Submit();
		t.Left = t.Left.Form().Submit();
		return t.Left;
	}
}
