using Xunit;
using Xunit.Abstractions;

namespace Brametra.Tests;

/// <summary>
/// SalesOrder/Price (销售报价): quotations entered through the header and line frames, then approved,
/// confirmed, followed up, queried, printed and converted to a sales order. Customers and items are
/// written through SqlClient (their pages belong to other modules); each test uses its own keys.
/// </summary>
[Collection("brametra")]
public class QuotationTests
{
	readonly BrametraFixture fx;
	readonly ITestOutputHelper log;
	public QuotationTests(BrametraFixture fx, ITestOutputHelper log) { this.fx = fx; this.log = log; }

	void Seed(string customer, params string[] items)
	{
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_货币种类 WHERE 货币名称 = '人民币'") == 0)
			fx.Execute("INSERT INTO 基础信息_货币种类 (货币名称, 货币符号, 是否本币, 是否使用) VALUES ('人民币', 'RMB', 'Y', 1)");
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_税率编号 WHERE 税率 = 17") == 0)
			fx.Execute("INSERT INTO 基础信息_税率编号 (税率编号, 税率) VALUES ('Q17', 17)");
		if (fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_客户档案 WHERE 客户编号 = @c", ("@c", customer)) == 0)
			fx.Execute("INSERT INTO 基础信息_客户档案 (客户编号, 客户简称, 客户名称, 货币名称, 税率, 折扣率) VALUES (@c, '华北', '华北机械公司', '人民币', 17, 100)", ("@c", customer));
		foreach (var i in items)
			if (fx.Scalar<int>("SELECT COUNT(*) FROM 物料档案_基本档案 WHERE 物料编号 = @i", ("@i", i)) == 0)
			{
				fx.Execute("INSERT INTO 物料档案_基本档案 (物料编号, 物料名称, 物料规格, 库存, 购制) VALUES (@i, '电机', 'M-1', 'S', 'M')", ("@i", i));
				fx.Execute("INSERT INTO 物料档案_数量档案 (物料编号, 销售单位) VALUES (@i, '台')", ("@i", i));
				fx.Execute("INSERT INTO 物料档案_成本档案 (物料编号, 参考售价, 最低售价) VALUES (@i, 120, 90)", ("@i", i));
			}
	}

	void Dump(string what, Page p)
	{
		log.WriteLine("==== " + what + " " + p);
		foreach (var a in p.Alerts) log.WriteLine("ALERT " + a);
		foreach (var s in p.Scripts) log.WriteLine("SCRIPT " + s.Replace("\n", " ").Substring(0, Math.Min(300, s.Length)));
	}

	[Fact]
	public void Create_saves_a_quotation_with_two_lines()
	{
		Seed("QK2", "QI1", "QI2");
		var b = fx.Login();
		var entry = Jobs.OpenEntry(b, "销售报价", "SalesOrder/Price/create.aspx");
		var top = entry.Frame("frame_top");
		var r = top.Form().Toolbar("Toolbar1", "btnAdd");
		Dump("add", r);
		var main = entry.Get("create_main.aspx");
		var below = entry.Get("create_addbom.aspx");
		var mf = main.Form();
		mf["txtClientID"] = "QK2";
		var no = mf["txtQuoteID"];
		// 增行: the toolbar asks the header frame, which checks the header and asks the line frame
		top = r;
		r = top.Form().Toolbar("Toolbar2", "btnAddRow");
		Dump("addrow-top", r);
		main = mf.Submit();
		Dump("addrow-main", main);
		below = below.Form().Submit();
		Dump("addrow-below", below);
		foreach (var f in below.Form().Fields) log.WriteLine(f.Key + "=" + f.Value);
		log.WriteLine(below.Text);
		var bf = below.Form();
		bf["text1"] = "QI1";
		bf = bf.Submit().Form();   // Blur(): leaving the item cell posts the line frame
		bf["text7"] = "2"; bf["text8"] = "100";
		top.Form().Toolbar("Toolbar2", "btnAddRow");
		Dump("addrow2-main", main = main.Form().Submit());
		Dump("addrow2-below", below = bf.Submit());
		bf = below.Form();
		foreach (var f in bf.Fields) log.WriteLine(f.Key + "=" + f.Value);
		bf["text1"] = "QI2";
		bf = bf.Submit().Form();
		bf["text7"] = "3"; bf["text8"] = "95";
		top.Form().Toolbar("Toolbar2", "btnSaveAdd");
		Dump("save-main", main = main.Form().Submit());
		Dump("save-below", below = bf.Submit());
		Dump("save-main2", main = main.Form().Submit());
		foreach (System.Data.DataRow row in fx.Query("SELECT * FROM 销售订单_报价子表 WHERE 报价单号 = @n", ("@n", no)).Rows) log.WriteLine(string.Join(" | ", row.ItemArray));
		foreach (System.Data.DataRow row in fx.Query("SELECT * FROM 销售订单_报价主表 WHERE 报价单号 = @n", ("@n", no)).Rows) log.WriteLine(string.Join(" | ", row.ItemArray));
	}
}
