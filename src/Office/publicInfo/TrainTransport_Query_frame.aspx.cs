/*
 * Dialog where the user states the train query, either a start and end station or a train number,
 * chosen by RadioButtonList1. The first load resets the shared session keys and shows the station
 * inputs. The OK button validates the input, stores it in session and closes the window with the
 * return value "SubmitForm". Double-clicking a station box calls the client function dbStation.
 * Stations picked in the chooser arrive in Session["thingNumber"] and are copied into the box
 * named by the ClickID request value.
 */
namespace brametra.Office.publicInfo
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	/// <summary>
	///		TrainTransport_Query_frame 的摘要说明。
	/// </summary>
	public class TrainTransport_Query_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox TxtStartStation;
		protected System.Web.UI.WebControls.TextBox TxtEndStation;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox TxtTrainID;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				
				TxtStartStation.Attributes.Add("Ondblclick","dbStation()");
				TxtStartStation.Attributes.Add("title","双击选择");
				TxtEndStation.Attributes.Add("Ondblclick","dbStation()");
				TxtEndStation.Attributes.Add("title","双击选择");
				EnabledSation();
				Session["TxtStartStation"]=null;
				Session["TxtEndStation"]=null;
				Session["TxtTrainID"]=null;
				// Session["Station"] records the query mode: "Station" here, or "TrainID" when the
				// radio selection changes.
				Session["Station"]="Station";
				Session["thingNumber"]=null;
			}
			// This runs on every request in station mode. A station picked in the chooser is
			// written into the control whose ID comes in Request["ClickID"]. It is then cleared so
			// it is applied only once.
			if(RadioButtonList1.Items[0].Selected&&Session["thingNumber"]!=null&&Session["thingNumber"].ToString()!="")
			{
				((System.Web.UI.WebControls.TextBox)Page.FindControl(Request["ClickID"].ToString())).Text=Session["thingNumber"].ToString();
				Session["thingNumber"]=null;
			}
		}
		private void EnabledSation()
		{
			Label2.Visible=true;
			Label3.Visible=true;
			Label4.Visible=false;
			TxtStartStation.Visible=true;	
			TxtEndStation.Visible=true;
			TxtTrainID.Visible=false;

		}
		private void EnabledTrainID()
		{
			Label2.Visible=false;
			Label3.Visible=false;
			Label4.Visible=true;
			TxtStartStation.Visible=false;	
			TxtEndStation.Visible=false;
			TxtTrainID.Visible=true;
		}
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.RadioButtonList1.SelectedIndexChanged += new System.EventHandler(this.RadioButtonList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		/// <summary>
		/// Only in train-number mode is the database checked; the return value of
		/// ExecuteSelectCommand is treated as a row count, so less than 1 means the train is
		/// unknown. Station mode always passes.
		/// </summary>
		private bool HaveData()			//检查输入的车次是否存在
		{
			if(RadioButtonList1.Items[1].Selected)
			{
				string ShowCmd="select distinct 车次,开车时间,到达时间";
				ShowCmd+=" from 协同办公_车次编号 ";
				ShowCmd+=string.Format(" where 车次='{0}'",TxtTrainID.Text.ToString().Trim().Replace("'","''"));
				DBZenberia theDB= new DBZenberia();
				if(theDB.ExecuteSelectCommand(ShowCmd,"销售订单_地区商品")<1)
				{
					return false;
				}
				return true;
			}
			return true;
		}

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e) //刷新
		{	
			// Buttons are told apart by the ToString text of the sender, so these strings depend
			// on the toolbar button's ID.
			if(sender.ToString()=="ToolbarButton - btnOk")   //刷新
			{
				if(RadioButtonList1.Items[0].Selected)
				{
					if(TxtStartStation.Text.Trim()=="")
					{
						JSUtil.Alert(this,"起始站不允许为空，请填写！");
						return;
					}
					if(TxtEndStation.Text.Trim()=="")
					{
						JSUtil.Alert(this,"终点站不允许为空，请填写！");
						return;
					}
					// Trimmed values are stored because the timetable page compares them by prefix
					// against the trimmed stop names.
					Session["TxtStartStation"]=TxtStartStation.Text.Trim();
					Session["TxtEndStation"]=TxtEndStation.Text.Trim();

				}
				if(RadioButtonList1.Items[1].Selected)
				{
					if(TxtTrainID.Text.Trim()=="")
					{
						JSUtil.Alert(this,"车次不允许为空，请填写！");
					}
					if(HaveData()==false)
					{
						JSUtil.Alert(this,"你输入的车次不存在，请重新输入！");
						return;
					}
					Session["TxtTrainID"]=TxtTrainID.Text.Trim();
				}
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
				JSUtil.CloseWindow(this);
			}
			if(sender.ToString()=="ToolbarButton - btnExit") //退出
			{
				JSUtil.CloseWindow(this);
			}
		}

		private void RadioButtonList1_SelectedIndexChanged(object sender, System.EventArgs e)			//change事件
		{
			if(RadioButtonList1.Items[0].Selected)
			{
				EnabledSation();
				Session["Station"]="Station";
			}
			if(RadioButtonList1.Items[1].Selected)
			{
				EnabledTrainID();
				Session["Station"]="TrainID";
			}
		}
	}
}
