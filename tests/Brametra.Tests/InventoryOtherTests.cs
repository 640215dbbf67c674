using Xunit;

namespace Brametra.Tests;

/// <summary>
/// inventory/other (仓储库存 / 库存其他): the control period, the monthly average cost, the month-end,
/// opening balances and lot remarks. The month tests use years no other test uses and put the shared
/// 系统数据_业务控制 row MCL back afterwards.
/// </summary>
[Collection("brametra")]
public class InventoryOtherTests
{
	readonly BrametraFixture fx;
	public InventoryOtherTests(BrametraFixture fx) { this.fx = fx; }

	const string Group = "库存其他";
	const string Dir = "inventory/other/";

	(object Year, object Month, object Num) Mcl()
	{
		var r = fx.Query("SELECT 上次月结期间年度, 上次月结期间月份, 月份 FROM 系统数据_业务控制 WHERE 业务编号 = 'MCL'").Rows[0];
		return (r[0], r[1], r[2]);
	}

	void SetMcl((object Year, object Month, object Num) v) =>
		fx.Execute("UPDATE 系统数据_业务控制 SET 上次月结期间年度 = @y, 上次月结期间月份 = @m, 月份 = @n WHERE 业务编号 = 'MCL'",
			("@y", v.Year), ("@m", v.Month), ("@n", v.Num));

	/// <summary>The toolbar's 执行 submits the main frame, which runs the procedure and alerts its outcome.</summary>
	static Page Execute(Job j, Action<Form> fill)
	{
		var main = j.Main.Form();
		fill(main);
		var r = j.Top.Form().Toolbar("Toolbar1", "btnExecute");
		Assert.True(r.HasScript("frame_main"), string.Join("\n", r.Scripts));
		return main.Submit();
	}

	[Fact]
	public void EditCourse_SavesTheLastClosedPeriod_AndRefusesAnEmptyMonth()
	{
		var saved = Mcl();
		try
		{
			// no month closed yet: the month before this one is offered and 保存 keeps it
			SetMcl((DBNull.Value, DBNull.Value, 0));
			var last = DateTime.Now.AddMonths(-1);
			var main = Jobs.OpenEntry(fx.Login(), Group, Dir + "editcourse.aspx").Frame("frame_main");
			Assert.Equal((last.Year.ToString(), last.Month.ToString()), (main.Form()["txtYear"], main.Form()["txtMonth"]));
			Assert.Empty(main.Form().Toolbar("Toolbar1", "btnEdit").Form().Toolbar("ToolbarEdit", "btnSave").Alerts);
			Assert.Equal(last.Year, fx.Scalar<int>("SELECT 上次月结期间年度 FROM 系统数据_业务控制 WHERE 业务编号 = 'MCL'"));

			var edit = main.Form().Toolbar("Toolbar1", "btnEdit");
			var f = edit.Form();
			f["txtYear"] = "2043";
			f["txtMonth"] = "";
			var r = f.Toolbar("ToolbarEdit", "btnSave");
			Assert.Contains("月份不能为空！", r.Alerts);

			f = r.Form();
			f["txtYear"] = "2043";
			f["txtMonth"] = "11";
			f["txtNumMonth"] = "2";
			r = f.Toolbar("ToolbarEdit", "btnSave");
			Assert.Empty(r.Alerts);
			Assert.Equal("2043", r.Form()["txtYear"]);
			Assert.Equal((2043, 11, 2), (fx.Scalar<int>("SELECT 上次月结期间年度 FROM 系统数据_业务控制 WHERE 业务编号 = 'MCL'"),
				fx.Scalar<int>("SELECT 上次月结期间月份 FROM 系统数据_业务控制 WHERE 业务编号 = 'MCL'"),
				fx.Scalar<int>("SELECT 月份 FROM 系统数据_业务控制 WHERE 业务编号 = 'MCL'")));
		}
		finally { SetMcl(saved); }
	}

	[Fact]
	public void AverageCost_WeighsOpeningAndReceipts()
	{
		fx.Execute("DELETE FROM 仓储库存_期初物料 WHERE 年 = 2041");
		fx.Execute("INSERT INTO 仓储库存_期初物料 (物料编号, 年, 月, 期初数量, 期初金额, 数量1, 金额1) VALUES ('ACX-1', 2041, 3, 10, 100, 10, 300)");
		fx.Execute("INSERT INTO 仓储库存_期初物料 (物料编号, 年, 月, 期初数量, 期初金额) VALUES ('ACX-2', 2041, 3, 5, 50)");
		var j = Jobs.Open(fx.Login(), Group, Dir + "averagecost.aspx");

		var r = Execute(j, f => { f["txtYear"] = "2041"; f["txtMonth"] = "13"; });
		Assert.Contains("月份不正确！", r.Alerts);
		r = Execute(j, f => { f["txtYear"] = "2041"; f["txtMonth"] = "4"; });
		Assert.Contains("没有数据处理！", r.Alerts);

		r = Execute(j, f => { f["txtYear"] = "2041"; f["txtMonth"] = "3"; });
		Assert.Contains("操作成功！", r.Alerts);
		Assert.Equal(20.0, fx.Scalar<double>("SELECT 平均成本 FROM 仓储库存_期初物料 WHERE 物料编号 = 'ACX-1' AND 年 = 2041"));
		Assert.Equal(10.0, fx.Scalar<double>("SELECT 平均成本 FROM 仓储库存_期初物料 WHERE 物料编号 = 'ACX-2' AND 年 = 2041"));
	}

	[Fact]
	public void MonthEnd_CarriesStockIntoNextMonth_AndRefusesAClosedPeriod()
	{
		var saved = Mcl();
		try
		{
			SetMcl((2044, 5, 0));
			fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 物料编号 LIKE 'MEX-%'");
			fx.Execute("DELETE FROM 仓储库存_期初物料 WHERE 年 = 2044");
			fx.Execute("DELETE FROM 仓储库存_期初仓库 WHERE 年 = 2044");
			fx.Execute("INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 批次编号, 现有数量) VALUES ('MEX-1', 'ME1', '', 4)");
			fx.Execute("INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 批次编号, 现有数量) VALUES ('MEX-1', 'ME2', '', 6)");
			fx.Execute("INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 批次编号, 现有数量) VALUES ('MEX-2', 'ME1', '', 3)");
			fx.Execute("INSERT INTO 仓储库存_期初物料 (物料编号, 年, 月, 期初数量, 期初金额, 平均成本) VALUES ('MEX-1', 2044, 6, 0, 0, 2.5)");

			var j = Jobs.Open(fx.Login(), Group, Dir + "monthend.aspx");
			Assert.Equal("2044", j.Main.Form()["txtYear"]);
			Assert.Equal("6", j.Main.Form()["txtMonth"]);

			var r = Execute(j, f => { });
			Assert.Contains("操作成功！", r.Alerts);
			Assert.Equal(10.0, fx.Scalar<double>("SELECT 期初数量 FROM 仓储库存_期初物料 WHERE 物料编号 = 'MEX-1' AND 年 = 2044 AND 月 = 7"));
			Assert.Equal(25.0, fx.Scalar<double>("SELECT 期初金额 FROM 仓储库存_期初物料 WHERE 物料编号 = 'MEX-1' AND 年 = 2044 AND 月 = 7"));
			Assert.Equal(6.0, fx.Scalar<double>("SELECT 期初数量 FROM 仓储库存_期初仓库 WHERE 物料编号 = 'MEX-1' AND 仓库编号 = 'ME2' AND 年 = 2044 AND 月 = 7"));
			Assert.Equal(3.0, fx.Scalar<double>("SELECT 期初数量 FROM 仓储库存_期初物料 WHERE 物料编号 = 'MEX-2' AND 年 = 2044 AND 月 = 7"));
			Assert.Equal(6, fx.Scalar<int>("SELECT 上次月结期间月份 FROM 系统数据_业务控制 WHERE 业务编号 = 'MCL'"));

			r = Execute(j, f => { f["txtYear"] = "2044"; f["txtMonth"] = "6"; });
			Assert.Contains(r.Alerts, a => a.StartsWith("操作失败！") && a.Contains("已经月结"));
		}
		finally
		{
			SetMcl(saved);
			fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 物料编号 LIKE 'MEX-%'");
		}
	}
	/// <summary>月结 writes the closed month's movements into its month rows: a month opened by 期初设置, a posted
	/// stock-in and a posted issue (seeded: their entry is another job) show in 数量查询 and value at the opening cost.</summary>
	[Fact]
	public void MonthEnd_WritesTheMonthsMovements_WhichTheQuantityQueryShows()
	{
		var saved = Mcl();
		try
		{
			SetMcl((2045, 2, 0));
			fx.Execute("DELETE FROM 仓储库存_期初物料 WHERE 年 = 2045");
			fx.Execute("DELETE FROM 仓储库存_期初仓库 WHERE 年 = 2045");
			fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 物料编号 = 'MMX-1'");
			fx.Execute("DELETE FROM 仓储库存_期初设置 WHERE 物料编号 = 'MMX-1'");
			fx.Execute("INSERT INTO 仓储库存_期初设置 (物料编号, 批次编号, 仓库编号, 年, 月, 期初数量, 期初金额) VALUES ('MMX-1', '**********', 'MM1', 2045, 3, 10, 50)");
			fx.Execute("INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 批次编号, 现有数量) VALUES ('MMX-1', 'MM1', '**********', 15)");
			foreach (var (code, doc, qty) in new[] { ("6302", "MMX-IN", 8), ("8101", "MMX-OUT", 3) })
			{
				fx.Execute("DELETE FROM 仓储库存_业务子表 WHERE 单据编号 = @d", ("@d", doc));
				fx.Execute("DELETE FROM 仓储库存_业务主表 WHERE 单据编号 = @d", ("@d", doc));
				fx.Execute("INSERT INTO 仓储库存_业务主表 (业务编号, 单据编号, 单据日期, 状态, 有无订单) VALUES (@c, @d, '2045-03-10', 'CL', 'S')", ("@c", code), ("@d", doc));
				fx.Execute("INSERT INTO 仓储库存_业务子表 (业务编号, 单据编号, 行号, 物料编号, 调入仓库, 数量) VALUES (@c, @d, 1, 'MMX-1', 'MM1', @q)", ("@c", code), ("@d", doc), ("@q", qty));
			}
			var r = Execute(Jobs.Open(fx.Login(), Group, Dir + "monthend.aspx"), f => { });
			Assert.Contains("操作成功！", r.Alerts);
			Assert.Equal(40.0, fx.Scalar<double>("SELECT 金额1 FROM 仓储库存_期初仓库 WHERE 物料编号 = 'MMX-1' AND 仓库编号 = 'MM1' AND 年 = 2045 AND 月 = 3"));
			Assert.Equal(15.0, fx.Scalar<double>("SELECT 期初数量 FROM 仓储库存_期初物料 WHERE 物料编号 = 'MMX-1' AND 年 = 2045 AND 月 = 4"));

			var j = Jobs.Open(fx.Login(), "库存查询", "inventory/Query/number.aspx");
			var q = j.Top.Form();
			q["txtGoods"] = "MMX-1"; q["txtYear"] = "2045"; q["txtMonth"] = "3";
			q.Toolbar("Toolbar1", "btnQuery");
			var main = j.Main.Get("number_mainA.aspx?Show=Yes");
			Assert.True(main.HasScript("txtGroup.value = '10'"), string.Join("\n", main.Scripts));
			Assert.Equal(("8", "3"), (main.Form()["TextBox1"], main.Form()["TextBox3"]));
		}
		finally
		{
			SetMcl(saved);
			fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 物料编号 = 'MMX-1'");
		}
	}

	/// <summary>A warehouse the administrator (员工 001) keeps, and items without lot control.</summary>
	void SeedDepot(string depot, params string[] items)
	{
		fx.Execute("DELETE FROM 仓储库存_仓库编号 WHERE 仓库编号 = @d", ("@d", depot));
		fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称, 负责人, 所属部门) VALUES (@d, '期初仓', '001', '01')", ("@d", depot));
		foreach (var i in items)
		{
			fx.Execute("DELETE FROM 物料档案_控制档案 WHERE 物料编号 = @i", ("@i", i));
			fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 批次管理, 辅助量控制, 使用状态) VALUES (@i, 0, 0, 1)", ("@i", i));
		}
	}

	/// <summary>平均成本计算 and 月结 按物料 (the main frames averagecost_mainB and monthend_mainB): the items chosen as
	/// start and end bound the run; an item outside them is left alone.</summary>
	[Fact]
	public void AverageCostAndMonthEnd_ByItem_KeepToTheChosenRange()
	{
		fx.Execute("DELETE FROM 仓储库存_期初物料 WHERE 年 = 2061");
		fx.Execute("INSERT INTO 仓储库存_期初物料 (物料编号, 年, 月, 期初数量, 期初金额, 数量1, 金额1) VALUES ('ACR-1', 2061, 3, 10, 100, 10, 300)");
		fx.Execute("INSERT INTO 仓储库存_期初物料 (物料编号, 年, 月, 期初数量, 期初金额) VALUES ('ACR-2', 2061, 3, 5, 50)");
		var j = Jobs.Open(fx.Login(), Group, Dir + "averagecost.aspx");
		j.Main = j.Entry.Get("averagecost_mainB.aspx");
		var r = Execute(j, f => { f["txtYear"] = "2061"; f["txtMonth"] = "3"; f["txtStartGoods"] = "ACR-2"; f["txtEndGoods"] = "ACR-2"; });
		Assert.Contains("操作成功！", r.Alerts);
		Assert.Equal(10.0, fx.Scalar<double>("SELECT 平均成本 FROM 仓储库存_期初物料 WHERE 物料编号 = 'ACR-2' AND 年 = 2061"));
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_期初物料 WHERE 物料编号 = 'ACR-1' AND 年 = 2061 AND 平均成本 IS NOT NULL"));

		var saved = Mcl();
		try
		{
			SetMcl((2062, 5, 0));
			fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 物料编号 LIKE 'MER-%'");
			fx.Execute("DELETE FROM 仓储库存_期初物料 WHERE 年 = 2062");
			fx.Execute("DELETE FROM 仓储库存_期初仓库 WHERE 年 = 2062");
			fx.Execute("INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 批次编号, 现有数量) VALUES ('MER-1', 'ME1', '', 4)");
			fx.Execute("INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 批次编号, 现有数量) VALUES ('MER-2', 'ME1', '', 3)");
			j = Jobs.Open(fx.Login(), Group, Dir + "monthend.aspx");
			j.Main = j.Entry.Get("monthend_mainB.aspx");
			r = Execute(j, f => { f["txtYear"] = "2062"; f["txtMonth"] = "6"; f["txtStartGoods"] = "MER-2"; f["txtEndGoods"] = "MER-2"; });
			Assert.Contains("操作成功！", r.Alerts);
			Assert.Equal(3.0, fx.Scalar<double>("SELECT 期初数量 FROM 仓储库存_期初物料 WHERE 物料编号 = 'MER-2' AND 年 = 2062 AND 月 = 7"));
			Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_期初物料 WHERE 物料编号 = 'MER-1' AND 年 = 2062"));
		}
		finally
		{
			SetMcl(saved);
			fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 物料编号 LIKE 'MER-%'");
		}
	}

	/// <summary>月结's year and month that are no number are refused with the page's alert, and nothing runs.</summary>
	[Fact]
	public void MonthEnd_RefusesAYearOrMonthThatIsNoNumber()
	{
		var j = Jobs.Open(fx.Login(), Group, Dir + "monthend.aspx");
		var r = Execute(j, f => { f["txtYear"] = "2O62"; f["txtMonth"] = "6"; });
		Assert.Contains("年份类型出错！", r.Alerts);
		r = Execute(j, f => { f["txtYear"] = "2062"; f["txtMonth"] = "6月"; });
		Assert.Contains("月份类型出错！", r.Alerts);
		// the event is spent: the next load of the page runs nothing
		Assert.Empty(j.Entry.Get("monthend_mainA.aspx").Alerts);
	}

	/// <summary>交易控制期间设定 shows the control period's dates from the 'INV' system periods: from the start of the
	/// month after the last closed one to the end of the last month the period takes in.</summary>
	[Fact]
	public void EditCourse_ShowsTheDatesOfTheSystemPeriods()
	{
		var saved = Mcl();
		try
		{
			fx.Execute("DELETE FROM 系统数据_系统期间 WHERE 系统编号 = 'INV' AND 年度 = 2063");
			fx.Execute("INSERT INTO 系统数据_系统期间 (系统编号, 年度, 月份, 开始日期, 结束日期) VALUES ('INV', 2063, 2, '2063-01-26', '2063-02-25'), ('INV', 2063, 3, '2063-02-26', '2063-03-25')");
			SetMcl((2063, 1, 1));
			var main = Jobs.OpenEntry(fx.Login(), Group, Dir + "editcourse.aspx").Frame("frame_main").Form();
			Assert.Equal(new DateTime(2063, 1, 26), DateTime.Parse(main["txtDateStart"]));
			Assert.Equal(new DateTime(2063, 3, 25), DateTime.Parse(main["txtDateEnd"]));
		}
		finally
		{
			SetMcl(saved);
			fx.Execute("DELETE FROM 系统数据_系统期间 WHERE 系统编号 = 'INV' AND 年度 = 2063");
		}
	}

	/// <summary>期初设置 增加 for an item, lot and warehouse that already have a stock row: the stock is set to the opening
	/// quantity (as on a new row and on 修改), not emptied.</summary>
	[Fact]
	public void Begin_AddOnAnExistingStockRowSetsTheStock()
	{
		SeedDepot("BG2", "BGY-1");
		fx.Execute("DELETE FROM 仓储库存_期初设置 WHERE 仓库编号 = 'BG2'");
		fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 仓库编号 = 'BG2'");
		fx.Execute("INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 批次编号, 现有数量) VALUES ('BGY-1', 'BG2', '**********', 7)");
		var j = Jobs.Open(fx.Login(), Group, Dir + "begin.aspx");
		var t = j.Top.Form();
		t["txtDepot"] = "BG2";
		t["txtYear"] = "2042";
		t["txtMonth"] = "1";
		j.Top = t.Toolbar("Toolbar1", "btnAdd");
		var add = j.Entry.Get("begin_add.aspx").Form();
		add["name0"] = "BGY-1";
		add = add.Submit().Form();
		add["name2"] = "5";
		add["name4"] = "50";
		j.Top = j.Top.Form().Toolbar("ToolbarAdd", "btnAddSave");
		var r = add.Submit();
		Assert.Empty(r.Alerts);
		Assert.Equal(5.0, fx.Scalar<double>("SELECT 期初数量 FROM 仓储库存_期初设置 WHERE 仓库编号 = 'BG2' AND 物料编号 = 'BGY-1'"));
		Assert.Equal(5.0, fx.Scalar<double>("SELECT 现有数量 FROM 仓储库存_物料数量 WHERE 仓库编号 = 'BG2' AND 物料编号 = 'BGY-1'"));
	}

	/// <summary>采购批号备注: a remark title with quotation marks comes back whole when the lot's remarks are edited again.</summary>
	[Fact]
	public void LotRemarks_ShowATitleWithQuotesWholeInTheEditGrid()
	{
		string doc = "LRQ-1";
		string key = doc + "①2①LRX-1①B2";
		var (j, top, down) = EditLot("purchaseno", "P", doc, key);
		j.Top.Form().Toolbar("ToolbarEdit", "btnEditAddRow");
		down = down.Form().Submit();
		var d = down.Form();
		d["Name0Row1"] = "存放\"A\"区"; d["Name0Row2"] = "阴凉干燥处";
		var t = top.Form();
		t["txtHaveDate"] = "2042-09-30";
		j.Top = j.Top.Form().Toolbar("ToolbarEdit", "btnEditSave");
		Assert.Empty(t.Submit().Alerts);
		Assert.Empty(d.Submit().Alerts);
		Assert.Equal("存放\"A\"区", fx.Scalar<string>("SELECT 标题 FROM 仓储库存_批号备注子表 WHERE 验收单号 = @d AND 行号 = 1", ("@d", doc)));
		var again = j.Entry.Get("purchaseno_main_downEdit.aspx?strNumber=" + System.Net.WebUtility.UrlEncode(key));
		Assert.Equal("存放\"A\"区", again.Form()["Name0Row1"]);
	}

	[Fact]
	public void Begin_EntersOpeningStockOfTwoItems_AndRefusesAnUnknownItem()
	{
		SeedDepot("BG1", "BGX-1", "BGX-2", "BGX-3");
		fx.Execute("DELETE FROM 仓储库存_期初设置 WHERE 仓库编号 = 'BG1'");
		fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 仓库编号 = 'BG1'");
		fx.Execute("DELETE FROM 仓储库存_平均成本 WHERE 仓库编号 = 'BG1'");
		fx.Execute("DELETE FROM 物料档案_数量档案 WHERE 物料编号 LIKE 'BGX-%'");
		fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 库存单位, 现有数量) VALUES ('BGX-1', '个', 0), ('BGX-2', '个', 0)");
		var j = Jobs.Open(fx.Login(), Group, Dir + "begin.aspx");

		var t = j.Top.Form();
		t["txtDepot"] = "BG9";
		var r = t.Toolbar("Toolbar1", "btnQuery");
		Assert.Contains("你输入的仓库编号不存在或者你无使用权限！", r.Alerts);

		foreach (var (item, qty, amount) in new[] { ("BGX-1", "12", "240"), ("BGX-2", "5", "35") })
		{
			t = j.Top.Form();
			t["txtDepot"] = "BG1";
			t["txtYear"] = "2042";
			t["txtMonth"] = "1";
			j.Top = t.Toolbar("Toolbar1", "btnAdd");
			Assert.True(j.Top.HasScript("begin_add.aspx"), string.Join("\n", j.Top.Scripts));
			var add = j.Entry.Get("begin_add.aspx").Form();
			add["name0"] = item;
			add["name2"] = qty;
			add["name4"] = amount;
			var checkd = add.Submit();
			Assert.Empty(checkd.Alerts);
			add = checkd.Form();
			j.Top = j.Top.Form().Toolbar("ToolbarAdd", "btnAddSave");
			r = add.Submit();
			Assert.Empty(r.Alerts);
			Assert.True(r.HasScript("begin_main.aspx"), string.Join("\n", r.Scripts));
		}
		Assert.Equal(12.0, fx.Scalar<double>("SELECT 期初数量 FROM 仓储库存_期初设置 WHERE 仓库编号 = 'BG1' AND 物料编号 = 'BGX-1' AND 年 = 2042 AND 月 = 1"));
		Assert.Equal(35.0, fx.Scalar<double>("SELECT 期初金额 FROM 仓储库存_期初设置 WHERE 仓库编号 = 'BG1' AND 物料编号 = 'BGX-2'"));
		Assert.Equal(5.0, fx.Scalar<double>("SELECT 现有数量 FROM 仓储库存_物料数量 WHERE 仓库编号 = 'BG1' AND 物料编号 = 'BGX-2'"));
		// in step with what 库存状况查询 按仓库 and 按物料 read
		Assert.Equal(5.0, fx.Scalar<double>("SELECT 现有量 FROM 仓储库存_平均成本 WHERE 仓库编号 = 'BG1' AND 物料编号 = 'BGX-2'"));
		Assert.Equal(12.0, fx.Scalar<double>("SELECT 现有数量 FROM 物料档案_数量档案 WHERE 物料编号 = 'BGX-1'"));
		j.Main = j.Entry.Get("begin_main.aspx");
		Assert.True(Jobs.RowIndex(j.Main, "物料编号", "BGX-2") >= 0, j.Main.Text);

		// 修改: the picked row's opening quantity
		int row = Jobs.RowIndex(j.Main, "物料编号", "BGX-1");
		var g = j.Main.Form();
		g["DataGridPro1_iMouseClickedRowIndex"] = row.ToString();
		g["DataGridPro1_bCtrl"] = "false";
		g["DataGridPro1_bShift"] = "false";
		g.Submit();
		j.Top = j.Top.Form().Toolbar("Toolbar1", "btnEdit");
		Assert.True(j.Top.HasScript("begin_edit.aspx"), string.Join("\n", j.Top.Scripts));
		var edit = j.Entry.Get("begin_edit.aspx").Form();
		Assert.Equal("BGX-1", edit["name0"]);
		edit["name2"] = "15";
		j.Top = j.Top.Form().Toolbar("ToolbarEdit", "btnEditSave");
		r = edit.Submit();
		Assert.Empty(r.Alerts);
		Assert.Equal(15.0, fx.Scalar<double>("SELECT 期初数量 FROM 仓储库存_期初设置 WHERE 仓库编号 = 'BG1' AND 物料编号 = 'BGX-1'"));
		Assert.Equal(15.0, fx.Scalar<double>("SELECT 现有量 FROM 仓储库存_平均成本 WHERE 仓库编号 = 'BG1' AND 物料编号 = 'BGX-1'"));

		// a quantity that is no number is refused, and nothing is saved
		j.Top = j.Top.Form().Toolbar("Toolbar1", "btnAdd");
		var wrong = j.Entry.Get("begin_add.aspx").Form();
		wrong["name0"] = "BGX-3";
		wrong = wrong.Submit().Form();
		wrong["name2"] = "3x";
		j.Top = j.Top.Form().Toolbar("ToolbarAdd", "btnAddSave");
		r = wrong.Submit();
		Assert.Contains("你输入的数据类型无效，请检查后再操作！", r.Alerts);
		Assert.False(r.HasScript("begin_main.aspx"), string.Join("\n", r.Scripts));
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_期初设置 WHERE 物料编号 = 'BGX-3'"));

		t = j.Top.Form();
		j.Top = t.Toolbar("Toolbar1", "btnAdd");
		var bad = j.Entry.Get("begin_add.aspx").Form();
		bad["name0"] = "BGX-404";
		Assert.Contains("此物料编号不存在,请重新输入!", bad.Submit().Alerts);
	}
	/// <summary>Two lots B1, B2 of the lot-managed item LRX-1, received by one document of 2042-03-01: a stock-in
	/// (6302, kind P) or a completion (7101, kind M), seeded open (the receipt jobs belong to other folders) and
	/// confirmed in 入库确认 or 完工入库确认, which leaves the lots to remark on. The second is picked on the left
	/// and opened with 修改. Returns the job and the lot form and remark grid in edit mode.</summary>
	(Job J, Page Top, Page Down) EditLot(string page, string kind, string doc, string key)
	{
		string code = kind == "P" ? "6302" : "7101";
		fx.Execute("DELETE FROM 仓储库存_批号备注主表 WHERE 验收单号 = @d", ("@d", doc));
		fx.Execute("DELETE FROM 仓储库存_批号备注子表 WHERE 验收单号 = @d", ("@d", doc));
		fx.Execute("DELETE FROM 物料档案_控制档案 WHERE 物料编号 = 'LRX-1'");
		fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, 批次管理, 辅助量控制, 使用状态) VALUES ('LRX-1', 1, 0, 1)");
		fx.Execute("DELETE FROM 仓储库存_业务子表 WHERE 业务编号 = @c AND 单据编号 = @d", ("@c", code), ("@d", doc));
		fx.Execute("DELETE FROM 仓储库存_业务主表 WHERE 业务编号 = @c AND 单据编号 = @d", ("@c", code), ("@d", doc));
		fx.Execute("INSERT INTO 仓储库存_业务主表 (业务编号, 单据编号, 单据日期, 业务单位, 状态, 有无订单) VALUES (@c, @d, '2042-03-01', 'LRS', 'OP', 'S')", ("@c", code), ("@d", doc));
		foreach (var line in new[] { 1, 2 })
			fx.Execute("INSERT INTO 仓储库存_业务子表 (业务编号, 单据编号, 行号, 物料编号, 调入仓库, 批次编号, 数量, 采购数量) VALUES (@c, @d, @l, 'LRX-1', 'LR1', @b, 1, 1)",
				("@c", code), ("@d", doc), ("@l", line), ("@b", "B" + line));
		var c = (kind == "P" ? Jobs.OpenEntry(fx.Login(), "采购收料入库", "inventory/Purchase/incomeconfirm.aspx")
			: Jobs.OpenEntry(fx.Login(), "完工入库", "inventory/Complete/completeaffirm.aspx")).Frame("main").Form();
		c.Check("RadioButtonList1", true, "S");
		c["txtStartNumber"] = doc; c["txtEndNumber"] = doc; c["txtStartDate"] = ""; c["txtEndDate"] = "2042-03-01";
		Assert.Contains("操作成功！", c.Toolbar("Toolbar1", "btnOK").Alerts);
		var j = new Job { Entry = Jobs.OpenEntry(fx.Login(), Group, Dir + page + ".aspx") };
		j.Top = j.Entry.Frame("frame_top");
		var left = j.Entry.Frame("frame_left");
		int row = Jobs.RowIndex(left, "验收单号", doc);
		Assert.True(row >= 0, left.Text);
		var f = left.Form();
		f["DataGridPro1_iMouseClickedRowIndex"] = row.ToString();
		f["DataGridPro1_bCtrl"] = "false";
		f["DataGridPro1_bShift"] = "false";
		left = f.Submit();
		Assert.True(left.HasScript(page + "_main_topShow.aspx?strNumber=" + Uri.EscapeDataString(doc)), string.Join("\n", left.Scripts));
		j.Top = j.Top.Browser.Post(new Uri(j.Top.Url, page + "_top.aspx?SelectionNumber=" + System.Net.WebUtility.UrlEncode(key)), j.Top.Form().Fields);

		j.Top = j.Top.Form().Toolbar("Toolbar1", "btnEdit");
		Assert.True(j.Top.HasScript(page + "_main_downEdit.aspx"), string.Join("\n", j.Top.Scripts));
		var top = j.Entry.Get(page + "_main_topEdit.aspx?strNumber=" + System.Net.WebUtility.UrlEncode(key));
		var down = j.Entry.Get(page + "_main_downEdit.aspx?strNumber=" + System.Net.WebUtility.UrlEncode(key));
		Assert.Equal("B2", top.Form()["txtGroup"]);
		return (j, top, down);
	}

	/// <summary>
	/// 生产批号备注 and 采购批号备注: pick a lot on the left, 修改, add two remark lines, save; an expiry date
	/// before the receipt date is refused. The lots are those a confirmed receipt of a lot-managed item left.
	/// </summary>
	[Theory]
	[InlineData("productionno", "M")]
	[InlineData("purchaseno", "P")]
	public void LotRemarks_SavesRemarkLinesAndExpiry_AndRefusesAnExpiryBeforeReceipt(string page, string kind)
	{
		string doc = "LR" + kind + "-1";
		string key = doc + "①2①LRX-1①B2";
		var (j, top, down) = EditLot(page, kind, doc, key);
		foreach (var _ in new[] { 1, 2 })
		{
			j.Top.Form().Toolbar("ToolbarEdit", "btnEditAddRow");
			down = down.Form().Submit();
		}
		var d = down.Form();
		d["Name0Row1"] = "存放"; d["Name0Row2"] = "阴凉干燥处";
		d["Name1Row1"] = "检验"; d["Name1Row2"] = "每月抽检";

		var t = top.Form();
		t["txtHaveDate"] = "2042-02-01";
		j.Top = j.Top.Form().Toolbar("ToolbarEdit", "btnEditSave");
		var r = t.Submit();
		Assert.Contains("有效日期不能小于验收日期！", r.Alerts);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_批号备注子表 WHERE 验收单号 = @d", ("@d", doc)));

		t = r.Form();
		t["txtHaveDate"] = "2042-09-30";
		j.Top = j.Top.Browser.Post(new Uri(j.Top.Url, page + "_top.aspx"), j.Top.Form().Fields).Form().Toolbar("ToolbarEdit", "btnEditSave");
		r = t.Submit();
		Assert.Empty(r.Alerts);
		Assert.True(r.HasScript("frame_main_down"), string.Join("\n", r.Scripts));
		r = d.Submit();
		Assert.Empty(r.Alerts);
		var lines = fx.Query("SELECT 行号, 标题, 说明 FROM 仓储库存_批号备注子表 WHERE 验收单号 = @d AND 编号类型 = @k AND 批次编号 = 'B2' ORDER BY 行号", ("@d", doc), ("@k", kind));
		Assert.Equal(2, lines.Rows.Count);
		Assert.Equal("阴凉干燥处", lines.Rows[0]["说明"]);
		Assert.Equal("检验", lines.Rows[1]["标题"]);
		Assert.Equal(new DateTime(2042, 9, 30), fx.Scalar<DateTime>("SELECT 有效日期 FROM 仓储库存_批号备注主表 WHERE 验收单号 = @d AND 批次编号 = 'B2'", ("@d", doc)));
		var show = j.Entry.Get(page + "_main_downShow.aspx?strNumber=" + System.Net.WebUtility.UrlEncode(key));
		Assert.Contains("每月抽检", show.Text);
	}
	/// <summary>
	/// The warehouse picker as 期初设置 opens it (double-click on 仓库编号, ../Purchase/depot_choose_dialog.aspx):
	/// 搜索 narrows the list to the warehouses the user keeps that match, an empty search is refused, and
	/// ticking a warehouse hands it back to the page.
	/// </summary>
	/// <summary>A pick left in Session["thingNumber"] by a page that did not take it back does not break 期初设置 or the
	/// 倒冲 pages: each opens (the completion lines post back) and its own picker opens.</summary>
	[Fact]
	public void Pickers_OpenWithAPickLeftByAnotherPage()
	{
		var b = fx.Login();
		void Leave()
		{
			var pick = b.Get("CommonUtility/ygUtility/employeenumber.aspx");
			var pf = pick.Form();
			pf.Check(pick.Document.GetElementById(pick.Document.QuerySelectorAll("label").First(l => l.TextContent.Contains("（admin）")).GetAttribute("for")).GetAttribute("name"));
			Assert.True(Jobs.Returned(pf.Click("btnOK")));
		}
		Leave();
		foreach (var (group, entry, frame) in new[] { (Group, Dir + "begin.aspx", "frame_top"), ("倒冲", "inventory/recoil/countrecoil.aspx", "main"),
			("倒冲", "inventory/recoil/counttheory.aspx", "main"), ("倒冲", "inventory/recoil/countfact.aspx", "main"), ("倒冲", "inventory/recoil/checkrecoil.aspx", "frame_top") })
		{
			var page = Jobs.OpenEntry(b, group, entry).Frame(frame);
			Assert.Equal(200, page.Status);
			var f = page.Form();
			f["HiddenCommon"] = "仓库编号";
			Assert.True(f.Submit().HasScript("depot_choose_dialog.aspx"), entry);
		}
		foreach (var entry in new[] { "completeincome", "completeuntread" })
		{
			var home = Jobs.OpenEntry(b, "倒冲", "inventory/recoil/" + entry + ".aspx");
			home.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
			var down = home.Get(entry + "_main_downAdd.aspx");
			Leave();
			down = down.Form().Submit();
			Assert.Equal(200, down.Status);
			var f = down.Form();
			f["HiddenCommon"] = "Name0Row1";
			Assert.True(f.Submit().HasScript("produce_choose.aspx"), entry);
		}
	}

	[Fact]
	public void DepotPicker_SearchesAndHandsBackAWarehouse()
	{
		SeedDepot("DPX1");
		SeedDepot("DPX2");
		var j = Jobs.Open(fx.Login(), Group, Dir + "begin.aspx");
		var t = j.Top.Form();
		t["HiddenCommon"] = "仓库编号";
		var opened = t.Submit();
		Assert.True(opened.HasScript("../Purchase/depot_choose_dialog.aspx"), string.Join("\n", opened.Scripts));
		var dialog = opened.Get("../Purchase/depot_choose_dialog.aspx");
		var top = dialog.Frame("frame_top");
		var main = dialog.Frame("frame_main");
		Assert.True(Jobs.RowIndex(main, "仓库编号", "DPX1") >= 0 && Jobs.RowIndex(main, "仓库编号", "DPX2") >= 0, main.Text);

		var r = top.Form().Toolbar("Toolbar1", "btn_Search");
		Assert.True(r.HasScript("search_dialog.aspx"), string.Join("\n", r.Scripts));
		var search = r.Get("search_dialog.aspx").Frame("frame_dialog");
		Assert.Contains("搜索内容不能为空!", search.Form().Toolbar("Toolbar1", "btnOK").Alerts);
		var sf = search.Form();
		sf["txtSearch"] = "DPX2";
		Assert.True(Jobs.Returned(sf.Toolbar("Toolbar1", "btnOK")));
		top = r.Form().Submit();
		Assert.True(top.HasScript("depot_choose_main"), string.Join("\n", top.Scripts));
		main = main.Form().Submit();
		Assert.True(Jobs.RowIndex(main, "仓库编号", "DPX1") < 0 && Jobs.RowIndex(main, "仓库编号", "DPX2") == 0, main.Text);

		var m = main.Form();
		var box = main.Document.QuerySelector("input[type=checkbox]").GetAttribute("name");
		m.Check(box);
		Assert.True(Jobs.Returned(m.PostBack(box)));
		var back = opened.Form().Submit();
		Assert.Equal("DPX2.期初仓", back.Form()["txtDepot"]);
	}
	/// <summary>The remark picker (remark_choose) from a lot's 备注群码: the picked group's lines fill the
	/// lot's remark grid.</summary>
	[Fact]
	public void RemarkPicker_FillsTheLotsRemarkLinesFromAGroup()
	{
		fx.Execute("DELETE FROM 基础信息_备注主表 WHERE 组群码 = 'RMX1'");
		fx.Execute("DELETE FROM 基础信息_备注子表 WHERE 组群码 = 'RMX1'");
		fx.Execute("INSERT INTO 基础信息_备注主表 (组群码, 说明) VALUES ('RMX1', '冷藏品')");
		fx.Execute("INSERT INTO 基础信息_备注子表 (组群码, 行号, 标题, 备注) VALUES ('RMX1', 1, '温度', '2-8度')");
		var (j, top, down) = EditLot("productionno", "M", "RMX-1", "RMX-1①2①LRX-1①B2");
		var t = top.Form();
		t["HiddenCommon"] = "备注";
		var opened = t.Submit();
		Assert.True(opened.HasScript("remark_choose.aspx"), string.Join("\n", opened.Scripts));
		var dialog = opened.Get("remark_choose.aspx");
		var dtop = dialog.Frame("frame_top");
		var main = dialog.Frame("frame_main");
		var m = main.Form();
		m["DataGridPro1_iMouseClickedRowIndex"] = Jobs.RowIndex(main, "组群码", "RMX1").ToString();
		m["DataGridPro1_bCtrl"] = "false";
		m["DataGridPro1_bShift"] = "false";
		main = m.Submit();
		var pick = dtop.Form().Submit().Form().Toolbar("Toolbar1", "btnConfirm");
		Assert.True(Jobs.Returned(pick), string.Join("\n", pick.Scripts));
		var back = opened.Form().Submit();
		Assert.Equal("RMX1.冷藏品", back.Form()["txtRemark"]);
		Assert.True(back.HasScript("productionno_main_downEdit.aspx?strOtherNumber=RMX1"), string.Join("\n", back.Scripts));
		Assert.Contains("2-8度", j.Entry.Get("productionno_main_downEdit.aspx?strOtherNumber=RMX1").Html);
	}
	/// <summary>
	/// The material picker where 34 inventory pages open it (../Purchase/goodsNumber_choose.aspx, opened here the
	/// way its code expects): 搜索 through ../Purchase/search_dialog.aspx narrows the list, a picked row enables
	/// 确定, which hands the item number back.
	/// </summary>
	[Fact]
	public void GoodsPicker_SearchesAndHandsBackAnItem()
	{
		foreach (var (no, name) in new[] { ("GPX-1", "垫圈"), ("GPX-2", "螺栓") })
		{
			fx.Execute("DELETE FROM 物料档案_基本档案 WHERE 物料编号 = @n", ("@n", no));
			fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 购制) VALUES (@n, @m, 'M8', 'P')", ("@n", no), ("@m", name));
		}
		var dialog = fx.Login().Get("inventory/Purchase/goodsNumber_choose.aspx");
		var top = dialog.Frame("frame_top");
		var main = dialog.Frame("frame_main");
		Assert.Equal(200, dialog.Frame("frame_left").Status);
		Assert.True(Jobs.RowIndex(main, "物料编号", "GPX-1") < 0, main.Text);	// lists nothing until a category or a search

		var r = top.Form().Toolbar("Toolbar1", "btnSearch");
		Assert.True(r.HasScript("../Purchase/search_dialog.aspx"), string.Join("\n", r.Scripts));
		var sf = r.Get("../Purchase/search_dialog.aspx").Frame("frame_dialog").Form();
		sf["txtSearch"] = "螺栓";
		Assert.True(Jobs.Returned(sf.Toolbar("Toolbar1", "btnOK")));
		top = r.Form().Submit();
		main = main.Form().Submit();
		Assert.True(Jobs.RowIndex(main, "物料编号", "GPX-1") < 0, main.Text);
		int row = Jobs.RowIndex(main, "物料编号", "GPX-2");
		Assert.Equal(0, row);

		var m = main.Form();
		m["DataGridPro1_iMouseClickedRowIndex"] = row.ToString();
		m["DataGridPro1_bCtrl"] = "false";
		m["DataGridPro1_bShift"] = "false";
		main = m.Submit();
		Assert.True(main.HasScript("goodsNumber_choose_top.aspx?SelectionNumber=GPX-2"), string.Join("\n", main.Scripts));
		top = top.Browser.Post(new Uri(top.Url, "goodsNumber_choose_top.aspx?SelectionNumber=GPX-2"), top.Form().Fields);
		Assert.True(Jobs.Returned(top.Form().Toolbar("Toolbar1", "btnOK")));
	}

	const string Complete = "完工入库";

	/// <summary>An open document of 完工入库 (7101) or 完工退回 (7102) against order line CMO-1/1 with one line of
	/// <paramref name="qty"/>, and the order line's counts as that document's save left them. Written through
	/// SqlClient: the add pages are InventoryCheckTests' part.</summary>
	void CompleteDoc(string code, string doc, string state, double qty)
	{
		fx.Execute("DELETE FROM 仓储库存_仓库编号 WHERE 仓库编号 = 'CMW'");
		fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称, 负责人, 所属部门) VALUES ('CMW', '完工仓', '001', '01')");
		fx.Execute("DELETE FROM 生产控制_已审订单 WHERE 生产订单号 = 'CMO-1'");
		fx.Execute("INSERT INTO 生产控制_已审订单 (生产订单号, 行号, 生产数量, 物料编号, 状态, 生产部门, 库存单位, 预入仓库) VALUES ('CMO-1', 1, 10, 'CMX-1', 'OP', '01', '个', 'CMW')");
		fx.Execute("DELETE FROM 仓储库存_表变数量 WHERE 单据编号 = 'CMO-1'");
		fx.Execute("INSERT INTO 仓储库存_表变数量 (数据表名, 单据编号, 单据行号, 到货数量, 到货数量1, 退货数量) VALUES ('生产控制_已审订单', 'CMO-1', 1, @a, 10, @r)",
			("@a", code == "7101" ? qty : 10), ("@r", code == "7102" ? qty : 0));
		fx.Execute("DELETE FROM 仓储库存_业务子表 WHERE 业务编号 = @c AND 单据编号 = @d", ("@c", code), ("@d", doc));
		fx.Execute("DELETE FROM 仓储库存_业务主表 WHERE 业务编号 = @c AND 单据编号 = @d", ("@c", code), ("@d", doc));
		fx.Execute("INSERT INTO 仓储库存_业务主表 (业务编号, 单据编号, 单据日期, 业务单位, 状态, 有无订单) VALUES (@c, @d, '2042-05-01', '01', @s, 'R')", ("@c", code), ("@d", doc), ("@s", state));
		fx.Execute("INSERT INTO 仓储库存_业务子表 (业务编号, 单据编号, 行号, 采购订单号, 采购订单行号, 物料编号, 库存单位, 调入仓库, 批次编号, 数量, 采购数量) VALUES (@c, @d, 1, 'CMO-1', 1, 'CMX-1', '个', 'CMW', '**********', @q, @q)",
			("@c", code), ("@d", doc), ("@q", qty));
	}

	/// <summary>
	/// 完工入库/完工退回 (有订单) 修改 → 保存 deletes the document's lines and writes them again: the order line's
	/// 到货数量 (退货数量) counts the document once, unchanged or changed; a quantity that is no number stops the save.
	/// </summary>
	[Theory]
	[InlineData("completehave", "7101", "Row10", "到货数量")]
	[InlineData("untreadhave", "7102", "Row9", "退货数量")]
	public void CompletionWithOrder_EditSave_CountsTheDocumentOnceOnTheOrderLine(string page, string code, string cell, string count)
	{
		string doc = "CE" + code;
		CompleteDoc(code, doc, "OP", 4);
		var entry = Jobs.OpenEntry(fx.Login(), Complete, "inventory/Complete/" + page + ".aspx");
		foreach (var qty in new[] { "4", "6", "6", "6x" })
		{
			var top = entry.Get(page + "_top.aspx?SelectionNumber=" + doc).Form().Toolbar("Toolbar1", "btnEdit");
			var head = entry.Get(page + "_main_topEdit.aspx?strNumber=" + doc);
			var lines = entry.Get(page + "_main_downEdit.aspx?strNumber=" + doc).Form();
			lines["Name0" + cell] = qty;
			top.Form().Toolbar("ToolbarEdit", "btnEditSave");
			Assert.True(head.Form().Submit().HasScript("frame_main_down"));
			var r = lines.Submit();
			Assert.Equal(qty == "6x", r.Alerts.Count > 0);
			Assert.Equal(qty != "6x", r.HasScript("_main_topShow.aspx"));
			Assert.Equal(qty == "4" ? 4.0 : 6.0, fx.Scalar<double>("SELECT " + count + " FROM 仓储库存_表变数量 WHERE 数据表名 = '生产控制_已审订单' AND 单据编号 = 'CMO-1'"));
		}
	}

	/// <summary>增加 offers no prefix of the document's group that is disabled (the first one was offered all the same).</summary>
	[Theory]
	[InlineData("completenothing", "7101")]
	[InlineData("completehave", "7101")]
	[InlineData("untreadnothing", "7102")]
	[InlineData("untreadhave", "7102")]
	public void CompletionAdd_OffersNoDisabledPrefix(string page, string code)
	{
		fx.Execute("UPDATE 系统数据_单据编号 SET 禁用 = 'Y' WHERE 组别 = @c AND 级数 = 2", ("@c", code));
		try { Assert.Equal("", fx.Login().Get("inventory/Complete/" + page + "_main_topAdd.aspx").Form()["txtPrefix"]); }
		finally { fx.Execute("UPDATE 系统数据_单据编号 SET 禁用 = 'N' WHERE 组别 = @c AND 级数 = 2", ("@c", code)); }
	}

	/// <summary>An order line whose department has a quote reaches the header's department box as it is (it ended
	/// the script's string).</summary>
	[Theory]
	[InlineData("completehave")]
	[InlineData("untreadhave")]
	public void CompletionWithOrder_HandsADepartmentWithAQuoteToTheHeader(string page)
	{
		fx.Execute("DELETE FROM 生产控制_已审订单 WHERE 生产订单号 = 'CQO-1'");
		fx.Execute("INSERT INTO 生产控制_已审订单 (生产订单号, 行号, 生产数量, 物料编号, 状态, 生产部门, 库存单位) VALUES ('CQO-1', 1, 10, 'CMX-1', 'OP', 'O''Hara', '个')");
		var entry = Jobs.OpenEntry(fx.Login(), Complete, "inventory/Complete/" + page + ".aspx");
		entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		var lines = entry.Get(page + "_main_downAdd.aspx").Form();
		lines["Name0Row1"] = "CQO-1";
		lines["Name0Row2"] = "1";
		lines["HiddenCommonLocation"] = "Name0Row1";
		var r = lines.Submit();
		Assert.True(r.HasScript("txtManufacturer.value='O\\'Hara'"), string.Join("\n", r.Scripts));
	}

	/// <summary>删除 confirmed on a document that 完工入库确认/退回确认 posted meanwhile leaves it whole, lines and all.</summary>
	[Theory]
	[InlineData("completenothing", "7101")]
	[InlineData("completehave", "7101")]
	[InlineData("untreadnothing", "7102")]
	[InlineData("untreadhave", "7102")]
	public void CompletionDelete_LeavesADocumentPostedMeanwhileWhole(string page, string code)
	{
		string doc = "CD" + page.Substring(0, 4) + code;
		CompleteDoc(code, doc, "CL", 1);
		var entry = Jobs.OpenEntry(fx.Login(), Complete, "inventory/Complete/" + page + ".aspx");
		var top = entry.Get(page + "_top.aspx?SelectionNumber=" + doc);
		Assert.Equal(200, top.Browser.Post(new Uri(top.Url, page + "_top.aspx?Event=Delete"), top.Form().Fields).Status);
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务主表 WHERE 业务编号 = @c AND 单据编号 = @d", ("@c", code), ("@d", doc)));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 仓储库存_业务子表 WHERE 业务编号 = @c AND 单据编号 = @d", ("@c", code), ("@d", doc)));
	}

	/// <summary>增加 → 保存 with the offered number taken meanwhile while its prefix was disabled: the number is
	/// cleared and the save stops, instead of a second document under that number.</summary>
	[Theory]
	[InlineData("completenothing", "7101")]
	[InlineData("completehave", "7101")]
	[InlineData("untreadnothing", "7102")]
	[InlineData("untreadhave", "7102")]
	public void CompletionAdd_ATakenNumberOfADisabledPrefixStopsTheSave(string page, string code)
	{
		var entry = Jobs.OpenEntry(fx.Login(), Complete, "inventory/Complete/" + page + ".aspx");
		var top = entry.Frame("frame_top").Form().Toolbar("Toolbar1", "btnAdd");
		var head = entry.Get(page + "_main_topAdd.aspx").Form();
		string doc = head["txtNumber"];
		fx.Execute("INSERT INTO 仓储库存_业务主表 (业务编号, 单据编号, 单据日期, 业务单位, 状态, 有无订单) VALUES (@c, @d, '2042-05-01', '01', 'OP', 'S')", ("@c", code), ("@d", doc));
		fx.Execute("UPDATE 系统数据_单据编号 SET 禁用 = 'Y' WHERE 组别 = @c AND 级数 = 2 AND 前缀 = @c", ("@c", code));
		try
		{
			top.Form().Toolbar("ToolbarAdd", "btnAddSave");
			head["txtManufacturer"] = "01";
			var r = head.Submit();
			Assert.Contains("此前缀不存在或者被禁用，请重新输入！", r.Alerts);
			Assert.False(r.HasScript("frame_main_down"), string.Join("\n", r.Scripts));
		}
		finally
		{
			fx.Execute("UPDATE 系统数据_单据编号 SET 禁用 = 'N' WHERE 组别 = @c AND 级数 = 2 AND 前缀 = @c", ("@c", code));
			fx.Execute("DELETE FROM 仓储库存_业务主表 WHERE 业务编号 = @c AND 单据编号 = @d", ("@c", code), ("@d", doc));
		}
	}
}
