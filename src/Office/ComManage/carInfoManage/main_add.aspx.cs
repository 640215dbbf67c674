/*
 * Edit form for one 协同办公_车辆登记表 row. The first request carrying ?Event fills both dropdowns,
 * records Add or Edit in ViewState["State"], and in edit mode loads the row and keeps its number
 * in ViewState["CarSeq"]. A save happens only on a request where Session["Event"] is "SaveAdd".
 * Save converts the optional numeric and date fields, rejects a duplicate 号牌号码, and then updates
 * the row or inserts it under the next free 车辆序号. A successful save sends the main frame to
 * main.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.ComManage.carInfoManage
{
	/// <summary>
	/// 车辆登记表的增加/修改页（top1 的 "main" 框架）：top1 以 ?Event='Add1' 或 ?Event=Edit&amp;strNumber=车辆序号
	/// 打开它，"保存"时置 Session["Event"]="SaveAdd" 并提交本页，与 main_oil_add 相同。
	/// </summary>
	public class main_add : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox CarName;
		protected System.Web.UI.WebControls.TextBox CarNum;
		protected System.Web.UI.WebControls.DropDownList CarType;
		protected System.Web.UI.WebControls.DropDownList NowState;
		protected System.Web.UI.WebControls.TextBox FactoryNum;
		protected System.Web.UI.WebControls.TextBox EngineNum;
		protected System.Web.UI.WebControls.TextBox FrameNum;
		protected System.Web.UI.WebControls.TextBox TotalMass;
		protected System.Web.UI.WebControls.TextBox LoadMass;
		protected System.Web.UI.WebControls.TextBox FrontMan;
		protected System.Web.UI.WebControls.TextBox SendPart;
		protected System.Web.UI.WebControls.TextBox SendDate;
		protected System.Web.UI.WebControls.TextBox RegisterDate;
		protected System.Web.UI.WebControls.TextBox StartDate;
		protected System.Web.UI.WebControls.TextBox UsedOilPerHKM;
		protected System.Web.UI.WebControls.TextBox PurchaseFee;
		protected System.Web.UI.WebControls.TextBox Passenger;
		protected System.Web.UI.WebControls.TextBox CarHost;
		protected System.Web.UI.WebControls.TextBox address;
		protected System.Web.UI.HtmlControls.HtmlTextArea TEXTAREA1;

		System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Request.QueryString["Event"] != null)
			{
				// Initial values are set only on the first GET, so postbacks keep user input and
				// dropdown items come from view state.
				if (!IsPostBack)
				{
					DropListInit();
					if (Request.QueryString["Event"].ToString() == "Edit")
					{
						EditRow();
						ViewState["State"] = "Edit";
					}
					else
						ViewState["State"] = "Add";
				}
				// Rewrites the form action without the query string, so later postbacks see no
				// Event and skip this block. Mode and key then come from ViewState only.
				JSUtil.ExecuteBlock(this, "window.document.main_add.action=\"main_add.aspx?\"");
			}

			if (Session["Event"] != null && Session["Event"].ToString() == "SaveAdd")
			{
				// Cleared before validation, so a refused or failed save is not retried on the
				// next request.
				Session.Remove("Event");
				if (CarNum.Text.Trim() == "")
				{
					JSUtil.Alert(this, "请输入号牌号码！");
					return;
				}
				// No recorded state means the page was never opened with ?Event, so nothing is
				// saved. An edit whose row was not found has no CarSeq and is also dropped
				// silently.
				if (ViewState["State"] == null)
					return;
				if (ViewState["State"].ToString() == "Edit" && ViewState["CarSeq"] == null)
					return;
				if (Save())
					JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].location=\"main.aspx\"");
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		// 车辆类型和车辆状态的下拉框（车辆类型管理、车辆状态管理中维护）
		private void DropListInit()
		{
			// One db object serves both queries, and each result is read back under its own table
			// name.
			DBZenberia db = new DBZenberia();
			db.ExecuteSelectCommand(" select 类型名称 from 协同办公_车辆类型表 order by 类型型号 ", "车辆类型表");
			foreach (DataRow row in db.theDataSet.Tables["车辆类型表"].Rows)
				CarType.Items.Add(row["类型名称"].ToString());
			db.ExecuteSelectCommand(" select 状态名称 from 协同办公_车辆状态管理 order by 状态型号 ", "车辆状态管理");
			foreach (DataRow row in db.theDataSet.Tables["车辆状态管理"].Rows)
				NowState.Items.Add(row["状态名称"].ToString());
		}

		private void SelectItem(DropDownList list, string text)
		{
			// A stored value no longer in the list is appended, so the current value is shown and
			// saved back unchanged. Example: a renamed type "旧类型" still appears selected.
			if (list.Items.FindByText(text) == null)
				list.Items.Add(text);
			list.SelectedIndex = list.Items.IndexOf(list.Items.FindByText(text));
		}

		private string DateText(object value)
		{
			// DBNull shows as an empty box; any other value must be a DateTime and is shown as
			// yyyy-MM-dd.
			return value == DBNull.Value ? "" : ((DateTime)value).ToString("yyyy-MM-dd");
		}

		private void EditRow()
		{
			string Num = Request.QueryString["strNumber"];
			long parsedNum;
			// A missing or non-numeric strNumber leaves the form empty and CarSeq unset. Only the
			// parsed long is put into the SQL text.
			if (Num == null || !long.TryParse(Num, out parsedNum))
				return;

			DBZenberia db = new DBZenberia();
			db.ExecuteSelectCommand(" select * from 协同办公_车辆登记表 where 车辆序号=" + parsedNum + " ", "车辆登记表");
			DataTable dt = db.theDataSet.Tables["车辆登记表"];
			if (dt == null || dt.Rows.Count == 0)
				return;
			DataRow row = dt.Rows[0];
			// Set only when the row exists; Page_Load requires this value before an edit save.
			ViewState["CarSeq"] = parsedNum.ToString();
			CarName.Text = row["车辆名称"].ToString();
			CarNum.Text = row["号牌号码"].ToString();
			SelectItem(CarType, row["车辆类型"].ToString());
			SelectItem(NowState, row["车辆状态"].ToString());
			FactoryNum.Text = row["厂牌型号"].ToString();
			EngineNum.Text = row["发动机号"].ToString();
			FrameNum.Text = row["车驾号"].ToString();
			TotalMass.Text = row["总质量"].ToString();
			LoadMass.Text = row["核定载质量"].ToString();
			FrontMan.Text = row["前排载人"].ToString();
			SendPart.Text = row["发证机关"].ToString();
			SendDate.Text = DateText(row["发证日期"]);
			RegisterDate.Text = DateText(row["登记日期"]);
			StartDate.Text = DateText(row["开始使用日期"]);
			UsedOilPerHKM.Text = row["百公里油耗"].ToString();
			PurchaseFee.Text = row["购车费用"].ToString();
			Passenger.Text = row["核定载客"].ToString();
			CarHost.Text = row["车主名称"].ToString();
			address.Text = row["车主住址"].ToString();
			TEXTAREA1.Value = row["备注"].ToString();
		}

		// 空的数字、日期存为空值；不是数字或日期的输入返回 false
		private bool AddValue(System.Data.SqlClient.SqlCommand me, string name, TextBox box, string caption, bool isDate)
		{
			// Blank input becomes DBNull. Dates parse as DateTime, @passenger as int, and
			// everything else as double. Example: "12.5" in TotalMass gives 12.5, while "abc" in
			// SendDate alerts "发证日期输入不正确！" and returns false. Only FormatException is caught, so
			// an out-of-range passenger count raises OverflowException past this method.
			string text = box.Text.Trim();
			object value = DBNull.Value;
			try
			{
				if (text != "" && isDate)
					value = DateTime.Parse(text);
				else if (text != "" && name == "@passenger")
					value = int.Parse(text);
				else if (text != "")
					value = double.Parse(text);
			}
			catch (FormatException)
			{
				JSUtil.Alert(this, caption + "输入不正确！");
				return false;
			}
			me.Parameters.AddWithValue(name, value);
			return true;
		}

		private bool Save()
		{
			System.Data.SqlClient.SqlCommand me = new System.Data.SqlClient.SqlCommand();
			me.Connection = sqlConnection1;
			// Short-circuits at the first bad field, so only one alert is shown and nothing is
			// written.
			if (!AddValue(me, "@sendDate", SendDate, "发证日期", true) || !AddValue(me, "@registerDate", RegisterDate, "登记日期", true)
				|| !AddValue(me, "@startDate", StartDate, "开始使用日期", true) || !AddValue(me, "@totalMass", TotalMass, "总质量", false)
				|| !AddValue(me, "@loadMass", LoadMass, "核定载质量", false) || !AddValue(me, "@oil", UsedOilPerHKM, "百公里油耗", false)
				|| !AddValue(me, "@fee", PurchaseFee, "购车费用", false) || !AddValue(me, "@passenger", Passenger, "核定载客", false))
				return false;
			me.Parameters.AddWithValue("@carName", CarName.Text.Trim());
			me.Parameters.AddWithValue("@carNum", CarNum.Text.Trim());
			// An empty dropdown has SelectedIndex -1 and is saved as "".
			me.Parameters.AddWithValue("@carType", CarType.SelectedIndex < 0 ? "" : CarType.SelectedItem.Text);
			me.Parameters.AddWithValue("@carState", NowState.SelectedIndex < 0 ? "" : NowState.SelectedItem.Text);
			me.Parameters.AddWithValue("@factoryNum", FactoryNum.Text.Trim());
			me.Parameters.AddWithValue("@engineNum", EngineNum.Text.Trim());
			me.Parameters.AddWithValue("@frameNum", FrameNum.Text.Trim());
			me.Parameters.AddWithValue("@frontMan", FrontMan.Text.Trim());
			me.Parameters.AddWithValue("@sendPart", SendPart.Text.Trim());
			me.Parameters.AddWithValue("@carHost", CarHost.Text.Trim());
			me.Parameters.AddWithValue("@address", address.Text.Trim());
			me.Parameters.AddWithValue("@remark", TEXTAREA1.Value);

			// ViewState["State"] is non-null here, because Page_Load returns before Save when it
			// is missing.
			bool bEdit = ViewState["State"].ToString() == "Edit";
			// In add mode 0 stands in for the key. New keys start at 1 (max + 1 over an empty
			// table), so the duplicate check excludes no real row.
			me.Parameters.AddWithValue("@carSeq", bEdit ? int.Parse((string)ViewState["CarSeq"]) : 0);

			sqlConnection1.Open();
			try
			{
				// 号牌号码是用车、油耗、维修申请找车辆所用的键，不可重复
				me.CommandText = " select count(*) from 协同办公_车辆登记表 where 号牌号码=@carNum and 车辆序号<>@carSeq ";
				if (Convert.ToInt32(me.ExecuteScalar()) > 0)
				{
					JSUtil.Alert(this, "号牌号码已经存在，请重新输入！");
					return false;
				}
				if (bEdit)
				{
					me.CommandText = " update 协同办公_车辆登记表 set 车辆名称=@carName, 号牌号码=@carNum, 车辆类型=@carType, 车辆状态=@carState, "
						+ " 厂牌型号=@factoryNum, 发动机号=@engineNum, 车驾号=@frameNum, 总质量=@totalMass, 核定载质量=@loadMass, 前排载人=@frontMan, "
						+ " 发证机关=@sendPart, 发证日期=@sendDate, 登记日期=@registerDate, 开始使用日期=@startDate, 百公里油耗=@oil, 购车费用=@fee, "
						+ " 核定载客=@passenger, 车主名称=@carHost, 车主住址=@address, 备注=@remark where 车辆序号=@carSeq ";
				}
				else
				{
					// The next key is the current maximum plus one, and 1 for an empty table. It
					// replaces the placeholder in @carSeq before the insert runs.
					me.CommandText = " select isnull(max(车辆序号),0)+1 from 协同办公_车辆登记表 ";
					me.Parameters["@carSeq"].Value = Convert.ToInt32(me.ExecuteScalar());
					me.CommandText = " insert into 协同办公_车辆登记表(车辆序号, 车辆名称, 号牌号码, 车辆类型, 车辆状态, 厂牌型号, 发动机号, 车驾号, 总质量, 核定载质量, "
						+ " 前排载人, 发证机关, 发证日期, 登记日期, 开始使用日期, 百公里油耗, 购车费用, 核定载客, 车主名称, 车主住址, 备注) "
						+ " values(@carSeq, @carName, @carNum, @carType, @carState, @factoryNum, @engineNum, @frameNum, @totalMass, @loadMass, "
						+ " @frontMan, @sendPart, @sendDate, @registerDate, @startDate, @oil, @fee, @passenger, @carHost, @address, @remark) ";
				}
				me.ExecuteNonQuery();
			}
			finally
			{
				// Closes the connection also when the duplicate check returns false.
				sqlConnection1.Close();
			}
			return true;
		}
	}
}
