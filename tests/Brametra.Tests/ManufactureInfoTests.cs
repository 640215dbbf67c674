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

	/// <summary>A 收发类型 row for the types that name one (made by 收发类型维护 in its own test).</summary>
	string DispatchType()
	{
		var id = Unique("9");
		fx.Execute("INSERT INTO 仓储库存_收发类型 (类型编号, 类型名称, 收发标志, 末级标志, 编码级次) VALUES (@i, @n, 1, 1, 1)", ("@i", id), ("@n", "收" + id));
		return id;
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
}
