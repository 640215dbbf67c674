using Xunit;

namespace Brametra.Tests;

/// <summary>
/// Office/Communion (论坛、内部邮件、内部短信息、工作日志、即时信息) and Office/GameWindow (娱乐休闲), group 信息交流.
/// </summary>
[Collection("brametra")]
public class CommunionTests
{
	readonly BrametraFixture fx;
	public CommunionTests(BrametraFixture fx) { this.fx = fx; }

	const string Group = "信息交流";

	/// <summary>Each entry of the group opens from the menu, and so do the frames it holds.</summary>
	[Theory]
	[InlineData("Office/Communion/Forum.aspx", "banner", "main")]
	[InlineData("Office/Communion/email.aspx", "bar", "list", "main", "details")]
	[InlineData("Office/Communion/workDaily.aspx")]
	[InlineData("Office/Communion/Messenger/Main.aspx")]
	[InlineData("Office/GameWindow/GameWindow.aspx", "frame_top", "frame_left", "frame_main")]
	public void EntryOpensWithItsFrames(string entry, params string[] frames)
	{
		var page = Jobs.OpenEntry(fx.Login(), Group, entry);
		foreach (var f in frames)
			Assert.Equal(200, page.Frame(f).Status);
	}

	/// <summary>内部短信息: 新建, then 发送 to two receivers writes one message each; with no receiver it asks for one.</summary>
	[Fact]
	public void ShortMessageIsSentToEachReceiver()
	{
		var text = "短信 " + Guid.NewGuid().ToString("N").Substring(0, 8);
		var j = Jobs.Open(fx.Login(), Group, "Office/Communion/innerShortMessage.aspx");
		var top = j.Top.Form().Toolbar("Toolbar1", "btnSuperior");
		Assert.True(top.HasScript("innerShortMessage_main_Add.aspx"), string.Join("\n", top.Scripts));
		var add = j.Entry.Get("innerShortMessage_main_Add.aspx");

		top.Form().Toolbar("Toolbar2", "btnSave1");
		var f = add.Form();
		f["TEXTAREA1"] = text;
		f["TEXTAREA2"] = "";
		Assert.Contains("请双击选择收信人！", f.Submit().Alerts);

		top.Form().Toolbar("Toolbar2", "btnSave1");
		f["TEXTAREA2"] = "admin,guest49,";
		var r = f.Submit();
		Assert.Empty(r.Alerts);
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_短信息表 WHERE 短信内容 = @t AND 发送者 = 'admin'", ("@t", text)));
	}

	/// <summary>内部邮件: 创建邮件 opens 写邮件; 发送 to two receivers writes one mail each; without a subject it refuses.</summary>
	[Fact]
	public void EmailIsSentToEachReceiver()
	{
		var subject = "邮件 " + Guid.NewGuid().ToString("N").Substring(0, 8);
		var entry = Jobs.OpenEntry(fx.Login(), Group, "Office/Communion/email.aspx");
		var r = entry.Frame("bar").Form().Toolbar("f_toolbar", "btnNew");
		Assert.True(r.HasScript("WriteEmail.aspx"), string.Join("\n", r.Scripts));
		var write = entry.Get("Email/WriteEmail.aspx");

		var f = write.Form();
		f["txtReceiver"] = "admin,guest49";
		f["txtContent"] = "内容";
		Assert.Contains(f.Toolbar("f_toolbar", "btnSend").Scripts, s => s.Contains("您没有填写邮件主题"));

		f["txtSubject"] = subject;
		Assert.Contains(f.Toolbar("f_toolbar", "btnSend").Scripts, s => s.Contains("邮件发送成功"));
		Assert.Equal(2, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_内部邮件 WHERE 邮件主题 = @s AND 发信人 = 'admin' AND 发送标记 = 1", ("@s", subject)));
	}

	/// <summary>即时信息: 添加联系人 of an account that exists adds it once; an unknown account and a second time are refused.</summary>
	[Fact]
	public void ContactIsAddedOnce()
	{
		fx.Execute("DELETE FROM 协同办公_用户关系 WHERE 用户 = 'admin' AND 联系人 = 'admin'");
		var main = Jobs.OpenEntry(fx.Login(), Group, "Office/Communion/Messenger/Main.aspx");
		var add = main.Follow("添加联系人");
		var f = add.Form();
		f["contact"] = "nobody49";
		Assert.Contains("对不起！您要添加的联系人并不存在！", f.Click("next").Alerts);

		f["contact"] = "admin";
		var r = f.Click("next");
		Assert.Empty(r.Alerts);
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_用户关系 WHERE 用户 = 'admin' AND 联系人 = 'admin'"));
		var again = add.Form();
		again["contact"] = "admin";
		Assert.Contains("您要添加的联系人已经在您的联系人列表中！", again.Click("next").Alerts);
	}
}
