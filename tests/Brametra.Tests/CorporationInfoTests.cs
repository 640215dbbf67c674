/*
 * Drives the 企业信息 and 销售信息 pages from login through their frames and checks each outcome both on
 * the returned pages and in the database tables behind them. A test opens a job, acts on the top
 * frame's toolbar or a dialog, then posts the main or left frame again to see the change. The
 * job's Top and Main pages are replaced after each postback, so every later step acts on the
 * newest page rather than a stale one. TreeForm and TreeSave carry the shared click order of the
 * tree pages. Unique keys make clashes between runs unlikely, and fixed keys are cleaned up or
 * guarded with NOT EXISTS.
 */
using Xunit;
using static Brametra.Tests.Jobs;

namespace Brametra.Tests;

/// <summary>
/// BaseInfo/CorporationInfo (企业信息) and BaseInfo/SaleInfo (销售信息): each job from its menu, through
/// its pages as the browser's script drives them.
/// </summary>
[Collection("brametra")]
public class CorporationInfoTests
{
	/// <summary>
	/// Path prefix for the 企业信息 pages: Corp + "unit.aspx" gives
	/// "BaseInfo/CorporationInfo/unit.aspx".
	/// </summary>
	const string Corp = "BaseInfo/CorporationInfo/";
	/// <summary>
	/// Path prefix for the 销售信息 pages, used with Open, e.g. Sale + "salefee.aspx".
	/// </summary>
	const string Sale = "BaseInfo/SaleInfo/";
	/// <summary>
	/// Fixture handed in by xUnit through the constructor; every test here logs in and runs its SQL
	/// setup and checks through it.
	/// </summary>
	readonly BrametraFixture fx;
	public CorporationInfoTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>
	/// Opens a page of the 企业信息 menu; callers pass only the file name, which is appended to Corp.
	/// </summary>
	static Job OpenCorp(Browser b, string entry) => Open(b, "企业信息", Corp + entry);

	/// <summary>A tree page (部门/客户分类/供应商分类): choose a node in the left tree (main shows it, the top
	/// frame is submitted), then a top toolbar button that turns frame_main into the add or edit form.</summary>
	static Page TreeForm(Job j, Page left, string page, string node, string button, string formPage)
	{
		// Callers here always pass "" rather than null for the top level, so the main frame is
		// always loaded, then with an empty MenuID; null would skip this and keep the main page
		// the job already holds.
		if (node != null)
		{
			// Loaded relative to the left frame's URL, as a click in the tree would be, and stored
			// in the job so later steps see the chosen node.
			j.Main = left.Get(page + "_main.aspx?MenuID=" + node);
			Assert.Equal(200, j.Main.Status);
		}
		// The top frame is posted back after main is loaded and before any toolbar click, and the
		// button is pressed on this fresh top page, not on the one from before the node was
		// chosen.
		j.Top = j.Top.Form().Submit();
		var r = j.Top.Form().Toolbar("Toolbar1", button);
		// A working button answers with a script naming formPage; on failure every script is
		// printed so a wrong page name shows.
		Assert.True(r.HasScript(formPage), string.Join("\n", r.Scripts));
		// The toolbar response becomes the job's top page, because TreeSave clicks 保存 on its form
		// next.
		j.Top = r;
		// The form page is fetched directly, relative to the toolbar response, with the same node;
		// for the root this is e.g. "unit_add_frame.aspx?MenuID=".
		var f = r.Get(formPage + "?MenuID=" + node);
		Assert.Equal(200, f.Status);
		return f;
	}

	/// <summary>The top frame's 保存 (Toolbar3 for add, Toolbar2 for edit) submits the form in frame_main;
	/// a good save submits frame_left, which shows the node.</summary>
	static Page TreeSave(Job j, Page form, string toolbar, string button, Action<Form> fill)
	{
		// 保存 is clicked on the top frame first and only then is the form posted; the response
		// replaces j.Top so a following TreeForm starts from it.
		j.Top = j.Top.Form().Toolbar(toolbar, button);
		// A form is taken from the add or edit page, filled by the caller's lambda and posted; the
		// resulting page carries the alerts and scripts the callers check.
		var f = form.Form();
		fill(f);
		return f.Submit();
	}

	/// <summary>部门编号维护: a department and one under it, edited; the one with a child is not deleted, the
	/// leaf is; a number that does not fit the 编码级次 is refused.</summary>
	[Fact]
	public void Department_tree_add_edit_and_delete()
	{
		// Each test logs in afresh and works in its own job.
		var b = fx.Login();
		var j = OpenCorp(b, "unit.aspx");
		var left = j.Entry.Frame("frame_left");
		// The tree must already hold department 01 before anything is added.
		Assert.Contains("01 总经理室", left.Text);

		// An empty node opens the add form at the top level.
		var add = TreeForm(j, left, "unit", "", "btnAdd", "unit_add_frame.aspx");
		var r = TreeSave(j, add, "Toolbar3", "btnAddSave", f => { f["TxtNumber"] = "71"; f["txtName"] = "测试一部"; f["txtphone"] = "010-1234"; });
		// No alert means 71 passed the coding rule; the alerts are joined into the failure
		// message.
		Assert.True(r.Alerts.Count == 0, string.Join(" | ", r.Alerts));
		Assert.True(r.HasScript("unit_left"), string.Join("\n", r.Scripts));
		// The tree is refreshed by posting its own form again, the same way after every change
		// below.
		left = left.Form().Submit();
		Assert.Contains("71 测试一部", left.Text);

		// Adding under 71 fills TxtNumber with the parent's number, which the next line checks
		// before 7101 replaces it.
		add = TreeForm(j, left, "unit", "71", "btnAdd", "unit_add_frame.aspx");
		Assert.Equal("71", add.Form()["TxtNumber"]);
		r = TreeSave(j, add, "Toolbar3", "btnAddSave", f => { f["TxtNumber"] = "7101"; f["txtName"] = "测试小组"; });
		Assert.True(r.Alerts.Count == 0, string.Join(" | ", r.Alerts));
		left = left.Form().Submit();
		Assert.Contains("7101 测试小组", left.Text);
		// 7101 is 71 followed by a two-digit part, so under the 222 layout it is stored at level
		// 2.
		Assert.Equal(2, fx.Scalar<int>("SELECT 编码级次 FROM 基础信息_部门编号 WHERE 部门编号 = N'7101'"));

		// 3 digits fit no level of 222: refused, nothing written
		add = TreeForm(j, left, "unit", "71", "btnAdd", "unit_add_frame.aspx");
		// The refusal is checked two ways: the alert text and no row with that number in the
		// table.
		r = TreeSave(j, add, "Toolbar3", "btnAddSave", f => { f["TxtNumber"] = "719"; f["txtName"] = "错"; });
		Assert.Contains("你输入的编号不符合编码规则?", r.Alerts);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_部门编号 WHERE 部门编号 = N'719'"));

		// The edit form names its boxes TextBox1 for the name and TextBox2 for 负责人, unlike the add
		// form.
		var edit = TreeForm(j, left, "unit", "7101", "btnEdit", "unit_edit_frame.aspx");
		Assert.Equal("测试小组", edit.Form()["TextBox1"]);
		r = TreeSave(j, edit, "Toolbar2", "btnEditSave", f => { f["TextBox1"] = "测试二组"; f["TextBox2"] = "张三"; });
		Assert.True(r.Alerts.Count == 0, string.Join(" | ", r.Alerts));
		left = left.Form().Submit();
		Assert.Contains("7101 测试二组", left.Text);
		// The 负责人 value is read back from the table, since the tree text shows only number and
		// name.
		Assert.Equal("张三", fx.Scalar<string>("SELECT 负责人 FROM 基础信息_部门编号 WHERE 部门编号 = N'7101'"));

		// 71 has a child: 1039, no confirmation
		j.Main = left.Get("unit_main.aspx?MenuID=71");
		j.Top = j.Top.Form().Submit();
		r = j.Top.Form().Toolbar("Toolbar1", "btnDelete");
		Assert.Contains("该部门下还有下级部门，不能删除！", r.Alerts);
		// Without the DeleteMenu script the left frame is never told to delete, so 71 and 7101
		// both stay.
		Assert.False(r.HasScript("Event=DeleteMenu"));

		j.Main = left.Get("unit_main.aspx?MenuID=7101");
		j.Top = j.Top.Form().Submit();
		r = j.Top.Form().Toolbar("Toolbar1", "btnDelete");
		// For the leaf 7101 the toolbar answers with a script naming the left frame's delete URL.
		Assert.True(r.HasScript("unit_left.aspx?Event=DeleteMenu"), string.Join("\n", r.Scripts));
		// The test performs that script's post itself: the left frame's current fields go to
		// unit_left.aspx?Event=DeleteMenu, resolved against the left frame's URL.
		left = b.Post(new Uri(left.Url, "unit_left.aspx?Event=DeleteMenu"), left.Form().Fields);
		Assert.Equal(200, left.Status);
		Assert.DoesNotContain("7101", left.Text);
		// The row is gone from the table as well as from the tree text.
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_部门编号 WHERE 部门编号 = N'7101'"));
	}

	/// <summary>
	/// Prefix plus the first five hex digits of a new GUID in "N" form, e.g. "E" and "3fa9c" give
	/// "E3fa9c", so repeated runs on one database rarely reuse a key.
	/// </summary>
	static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 5);

	/// <summary>
	/// Adds one employee through the 增加 dialog and returns the job with its main grid posted again,
	/// so the new row is listed.
	/// </summary>
	static Job AddEmployee(Browser b, string no, string name)
	{
		var j = OpenCorp(b, "workid.aspx");
		// The workid page's top toolbar is named toolbar2 in lower case and passed here; the sale
		// pages below call OpenDialog without this argument.
		var frame = OpenDialog(j.Top, "btnAdd", "workid_add_dialog.aspx", "toolbar2");
		// Department 01 is chosen for each added employee, as the first test reads back; the phone
		// 12345 is what the copy check relies on.
		SaveDialog(frame, "btnSave", f => { f["txt_number"] = no; f["txtname"] = name; f.Select("ddlbranch", "01"); f["Txtphone"] = "12345"; });
		// Posting the grid again is what makes the new row appear in the returned job's main page.
		j.Main = j.Main.Form().Submit();
		return j;
	}

	/// <summary>员工编号信息管理: two employees added (one as a copy of the other), a duplicate number refused,
	/// one edited, one deleted.</summary>
	[Fact]
	public void Employee_add_copy_edit_and_delete()
	{
		var b = fx.Login();
		// Two fresh numbers, so rows from earlier runs do not clash with these.
		string e1 = Unique("E"), e2 = Unique("E");
		var j = AddEmployee(b, e1, "李四");
		Assert.True(RowIndex(j.Main, "员工编号", e1) >= 0, j.Main.Text);
		// The parameter is passed as a name and value pair rather than pasted into the SQL text.
		Assert.Equal("01", fx.Scalar<string>("SELECT 部门编号 FROM 基础信息_员工编号 WHERE 员工编号 = @e", ("@e", e1)));

		// the same number again: 1042, the dialog stays open
		var frame = OpenDialog(j.Top, "btnAdd", "workid_add_dialog.aspx", "toolbar2");
		// Save is pressed on the dialog's own form rather than through SaveDialog, so the refused
		// response can be inspected.
		var f = frame.Form();
		f["txt_number"] = e1; f["txtname"] = "重复";
		var r = f.Toolbar("Toolbar1", "btnSave");
		Assert.Contains("该员工编号已经存在，请输入其他编号！", r.Alerts);
		// Returned is false: the refused save gives the dialog nothing to return.
		Assert.False(Returned(r));

		// with a row chosen 增加 becomes 复制: the copy starts from the chosen employee
		SelectRow(j, "员工编号", e1);
		Assert.Contains("复制", j.Top.Text);
		frame = OpenDialog(j.Top, "btnAdd", "workid_copy_add_dialog.aspx", "toolbar2");
		// The copy dialog opens with the chosen employee's name 李四 already filled in.
		Assert.Equal("李四", frame.Form()["txtname"]);
		SaveDialog(frame, "btnSave", f2 => { f2["txt_number"] = e2; f2["txtname"] = "王五"; });
		j.Main = j.Main.Form().Submit();
		// Only number and name were typed for e2, so the phone 12345 can only have come from e1
		// through the copy.
		Assert.Equal("12345", fx.Scalar<string>("SELECT 电话 FROM 基础信息_员工编号 WHERE 员工编号 = @e", ("@e", e2)));

		SelectRow(j, "员工编号", e2);
		frame = OpenDialog(j.Top, "btnEdit", "workid_edit_dialog.aspx", "toolbar2");
		// The edit dialog shows e2's number; it is read by element id rather than as a form field.
		Assert.Contains(e2, frame.ById("txt_number"));
		SaveDialog(frame, "btnSave", f2 => { f2["txtname"] = "王五改"; f2["Txtphone"] = "555"; });
		j.Main = j.Main.Form().Submit();
		// The grid is searched by the 员工姓名 column for the new name.
		Assert.True(RowIndex(j.Main, "员工姓名", "王五改") >= 0, j.Main.Text);

		SelectRow(j, "员工编号", e2);
		// ConfirmDelete gets the top page name and toolbar of this page.
		ConfirmDelete(j, "workid_top", "toolbar2");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_员工编号 WHERE 员工编号 = @e", ("@e", e2)));
		// Only e2 is deleted; e1 is still listed in the grid page held by j.Main.
		Assert.True(RowIndex(j.Main, "员工编号", e1) >= 0, j.Main.Text);
	}

	/// <summary>员工编号 输出: the dialog's csv and xls files hold the list's columns and its rows (the table the page
	/// leaves in Session["dtOutputSrc"]), not the dialog's own text.</summary>
	[Fact]
	public void Employee_output_writes_the_list_as_csv_and_xls()
	{
		var b = fx.Login();
		string e1 = Unique("E"), e2 = Unique("E");
		AddEmployee(b, e1, "输出甲");
		// Each AddEmployee opens its own job, so only the second one is kept.
		var j = AddEmployee(b, e2, "输出乙");
		// The 输出 click's response is not kept; the following main postback is the one whose page
		// carries the Output.aspx script.
		j.Top.Form().Toolbar("toolbar2", "btnOutput");
		Assert.Contains("sSrc=Output.aspx", j.Main.Form().Submit().Html);
		// Output.aspx is loaded directly by its path under the application, as the script would
		// open it.
		var output = j.Main.Get("/brametra/CommonPage/Output.aspx");
		// Chooses the file type, generates the file, follows the 请点击下载 link and parses the
		// download into rows of cells; it replaces the captured output page, so each call starts
		// from the page the previous one left.
		string[][] File(string ext)
		{
			var f = output.Form();
			f.Select("ddlFileExt", ext);
			output = f.Click("btnGenerateFile");
			var file = output.Follow("请点击下载");
			Assert.EndsWith("." + ext, file.Url.AbsolutePath);
			// A CSV has a leading U+FEFF byte-order mark removed, is split on CRLF with empty
			// lines dropped, then on commas; the xls download is read as HTML, one array of cell
			// texts per tr.
			return ext == "csv"
				? file.Html.TrimStart('\uFEFF').Split("\r\n", StringSplitOptions.RemoveEmptyEntries).Select(l => l.Split(',')).ToArray()
				: file.Document.QuerySelectorAll("tr").Select(tr => tr.Children.Select(c => c.TextContent).ToArray()).ToArray();
		}
		// The array literal runs csv first, then xls.
		foreach (var rows in new[] { File("csv"), File("xls") })
		{
			// Columns are found by their header text, so the check does not depend on column
			// order.
			int no = Array.IndexOf(rows[0], "员工编号"), name = Array.IndexOf(rows[0], "员工姓名");
			Assert.True(no >= 0 && name >= 0, string.Join(",", rows[0]));
			// One header line plus one line per row of the whole employee table, e.g. 7 rows in
			// the table give 8 lines, so the file holds the full list and not only the two added
			// here.
			Assert.Equal(fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_员工编号") + 1, rows.Length);
			Assert.Contains(rows, r => r[no] == e1 && r[name] == "输出甲");
			Assert.Contains(rows, r => r[no] == e2 && r[name] == "输出乙");
		}
	}

	/// <summary>员工编号 筛选 (the dialog of BaseInfo/UserManage; 员工编号 = and 员工姓名 包含) and 搜索 narrow the grid.</summary>
	[Fact]
	public void Employee_filter_and_search()
	{
		var b = fx.Login();
		string e1 = Unique("F"), e2 = Unique("F");
		AddEmployee(b, e1, "赵甲");
		var j = AddEmployee(b, e2, "钱乙");

		// The filter dialog lives under UserManage and is reached by a relative path.
		var frame = OpenDialog(j.Top, "btnFilter", "../UserManage/workid_user_filter_dialog.aspx", "toolbar2");
		var f = frame.Form();
		// First condition: 员工编号 with the operator as the dialog sets it, value e1; btnAdd returns
		// a page whose form takes the next condition.
		f.Select("ddlField", "员工编号");
		f["txtFilterValue"] = e1;
		f = f.Toolbar("Toolbar1", "btnAdd").Form();
		f.Select("ddlField", "员工姓名");
		f.Select("ddlOperator", "包含");
		f["txtFilterValue"] = "赵";
		// The second condition is added the same way, and 确定 is pressed on the page that holds
		// both.
		var ok = f.Toolbar("Toolbar1", "btnAdd").Form().Toolbar("Toolbar1", "btnOK");
		Assert.True(Returned(ok), string.Join("\n", ok.Scripts));
		// After the dialog returns, top is posted back first and main second, and the narrowed
		// grid is read from main.
		j.Top = j.Top.Form().Submit();
		j.Main = j.Main.Form().Submit();
		// e1 meets both conditions; e2 fails the number condition.
		Assert.True(RowIndex(j.Main, "员工编号", e1) >= 0, j.Main.Text);
		Assert.True(RowIndex(j.Main, "员工编号", e2) < 0, j.Main.Text);

		// 搜索 opens its own dialog after the filter has been applied.
		frame = OpenDialog(j.Top, "btnSearch", "workid_user_search_dialog.aspx", "toolbar2");
		f = frame.Form();
		f["txtSearch"] = "钱乙";
		ok = f.Toolbar("Toolbar1", "btnOK");
		Assert.True(Returned(ok), string.Join("\n", ok.Scripts));
		j.Top = j.Top.Form().Submit();
		j.Main = j.Main.Form().Submit();
		// e2 is listed though it failed the earlier filter, so the search result is not narrowed
		// by that filter.
		Assert.True(RowIndex(j.Main, "员工编号", e2) >= 0, j.Main.Text);
		Assert.True(RowIndex(j.Main, "员工编号", e1) < 0, j.Main.Text);
	}

	/// <summary>员工编号信息管理 with 员工姓名 moved above 员工编号 in 显示字段设置: 搜索 a name lists that employee.</summary>
	[Fact]
	public void Employee_search_when_the_name_is_the_first_column()
	{
		var b = fx.Login();
		string e1 = Unique("N"), e2 = Unique("N");
		AddEmployee(b, e1, "孙丙");
		var j = AddEmployee(b, e2, "周丁");
		var f = OpenDialog(j.Top, "btnSetup", "workid_setup_dialog.aspx", "toolbar2").Form();
		// 员工姓名 is selected in the shown-column list, moved up one place with btnUp and saved;
		// Returned must be true.
		f.SelectMany("lstShow", "员工姓名");
		Assert.True(Returned(f.Click("btnUp").Form().Toolbar("Toolbar1", "btnSave")));
		// The grid is posted again so it is drawn with the new column order.
		j.Main = j.Main.Form().Submit();

		f = OpenDialog(j.Top, "btnSearch", "workid_user_search_dialog.aspx", "toolbar2").Form();
		f["txtSearch"] = "周丁";
		Assert.True(Returned(f.Toolbar("Toolbar1", "btnOK")));
		j.Top = j.Top.Form().Submit();
		j.Main = j.Main.Form().Submit();
		// The search must give a page that loads at all before its rows are checked.
		Assert.Equal(200, j.Main.Status);
		// RowIndex is given the header text, so the lookup still finds e2 with the columns
		// reordered.
		Assert.True(RowIndex(j.Main, "员工编号", e2) >= 0, j.Main.Text);
		Assert.True(RowIndex(j.Main, "员工编号", e1) < 0, j.Main.Text);
	}

	/// <summary>客户分类维护 and 供应商分类维护: a class and one under it, edited; the class with a child is
	/// not deleted, the leaf is.</summary>
	[Theory]
	[InlineData("clientclass", "基础信息_客户分类", "该客户分类下还有下级分类，不能删除！")]
	[InlineData("providerclass", "基础信息_供应商分类", "该供应商分类下还有下级分类，不能删除！")]
	public void Class_tree_add_edit_and_delete(string pg, string table, string hasChildren)
	{
		var b = fx.Login();
		// pg is the page stem, e.g. "clientclass" gives clientclass.aspx,
		// clientclass_add_frame.aspx and clientclass_left.aspx.
		var j = OpenCorp(b, pg + ".aspx");
		var left = j.Entry.Frame("frame_left");

		var add = TreeForm(j, left, pg, "", "btnAdd", pg + "_add_frame.aspx");
		// The class pages name their boxes txtNumber and TxtName, not the department form's
		// TxtNumber and txtName.
		var r = TreeSave(j, add, "Toolbar3", "btnAddSave", f => { f["txtNumber"] = "81"; f["TxtName"] = "一类"; });
		Assert.True(r.Alerts.Count == 0, string.Join(" | ", r.Alerts));
		left = left.Form().Submit();
		Assert.Contains("81 一类", left.Text);

		add = TreeForm(j, left, pg, "81", "btnAdd", pg + "_add_frame.aspx");
		// 8101 is added under 81, the same two-level layout as the department test.
		r = TreeSave(j, add, "Toolbar3", "btnAddSave", f => { f["txtNumber"] = "8101"; f["TxtName"] = "二类"; });
		Assert.True(r.Alerts.Count == 0, string.Join(" | ", r.Alerts));
		left = left.Form().Submit();
		Assert.Contains("8101 二类", left.Text);

		var edit = TreeForm(j, left, pg, "8101", "btnEdit", pg + "_edit_frame.aspx");
		// Only the name is changed on edit.
		r = TreeSave(j, edit, "Toolbar2", "btnEditSave", f => f["TxtName"] = "二类改");
		Assert.True(r.Alerts.Count == 0, string.Join(" | ", r.Alerts));
		left = left.Form().Submit();
		Assert.Contains("8101 二类改", left.Text);
		// The table name comes from the theory's data and is pasted into the SQL text.
		Assert.Equal("二类改", fx.Scalar<string>("SELECT 分类名称 FROM " + table + " WHERE 分类编号 = N'8101'"));

		j.Main = left.Get(pg + "_main.aspx?MenuID=81");
		j.Top = j.Top.Form().Submit();
		r = j.Top.Form().Toolbar("Toolbar1", "btnDelete");
		// The expected alert text comes from the theory, one per class page.
		Assert.Contains(hasChildren, r.Alerts);

		j.Main = left.Get(pg + "_main.aspx?MenuID=8101");
		j.Top = j.Top.Form().Submit();
		r = j.Top.Form().Toolbar("Toolbar1", "btnDelete");
		Assert.True(r.HasScript(pg + "_left.aspx?Event=DeleteMenu"), string.Join("\n", r.Scripts));
		// As for departments, the delete script's post is made by hand with the left frame's
		// fields.
		left = b.Post(new Uri(left.Url, pg + "_left.aspx?Event=DeleteMenu"), left.Form().Fields);
		Assert.DoesNotContain("8101", left.Text);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM " + table + " WHERE 分类编号 = N'8101'"));
	}

	/// <summary>销售费用/销售类型/发运方式维护: two items added, the same number again refused, one edited, one
	/// deleted; the frames close without a return value, so the grid shows the change on its next post.</summary>
	[Theory]
	[InlineData("salefee", "txtFeeItemID", "txtFeeItemName", "销售订单_销售费用", "费用项目编号", "费用项目名称", "该费用项目编号已经存在，请输入其他编号！")]
	[InlineData("saletype", "txtTypeID", "txtTypeName", "销售订单_销售类型", "类型编号", "类型名称", "该销售类型编号已经存在，请输入其他编号！")]
	[InlineData("shipmethod", "txtMovementID", "txtMovementName", "基础信息_发运方式", "发运编号", "发运名称", "该发运方式编号已经存在，请输入其他编号！")]
	public void Sale_list_add_edit_and_delete(string pg, string idBox, string nameBox, string table, string idCol, string nameCol, string duplicate)
	{
		var b = fx.Login();
		// The insert is guarded by NOT EXISTS, so repeated runs leave a single row 91.
		if (pg == "saletype")                            // 销售类型 picks a 收发类型 (inventory's job, not served yet)
			fx.Execute("INSERT INTO 仓储库存_收发类型 (类型编号, 类型名称, 收发标志, 末级标志, 编码级次) SELECT N'91', N'销售出库', 0, 1, 1 WHERE NOT EXISTS (SELECT * FROM 仓储库存_收发类型 WHERE 类型编号 = N'91')");
		var j = Open(b, "销售信息", Sale + pg + ".aspx");
		string k1 = Unique("K"), k2 = Unique("K");
		// Both items go through a fresh add dialog; a good save has no alert and answers with a
		// close script.
		foreach (var k in new[] { k1, k2 })
		{
			var frame = OpenDialog(j.Top, "btnAdd", pg + "_add_dialog.aspx");
			var r = frame.Form();
			r[idBox] = k; r[nameBox] = "名" + k;
			var saved = r.Toolbar("Toolbar1", "btnSave");
			Assert.True(saved.Alerts.Count == 0, string.Join(" | ", saved.Alerts));
			Assert.True(saved.HasScript("close"), string.Join("\n", saved.Scripts));
		}
		// A third dialog tries k1 again and must be refused with the page's own duplicate text.
		var again = OpenDialog(j.Top, "btnAdd", pg + "_add_dialog.aspx").Form();
		again[idBox] = k1; again[nameBox] = "重复";
		Assert.Contains(duplicate, again.Toolbar("Toolbar1", "btnSave").Alerts);
		// Still one row for k1, so the refused save wrote nothing.
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM " + table + " WHERE " + idCol + " = @k", ("@k", k1)));

		// The dialogs closed without a return value, so main is posted by hand to list k1 and k2.
		j.Main = j.Main.Form().Submit();
		Assert.True(RowIndex(j.Main, idCol, k2) >= 0, j.Main.Text);
		SelectRow(j, idCol, k2);
		var edit = OpenDialog(j.Top, "btnEdit", pg + "_edit_dialog.aspx");
		// The edit dialog opens with k2 already in its number box.
		Assert.Equal(k2, edit.Form()[idBox]);
		var e = edit.Form();
		e[nameBox] = "改" + k2;
		var done = e.Toolbar("Toolbar1", "btnSave");
		Assert.True(done.Alerts.Count == 0, string.Join(" | ", done.Alerts));
		// The name is read back through the theory's names, e.g. 类型名称 from 销售订单_销售类型 for saletype.
		Assert.Equal("改" + k2, fx.Scalar<string>("SELECT " + nameCol + " FROM " + table + " WHERE " + idCol + " = @k", ("@k", k2)));

		// Main is posted again before choosing the row, since the edit also closed without a
		// return value.
		j.Main = j.Main.Form().Submit();
		SelectRow(j, idCol, k2);
		ConfirmDelete(j, pg + "_top");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM " + table + " WHERE " + idCol + " = @k", ("@k", k2)));
		// Only k2 is deleted; k1 remains in the grid.
		Assert.True(RowIndex(j.Main, idCol, k1) >= 0, j.Main.Text);
	}

	/// <summary>销售费用/发运方式维护 筛选 with two conditions (名称 包含 a text with an apostrophe, 编号 !=).</summary>
	[Theory]
	[InlineData("salefee", "销售订单_销售费用", "费用项目编号", "费用项目名称")]
	[InlineData("shipmethod", "基础信息_发运方式", "发运编号", "发运名称")]
	public void Sale_list_filter_by_name_and_number(string pg, string table, string idCol, string nameCol)
	{
		// name is D' plus five hex digits, e.g. D'3fa9c; k1 and k2 get names that start with it,
		// k3 gets 其他.
		string k1 = Unique("L"), k2 = Unique("L"), k3 = Unique("L"), name = "D'" + Unique("");
		// The values go in as parameters, so the apostrophe needs no escaping in this setup.
		fx.Execute("INSERT INTO " + table + " (" + idCol + ", " + nameCol + ") VALUES (@a, @n + N'甲'), (@b, @n + N'乙'), (@c, N'其他')",
			("@a", k1), ("@b", k2), ("@c", k3), ("@n", name));
		var j = Open(fx.Login(), "销售信息", Sale + pg + ".aspx");
		var f = OpenDialog(j.Top, "btnFilter", pg + "_filter_dialog.aspx").Form();
		f.Select("ddlField", nameCol);
		f.Select("ddlOperator", "包含");
		f["txtFilterValue"] = name;
		f = f.Toolbar("Toolbar1", "btnAdd").Form();
		// Worked through: 包含 D'3fa9c keeps k1 and k2, then != k1 leaves only k2; k3 already failed
		// on its name.
		f.Select("ddlField", idCol);
		f.Select("ddlOperator", "!=");
		f["txtFilterValue"] = k1;
		var ok = f.Toolbar("Toolbar1", "btnAdd").Form().Toolbar("Toolbar1", "btnOK");
		// On failure both the scripts and the alerts are printed, since a bad clause shows as an
		// alert.
		Assert.True(Returned(ok), string.Join("\n", ok.Scripts) + string.Join(" | ", ok.Alerts));
		j.Top = j.Top.Form().Submit();
		j.Main = j.Main.Form().Submit();
		Assert.True(RowIndex(j.Main, idCol, k2) >= 0, j.Main.Text);
		Assert.True(RowIndex(j.Main, idCol, k1) < 0, j.Main.Text);
		Assert.True(RowIndex(j.Main, idCol, k3) < 0, j.Main.Text);
	}

	/// <summary>The generic 搜索 and 显示字段设置 dialogs of SaleInfo (opened by many modules) on 销售费用.</summary>
	[Fact]
	public void Generic_search_and_column_setup_dialogs()
	{
		var b = fx.Login();
		string k1 = Unique("S"), k2 = Unique("S");
		// Two fees whose names and 备注 differ, so a search by name picks one.
		fx.Execute("INSERT INTO 销售订单_销售费用 (费用项目编号, 费用项目名称, 备注) VALUES (@a, N'运费', N'甲'), (@b, N'保险', N'乙')", ("@a", k1), ("@b", k2));
		var j = Open(b, "销售信息", Sale + "salefee.aspx");

		var f = OpenDialog(j.Top, "btnSearch", "salefee_search_dialog.aspx").Form();
		// OK with an empty search box is refused before anything is applied.
		Assert.Contains("搜索内容不能为空!", f.Toolbar("Toolbar1", "btnOK").Alerts);
		f["txtSearch"] = "保险";
		var ok = f.Toolbar("Toolbar1", "btnOK");
		Assert.True(Returned(ok), string.Join("\n", ok.Scripts));
		j.Top = j.Top.Form().Submit();
		j.Main = j.Main.Form().Submit();
		Assert.True(RowIndex(j.Main, "费用项目编号", k2) >= 0, j.Main.Text);
		// 保险 is only in k2's name, so k1 drops out.
		Assert.True(RowIndex(j.Main, "费用项目编号", k1) < 0, j.Main.Text);

		f = OpenDialog(j.Top, "btnSetup", "salefee_setup_dialog.aspx").Form();
		// 备注 is selected in the shown list and btnRemove takes it out; the form of the resulting
		// page is the one saved.
		f.SelectMany("lstShow", "备注");
		f = f.Click("btnRemove").Form();
		ok = f.Toolbar("Toolbar1", "btnSave");
		Assert.True(Returned(ok), string.Join("\n", ok.Scripts));
		j.Main = j.Main.Form().Submit();
		// The header row is the first tr whose text contains 费用项目编号.
		var header = j.Main.Document.QuerySelectorAll("tr").Select(r => r.TextContent).First(t => t.Contains("费用项目编号"));
		Assert.DoesNotContain("备注", header);
	}

	/// <summary>销售费用维护 with 费用项目编号 moved behind 费用项目名称 in 显示字段设置: two rows picked (the second
	/// with Ctrl) are both deleted.</summary>
	[Fact]
	public void Sale_fees_picked_together_are_deleted_when_the_key_is_not_the_first_column()
	{
		string k1 = Unique("D"), k2 = Unique("D");
		fx.Execute("INSERT INTO 销售订单_销售费用 (费用项目编号, 费用项目名称) VALUES (@a, N'装卸费'), (@b, N'仓储费')", ("@a", k1), ("@b", k2));
		var j = Open(fx.Login(), "销售信息", Sale + "salefee.aspx");
		var f = OpenDialog(j.Top, "btnSetup", "salefee_setup_dialog.aspx").Form();
		// 费用项目名称 is moved up in front of the number, so the key column is no longer first.
		f.SelectMany("lstShow", "费用项目名称");
		Assert.True(Returned(f.Click("btnUp").Form().Toolbar("Toolbar1", "btnSave")));
		j.Main = j.Main.Form().Submit();
		// The first click is plain and the second holds Ctrl, so both rows end up chosen.
		foreach (var (k, ctrl) in new[] { (k1, "false"), (k2, "true") })
		{
			// A row click is made through the grid's hidden fields: the row index, the Ctrl and
			// Shift flags, then a postback of the grid; RowIndex reads the current page each pass,
			// since j.Main is replaced.
			var g = j.Main.Form();
			g["DataGridPro1_iMouseClickedRowIndex"] = RowIndex(j.Main, "费用项目编号", k).ToString();
			g["DataGridPro1_bCtrl"] = ctrl;
			g["DataGridPro1_bShift"] = "false";
			j.Main = g.Submit();
		}
		// Top is posted back so 删除 acts on the two chosen rows.
		j.Top = j.Top.Form().Submit();
		ConfirmDelete(j, "salefee_top");
		// Both keys are counted in one query; zero means both rows went.
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 销售订单_销售费用 WHERE 费用项目编号 IN (@a, @b)", ("@a", k1), ("@b", k2)));
	}

	/// <summary>企业信息维护: the one company row edited through the dialog; a bad postcode is refused.</summary>
	[Fact]
	public void Company_information_edit()
	{
		var j = OpenCorp(fx.Login(), "info.aspx");
		// The single company row has number 001, shown on the main page and again in the dialog.
		Assert.Equal("001", j.Main.Form()["txtCorporationNumber"]);
		string name = Unique("企业");

		var frame = OpenDialog(j.Top, "btnEdit", "info_edit_dialog.aspx", "toolbar1");
		Assert.Equal("001", frame.Form()["txtCorporationNumber"]);
		var f = frame.Form();
		// A two-digit postcode is refused before anything is written; the same dialog frame is
		// then used for the good save.
		f["txtCoding"] = "12";
		Assert.Contains("邮政编码的格式不正确，请重新输入！", f.Toolbar("Toolbar1", "btnSave").Alerts);

		SaveDialog(frame, "btnSave", f2 => { f2["txtCorporationName"] = name; f2["txtCoding"] = "100080"; f2["txtmail"] = "a@b.cn"; f2["txtYear"] = "2027"; });
		// Main is posted again and the saved values are read back from its form.
		j.Main = j.Main.Form().Submit();
		Assert.Equal(name, j.Main.Form()["txtCorporationName"]);
		Assert.Equal("100080", j.Main.Form()["txtCoding"]);
		// Still exactly one company row, so the edit changed it in place.
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_企业信息"));
	}

	/// <summary>入库业务控制: choose a business, 修改 shows it with a radio and a check box, 保存 writes them.</summary>
	[Fact]
	public void Inventory_business_control_edit()
	{
		var j = OpenCorp(fx.Login(), "inventory.aspx");
		// without a chosen row 修改 does nothing
		Assert.False(j.Top.Form().Toolbar("Toolbar1", "btnEdit").HasScript("inventory_edit.aspx"));
		// The row is chosen by its 业务说明 text.
		SelectRow(j, "业务说明", "报废");
		var r = j.Top.Form().Toolbar("Toolbar1", "btnEdit");
		Assert.True(r.HasScript("inventory_edit.aspx"), string.Join("\n", r.Scripts));
		// The toolbar response becomes the top page, since its ToolbarEdit holds 保存.
		j.Top = r;
		var edit = r.Get("inventory_edit.aspx");
		Assert.Contains("控制否", edit.Text);
		// The finally block puts the row's flags back whether the checks pass or fail.
		try
		{
			// As in TreeSave, 保存 on the top frame comes before the edit form is posted.
			j.Top = j.Top.Form().Toolbar("ToolbarEdit", "btnEditSave");
			var f = edit.Form();
			f["rName"] = "on";                           // 批次更新
			// With Checkbox1 unchecked, both flags are expected to be stored as N.
			f.Check("Checkbox1", false);
			var saved = f.Submit();
			Assert.True(saved.HasScript("inventory_main.aspx"), string.Join("\n", saved.Scripts));
			// The row with 业务编号 OBS is read as the one behind the chosen 报废 row; Trim lets a
			// padded value still compare as N.
			var row = fx.Query("SELECT 批次更新, 现有量控制 FROM 系统数据_业务控制 WHERE 业务编号 = N'OBS'");
			Assert.Equal("N", row.Rows[0][0].ToString().Trim());
			Assert.Equal("N", row.Rows[0][1].ToString().Trim());
			// The main page named by the save script shows the row as 非控制.
			var main = saved.Get("inventory_main.aspx");
			Assert.Contains("非控制", main.Text);
		}
		finally
		{
			// Both flags are set back to Y after the test.
			fx.Execute("UPDATE 系统数据_业务控制 SET 批次更新 = 'Y', 现有量控制 = 'Y' WHERE 业务编号 = N'OBS'");
		}
	}

	/// <summary>The class and department trees read their rows in any order: a child added before its parent
	/// still shows (the database returns it first).</summary>
	[Theory]
	[InlineData("clientclass.aspx", "基础信息_客户分类", "分类编号", "分类名称")]
	[InlineData("client.aspx", "基础信息_客户分类", "分类编号", "分类名称")]
	[InlineData("providerclass.aspx", "基础信息_供应商分类", "分类编号", "分类名称")]
	[InlineData("provider.aspx", "基础信息_供应商分类", "分类编号", "分类名称")]
	[InlineData("unit.aspx", "基础信息_部门编号", "部门编号", "部门名称")]
	public void Tree_shows_a_child_added_before_its_parent(string entry, string table, string code, string name)
	{
		string insert = "INSERT INTO " + table + " (" + code + ", " + name + ") VALUES (@c, @n)";
		// Rows under 93 are removed first, so the inserts cannot clash with rows from an earlier
		// run.
		fx.Execute("DELETE FROM " + table + " WHERE " + code + " LIKE N'93%'");
		// The child 9301 is written before its parent 93.
		fx.Execute(insert, ("@c", "9301"), ("@n", "先加子类"));
		fx.Execute(insert, ("@c", "93"), ("@n", "后加父类"));
		try
		{
			// client.aspx and provider.aspx show the same class trees in their own left frames, so
			// they are checked too.
			var left = OpenCorp(fx.Login(), entry).Entry.Frame("frame_left");
			Assert.Equal(200, left.Status);
			Assert.Contains("9301 先加子类", left.Text);
		}
		finally
		{
			// The 93 rows are removed again, pass or fail.
			fx.Execute("DELETE FROM " + table + " WHERE " + code + " LIKE N'93%'");
		}
	}

	/// <summary>供应商档案 显示字段设置 saved unchanged: the grid shows each column once.</summary>
	[Fact]
	public void Supplier_column_setup_shows_each_column_once()
	{
		var j = OpenCorp(fx.Login(), "provider.aspx");
		// 保存 is pressed on the setup dialog without changing anything.
		var ok = OpenDialog(j.Top, "btnSetup", "provider_setup_dialog.aspx").Form().Toolbar("Toolbar1", "btnSave");
		Assert.True(Returned(ok), string.Join("\n", ok.Scripts) + string.Join(" | ", ok.Alerts));
		j.Main = j.Main.Form().Submit();
		// The header row is the first tr whose text contains 供应商简称.
		var header = j.Main.Document.QuerySelectorAll("tr").First(r => r.TextContent.Contains("供应商简称"));
		// The 供应商名称 header must appear in exactly one cell.
		Assert.Equal(1, header.Children.Count(c => c.TextContent.Trim() == "供应商名称"));
	}

	/// <summary>入库业务控制: a row chosen, then 输出 (which posts the grid back): 修改 still opens the chosen row.</summary>
	[Fact]
	public void Inventory_business_stays_chosen_after_output()
	{
		var j = OpenCorp(fx.Login(), "inventory.aspx");
		SelectRow(j, "业务说明", "报废");
		// 输出 is clicked with the row still chosen.
		j.Top = j.Top.Form().Toolbar("Toolbar1", "btnOutput");
		// This postback of the grid is the one that carries the Output.aspx script.
		j.Main = j.Main.Form().Submit();
		Assert.Contains("sSrc=Output.aspx", j.Main.Html);
		// 修改 still answers with the edit page's script, so the choice lasted through the postback.
		var r = j.Top.Form().Toolbar("Toolbar1", "btnEdit");
		Assert.True(r.HasScript("inventory_edit.aspx"), string.Join("\n", r.Scripts));
	}

	/// <summary>The lists a customer or supplier is edited with (other modules' data, not served here yet).</summary>
	void ReferenceRows()
	{
		// One batch of guarded inserts: each row is added only when its key is missing, so every
		// test may call it; the tests below use classes 77 and 78 for customers, 66 for suppliers,
		// T1 as a 发运方式 and P1 as a 付款条件.
		fx.Execute(@"INSERT INTO 基础信息_地区分类 (分类编号, 地区名称) SELECT N'R1', N'华北' WHERE NOT EXISTS (SELECT * FROM 基础信息_地区分类 WHERE 分类编号 = N'R1');
			INSERT INTO 基础信息_行业分类 (分类编号, 分类名称) SELECT N'H1', N'机械' WHERE NOT EXISTS (SELECT * FROM 基础信息_行业分类 WHERE 分类编号 = N'H1');
			INSERT INTO 基础信息_付款条件 (付款条件编号, 付款条件名称) SELECT N'P1', N'月结' WHERE NOT EXISTS (SELECT * FROM 基础信息_付款条件 WHERE 付款条件编号 = N'P1');
			INSERT INTO 仓储库存_仓库编号 (仓库编号, 仓库名称) SELECT N'W1', N'成品库' WHERE NOT EXISTS (SELECT * FROM 仓储库存_仓库编号 WHERE 仓库编号 = N'W1');
			INSERT INTO 基础信息_发运方式 (发运编号, 发运名称) SELECT N'T1', N'汽运' WHERE NOT EXISTS (SELECT * FROM 基础信息_发运方式 WHERE 发运编号 = N'T1');
			INSERT INTO 基础信息_客户分类 (分类编号, 分类名称, 分类级次, 末级标志) SELECT N'77', N'直销', 1, 1 WHERE NOT EXISTS (SELECT * FROM 基础信息_客户分类 WHERE 分类编号 = N'77');
			INSERT INTO 基础信息_客户分类 (分类编号, 分类名称, 分类级次, 末级标志) SELECT N'78', N'经销', 1, 1 WHERE NOT EXISTS (SELECT * FROM 基础信息_客户分类 WHERE 分类编号 = N'78');
			INSERT INTO 基础信息_供应商分类 (分类编号, 分类名称) SELECT N'66', N'原料' WHERE NOT EXISTS (SELECT * FROM 基础信息_供应商分类 WHERE 分类编号 = N'66')");
	}

	/// <summary>客户档案维护: two customers added (the second in the class chosen in the tree), a number
	/// already there refused; the tree narrows the grid; one edited (a bad postcode refused), searched,
	/// deleted.</summary>
	[Fact]
	public void Customer_add_edit_search_and_delete()
	{
		ReferenceRows();
		string c1 = Unique("C"), c2 = Unique("C");
		var b = fx.Login();
		var j = OpenCorp(b, "client.aspx");
		var left = j.Entry.Frame("frame_left");
		Assert.Contains("77 直销", left.Text);
		// Choosing 77 in the tree narrows main to that class, and top is posted back before 增加.
		j.Main = left.Get("client_main.aspx?MenuID=77");
		j.Top = j.Top.Form().Submit();
		var frame = OpenDialog(j.Top, "btnAdd", "client_add_dialog.aspx");
		// The add dialog starts with the class chosen in the tree.
		Assert.Equal("77", frame.Form()["ddlKind1"]);
		SaveDialog(frame, "btnSave", f => { f["txtNumber1"] = c1; f["txtNume1"] = "甲公司"; f["txtShort1"] = "甲"; f["txtPhone2"] = "010-5"; });
		frame = OpenDialog(j.Top, "btnAdd", "client_add_dialog.aspx");
		var a = frame.Form();
		// A second dialog tries c1 again; after the refusal the same frame is saved below.
		a["txtNumber1"] = c1; a["txtNume1"] = "重复"; a["txtShort1"] = "重";
		Assert.Contains("该客户编号已经存在，请输入其他编号！", a.Toolbar("Toolbar1", "btnSave").Alerts);
		// The same frame is saved with c2 and moved into class 78.
		SaveDialog(frame, "btnSave", f => { f["txtNumber1"] = c2; f["txtNume1"] = "乙公司"; f["txtShort1"] = "乙"; f.Select("ddlKind1", "78"); });
		Assert.Equal("77", fx.Scalar<string>("SELECT 分类编号 FROM 基础信息_客户档案 WHERE 客户编号 = @a", ("@a", c1)));
		Assert.Equal("010-5", fx.Scalar<string>("SELECT 电话 FROM 基础信息_客户档案 WHERE 客户编号 = @a", ("@a", c1)));
		j.Main = j.Main.Form().Submit();
		Assert.True(RowIndex(j.Main, "客户编号", c1) >= 0, j.Main.Text);
		// The grid is still narrowed to 77, so c2 in 78 is not listed.
		Assert.True(RowIndex(j.Main, "客户编号", c2) < 0, j.Main.Text);

		SelectRow(j, "客户编号", c1);
		frame = OpenDialog(j.Top, "btnEdit", "client_edit_dialog.aspx");
		Assert.Equal("甲公司", frame.Form()["txtNume1"]);
		var f = frame.Form();
		f["txtPostalcode2"] = "1";
		// A one-digit postcode is refused before the good save on the same frame.
		Assert.Contains("邮政编码的格式不正确，请重新输入！", f.Toolbar("Toolbar1", "btnSave").Alerts);
		SaveDialog(frame, "btnSave", f2 => { f2["txtNume1"] = "甲公司改"; f2["txtPostalcode2"] = "100080"; f2.Select("ddlCarry2", "T1"); f2["txtAgio3"] = "0.9"; });
		var row = fx.Query("SELECT 客户名称, 邮政编码, 发运方式, 折扣率 FROM 基础信息_客户档案 WHERE 客户编号 = @a", ("@a", c1));
		Assert.Equal("甲公司改", row.Rows[0][0]);
		Assert.Equal("100080", row.Rows[0][1]);
		Assert.Equal("T1", row.Rows[0][2]);
		// The rate is converted to double, so the check holds whatever numeric type the column
		// returns.
		Assert.Equal(0.9, Convert.ToDouble(row.Rows[0][3]));

		// An empty MenuID shows all classes again before the search.
		j.Main = left.Get("client_main.aspx?MenuID=");
		f = OpenDialog(j.Top, "btnSearch", "client_search_dialog.aspx").Form();
		f["txtSearch"] = "乙公司";
		var ok = f.Toolbar("Toolbar1", "btnOK");
		Assert.True(Returned(ok), string.Join("\n", ok.Scripts));
		j.Top = j.Top.Form().Submit();
		j.Main = j.Main.Form().Submit();
		Assert.True(RowIndex(j.Main, "客户编号", c2) >= 0, j.Main.Text);
		// 乙公司 matches only c2's name.
		Assert.True(RowIndex(j.Main, "客户编号", c1) < 0, j.Main.Text);

		SelectRow(j, "客户编号", c2);
		ConfirmDelete(j, "client_top");
		// Only c2 is deleted here.
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_客户档案 WHERE 客户编号 = @b", ("@b", c2)));
	}

	/// <summary>客户档案维护 筛选 with two conditions (名称 包含 a text with an apostrophe, 折扣率 =), in the class
	/// chosen in the tree and then over all classes.</summary>
	[Fact]
	public void Customer_filter_by_name_and_discount()
	{
		ReferenceRows();
		string c1 = Unique("C"), c2 = Unique("C"), c3 = Unique("C");
		// The doubled '' in the SQL literal stores one apostrophe, so each name starts O'Neil; c1
		// is in 77 at 0.9, c2 in 77 at 0.8, c3 in 78 at 0.9.
		fx.Execute("INSERT INTO 基础信息_客户档案 (客户编号, 客户名称, 客户简称, 分类编号, 折扣率) VALUES (@a, N'O''Neil 贸易', N'甲', N'77', 0.9), (@b, N'O''Neil 商行', N'乙', N'77', 0.8), (@c, N'O''Neil 商店', N'丙', N'78', 0.9)",
			("@a", c1), ("@b", c2), ("@c", c3));
		var j = OpenCorp(fx.Login(), "client.aspx");
		var left = j.Entry.Frame("frame_left");
		// The first pass in class 77 expects only c1, since c2's 0.8 fails; the second pass over
		// all classes expects c1 and c3.
		foreach (var (menu, shown) in new[] { ("77", new[] { c1 }), ("", new[] { c1, c3 }) })
		{
			j.Main = left.Get("client_main.aspx?MenuID=" + menu);
			j.Top = j.Top.Form().Submit();
			// The extra 筛选 click runs only on the second pass, before its dialog opens.
			if (menu == "")
				j.Top = j.Top.Form().Toolbar("Toolbar1", "btnFilter");      // 全部 after the first filter
			var f = OpenDialog(j.Top, "btnFilter", "client_filter_dialog.aspx").Form();
			f.Select("ddlField", "客户名称");
			f.Select("ddlOperator", "包含");
			f["txtFilterValue"] = "O'Neil";
			f = f.Toolbar("Toolbar1", "btnAdd").Form();
			f.Select("ddlField", "折扣率");
			f.Select("ddlOperator", "=");
			f["txtFilterValue"] = "0.9";
			f = f.Toolbar("Toolbar1", "btnAdd").Form();
			// The built clause quotes the number as text, 折扣率='0.9'.
			Assert.Contains("折扣率='0.9'", f["txtFilterClause"]);
			var ok = f.Toolbar("Toolbar1", "btnOK");
			Assert.True(Returned(ok), string.Join("\n", ok.Scripts) + string.Join(" | ", ok.Alerts));
			j.Top = j.Top.Form().Submit();
			j.Main = j.Main.Form().Submit();
			// Relational >= binds tighter than ==, so each customer must be listed exactly when it
			// is in shown.
			foreach (var c in new[] { c1, c2, c3 })
				Assert.True(RowIndex(j.Main, "客户编号", c) >= 0 == shown.Contains(c), menu + " " + c + "\n" + j.Main.Text);
		}
	}

	/// <summary>客户档案维护 修改 on a database with no 地区分类 and no 行业分类 rows (the lists stay empty).</summary>
	[Fact]
	public void Customer_is_edited_without_area_and_trade_classes()
	{
		string c = Unique("C");
		fx.Execute("INSERT INTO 基础信息_客户档案 (客户编号, 客户名称, 客户简称) VALUES (@c, N'丙公司', N'丙')", ("@c", c));
		// The rows of both tables are kept in memory before both are emptied.
		var areas = fx.Query("SELECT 分类编号, 地区名称 FROM 基础信息_地区分类");
		var trades = fx.Query("SELECT 分类编号, 分类名称 FROM 基础信息_行业分类");
		fx.Execute("DELETE FROM 基础信息_地区分类; DELETE FROM 基础信息_行业分类");
		try
		{
			var j = OpenCorp(fx.Login(), "client.aspx");
			SelectRow(j, "客户编号", c);
			// The edit must save though its area and trade lists are empty.
			SaveDialog(OpenDialog(j.Top, "btnEdit", "client_edit_dialog.aspx"), "btnSave", f => f["txtNume1"] = "丙公司改");
			Assert.Equal("丙公司改", fx.Scalar<string>("SELECT 客户名称 FROM 基础信息_客户档案 WHERE 客户编号 = @c", ("@c", c)));
		}
		finally
		{
			// The kept rows are written back in finally, with the two columns read above.
			foreach (System.Data.DataRow r in areas.Rows)
				fx.Execute("INSERT INTO 基础信息_地区分类 (分类编号, 地区名称) VALUES (@a, @b)", ("@a", r[0]), ("@b", r[1]));
			foreach (System.Data.DataRow r in trades.Rows)
				fx.Execute("INSERT INTO 基础信息_行业分类 (分类编号, 分类名称) VALUES (@a, @b)", ("@a", r[0]), ("@b", r[1]));
		}
	}

	/// <summary>客户档案维护 锁定: the chosen row's 自动编号 goes to Lock.aspx (ShowLockDialog); the positions
	/// saved there are the ones that see it, and the grid marks the row.</summary>
	[Fact]
	public void Customer_is_locked_to_a_position()
	{
		string c = Unique("C");
		fx.Execute("INSERT INTO 基础信息_客户档案 (客户编号, 客户名称, 客户简称) VALUES (@c, N'丁公司', N'丁')", ("@c", c));
		// The GUID key is turned into text; Guid.ToString gives lower-case hex with hyphens.
		string id = fx.Scalar<Guid>("SELECT 自动编号 FROM 基础信息_客户档案 WHERE 客户编号 = @c", ("@c", c)).ToString();
		var j = OpenCorp(fx.Login(), "client.aspx");
		SelectRow(j, "客户编号", c);
		// 锁定 on the top frame, then the main postback whose page carries the dialog call.
		j.Top = j.Top.Form().Toolbar("Toolbar1", "btnLock");
		j.Main = j.Main.Form().Submit();
		Assert.Contains("function ShowLockDialog", j.Main.Html);
		// Matched without regard to case, so an upper-case GUID on the page still matches.
		Assert.True(j.Main.Scripts.Any(s => s.Contains("ShowLockDialog(\"" + id + "\")", StringComparison.OrdinalIgnoreCase)), string.Join("\n", j.Main.Scripts));
		// Lock.aspx is loaded relative to the main page, two folders up.
		var f = j.Main.Get("../../Lock.aspx").Form();
		f["sGuid"] = id;                          // the page's script takes it from dialogArguments
		// Position 01 is moved over with btnAdd and saved; the save must set window.returnValue to
		// true.
		f.Select("lstbxAllPos", "01");
		f = f.Click("btnAdd").Form();
		Assert.True(f.Toolbar("tlbrOption", "btnSave").HasScript("window.returnValue=true"));
		// The lock is a 数据岗位 row pairing the GUID with position 01.
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_数据岗位 WHERE 自动编号 = @g AND 岗位编号 = N'01'", ("@g", Guid.Parse(id))));
		// The grid is read from the entry page's frame_main afresh, and the row holding the
		// customer number must show the key image.
		var row = j.Entry.Frame("frame_main").Document.QuerySelectorAll("tr").First(r => r.TextContent.Contains(c));
		Assert.Contains("images/key.png", row.InnerHtml);
	}

	/// <summary>供应商档案维护: two suppliers added (the first in the class chosen in the tree), a number
	/// already there refused, one edited (a bad e-mail refused), filtered, deleted.</summary>
	[Fact]
	public void Supplier_add_edit_filter_and_delete()
	{
		ReferenceRows();
		string p1 = Unique("V"), p2 = Unique("V");
		var b = fx.Login();
		var j = OpenCorp(b, "provider.aspx");
		var left = j.Entry.Frame("frame_left");
		Assert.Contains("66 原料", left.Text);
		// Choosing 66 in the tree narrows main to that class, and top is posted back before 增加.
		j.Main = left.Get("provider_main.aspx?MenuID=66");
		j.Top = j.Top.Form().Submit();
		var frame = OpenDialog(j.Top, "btnAdd", "provider_add_dialog.aspx");
		Assert.Equal("66", frame.Form()["ddlKind1"]);
		// The 付款条件 P1 and 信用额度 5000 go in on the first supplier.
		SaveDialog(frame, "btnSave", f => { f["txtNumber1"] = p1; f["txtName1"] = "丙厂"; f["txtShort1"] = "丙"; f.Select("ddlMoneyIF3", "P1"); f["txtCreditFroehead3"] = "5000"; });
		// Unlike the customer test, the duplicate is tried on its own dialog and p2 gets a new
		// one.
		var a = OpenDialog(j.Top, "btnAdd", "provider_add_dialog.aspx").Form();
		a["txtNumber1"] = p1; a["txtName1"] = "重复"; a["txtShort1"] = "重";
		Assert.Contains("该供应商编号已经存在，请输入其他编号！", a.Toolbar("Toolbar1", "btnSave").Alerts);
		frame = OpenDialog(j.Top, "btnAdd", "provider_add_dialog.aspx");
		// p2 is saved with no class, so it is not under 66.
		SaveDialog(frame, "btnSave", f => { f["txtNumber1"] = p2; f["txtName1"] = "丁厂"; f["txtShort1"] = "丁"; f.Select("ddlKind1", ""); });
		var row = fx.Query("SELECT 分类编号, 付款条件, 信用额度 FROM 基础信息_供应商档案 WHERE 供应商编号 = @p", ("@p", p1));
		Assert.Equal("66", row.Rows[0][0]);
		Assert.Equal("P1", row.Rows[0][1]);
		// The credit limit is compared as a decimal.
		Assert.Equal(5000m, Convert.ToDecimal(row.Rows[0][2]));
		j.Main = j.Main.Form().Submit();
		Assert.True(RowIndex(j.Main, "供应商编号", p1) >= 0, j.Main.Text);
		// The grid is still narrowed to 66, so p2 is not listed.
		Assert.True(RowIndex(j.Main, "供应商编号", p2) < 0, j.Main.Text);

		SelectRow(j, "供应商编号", p1);
		frame = OpenDialog(j.Top, "btnEdit", "provider_edit_dialog.aspx");
		Assert.Equal("丙厂", frame.Form()["txtName1"]);
		var e = frame.Form();
		e["txtEmail2"] = "not-mail";
		// A malformed e-mail is refused before the good save on the same frame.
		Assert.Contains("电子邮件地址的格式不正确，请重新输入！", e.Toolbar("Toolbar1", "btnSave").Alerts);
		SaveDialog(frame, "btnSave", f => { f["txtName1"] = "丙厂改"; f["txtEmail2"] = "c@d.cn"; f["txtDevelop4"] = "2026-05-01"; });
		row = fx.Query("SELECT 供应商名称, 电子信箱, 发展日期, 付款条件 FROM 基础信息_供应商档案 WHERE 供应商编号 = @p", ("@p", p1));
		Assert.Equal("丙厂改", row.Rows[0][0]);
		Assert.Equal("c@d.cn", row.Rows[0][1]);
		Assert.Equal(new DateTime(2026, 5, 1), Convert.ToDateTime(row.Rows[0][2]));
		// The edit leaves the 付款条件 set on add unchanged.
		Assert.Equal("P1", row.Rows[0][3]);

		// An empty MenuID shows all classes again before the filter.
		j.Main = left.Get("provider_main.aspx?MenuID=");
		var f3 = OpenDialog(j.Top, "btnFilter", "provider_filter_dialog.aspx").Form();
		// One condition, 供应商名称 with the dialog's operator as it stands and value 丁厂.
		f3.Select("ddlField", "供应商名称");
		f3["txtFilterValue"] = "丁厂";
		f3 = f3.Toolbar("Toolbar1", "btnAdd").Form();
		// The clause the dialog built is kept, to be put back after the altered one is refused.
		string clause = f3["txtFilterClause"];
		// Only the dialog's own form (field, operator, value) is run, its values as parameters.
		f3["txtFilterClause"] = clause + " or len(供应商名称)>0";
		// The altered clause is refused with an alert starting 筛选字符串格式错误！
		Assert.Contains(f3.Toolbar("Toolbar1", "btnOK").Alerts, a => a.StartsWith("筛选字符串格式错误！"));
		f3["txtFilterClause"] = clause;
		var ok = f3.Toolbar("Toolbar1", "btnOK");
		Assert.True(Returned(ok), string.Join("\n", ok.Scripts));
		j.Top = j.Top.Form().Submit();
		j.Main = j.Main.Form().Submit();
		Assert.True(RowIndex(j.Main, "供应商编号", p2) >= 0, j.Main.Text);
		// 丁厂 matches only p2.
		Assert.True(RowIndex(j.Main, "供应商编号", p1) < 0, j.Main.Text);

		SelectRow(j, "供应商编号", p2);
		// Only p2 is deleted here.
		ConfirmDelete(j, "provider_top");
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 基础信息_供应商档案 WHERE 供应商编号 = @p", ("@p", p2)));
	}

	/// <summary>帮助 on a top frame: the help text kept for the page opens in CommonPage/Help.aspx; without one
	/// the page says so (it maps the application path, not a fixed folder).</summary>
	[Fact]
	public void Help_opens_the_help_text_or_says_there_is_none()
	{
		var b = fx.Login();
		var j = OpenCorp(b, "workid.aspx");
		// workid.aspx has no help text, so 帮助 answers with an alert in a normal 200 page.
		var r = j.Top.Form().Toolbar("toolbar2", "btnHelp");
		Assert.Equal(200, r.Status);
		Assert.Contains("帮助不存在！", r.Alerts);

		// Any row for shipmethod.aspx is removed before the insert, so exactly one remains.
		fx.Execute("DELETE FROM 系统数据_帮助文件 WHERE 文件名称 = N'BaseInfo/SaleInfo/shipmethod.aspx'; INSERT INTO 系统数据_帮助文件 (文件名称, 帮助标题, 帮助内容) VALUES (N'BaseInfo/SaleInfo/shipmethod.aspx', N'发运方式', N'维护发运方式')");
		j = Open(b, "销售信息", Sale + "shipmethod.aspx");
		r = j.Top.Form().Toolbar("Toolbar1", "btnHelp");
		// The script opens Help.aspx with the page's path as FileName.
		Assert.True(r.HasScript("CommonPage/Help.aspx?FileName=BaseInfo/SaleInfo/shipmethod.aspx"), string.Join("\n", r.Scripts));
	}
}
