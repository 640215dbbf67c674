/*
 * Shows one year, area and product record in read-only text boxes and unlocks them for a new
 * entry. Before handing a new entry to the below frame, it checks it. The left frame drives it
 * through strLeft: the value is split into the three keys, which are shown with area and product
 * names looked up by GNUtil, and an empty value clears the fields. An AddSave event validates the
 * entries and refuses keys already in the table; otherwise it stores the keys in
 * Session["txtValue"] and submits the below frame with Event=AddSave. The Session values AreaID
 * and BomID are each applied once and then removed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using System.Data.SqlClient;

namespace brametra.SalesOrder.Result
{
	public class areaproductgrade_main : System.Web.UI.Page
	{		
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtAreaID;
		protected System.Web.UI.WebControls.TextBox txtAreaName;
		protected System.Web.UI.WebControls.TextBox txtYear;
		protected System.Web.UI.WebControls.TextBox txtProductID;
		protected System.Web.UI.WebControls.TextBox txtProductName;
		/// <summary>
		/// Used only by InspectRepeatRecord, which opens and closes it around one query.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() =="" )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// On the first request the fields start empty and locked.
			if(!IsPostBack)
			{
				DisableAll();
				SetNone();
			}
			// Runs before EventDealWith, so when a request carries both strLeft and Event, the
			// event sees the keys just displayed.
			if(Request.QueryString["strLeft"]!=null)
			{
				if(Request.QueryString["strLeft"].ToString().Trim() == "")
				{
					// Resets the form action so the next postback carries no strLeft and does not
					// reload the keys.
					JSUtil.ExecuteBlock(this,"areaproductgrade_main.action=\"areaproductgrade_main.aspx\"");
					SetNone();					
				}
				else
				{               
					JSUtil.ExecuteBlock(this,"areaproductgrade_main.action=\"areaproductgrade_main.aspx\"");

					string strFormID = Request.QueryString["strLeft"];
					string [] strDetail = new string[3];
					// Keys are split on semicolons and on the character with code 3, so "a;b;c"
					// gives {a, b, c}; SetValue reads the first three parts.
					char c = System.Convert.ToChar(3);
					strDetail = strFormID.Split(new char[2] {';',c});
					ShowAll(strDetail);
				}
			}
			EventDealWith();

			// A pending AreaID is shown, validated and named through the change handler, then
			// removed so it is applied only once; BomID is handled the same way for the product.
			if (Session["AreaID"] != null)
			{
				txtAreaID.Text = Session["AreaID"].ToString().Trim();
				txtAreaID_TextChanged(null, null);
				Session.Remove("AreaID");
			}
			if (Session["BomID"] != null)
			{
				txtProductID.Text = Session["BomID"].ToString().Trim();
				txtProductID_TextChanged(null, null);
				Session.Remove("BomID");
			}
		}
		/// <summary>
		/// Dispatches on the Event query-string value; unknown values do nothing.
		/// </summary>
		private void EventDealWith()
		{
			if(Request.QueryString["Event"]!=null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case"AddSave":						
						JSUtil.ExecuteBlock(this,"areaproductgrade_main.action=\"areaproductgrade_main.aspx\"");
						if(InspectSaveData())
						{
							// Int32.Parse runs only after InspectSaveData has accepted the year
							// text; a true result from InspectRepeatRecord means a row with these
							// keys already exists.
							if(!InspectRepeatRecord(System.Int32.Parse(txtYear.Text.ToString().Trim()),txtAreaID.Text.ToString().Trim(),txtProductID.Text.ToString().Trim()))
							{
								String [] strDetail = new string[3];
								strDetail[0] = txtYear.Text.ToString().Trim();
								strDetail[1] = txtAreaID.Text.ToString().Trim();
								strDetail[2] = txtProductID.Text.ToString().Trim();
				
								// The keys are handed to the below frame as a three-element array
								// in the order year, area, product.
								Session.Add("txtValue", strDetail);
								JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].areaproductgrade_below.action=\"areaproductgrade_below.aspx?Event=AddSave\";");
								JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].areaproductgrade_below");
							}
							else
							{
								JSUtil.Alert(this,"资料重复，请重新输入！");							
							}
						}
						break;
					case"Add":						
						JSUtil.ExecuteBlock(this,"areaproductgrade_main.action=\"areaproductgrade_main.aspx\"");						
						SetNone();	
						EnabledAll();
						// Clears any pending Session Event value.
						Session["Event"]=null;						
						break;
					case"ShowAll":						
						JSUtil.ExecuteBlock(this,"areaproductgrade_main.action=\"areaproductgrade_main.aspx\"");
						// Redisplays from the posted field values, which also locks the fields
						// again.
						String [] strDetail2 = new string[3];
						strDetail2[0] = txtYear.Text.ToString().Trim();
						strDetail2[1] = txtAreaID.Text.ToString().Trim();
						strDetail2[2] = txtProductID.Text.ToString().Trim();
						ShowAll(strDetail2);
						break;
					default:
						break;			
				}
			}	
		}
		/// <summary>
		/// Key fields become editable with white backgrounds; the name fields stay silver and
		/// read-only because they are filled from lookups.
		/// </summary>
		private void EnabledAll()
		{			
			txtProductID.ReadOnly = false;
			txtProductID.BackColor = System.Drawing.Color.White;
			txtProductName.BackColor = System.Drawing.Color.Silver;
			txtProductName.ReadOnly = true;

			txtYear.ReadOnly = false;
			txtYear.BackColor = System.Drawing.Color.White;
			// Defaults the year to the first four characters of today's short date string as
			// formatted by the current culture.
			txtYear.Text = System.DateTime.Today.ToShortDateString().Substring(0,4);

			txtAreaID.BackColor = System.Drawing.Color.White;
			txtAreaID.ReadOnly = false;
			txtAreaName.BackColor = System.Drawing.Color.Silver;
			txtAreaName.ReadOnly = true;

		}
		private void DisableAll()
		{			
			txtProductID.ReadOnly = true;
			txtProductID.BackColor = System.Drawing.Color.Silver;
			txtProductName.BackColor = System.Drawing.Color.Silver;
			txtProductName.ReadOnly = true;
			txtYear.ReadOnly = true;
			txtYear.BackColor = System.Drawing.Color.Silver;

			txtAreaID.BackColor = System.Drawing.Color.Silver;
			txtAreaID.ReadOnly = true;
			txtAreaName.BackColor = System.Drawing.Color.Silver;
			txtAreaName.ReadOnly = true;
		}
		private void SetNone()
		{
			txtProductID.Text = "";
			txtProductName.Text = "";
			txtAreaID.Text = "";
			txtAreaName.Text = "";
			txtYear.Text = "";
		}
		/// <summary>
		/// Locks the fields before filling them, so a displayed record is always read-only.
		/// </summary>
		private void ShowAll(String[] strTemp)
		{
			DisableAll();			
			SetValue(strTemp);			
		}
		private void SetValue(string[] strTemp)
		{			
			txtYear.Text = strTemp[0];
			txtAreaID.Text =strTemp[1] ;
			// Names are looked up from the trimmed IDs, while the ID boxes keep the values exactly
			// as passed.
			txtAreaName.Text =GNUtil.GetAreaNameByAreaID(strTemp[1].Trim()) ;
			txtProductID.Text =strTemp[2];
			txtProductName.Text = GNUtil.GetProductNameByProductID(strTemp[2].Trim());
		}
		/// <summary>
		/// Checks area, then product, then year, and stops at the first failure, alerting and
		/// focusing and selecting the failing box. It returns true only when all three pass.
		/// </summary>
		private bool InspectSaveData()
		{
			if(!IVUtil.InspectAreaID(txtAreaID.Text.ToString().Trim()))
			{
				JSUtil.Alert(this, " 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtAreaID.focus();\n window.document.all.txtAreaID.select(); ");
				return false;
			
			}
			if(!IVUtil.InspectProductID(txtProductID.Text.ToString().Trim()))
			{
				JSUtil.Alert(this, " 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtProductID.focus();\n window.document.all.txtProductID.select();");
				return false;
			
			}
			
			if(!IVUtil.InspectYear(txtYear.Text.ToString().Trim()))
			{
				JSUtil.Alert(this, " 输入有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select();");
				return false;			
			}			
			return true;	
		}
		
		/// <summary>
		/// Counts rows with the same year, area and product and returns true when one or more
		/// exist. The connection is closed in finally, so a failing query still releases it.
		/// </summary>
		private bool InspectRepeatRecord(int iYear,string strAreaID ,string strProductID)
		{
			bool blnReturn = false;
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			sqlCommand1.CommandText = "select  count(*)  from   销售订单_地区产品  where 年=@Year and 地区编号=@AreaID and  物料编号=@ProductID";
			sqlCommand1.Parameters.Add(new SqlParameter("@Year", iYear));
			sqlCommand1.Parameters.Add(new SqlParameter("@AreaID", strAreaID));
			sqlCommand1.Parameters.Add(new SqlParameter("@ProductID", strProductID));
			int iCount;
			sqlConnection1.Open();
			try
			{
				iCount = System.Convert.ToInt32(sqlCommand1.ExecuteScalar());
			}
			finally
			{
				sqlConnection1.Close();
			}

			if(iCount <1)
			{
				return blnReturn;
			}
			else
			{
				return true;
			}

		}

		/// <summary>
		/// An empty year passes here; only a non-empty value rejected by IVUtil raises an alert.
		/// </summary>
		private void txtYear_TextChanged(object sender, System.EventArgs e)
		{
			if (txtYear.Text != "" && !IVUtil.InspectYear(txtYear.Text.ToString().Trim()))
			{
				JSUtil.Alert(this, "您输入的年份有误！");
				JSUtil.ExecuteStartup(this,"window.document.all.txtYear.focus();\n window.document.all.txtYear.select(); ");
				return;
			}
		}

		/// <summary>
		/// Also called from Page_Load with null arguments, which it never reads. A valid ID fills
		/// the area name and moves focus to the product box, an invalid one alerts and leaves the
		/// name unchanged, and an empty one clears the name.
		/// </summary>
		private void txtAreaID_TextChanged(object sender, System.EventArgs e)
		{
			if(txtAreaID.Text!="")
			{
				if(!IVUtil.InspectAreaID(txtAreaID.Text.ToString().Trim()))
				{
					JSUtil.Alert(this, "您输入的地区编号有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtAreaID.focus();\n window.document.all.txtAreaID.select();");
					return;
				
				}	
			
				this.txtAreaName.Text = GNUtil.GetAreaNameByAreaID(txtAreaID.Text.ToString().Trim());
				JSUtil.ExecuteStartup(this,"window.document.all.txtProductID.focus();");
			}
			else
			{
				this.txtAreaName.Text = "";
			}
		}

		/// <summary>
		/// A valid product ID fills the name and moves focus to the cell named Row0Column1 in the
		/// below frame. An invalid ID alerts and leaves the name as it was, and an empty ID clears
		/// it.
		/// </summary>
		private void txtProductID_TextChanged(object sender, System.EventArgs e)
		{
			if(txtProductID.Text!="")
			{
				if(!IVUtil.InspectProductID(txtProductID.Text.ToString().Trim()))
				{
					JSUtil.Alert(this, "您输入的产品编号有误！");
					JSUtil.ExecuteStartup(this,"window.document.all.txtProductID.focus();\n window.document.all.txtProductID.select(); ");
					return;
				}
				
				txtProductName.Text = GNUtil.GetProductNameByProductID(txtProductID.Text.ToString().Trim());
				JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].areaproductgrade_below.document.all['Row'+'0'+'Column'+'1'].focus();");

			}
			else
			{
				txtProductName.Text = "";
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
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
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new EventHandler(areaproductgrade_main_Init);

		}
        #endregion

        /// <summary>
        /// On every request, double-clicking either ID box is wired to call the client functions
        /// dblClickAreaID or dblClickProductID, and the title attribute supplies a tooltip.
        /// </summary>
        private void areaproductgrade_main_Init(object sender, EventArgs e)
        {
            txtAreaID.Attributes.Add("Ondblclick", "dblClickAreaID()");
            txtAreaID.Attributes.Add("title", "双击选择");
            txtProductID.Attributes.Add("Ondblclick", "dblClickProductID()");
            txtProductID.Attributes.Add("title", "双击选择");
        }
	}
}
