/*
 * An input form for a part's promise calculation: the user picks a part, a time-bucket code, a
 * date and a quantity. Commands arrive from the toolbar frame as session flags. Each load first
 * finishes any pending picker dialog through the Hidden1 state in Action, then handles at most one
 * of the Calculate, Reset or Exit flags and clears it. Calculate and Reset pack the inputs into a
 * hashtable in session and submit the queryhow03 form in frame03. Two ViewState flags record
 * whether the part or the time bucket changed. They decide the flag value passed on and whether
 * rows for the old start date are deleted first.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.PlanManage.MpsPrint
{
	/// <summary>
	/// queryhow02 的摘要说明。
	/// </summary>
	public class queryhow02 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.TextBox txtPart;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.TextBox txtTbcode;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		protected System.Web.UI.WebControls.TextBox txtStartdate;
		protected System.Web.UI.WebControls.TextBox txtUnit;
		protected System.Web.UI.WebControls.TextBox txtOnhand;
		protected System.Web.UI.WebControls.CheckBox chkPlanyn;
		protected System.Web.UI.WebControls.TextBox txtType;
		protected System.Web.UI.WebControls.TextBox txtMpsok;
		protected System.Web.UI.WebControls.TextBox txtLead;
		protected System.Web.UI.WebControls.TextBox txtPolice;
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected System.Web.UI.WebControls.TextBox txtQtyUc;
		protected System.Web.UI.WebControls.Label Label1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.IsPostBack)
			{
				txtDate.Text	=	System.DateTime.Today.ToShortDateString();
				// The change flags are seeded on the first load because the Calculate and Reset
				// branches unbox them with (bool), which would throw on a missing entry.
				this.ViewState.Add("isTbcodeChanged",false);
				this.ViewState.Add("isPartChanged",false);
			}
			txtQtyUc.Style.Add("behavior","url("+Request.ApplicationPath
			+ @"/CommonUtility/BelvodexClass/NumericBox.htc)");
			// Each hook calls a client-side function by name, so that function must exist in the
			// page markup.
			txtPart.Attributes.Add("ondblclick","txtPart_ondblclick()");
			txtTbcode.Attributes.Add("ondblclick","txtTbcode_ondblclick()");
			txtDate.Attributes.Add("ondblclick","txtDate_ondblclick()");
			
			// Action runs before the command flags are checked. A part or time bucket just
			// returned from a picker is therefore already in the text boxes and ViewState when
			// Calculate or Reset reads them.
			Action();
			if(Session["Calculate_mpsprintqueryhow"] != null
				&& Session["Calculate_mpsprintqueryhow"].Equals("Calculate"))
			{
				// The command flag is cleared before validation. An unparsable date or quantity
				// therefore drops the command silently: nothing is sent to frame03, and the change
				// flags stay set for the next attempt.
				Session["Calculate_mpsprintqueryhow"] = null;
				try
				{
					System.DateTime.Parse(txtDate.Text);
					System.Decimal.Parse(txtQtyUc.Text);
				}
				catch
				{
					return;
				}
				string planyn;
				string flag;
				// Order matters here: DeleteData must use the old start date still in txtStartdate
				// before GetStartDate overwrites it for the new time bucket. The flag becomes Y
				// when either the time bucket or the part changed, and N otherwise.
				if(((bool)this.ViewState["isTbcodeChanged"]) == true )
				{
					DeleteData(txtStartdate.Text);
					txtStartdate.Text = GetStartDate(txtTbcode.Text);
					flag = "Y";
				}
				else if(((bool)this.ViewState["isPartChanged"]) == true)
				{
					 flag = "Y";
				}
				else
				{
					flag = "N";
				}
				planyn = chkPlanyn.Checked ? "Y" : "N";
					Session.Add("calhash_mpsprintqueryhow02",
				AddHash(planyn,flag));
				JSUtil.SubmitForm(this,"parent.frames['frame03'].queryhow03");
				// Resetting the change flags after the hand-off means the next Calculate sends N
				// unless another change is recorded. ASP.NET raises TextChanged after Page_Load,
				// so a typed change posted with this same request sets its flag only after this
				// point.
				this.ViewState.Add("isTbcodeChanged",false);
				this.ViewState.Add("isPartChanged",false);
			}
			else if(Session["Reset_mpsprintqueryhow"] != null
				&& Session["Reset_mpsprintqueryhow"].Equals("Reset"))
			{
				Session["Reset_mpsprintqueryhow"] = null;
				// Reset skips the parse check. It sets the date to today and the quantity to 0.00,
				// so the values passed on still parse in queryhow03. Its delete uses the current
				// start date, before any time-bucket change below replaces it.
				Reset(txtStartdate.Text);
				string planyn;
				string flag;
				if(((bool)this.ViewState["isTbcodeChanged"]) == true )
				{
					DeleteData(txtStartdate.Text);
					txtStartdate.Text = GetStartDate(txtTbcode.Text);
					flag = "Y";
				}
				else if(((bool)this.ViewState["isPartChanged"]) == true)
				{
					flag = "Y";
				}
				else
				{
				flag = "N";
				}
				planyn = chkPlanyn.Checked ? "Y" : "N";
				Session.Add("calhash_mpsprintqueryhow02",AddHash(planyn, flag));
				JSUtil.SubmitForm(this,"parent.frames['frame03'].queryhow03");
				this.ViewState.Add("isTbcodeChanged",false);
				this.ViewState.Add("isPartChanged",false);
			}
			else if(Session["Exit_mpsprintqueryhow"] != null
				&& Session["Exit_mpsprintqueryhow"].Equals("Exit"))
			{
				Session["Exit_mpsprintqueryhow"] = null;
				Exit();
			}
		}


		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.txtDate.TextChanged += new System.EventHandler(this.txtDate_TextChanged);
			this.txtTbcode.TextChanged += new System.EventHandler(this.txtTbcode_TextChanged);
			this.txtPart.TextChanged += new System.EventHandler(this.txtPart_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		/// <summary>
		/// The keys must match the ones queryhow03 reads back: proctime, part, planyn, date, qty
		/// and flag. All the values are strings; queryhow03 parses date and qty.
		/// </summary>
		private System.Collections.Hashtable AddHash(string planyn,string flag)
		{
			Hashtable hash = new Hashtable();
			hash.Add("proctime",txtStartdate.Text);
			hash.Add("part",txtPart.Text);
			hash.Add("planyn",planyn);
			hash.Add("date",txtDate.Text);
			hash.Add("qty",txtQtyUc.Text);
			hash.Add("flag",flag);
			return hash;
		}
		/// <summary>
		/// Resets the date and quantity boxes, then deletes the 计划管理_可承诺量 rows whose processing
		/// time equals the given text. DeleteData clears the same table plus two others.
		/// </summary>
		private void Reset(string Date)
		{
			txtDate.Text = System.DateTime.Today.ToShortDateString();
			txtQtyUc.Text = "0.00";
			SqlConnection Connection 
			= new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			SqlCommand Command = new SqlCommand(null,Connection);
			Connection.Open();
			Command.Parameters.Clear();
			Command.Parameters.Add("@date",SqlDbType.NVarChar);
			Command.Parameters["@date"].Value = Date;
			Command.CommandText = "delete from 计划管理_可承诺量 where 加工时间 = @date ";
			Command.ExecuteNonQuery();
			Connection.Close();
			return;
		}
		/// <summary>
		/// Removes the working rows for the current start date before closing the window.
		/// </summary>
		private void Exit()
		{
			DeleteData(txtStartdate.Text);
			JSUtil.CloseWindow(this);
		}
		/// <summary>
		/// Runs three deletes for one processing time over a single connection, reusing one command
		/// and one parameter and changing only CommandText between calls.
		/// </summary>
		private void DeleteData(string Date)
		{
			SqlConnection Connection 
				= new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			SqlCommand Command = new SqlCommand(null,Connection);
			Connection.Open();
			Command.Parameters.Clear();
			Command.CommandType = CommandType.Text;
			Command.Parameters.Add("@date",SqlDbType.NVarChar);
			Command.Parameters["@date"].Value = Date;
			Command.CommandText = "delete from 计划管理_计划数量 where 加工时间 = @date ";
			Command.ExecuteNonQuery();
			Command.CommandText = "delete from 计划管理_锁定数量 where 加工时间 = @date ";
			Command.ExecuteNonQuery();
			Command.CommandText = "delete from 计划管理_可承诺量 where 加工时间 = @date ";
			Command.ExecuteNonQuery();
			Connection.Close();
			return;
		}
		/// <summary>
		/// Returns the first column of the first row that pr_queryhow_data gives for the
		/// time-bucket code, as text, or null when there is no row. The result becomes txtStartdate
		/// and later the proctime passed to queryhow03.
		/// </summary>
		private string GetStartDate(string Tbcode)
		{
			string Startdate = null;
			SqlConnection Connection 
			= new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			SqlCommand Command = new SqlCommand(null,Connection);
			Connection.Open();
			Command.CommandType = CommandType.StoredProcedure;
			Command.Parameters.Add("@v_timecode",SqlDbType.NVarChar);
			Command.Parameters["@v_timecode"].Value = Tbcode;
			Command.CommandText = "[pr_queryhow_data]";
			SqlDataReader myReader  = Command.ExecuteReader();
			if(myReader .Read())
			{
				Startdate = myReader [0].ToString();
			}
			Connection.Close();
			return Startdate;
		}
		/// <summary>
		/// Runs each picker round trip over two posts. A value ending in Clicked opens the dialog
		/// and switches Hidden1 to the follow-up state. The next post in that state copies the
		/// dialog's session result into the text box and clears both. The part case also leaves the
		/// selection query in session for the materpublic dialog.
		/// </summary>
		private void Action()
		{
			switch(Hidden1.Value)
			{
				case "txtPartClicked":
					Hidden1.Value = "Part";
					Session.Add("materpublicselect","SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态  FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_控制档案.使用状态 <> '4') AND (物料档案_基本档案.库存 = N'R') AND (物料档案_基本档案.购制 IN (N'P', N'C', N'M', N'W')) ");
					JSUtil.OpenDialog(this,"../MpsParameter/materpublic.aspx",500,330,"queryhow02");
					break;
				case "Part":
					Hidden1.Value = null;
					if(Session["publicMaterID"] != null)
					{
						
						// The flag is set from this pick alone: picking the same part as the
						// trimmed text sets it to false, even if an earlier typed change had set
						// it to true.
						this.ViewState["isPartChanged"] = !Session["publicMaterID"].Equals(txtPart.Text.Trim());
						txtPart.Text = Session["publicMaterID"].ToString();
						Session["publicMaterID"] = null;
						FillTextBox(txtPart.Text);
					}
					break;
				case "txtTbcodeClicked":
					Hidden1.Value = "TbCode";
					JSUtil.OpenDialog(this,"../MpsParameter/timebucket.aspx",500,330,"queryhow02");
					break;
				case "TbCode":
					Hidden1.Value = null;
					if(Session["timebucket"] != null)
					{
						// The time-bucket pick follows the same rule. The start date is not
						// refreshed here; that happens at the next Calculate or Reset.
						this.ViewState["isTbcodeChanged"] = !Session["timebucket"].Equals(txtTbcode.Text.Trim());
						txtTbcode.Text = Session["timebucket"].ToString();
						Session["timebucket"] = null;
					}
					break;
				case "txtDateClicked":
					Hidden1.Value = "Date";
					JSUtil.OpenDialog(this,"../MrpSource/date.aspx",230,215,"queryhow02");
					break;
				case "Date":
					Hidden1.Value = null;
					if(Session["ChooseDate"] != null)
					{
						txtDate.Text = Session["ChooseDate"].ToString();
						Session["ChooseDate"] = null;
					}
					break;
			}
		}
		/// <summary>
		/// Counts material base records with this part number; 0 means the part is unknown.
		/// </summary>
		private int MaterCount(string part)
		{
			int count = 0;
			SqlConnection myConnection 
				= new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			SqlCommand myCommand = new SqlCommand(null,myConnection);
			myConnection.Open();
			myCommand.Parameters.Add("@part",SqlDbType.NVarChar,20);
			myCommand.Parameters["@part"].Value = part;
			myCommand.CommandText = "select count ( *)  from 物料档案_基本档案 where 物料档案_基本档案.物料编号 =@part ";
			SqlDataReader myReader  = myCommand.ExecuteReader();
			if(myReader .Read())
			{
				count = Convert.ToInt32(myReader[0]);
			}
			myConnection.Close();
			return count;
		}
		/// <summary>
		/// Counts time-bucket header records with this code; 0 means the code is unknown.
		/// </summary>
		private int TbcodeCount(string tbcode)
		{
			int count = 0;
			SqlConnection myConnection  
				= new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			SqlCommand myCommand = new SqlCommand(null,myConnection);
			myConnection.Open();
			myCommand.Parameters.Add("@tbcode",SqlDbType.NVarChar,20);
			myCommand.Parameters["@tbcode"].Value = tbcode;
			myCommand.CommandText = "select count ( *)  from 计划管理_时格主表 where 计划管理_时格主表.时格编号 =@tbcode ";
			SqlDataReader myReader  = myCommand.ExecuteReader();
			if(myReader .Read())
			{
				count = Convert.ToInt32(myReader[0]);
			}
			myConnection.Close();
			return count;
		}
		private void txtPart_TextChanged(object sender, System.EventArgs e)
		{
			// Empty text skips the lookup but still marks the part as changed. An unknown part
			// raises an alert, clears the box and returns without marking a change.
			if(txtPart.Text != "")
			{
				if(MaterCount(txtPart.Text) == 0)//无料
				{
					JSUtil.Alert(this,"无此资料!");
					txtPart.Text = null;
					return;
				}
				else
				{
					FillTextBox(txtPart.Text);
				}
			}
		this.ViewState["isPartChanged"] = true;
		}

		private void txtTbcode_TextChanged(object sender, System.EventArgs e)
		{
			// Empty text is accepted and marks a change. An unknown code is blanked and leaves the
			// flag untouched.
			if(txtTbcode.Text != "" )
			{
				if(TbcodeCount(txtTbcode.Text) == 0)
				{
					JSUtil.Alert(this,"无此资料!");
					txtTbcode.Text = null;
					return;
				}
			}
			this.ViewState["isTbcodeChanged"] = true;
		}

		private void txtDate_TextChanged(object sender, System.EventArgs e)
		{
			// An unparsable date is blanked, so the Calculate check rejects it until a valid date
			// is entered.
			try
			{
				System.DateTime.Parse(txtDate.Text);
			}
			catch
			{
				JSUtil.Alert(this,"日期格式无效!");
				txtDate.Text = null;
			}
		}
		/// <summary>
		/// Fills the descriptive boxes from the part's base, control and quantity records, joined
		/// by part number. Because the joins are inner joins, a part missing either linked record
		/// returns no row, and every box is blanked.
		/// </summary>
		private void FillTextBox(string part)
		{
			SqlDataReader myReader;			
			SqlConnection myConnection 
				= new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			SqlCommand myCommand = new SqlCommand(null,myConnection);
			myConnection.Open();
			myCommand.Parameters.Add("@part",SqlDbType.NVarChar,20);
			myCommand.Parameters["@part"].Value = part;
			myCommand.CommandText = "SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_控制档案.计划方法, 物料档案_数量档案.现有数量,物料档案_控制档案.MRP提前期, 物料档案_控制档案.供需政策,物料档案_数量档案.物料单位, 物料档案_基本档案.购制,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 INNER JOIN 物料档案_数量档案 ON 物料档案_基本档案.物料编号 = 物料档案_数量档案.物料编号 WHERE 物料档案_基本档案.物料编号=@part ";
			myReader = myCommand.ExecuteReader();
			if (myReader.Read())
			{
				txtDescription.Text = myReader["物料名称"].ToString();
				txtLead.Text = myReader["MRP提前期"].ToString();
				// Shows Y only when the planning method is exactly MPS; DBNull or any other value
				// gives N.
				txtMpsok.Text = myReader["计划方法"].Equals("MPS") ? "Y" : "N";
				txtOnhand.Text = myReader["现有数量"].ToString();
				txtPolice.Text = myReader["供需政策"].ToString();
				txtType.Text = myReader["供应形态"].ToString();
				txtUnit.Text  = myReader["物料单位"].ToString();
			}
			else
			{
				txtDescription.Text = null;
				txtLead.Text = null;
				txtMpsok.Text = null;
				txtOnhand.Text = null;
				txtPolice.Text = null;
				txtType.Text = null;
				txtUnit.Text =null ;
			}
			myConnection.Close();
		}
	}
}
