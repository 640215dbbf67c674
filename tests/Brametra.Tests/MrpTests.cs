using Xunit;

namespace Brametra.Tests;

/// <summary>
/// PlanManage/MrpPreparative (MRP准备): the checks and settings run before MRP, each from its menu entry
/// (frame01 toolbar, frame02 list or calculation frame). Keys start with "MR" so no other module's rows
/// are touched.
/// </summary>
[Collection("brametra")]
public class MrpTests
{
	readonly BrametraFixture fx;
	public MrpTests(BrametraFixture fx) { this.fx = fx; }

	const string Group = "MRP准备";

	static Page Frame(Page entry, string name)
	{
		var f = entry.Frame(name);
		Assert.Equal(200, f.Status);
		return f;
	}

	/// <summary>Clicks the toolbar button of frame01, then posts the frame the toolbar submits, as its
	/// script would; a background calculation is polled as startRefresh() does until it reports.</summary>
	static Page Run(Page entry, string button, string form)
	{
		var top = Frame(entry, "frame01").Form().Toolbar("Toolbar1", button);
		Assert.True(top.HasScript(form), string.Join("\n", top.Scripts));
		var r = Frame(entry, "frame02").Form().Submit();
		for (int i = 0; i < 30 && r.Alerts.Count == 0 && r.HasScript("startRefresh()"); i++)
		{
			Thread.Sleep(500);
			r = r.Form().Submit();
		}
		return r;
	}

	void Item(string no, string name, int lead)
	{
		fx.Execute("DELETE FROM 物料档案_基本档案 WHERE 物料编号 = @n", ("@n", no));
		fx.Execute("DELETE FROM 物料档案_控制档案 WHERE 物料编号 = @n", ("@n", no));
		fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 购制) VALUES (@n, @m, '', 'M')", ("@n", no), ("@m", name));
		fx.Execute("INSERT INTO 物料档案_控制档案 (物料编号, MRP提前期, 使用状态) VALUES (@n, @l, 1)", ("@n", no), ("@l", lead));
	}

	[Fact]
	public void Warehouse_setting_lists_the_warehouses_from_the_number_given()
	{
		fx.Execute("DELETE FROM 仓储库存_仓库编号 WHERE 仓库编号 LIKE 'MRW%'");
		fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称, 需求计算) VALUES ('MRW1', 'MRP原料仓', '1')");
		fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称, 需求计算) VALUES ('MRW2', '废品仓', '0')");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, "PlanManage/MrpPreparative/Depot.aspx");
		var list = Frame(entry, "frame02").Form();
		list["TextBox1"] = "MRW1";
		Frame(entry, "frame01").Form().Toolbar("Toolbar1", "btnQuery");
		var rows = list.Submit().Text;

		Assert.Contains("MRW1MRP原料仓Y", rows);
		Assert.Contains("MRW2废品仓N", rows);
	}

	[Fact]
	public void Lead_time_calculation_keeps_the_longest_cumulative_lead_time()
	{
		Item("MRL-P", "长周期成品", 300);
		Item("MRL-C", "长周期部件", 700);
		fx.Execute("DELETE FROM 产品结构_结构文件 WHERE 父项编号 = 'MRL-P'");
		fx.Execute("INSERT INTO 产品结构_结构文件 (父项编号, 子项编号, 构成数量, 使用数量) VALUES ('MRL-P', 'MRL-C', 1, 1)");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, "PlanManage/MrpPreparative/Leadtime.aspx");

		// Leadtime02's 计算 submits frame01, which starts the calculation and polls until it reports
		var bottom = Frame(entry, "frame02").Form().Toolbar("Toolbar1", "btnCalculate");
		Assert.True(bottom.HasScript("leadtime01"), string.Join("\n", bottom.Scripts));
		var r = Frame(entry, "frame01").Form().Submit();
		for (int i = 0; i < 30 && r.Alerts.Count == 0; i++) { Thread.Sleep(500); r = r.Form().Submit(); }

		Assert.Contains("数据处理成功", r.Alerts);
		Assert.Equal(1000, fx.Scalar<int>("SELECT 最长提前期 FROM 计划管理_计划参数 WHERE 关键字 = '1'"));
		Assert.Equal("MRL-P", fx.Scalar<string>("SELECT 物料编号 FROM 计划管理_计划参数 WHERE 关键字 = '1'").Trim());
	}

	[Fact]
	public void Abnormal_stock_check_lists_negative_stock_and_filters_the_MRP_warehouses()
	{
		Item("MRA-1", "负库存件", 1);
		fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 物料编号 = 'MRA-1'");
		fx.Execute("DELETE FROM 仓储库存_仓库编号 WHERE 仓库编号 IN ('MRA', 'MRB')");
		fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称, 需求计算) VALUES ('MRA', '计划仓', '1')");
		fx.Execute("INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称, 需求计算) VALUES ('MRB', '寄存仓', '0')");
		fx.Execute("INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 现有数量) VALUES ('MRA-1', 'MRA', -5)");
		fx.Execute("INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 现有数量) VALUES ('MRA-1', 'MRB', -2)");
		try
		{
			var b = fx.Login();
			var entry = Jobs.OpenEntry(b, Group, "PlanManage/MrpPreparative/abnormity.aspx");
			var list = Frame(entry, "frame02").Form();
			list["TextBox1"] = "MRA-1";
			Frame(entry, "frame01").Form().Toolbar("Toolbar1", "btnQuery");
			var all = list.Submit();
			Assert.Contains("MRA-1负库存件MRA", all.Text);
			Assert.Contains("MRB", all.Text);

			var f = all.Form();
			f.Check("chkPrlo");
			var mrp = f.PostBack("chkPrlo");
			Assert.Contains("MRA-1负库存件MRA", mrp.Text);
			Assert.DoesNotContain("MRB", mrp.Text);

			// nothing negative from a number after every item: the code says so
			list = Frame(entry, "frame02").Form();
			list["TextBox1"] = "ZZZZZZZZ";
			Frame(entry, "frame01").Form().Toolbar("Toolbar1", "btnQuery");
			Assert.Contains("指定范围内无异常库存", list.Submit().Alerts);
		}
		finally
		{
			// negative stock stops month-end closing (inventory): it must not outlive the test
			fx.Execute("DELETE FROM 仓储库存_物料数量 WHERE 物料编号 = 'MRA-1'");
		}
	}

	[Fact]
	public void Plan_task_check_clears_the_tasks_MRP_cannot_use()
	{
		Item("MRT-1", "计划件", 1);
		fx.Execute("DELETE FROM 计划管理_MRP准备 WHERE 准备编号 LIKE 'MRT%'");
		fx.Execute("INSERT INTO 计划管理_MRP准备 (准备编号, 行号, 物料编号, 需求数量, 需求日期) VALUES ('MRT1', 1, 'MRT-1', 10, '2031-05-01')");
		fx.Execute("INSERT INTO 计划管理_MRP准备 (准备编号, 行号, 物料编号, 需求数量, 需求日期) VALUES ('MRT1', 2, 'MRT-GONE', 10, '2031-05-01')");
		fx.Execute("INSERT INTO 计划管理_MRP准备 (准备编号, 行号, 物料编号, 需求数量, 需求日期) VALUES ('MRT1', 3, 'MRT-1', 0, '2031-05-01')");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, "PlanManage/MrpPreparative/Plantask.aspx");

		var r = Run(entry, "btnCalculate", "plantask02");

		Assert.Contains("数据处理成功", r.Alerts);
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 计划管理_MRP准备 WHERE 准备编号 = 'MRT1'"));
	}

	[Fact]
	public void Scheduling_parameters_save_the_freeze_and_cutoff_dates_and_refuse_a_past_one()
	{
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, Group, "PlanManage/MrpPreparative/source.aspx");
		var page = Frame(entry, "frame01");

		var past = page.Form();
		past["txtSdate"] = DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd");
		Assert.Contains("输入日期不可小于今天", past.PostBack("txtSdate").Alerts);

		var f = page.Form();
		f["txtSdate"] = DateTime.Today.AddDays(7).ToString("yyyy-MM-dd");
		f["txtEdate"] = DateTime.Today.AddDays(60).ToString("yyyy-MM-dd");
		f.Check("RadioButtonList1", true, "2");
		var r = f.Toolbar("Toolbar1", "btnSave");

		Assert.Contains("受影响的行数\t1", r.Alerts);
		var row = fx.Query("SELECT 需求来源, 冻结日期, 截止日期 FROM 计划管理_排程参数 WHERE 关键字 = '2'").Rows[0];
		Assert.Equal(2, Convert.ToInt32(row["需求来源"]));
		Assert.Equal(DateTime.Today.AddDays(7), Convert.ToDateTime(row["冻结日期"]));
		Assert.Equal(DateTime.Today.AddDays(60), Convert.ToDateTime(row["截止日期"]));
	}
}
