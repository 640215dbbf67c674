using System.Text.RegularExpressions;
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

	/// <summary>内部短信息: 新建, then 发送 to two receivers writes one message each; with no receiver it asks for one;
	/// a double click on 收信人 opens the person picker, whose 筛选 with two conditions (或者) lists the users it names
	/// and whose double-clicked user is added to the receivers.</summary>
	[Fact]
	public void ShortMessageIsSentToEachReceiver()
	{
		var text = "短信 " + Guid.NewGuid().ToString("N").Substring(0, 8);
		var j = Jobs.Open(fx.Login(), Group, "Office/Communion/innerShortMessage.aspx");
		var top = j.Top.Form().Toolbar("Toolbar1", "btnSuperior");
		Assert.True(top.HasScript("innerShortMessage_main_Add.aspx"), string.Join("\n", top.Scripts));
		var add = j.Entry.Get("innerShortMessage_main_Add.aspx");
		Assert.True(add.HasScript("function DBClick()"));
		var picker = add.Get("innerShortMessage_SelectPerson.aspx");
		var pick = picker.Frame("frame_main");
		var ff = picker.Frame("frame_top").Form().Toolbar("Toolbar1", "btnFilter").Get("../../CommonUtility/xuUtility/filter.htm").Frame("frame_dialog").Form();
		ff.Select("ddlField", "用户帐号"); ff["txtFilterValue"] = "admin"; ff = ff.Toolbar("Toolbar1", "btnAdd").Form();
		ff.Select("ddlLogic", "或者"); ff.Select("ddlField", "岗位名称"); ff["txtFilterValue"] = "没有的岗位"; ff = ff.Toolbar("Toolbar1", "btnAdd").Form();
		Assert.True(Jobs.Returned(ff.Toolbar("Toolbar1", "btnOK")));
		pick = pick.Form().Submit();
		Assert.Equal(0, Jobs.RowIndex(pick, "用户帐号", "admin"));
		var pf = pick.Form();
		pf["DataGridPro1_iMouseClickedRowIndex"] = pf["DataGridPro1_iMouseDblClickedRowIndex"] = Jobs.RowIndex(pick, "用户帐号", "admin").ToString();
		pf["DataGridPro1_iMouseDblClickedColumnIndex"] = "0";
		Assert.True(pf.Submit().HasScript("window.returnValue='SubmitForm'"));
		add = add.Form().Submit();                                          // DBClick's dialog returned: the form is submitted
		Assert.Equal("admin,", add.Form()["TEXTAREA2"]);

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

	/// <summary>内部短信息: a message whose text holds a comma, picked in the inbox, is removed by 删除.</summary>
	[Fact]
	public void ShortMessageWithACommaIsDeleted()
	{
		var text = "你好, 明天见 " + Guid.NewGuid().ToString("N").Substring(0, 8);
		fx.Execute("INSERT INTO 协同办公_短信息表 (发送时间, 短信类型, 发送者, 接受者, 短信内容, 提醒否) VALUES (N'2026-12-01 09:00:00', N'0', N'guest49', N'admin', @t, N'N')", ("@t", text));
		var j = Jobs.Open(fx.Login(), Group, "Office/Communion/innerShortMessage.aspx");
		var f = j.Main.Form();
		f["DataGridPro1_iMouseClickedRowIndex"] = Jobs.RowIndex(j.Main, "短信内容", text).ToString();
		var picked = f.Submit();
		Assert.True(picked.HasScript("innerShortMessage_top.aspx?strNumber="), string.Join("\n", picked.Scripts));
		Assert.True(j.Top.Form().Toolbar("Toolbar1", "btnDelete").HasScript("innerShortMessage_main"));
		var after = picked.Form().Submit();
		Assert.Empty(after.Alerts);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_短信息表 WHERE 短信内容 = @t", ("@t", text)));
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

	/// <summary>内部邮件: a mail admin got, picked in 收件箱: 答复 writes "Re：" back to its sender; 转发 leaves the receiver
	/// empty (发送 refuses until one is given) and sends "Fw："; 删除 marks it deleted.</summary>
	[Fact]
	public void ReceivedEmailIsRepliedForwardedAndDeleted()
	{
		var subject = "收到 " + Guid.NewGuid().ToString("N").Substring(0, 8);
		var entry = Jobs.OpenEntry(fx.Login(), Group, "Office/Communion/email.aspx");
		var w = entry.Get("Email/WriteEmail.aspx").Form();
		w["txtReceiver"] = "admin"; w["txtSubject"] = subject; w["txtContent"] = "原文";
		Assert.Contains(w.Toolbar("f_toolbar", "btnSend").Scripts, s => s.Contains("邮件发送成功"));
		int no = fx.Scalar<int>("SELECT 邮件编号 FROM 协同办公_内部邮件 WHERE 邮件主题 = @s", ("@s", subject));

		var main = entry.Frame("main");
		Page Pick(string button)
		{
			var g = main.Form();
			g["DataGridPro1_iMouseClickedRowIndex"] = Jobs.RowIndex(main, "主题", subject).ToString();
			main = g.Submit();
			var m = Regex.Match(string.Join("\n", main.Scripts), "Toolbar\\.aspx\\?action=[^\"']*");
			Assert.True(m.Success, string.Join("\n", main.Scripts));
			var bar = entry.Frame("bar");
			Assert.Equal(200, b(bar, m.Value).Form().Toolbar("f_toolbar", button).Status);
			return main = main.Form().Submit();
		}
		static Page b(Page p, string url) => p.Browser.Post(new Uri(p.Url, url), p.Form().Fields);

		Assert.True(Pick("btnReply").HasScript("WriteEmail.aspx?action=Reply"), string.Join("\n", main.Scripts));
		var reply = main.Get("WriteEmail.aspx?action=Reply").Form();
		Assert.Equal("admin", reply["txtReceiver"]);
		Assert.Contains(reply.Toolbar("f_toolbar", "btnSend").Scripts, s => s.Contains("邮件发送成功"));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_内部邮件 WHERE 邮件主题 = @s AND 收信人 = 'admin'", ("@s", "Re：" + subject)));

		Assert.True(Pick("btnTransmit").HasScript("WriteEmail.aspx?action=Transmit"), string.Join("\n", main.Scripts));
		var fw = main.Get("WriteEmail.aspx?action=Transmit").Form();
		Assert.Equal("", fw["txtReceiver"]);
		Assert.Contains("您没有填写邮件收件人", string.Join("\n", fw.Toolbar("f_toolbar", "btnSend").Alerts));
		fw["txtReceiver"] = "guest49";
		Assert.Contains(fw.Toolbar("f_toolbar", "btnSend").Scripts, s => s.Contains("邮件发送成功"));
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_内部邮件 WHERE 邮件主题 = @s AND 收信人 = 'guest49'", ("@s", "Fw：" + subject)));

		Assert.True(Pick("btnDelete").HasScript("Inbox.aspx?action=Delete"), string.Join("\n", main.Scripts));
		b(main, "Inbox.aspx?action=Delete");
		Assert.Equal(1, fx.Scalar<int>("SELECT 删除标记 FROM 协同办公_内部邮件 WHERE 邮件编号 = " + no));
	}

	/// <summary>内部邮件: a mail admin got and one admin sent open in 邮件内容 (Details) with their 附件 (EmailAnnex);
	/// a mail between two other users is refused by both pages; only the receiver's opening marks a mail read.</summary>
	[Fact]
	public void EmailOpensOnlyForItsSenderOrReceiver()
	{
		var tag = Guid.NewGuid().ToString("N").Substring(0, 8);
		int no = fx.Scalar<int>("SELECT ISNULL(MAX(邮件编号), 0) FROM 协同办公_内部邮件") + 1;
		var mails = new (string From, string To, bool Own)[] { ("guest49", "admin", true), ("admin", "guest49", true), ("guest49", "guest50", false) };
		for (int i = 0; i < mails.Length; i++)
			fx.Execute("INSERT INTO 协同办公_内部邮件 (邮件编号, 发信人, 收信人, 邮件主题, 邮件内容, 创建时间, 阅读标记, 发送标记, 删除标记, 附件名1, 附件内容1, 附件类型1) " +
				"VALUES (@n, @f, @t, @s, N'内容', N'2026-12-01 09:00:00', 0, 1, 0, N'a.txt', @b, N'text/plain')",
				("@n", (object)(no + i)), ("@f", mails[i].From), ("@t", mails[i].To), ("@s", "邮件" + i + " " + tag), ("@b", System.Text.Encoding.ASCII.GetBytes("annex" + i + tag)));
		var entry = Jobs.OpenEntry(fx.Login(), Group, "Office/Communion/email.aspx");
		for (int i = 0; i < mails.Length; i++)
		{
			Assert.Equal(mails[i].Own, entry.Get("Email/Details.aspx?Email_ID=" + (no + i)).TextById("Lbesubject") == "邮件" + i + " " + tag);
			Assert.Equal(mails[i].Own, entry.Get("Email/EmailAnnex.aspx?EmailNO=" + (no + i) + "&Count=1").Html.Contains("annex" + i + tag));
		}
		for (int i = 0; i < mails.Length; i++)
			Assert.Equal(mails[i].To == "admin" ? 1 : 0, fx.Scalar<int>("SELECT 阅读标记 FROM 协同办公_内部邮件 WHERE 邮件编号 = " + (no + i)));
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

	/// <summary>即时信息 with a second user: opening it (its contact list poll) shows the user online in admin's list;
	/// closing the window sends ChangeState as a beacon (unload allows no synchronous request), after which admin's
	/// list shows the user offline.</summary>
	[Fact]
	public void ClosingMessengerShowsTheUserOffline()
	{
		string user = "m" + Guid.NewGuid().ToString("N").Substring(0, 8);
		fx.Execute("INSERT INTO 基础信息_用户口令 (用户帐号, 用户口令, 岗位编号, 开关) VALUES (@u, @u, N'01', 1)", ("@u", user));
		var admin = Jobs.OpenEntry(fx.Login(), Group, "Office/Communion/Messenger/Main.aspx");
		var add = admin.Follow("添加联系人").Form();
		add["contact"] = user;
		Assert.Empty(add.Click("next").Alerts);
		var main = Jobs.OpenEntry(fx.Login(user, user), Group, "Office/Communion/Messenger/Main.aspx");
		Page Call(Page page, string method, string userID, string state = null) => page.Browser.Post(new Uri(page.Url, "ChatWebService.asmx/" + method),
			state == null ? new Dictionary<string, string> { ["userID"] = userID } : new Dictionary<string, string> { ["userID"] = userID, ["state"] = state });
		string StateSeen() => Regex.Match(Call(admin, "GetContactList", "admin").Html, "<name>" + user + @"</name>\s*<state>(\w+)</state>").Groups[1].Value;
		Call(main, "GetContactList", user);
		Assert.Equal("online", StateSeen());

		Assert.Contains("onunload=\"state_leave()\"", main.Html);
		Assert.True(main.HasScript("navigator.sendBeacon(\"ChatWebService.asmx/ChangeState\"") && main.HasScript("\"&state=offline\""), main.Html);
		Assert.Equal(200, Call(main, "ChangeState", user, "offline").Status);    // what the beacon posts (form-encoded)
		Assert.Equal("offline", StateSeen());
	}

	/// <summary>即时信息: 即时聊天 opens a room; admin, online through the contact list, is invited by a double click
	/// (a note of type Z for the room), and the invited user's 即时聊天 enters that room (the note used up); admin's words reach another member but are not echoed to admin; the first poll
	/// (1900) only gives the server's time; 退出 leaves "用户退出！" in the room.</summary>
	[Fact]
	public void ChatMessagesReachTheOtherMembers()
	{
		var words = "你好 " + Guid.NewGuid().ToString("N").Substring(0, 8);
		var main = Jobs.OpenEntry(fx.Login(), Group, "Office/Communion/Messenger/Main.aspx");
		Assert.Equal("admin", main.Form()["userID"]);
		Page Call(string method, params (string, string)[] args) =>
			main.Browser.Post(new Uri(main.Url, "ChatWebService.asmx/" + method), args.ToDictionary(a => a.Item1, a => a.Item2));
		Assert.Equal(200, Call("GetContactList", ("userID", "admin")).Status);

		var chat = main.Follow("即时聊天");
		var room = chat.Form()["chatName"];
		Assert.True(Guid.TryParse(room, out _), chat.Html);
		var invite = chat.Get("invitePerson.aspx?chatRoom=" + room);
		var f = invite.Form();
		f["hidChatRoom"] = room;                                            // its script copies chatRoom from the address
		f["DataGridPro1_iMouseClickedRowIndex"] = f["DataGridPro1_iMouseDblClickedRowIndex"] = Jobs.RowIndex(invite, "用户", "admin").ToString();
		f["DataGridPro1_iMouseDblClickedColumnIndex"] = "0";
		Assert.Equal(200, f.Submit().Status);
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_短信息表 WHERE 聊天室 = @r AND 接受者 = 'admin' AND 短信类型 = 'Z'", ("@r", room)));
		Assert.Equal(room, main.Follow("即时聊天").Form()["chatName"]);
		Assert.Equal(0, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_短信息表 WHERE 接受者 = 'admin' AND 短信类型 = 'Z'"));

		Assert.DoesNotContain("<sender>admin", Call("GetMessage", ("sender", "guest49"), ("dateTime", "1900-01-01-00-00-00"), ("chatRoom", room)).Html);
		var since = DateTime.Now.AddMinutes(-1).ToString("yyyy-MM-dd-HH-mm-ss");
		Call("SendMessage", ("sender", "admin"), ("chatRoom", room), ("message", words));
		Assert.Contains(words, Call("GetMessage", ("sender", "guest49"), ("dateTime", since), ("chatRoom", room)).Html);
		Assert.DoesNotContain(words, Call("GetMessage", ("sender", "admin"), ("dateTime", since), ("chatRoom", room)).Html);

		Assert.Equal(200, chat.Form().Submit().Status);
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_即时信息 WHERE 聊天室 = @r AND 内容 = 'admin用户退出！'", ("@r", room)));
	}

	/// <summary>娱乐休闲: a game set up through 娱乐休闲设置 is in the tree; its page holds the game; a click on it gives the
	/// toolbar 全屏/取消, and 全屏 opens the game's file in a window of its own; 帮助 without a help page says so.</summary>
	[Fact]
	public void GameIsListedAndPlayed()
	{
		string key = Guid.NewGuid().ToString("N").Substring(0, 8), name = "游戏" + key, file = "g" + key + ".swf";
		var b = fx.Login();
		var setup = Jobs.OpenEntry(b, "办公系统设置", "Office/SysManage/GameSetup.aspx").Frame("frame_top");
		var add = setup.Form().Toolbar("f_toolbar1", "btnAdd").Get("Frame.aspx?sSrc=AddPage.aspx&sTitle=x").Frame("main").Form();
		add["txtMenuName"] = name; add["txtImageUrl"] = "tree__.png"; add["txtFileName"] = file;
		Assert.Empty(add.Toolbar("Toolbar1", "btnSave").Alerts);

		var entry = Jobs.OpenEntry(b, Group, "Office/GameWindow/GameWindow.aspx");
		Assert.Contains("PlayGame.aspx?sGameName=" + file, entry.Frame("frame_left").Html);
		Assert.Contains("value=\"../game/" + file + "\"", entry.Frame("frame_main").Get("PlayGame.aspx?sGameName=" + file).Html);
		var top = entry.Frame("frame_top");
		Assert.Contains("本页面暂时没有帮助信息。", top.Form().Toolbar("f_toolbar1", "btnHelp").Alerts);
		var full = top.Get("ToolBar.aspx?action=VisibleToolbar2").Form().Toolbar("f_toolbar2", "btnFullScreen");
		Assert.True(full.HasScript("PlayGame.aspx?action=fullscreen"), string.Join("\n", full.Scripts));
		Assert.True(full.Get("PlayGame.aspx?action=fullscreen").HasScript("window.open('../game/" + file + "'"));
	}

	/// <summary>论坛设置 makes a board and admin's right on it (as its tree's context menu and rights grid do).</summary>
	string Board(Browser b, string name, string right)
	{
		var set = Jobs.OpenEntry(b, "办公系统设置", "Office/SysManage/setforum.aspx");
		var left = set.Frame("left");
		var no = Regex.Match(b.Post(new Uri(left.Url, "forumNo.asmx/AddNode"),
			new Dictionary<string, string> { ["strNewName"] = Uri.EscapeDataString(name), ["strParentNo"] = "null" }).Html, ">([0-9]+)<").Groups[1].Value;
		var rights = left.Get("main.aspx?nForumNO=" + no);
		set.Frame("toolbar").Form().Toolbar("Toolbar1", "btnSetup");                 // 设置 submits the rights grid
		var f = rights.Form();
		f["hidOnclick" + Jobs.RowIndex(rights, "用户帐号", "admin")] = right;
		Assert.Equal(200, f.Submit().Status);
		return no;
	}

	/// <summary>The forum's toolbar as the board page hands it its state (Toolbar.aspx?action=...).</summary>
	static Page Banner(Page entry, Page main)
	{
		var m = Regex.Match(string.Join("\n", main.Scripts), "Toolbar\\.aspx\\?[^\"']*");
		Assert.True(m.Success, string.Join("\n", main.Scripts));
		var banner = entry.Frame("banner");
		return banner.Browser.Post(new Uri(banner.Url, m.Value), banner.Form().Fields);
	}

	/// <summary>论坛: on a board given the right 3 through 论坛设置, 发表文章 posts an article and 回复文章 on its row posts
	/// "Re:" under it; a board given the right 1 (read) does not let admin post.</summary>
	[Fact]
	public void ForumArticleIsPostedAndReplied()
	{
		string key = Guid.NewGuid().ToString("N").Substring(0, 8), title = "文章" + key;
		var b = fx.Login();
		string read = Board(b, "只读" + key, "1"), no = Board(b, "版面" + key, "3");
		var entry = Jobs.OpenEntry(b, Group, "Office/Communion/Forum.aspx");
		var content = entry.Frame("content");
		Assert.Contains("Main.aspx?nForumNO=" + no, content.Html);
		Assert.Contains("DisableWriteNew", Banner(entry, content.Get("Main.aspx?nForumNO=" + read)).Url.Query);

		var main = content.Get("Main.aspx?nForumNO=" + no);
		Page Write(string button, string text)
		{
			Assert.Equal(200, Banner(entry, main).Form().Toolbar("m_toolbar", button).Status);
			main = b.Post(new Uri(main.Url, "Main.aspx"), main.Form().Fields);  // the page's startup script set the action
			Assert.True(main.HasScript("WriteArticle.aspx"), string.Join("\n", main.Scripts));
			var w = main.Get("WriteArticle.aspx");
			var f = w.Form();
			if (text != null)
				f["m_title"] = text;
			f["m_content"] = "内容 " + key;
			Assert.True(f.Toolbar("m_toolbar", "btnSave").HasScript("window.returnValue='SubmitForm'"));
			main = b.Post(new Uri(main.Url, "Main.aspx?action=NewArticle"), main.Form().Fields);
			return w;
		}
		Write("btnWriteNew", title);
		int article = fx.Scalar<int>("SELECT 编号 FROM 协同办公_版面文章 WHERE 标题 = @t AND 版面编号 = " + no + " AND 相关主题 IS NULL", ("@t", title));

		var g = main.Form();
		g["m_dataGrid_iMouseClickedRowIndex"] = Jobs.RowIndex(main, "标题", title).ToString();
		main = b.Post(new Uri(main.Url, "Main.aspx"), g.Fields);
		Write("btnReply", null);
		Assert.Equal(1, fx.Scalar<int>("SELECT COUNT(*) FROM 协同办公_版面文章 WHERE 标题 = @t AND 相关主题 = " + article, ("@t", "Re:" + title)));
	}
}
