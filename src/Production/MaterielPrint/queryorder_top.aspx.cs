/*
 * Collects a production order number and, in line mode, a line number, checks them, writes them
 * into session keys and submits the main frame. On later loads it takes a value returned by the
 * chooser dialog and the header values written back by the main frame. Session["txtproductionSeq"]
 * carries the query mode and is set or cleared whenever DDLKind changes. Each incoming session
 * value is nulled or removed as soon as it is read, so it is shown only once.
 */
namespace brametra.Production.MaterielPrint
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// 限额领料查询的工具列与条件（frame_top），第一版没有这一页，写自它的调用者 queryorder_mainA：
	/// 查询时放入 Session["btnOk"]，按生产订单查 Session["txtproduceID"]，按订单行查
	/// （Session["txtproductionSeq"] = "txtproductionSeq"）Session["txtproduceSeqID"]、Session["txtSeqID"]，
	/// 再提交 frame_main；主页回传的 txtMaterielID、txtMaterielName、txtproduceNumber、txtFinishNumber
	/// 显示在表头。双击生产订单号打开 queryorder_choose（结果在 Session["thingNumber"]）。仿照 querywant_top。
	/// </summary>
	public class queryorder_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.DropDownList DDLKind;
		protected System.Web.UI.WebControls.TextBox txtproduceID;
		protected System.Web.UI.WebControls.TextBox txtSeqID;
		protected System.Web.UI.WebControls.TextBox txtMaterielID;
		protected System.Web.UI.WebControls.TextBox txtMaterielName;
		protected System.Web.UI.WebControls.TextBox txtproduceNumber;
		protected System.Web.UI.WebControls.TextBox txtFinishNumber;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				// Clearing the flag on first load means line mode is flagged only after the user
				// picks it during this visit.
				Session["txtproductionSeq"] = null;
				// The attributes are added on first load only and are carried across postbacks in
				// the control's view state.
				txtproduceID.Attributes.Add("OnDblClick", "return DataGridPro_OnDblClick('生产订单号')");
				txtproduceID.Attributes.Add("title", "双击选择");
			}
			//从选择窗口返回
			if (Session["thingNumber"] != null)
			{
				// The chooser returns the order number first and an optional line number second.
				// The key is nulled at once so a later postback does not overwrite what the user
				// typed.
				string[] thingNumber = (string[])Session["thingNumber"];
				Session["thingNumber"] = null;
				txtproduceID.Text = thingNumber[0];
				// A one-item array or a null second item leaves txtSeqID unchanged.
				if (thingNumber.Length > 1 && thingNumber[1] != null)
				{
					txtSeqID.Text = thingNumber[1];
				}
			}
			else if (Request["HiddenCommon"] != null && Request["HiddenCommon"] != "")
			{
				// The dialog opens only when no chooser result is waiting and the posted
				// HiddenCommon field is non-empty. This page's name is passed so the result comes
				// back here.
				JSUtil.OpenDialog(this, "queryorder_choose.aspx", 380, 520, "queryorder_top");
			}
			//主页查询后回传的订单行资料
			if (Session["txtMaterielID"] != null)
			{
				// txtMaterielID acts as the marker. The other three values are read only when it
				// is present, each becomes an empty string if missing, and all four are removed so
				// the header is filled once per query.
				txtMaterielID.Text = Session["txtMaterielID"].ToString();
				txtMaterielName.Text = Session["txtMaterielName"] == null ? "" : Session["txtMaterielName"].ToString();
				txtproduceNumber.Text = Session["txtproduceNumber"] == null ? "" : Session["txtproduceNumber"].ToString();
				txtFinishNumber.Text = Session["txtFinishNumber"] == null ? "" : Session["txtFinishNumber"].ToString();
				Session.Remove("txtMaterielID");
				Session.Remove("txtMaterielName");
				Session.Remove("txtproduceNumber");
				Session.Remove("txtFinishNumber");
			}
			// This runs on every load, so the line-number box is enabled only in line mode (index
			// 1) even when no selection event fires.
			txtSeqID.Enabled = DDLKind.SelectedIndex == 1;
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.DDLKind.SelectedIndexChanged += new System.EventHandler(this.DDLKind_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void DDLKind_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			//按订单行查询时，主页与选择窗口都看 txtproductionSeq
			if (DDLKind.SelectedIndex == 1)
			{
				// Any non-null value marks line mode, and the string itself is only a marker.
				Session["txtproductionSeq"] = "txtproductionSeq";
			}
			else
			{
				Session["txtproductionSeq"] = null;
			}
			txtSeqID.Enabled = DDLKind.SelectedIndex == 1;
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, so renaming a toolbar button
			// id changes which branch runs.
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnQuery")
			{
				if (txtproduceID.Text.Trim() == "")
				{
					JSUtil.Alert(this, "请输入生产订单号！");
					return;
				}
				// Line mode writes the order number under txtproduceSeqID together with txtSeqID,
				// while order mode writes txtproduceID, so the two modes leave different keys
				// behind.
				if (DDLKind.SelectedIndex == 1)
				{
					if (txtSeqID.Text.Trim() == "")
					{
						JSUtil.Alert(this, "请输入行号！");
						return;
					}
					Session["txtproduceSeqID"] = txtproduceID.Text.Trim();
					Session["txtSeqID"] = txtSeqID.Text.Trim();
				}
				else
				{
					Session["txtproduceID"] = txtproduceID.Text.Trim();
				}
				// btnOk is set after the condition keys, just before the main frame's
				// queryorder_mainA form is submitted.
				Session["btnOk"] = "btnOk";
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].queryorder_mainA");
				return;
			}
			if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// A static help page under help/Production/MaterielPrint takes priority over the
				// database help page. If neither exists, the message from ZenberiaDataBase.Info is
				// shown.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\Production\\MaterielPrint\\queryorder.htm"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/help/Production/MaterielPrint/queryorder.htm", 250);
				}
				else if (DBUtil.IsHelpExists("Production/MaterielPrint/queryorder.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=Production/MaterielPrint/queryorder.aspx", 250);
				}
				else
				{
					JSUtil.Alert(this, (new ZenberiaDataBase()).Info(1400));
				}
			}
		}
	}
}
