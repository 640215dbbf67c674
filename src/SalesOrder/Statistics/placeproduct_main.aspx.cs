/*
 * Builds a print request for a product sales statistics report from a product-number range, a
 * year/month range, a grouping choice and ordering choices, then hands a filled Crystal Reports
 * document to a shared print page. On every request Page_Load first copies any value left in
 * Session by a lookup popup into the text box named by the clickedid query value. A print request
 * comes from the toolbar OK button or from Event=OnEnterPress, and takes one path: DealWithPrint →
 * InspectData → DoPrint_Product. DropDownList1's index (0–3) picks one of four stored procedures
 * and four .rpt files, and it also decides which extra filter boxes are enabled. A matching
 * procedure must return at least one row before SetParameters fills the report, which is then
 * stored in Session["reportSource"] before the redirect.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace brametra.SalesOrder.Statistics
{
	/// <summary>
	/// placeproduct_main 的摘要说明。
	/// </summary>
	public class placeproduct_main : System.Web.UI.Page
	{
		/// <summary>
		/// Add_TextBox and Text_OnDlbClick pass the clickedid query value to FindControl and cast
		/// the result to TextBox, so that value must be the ID of one of the TextBox fields
		/// declared here.
		/// </summary>
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtProduce1;
		protected System.Web.UI.WebControls.TextBox txtProduce2;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.DropDownList DropDownList2;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.TextBox txtYear1;
		protected System.Web.UI.WebControls.TextBox txtYear2;
		protected System.Web.UI.WebControls.TextBox txtMonth1;
		protected System.Web.UI.WebControls.TextBox txtMonth2;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label LabelYewu1;
		protected System.Web.UI.WebControls.Label LabelYewu2;
		protected System.Web.UI.WebControls.TextBox txtYewu1;
		protected System.Web.UI.WebControls.TextBox txtYewu2;
		protected System.Web.UI.WebControls.Label LabelMoney;
		protected System.Web.UI.WebControls.TextBox txtMoney;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		#region 数据库连接定义
		/// <summary>
		/// There is one connection per page instance, built from the BrametraSqlConnectionString
		/// appSettings entry. Each HaveData_placearea_CR1x method opens it through its command and
		/// closes it again before returning, so these methods must not overlap.
		/// </summary>
		protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		#endregion

		/// <summary>
		/// Neither step is guarded by IsPostBack, so both run on every request. The lookup copies
		/// come first, so an Enter-key print sees the values just written into the text boxes.
		/// Because Load runs after posted data is applied, these assignments replace whatever the
		/// browser sent for that box.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			Text_OnDlbClick();
			Add_TextBox();

			// 若为回车键打印
			if (Request.QueryString["Event"] == "OnEnterPress")
			{
				// Resets the client form action to the bare page URL. The next submit then carries
				// no Event or clickedid query values, so the print and the lookup copy are not
				// repeated.
				JSUtil.ExecuteBlock(this,"placeproduct_main.action=\"placeproduct_main.aspx\"");
				this.DealWithPrint();
			}
		}
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent adds placeproduct_main_Init to Init before base.OnInit raises that
		/// event, so the handler already runs in this request. Swapping these two calls would skip
		/// it.
		/// </summary>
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.DropDownList1.SelectedIndexChanged += new System.EventHandler(this.DropDownList1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.placeproduct_main_Init);

		}
		#endregion

		/// <summary>
		/// Copies a lookup result chosen by the grouping: index 1 reads Session["PersonnalID"], 2
		/// reads ["ClientID"], 3 reads ["AreaID"], and index 0 does nothing. Each key is cleared
		/// after use, so it fills a box only once. It runs after Text_OnDlbClick, so when both find
		/// a value for the same clickedid, this one is the one left in the box.
		/// </summary>
		private void Add_TextBox()
		{
			// 如果返回页面的Request.QueryString["clickedid"]不为空
			if (Request.QueryString["clickedid"]!=null)
			{
				// The posted selection is already loaded at Load time. Example: index 2 with
				// Session["ClientID"] = "C01  " sets the clicked box to "C01" and removes the key.
				switch(this.DropDownList1.SelectedIndex)
				{
					case 1:
						if(Session["PersonnalID"]!=null)
						{
							((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["PersonnalID"].ToString().Trim();
							Session["PersonnalID"]=null;
						}
						JSUtil.ExecuteBlock(this,"placeproduct_main.action=\"placeproduct_main.aspx\"");
						return ;
					case 2:
						if(Session["ClientID"]!=null)
						{
							((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["ClientID"].ToString().Trim();
							Session["ClientID"]=null;
						}
						JSUtil.ExecuteBlock(this,"placeproduct_main.action=\"placeproduct_main.aspx\"");
						return ;
					case 3:
						if(Session["AreaID"]!=null)
						{
							((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["AreaID"].ToString().Trim();
							Session["AreaID"]=null;
						}
						JSUtil.ExecuteBlock(this,"placeproduct_main.action=\"placeproduct_main.aspx\"");
						return ;
					default:
						return ;
				}
			}
		}
		#region 第一组

		/// <summary>
		/// 双击时执行处理例程
		/// </summary>
		private void Text_OnDlbClick()
		{
			// 如果返回页面的Request.QueryString["clickedid"]不为空
			if (Request.QueryString["clickedid"]!=null)
			{
				// 根据该任务的不同采取不同的答复
				// 大类编号
				if (Session["BomID"]!=null)
				{
					((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["BomID"].ToString().Trim();
					Session["BomID"]=null;
				}
				if(Session["Currency"]!=null)
				{
					((TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString())).Text=Session["Currency"].ToString().Trim();
					Session["Currency"]=null;
				}
				JSUtil.ExecuteBlock(this,"placeproduct_main.action=\"placeproduct_main.aspx\"");
			}
		}


		/// <summary>
		/// SetParameters
		/// </summary>
		/// <param name="source">ReportDocument</param>
		/// <returns></returns>
		private CrystalDecisions.CrystalReports.Engine.ReportDocument SetParameters(CrystalDecisions.CrystalReports.Engine.ReportDocument source)
		{
			ParameterValues ParameterValues1 = new ParameterValues();
			ParameterDiscreteValue ParameterDiscreteValue1 = new ParameterDiscreteValue();

			// 打印员
			string stringCommand="select 岗位名称 from  基础信息_岗位编号  where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 where  用户帐号='" + Session["uid"].ToString().Replace("'", "''") + "')";

			DBZenberia dBZenberia = new DBZenberia();

			// When the call returns a positive value, the first column of row 0 in the 基础信息_岗位编号
			// table becomes the printer field; otherwise an empty string is applied.
			if(dBZenberia.ExecuteSelectCommand(stringCommand,"基础信息_岗位编号")>0)
			{
				ParameterDiscreteValue1.Value=dBZenberia.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
			}
			else
			{			
				ParameterDiscreteValue1.Value="";
			}
			// The same ParameterValues object is cleared before each new value throughout this
			// method, so each ApplyCurrentValues call receives exactly one value.
			ParameterValues1.Add(ParameterDiscreteValue1);
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(ParameterValues1);

			// 打印范围
			ParameterDiscreteValue ParameterDiscreteValue2 = new ParameterDiscreteValue();
			// This is display text only and uses the raw box contents. With txtYear1 and txtMonth1
			// empty, the year/month part starts with "/" before "--", while the procedure
			// parameters below still receive 1900 and 1.
			ParameterDiscreteValue2.Value="[物料编号： " + txtProduce1.Text + "--" + txtProduce2.Text +
				"][年/月： " + txtYear1.Text + "/" + txtMonth1.Text + "--" + txtYear2.Text + "/" + txtMonth2.Text + "]";
			ParameterValues1.Clear();
			ParameterValues1.Add(ParameterDiscreteValue2);
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(ParameterValues1);


			// 设置存储过程参数
			ParameterValues ParameterValues2 = new ParameterValues();

			ParameterDiscreteValue ParameterDiscreteValue16 = new ParameterDiscreteValue();
			ParameterDiscreteValue16.Value = this.txtProduce1.Text;
			ParameterValues2.Add(ParameterDiscreteValue16);
			source.DataDefinition.ParameterFields["@Produce1"].ApplyCurrentValues(ParameterValues2);			
			
			ParameterDiscreteValue ParameterDiscreteValue17 = new ParameterDiscreteValue();
			ParameterDiscreteValue17.Value = this.txtProduce2.Text;
			ParameterValues2.Clear();
			ParameterValues2.Add(ParameterDiscreteValue17);
			source.DataDefinition.ParameterFields["@Produce2"].ApplyCurrentValues(ParameterValues2);
			
			// The saler bounds are set only for indexes 1–3, and @Money only for 2. Index 0
			// applies none, so the CR1-1 report must not need them.
			switch(this.DropDownList1.SelectedIndex)
			{
				case 1:
					ParameterDiscreteValue ParameterDiscreteValue18 = new ParameterDiscreteValue();
					ParameterDiscreteValue18.Value = this.txtYewu1.Text;
					ParameterValues2.Clear();
					ParameterValues2.Add(ParameterDiscreteValue18);
					source.DataDefinition.ParameterFields["@Saler1"].ApplyCurrentValues(ParameterValues2);				
					ParameterDiscreteValue ParameterDiscreteValue19 = new ParameterDiscreteValue();
					ParameterDiscreteValue19.Value = this.txtYewu2.Text;
					ParameterValues2.Clear();
					ParameterValues2.Add(ParameterDiscreteValue19);
					source.DataDefinition.ParameterFields["@Saler2"].ApplyCurrentValues(ParameterValues2);
					break;
				case 2:
					ParameterDiscreteValue ParameterDiscreteValue20 = new ParameterDiscreteValue();
					ParameterDiscreteValue20.Value = this.txtYewu1.Text;
					ParameterValues2.Clear();
					ParameterValues2.Add(ParameterDiscreteValue20);
					source.DataDefinition.ParameterFields["@Saler1"].ApplyCurrentValues(ParameterValues2);				
					ParameterDiscreteValue ParameterDiscreteValue21 = new ParameterDiscreteValue();
					ParameterDiscreteValue21.Value = this.txtYewu2.Text;
					ParameterValues2.Clear();
					ParameterValues2.Add(ParameterDiscreteValue21);
					source.DataDefinition.ParameterFields["@Saler2"].ApplyCurrentValues(ParameterValues2);	
					ParameterDiscreteValue ParameterDiscreteValue22 = new ParameterDiscreteValue();
					ParameterDiscreteValue22.Value = this.txtMoney.Text;
					ParameterValues2.Clear();
					ParameterValues2.Add(ParameterDiscreteValue22);
					source.DataDefinition.ParameterFields["@Money"].ApplyCurrentValues(ParameterValues2);		
					break;
				case 3:
					ParameterDiscreteValue ParameterDiscreteValue23 = new ParameterDiscreteValue();
					ParameterDiscreteValue23.Value = this.txtYewu1.Text;
					ParameterValues2.Clear();
					ParameterValues2.Add(ParameterDiscreteValue23);
					source.DataDefinition.ParameterFields["@Saler1"].ApplyCurrentValues(ParameterValues2);				
					ParameterDiscreteValue ParameterDiscreteValue24 = new ParameterDiscreteValue();
					ParameterDiscreteValue24.Value = this.txtYewu2.Text;
					ParameterValues2.Clear();
					ParameterValues2.Add(ParameterDiscreteValue24);
					source.DataDefinition.ParameterFields["@Saler2"].ApplyCurrentValues(ParameterValues2);
					break;
			}

			// 依法
			switch(this.DropDownList2.SelectedIndex)
			{
				case 0:
					ParameterDiscreteValue ParameterDiscreteValue25 = new ParameterDiscreteValue();
					ParameterDiscreteValue25.Value = "依" + this.DropDownList2.SelectedItem.Text + "+" + this.RadioButtonList1.SelectedItem.Text;
					ParameterValues2.Clear();
					ParameterValues2.Add(ParameterDiscreteValue25);
					source.DataDefinition.ParameterFields["依法排序"].ApplyCurrentValues(ParameterValues2);	
					break;
				case 1:
					ParameterDiscreteValue ParameterDiscreteValue26 = new ParameterDiscreteValue();
					ParameterDiscreteValue26.Value = "依" + this.DropDownList2.SelectedItem.Text + "+" + this.RadioButtonList1.SelectedItem.Text;
					ParameterValues2.Clear();
					ParameterValues2.Add(ParameterDiscreteValue26);
					source.DataDefinition.ParameterFields["依法排序"].ApplyCurrentValues(ParameterValues2);	
					break;
				case 2:
					ParameterDiscreteValue ParameterDiscreteValue27 = new ParameterDiscreteValue();
					ParameterDiscreteValue27.Value = "依" + this.DropDownList2.SelectedItem.Text + "+" + this.RadioButtonList1.SelectedItem.Text;
					ParameterValues2.Clear();
					ParameterValues2.Add(ParameterDiscreteValue27);
					source.DataDefinition.ParameterFields["依法排序"].ApplyCurrentValues(ParameterValues2);	
					break;
				case 3:
					ParameterDiscreteValue ParameterDiscreteValue28 = new ParameterDiscreteValue();
					ParameterDiscreteValue28.Value = "依" + this.DropDownList2.SelectedItem.Text +  "+"  + this.RadioButtonList1.SelectedItem.Text;
					ParameterValues2.Clear();
					ParameterValues2.Add(ParameterDiscreteValue28);
					source.DataDefinition.ParameterFields["依法排序"].ApplyCurrentValues(ParameterValues2);	
					break;
			}



			ParameterValues ParameterValues3 = new ParameterValues();

			ParameterDiscreteValue ParameterDiscreteValue29 = new ParameterDiscreteValue();
			// An empty start year becomes 1900 and an empty start month becomes 1, the same
			// defaults the HaveData methods use, so the report and the row check select the same
			// range. Non-empty values were already checked by InspectData before int.Parse.
			ParameterDiscreteValue29.Value = (txtYear1.Text=="")?1900:int.Parse(this.txtYear1.Text);
			ParameterValues3.Add(ParameterDiscreteValue29);
			source.DataDefinition.ParameterFields["@beginYear"].ApplyCurrentValues(ParameterValues3);

			ParameterDiscreteValue ParameterDiscreteValue30 = new ParameterDiscreteValue();
			// End year and end month are applied as the entered text. InspectData guarantees they
			// are present and pass IVUtil's checks.
			ParameterDiscreteValue30.Value = this.txtYear2.Text;
			ParameterValues3.Clear();
			ParameterValues3.Add(ParameterDiscreteValue30);
			source.DataDefinition.ParameterFields["@endYear"].ApplyCurrentValues(ParameterValues3);

			ParameterDiscreteValue ParameterDiscreteValue31 = new ParameterDiscreteValue();
			ParameterDiscreteValue31.Value = (txtMonth1.Text=="")?1:int.Parse(this.txtMonth1.Text);
			ParameterValues3.Clear();
			ParameterValues3.Add(ParameterDiscreteValue31);
			source.DataDefinition.ParameterFields["@beginMonth"].ApplyCurrentValues(ParameterValues3);

			ParameterDiscreteValue ParameterDiscreteValue32 = new ParameterDiscreteValue();
			ParameterDiscreteValue32.Value = this.txtMonth2.Text;
			ParameterValues3.Clear();
			ParameterValues3.Add(ParameterDiscreteValue32);
			source.DataDefinition.ParameterFields["@endMonth"].ApplyCurrentValues(ParameterValues3);

			ParameterValues ParameterValues4 = new ParameterValues();
			ParameterDiscreteValue ParameterDiscreteValue33 = new ParameterDiscreteValue();
			// @Type is the 0-based radio index. @Order is DropDownList2's index plus 1, so the
			// first ordering item sends 1. The HaveData methods use the same mapping.
			ParameterDiscreteValue33.Value = this.RadioButtonList1.SelectedIndex;
			ParameterValues4.Add(ParameterDiscreteValue33);
			source.DataDefinition.ParameterFields["@Type"].ApplyCurrentValues(ParameterValues4);
				
			ParameterDiscreteValue ParameterDiscreteValue34 = new ParameterDiscreteValue();
			ParameterDiscreteValue34.Value = Convert.ToInt32(this.DropDownList2.SelectedIndex)+1;
			ParameterValues4.Clear();
			ParameterValues4.Add(ParameterDiscreteValue34);
			source.DataDefinition.ParameterFields["@Order"].ApplyCurrentValues(ParameterValues4);

			

			return(source);

		}

		/// <summary>
		/// Checks run in order, and the first failure shows an alert, moves the cursor to the box
		/// and returns false. End product, end year and end month are required. Start year and
		/// start month are optional but validated when present. The start product number is not
		/// checked.
		/// </summary>
		private bool InspectData()
		{
			if(this.txtProduce2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert (this,"结束产品编号不能为空！");
				JSUtil.Focus (this,"document.all.txtProduce2");
				return false;
			}


			if(this.txtYear2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert (this,"结束年份不能为空！");
				JSUtil.Focus (this,"document.all.txtYear2");
				return false;
			}
			if(!IVUtil.InspectYear(this.txtYear2.Text.ToString().Trim()))
			{
				JSUtil.Alert (this,"年份输入错误！");
				JAUtil.Select (this,"document.all.txtYear2");
				return false;
			}

			if(this.txtMonth2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert (this,"结束月份不能为空！");
				JSUtil.Focus (this,"document.all.txtMonth2");
				return false;
			}
			if(!IVUtil.InspectMonth(this.txtMonth2.Text.ToString().Trim()))
			{
				JSUtil.Alert (this,"月份输入错误！");
				JAUtil.Select (this,"document.all.txtMonth2");
				return false;
			}

			if(txtYear1.Text!="" && !IVUtil.InspectYear(txtYear1.Text.Trim()))
			{
				JSUtil.Alert(this,"年份输入错误！");
				JAUtil.Select(this,"document.all.txtYear1");
				return false;
			}
			if(txtMonth1.Text!="" && !IVUtil.InspectMonth(txtMonth1.Text.Trim()))
			{
				JSUtil.Alert(this,"月份输入错误！");
				JAUtil.Select(this,"document.all.txtMonth1");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Validation must come first, because the HaveData methods call int.Parse on txtYear2 and
		/// txtMonth2 with no fallback.
		/// </summary>
		private void DealWithPrint()
		{

			if(!this.InspectData()) { return ;}

			DoPrint_Product();
		}

		#region 物料别，查询调用存储过程,检查所查询的记录是否存在

		/// <summary>
		/// 物料别，查询调用存储过程,检查所查询的记录是否存在
		/// </summary>
		/// <returns>布尔值[如果存在，返回真，否则返回假]</returns>
		private bool HaveData_placearea_CR11()
		{
			bool havedata=false;
			SqlDataReader dr;

			SqlCommand sqlComm= new SqlCommand("pr_product_print",sqlConnection1);

			sqlComm.CommandType=CommandType.StoredProcedure;

			// 类型
			sqlComm.Parameters.Add("@Type", SqlDbType.Int);
			sqlComm.Parameters["@Type"].Value=this.RadioButtonList1.SelectedIndex;

			// 依法
			sqlComm.Parameters.Add("@Order", SqlDbType.Int);
			sqlComm.Parameters["@Order"].Value=this.DropDownList2.SelectedIndex +1;

			// 起始物料编号
			sqlComm.Parameters.Add("@Produce1", SqlDbType.Char,20);
			sqlComm.Parameters["@Produce1"].Value=this.txtProduce1.Text;

			// 结束物料编号
			sqlComm.Parameters.Add("@Produce2", SqlDbType.Char,20);
			sqlComm.Parameters["@Produce2"].Value=this.txtProduce2.Text;

			// 起始月份
			sqlComm.Parameters.Add("@beginMonth", SqlDbType.SmallInt);
			// An empty start month sends 1. Otherwise the text is parsed, having already passed
			// IVUtil.InspectMonth.
			if(txtMonth1.Text.ToString().Equals(""))
			{
				sqlComm.Parameters["@beginMonth"].Value=1;
			}
			else
			{
				sqlComm.Parameters["@beginMonth"].Value=int.Parse(txtMonth1.Text);
			}


			// 结束月份
			sqlComm.Parameters.Add("@endmonth", SqlDbType.SmallInt);
			sqlComm.Parameters["@endmonth"].Value=int.Parse(this.txtMonth2.Text);

			// 起始年份
			sqlComm.Parameters.Add("@beginYear", SqlDbType.SmallInt);
			if(txtYear1.Text.ToString().Equals(""))
			{
				sqlComm.Parameters["@beginYear"].Value=1900;
			}
			else
			{
				sqlComm.Parameters["@beginYear"].Value=int.Parse(txtYear1.Text);
			}

			// 结束年份
			sqlComm.Parameters.Add("@endYear", SqlDbType.SmallInt);
			sqlComm.Parameters["@endYear"].Value=int.Parse(this.txtYear2.Text);



			// The connection is opened outside the try, so only a failure in ExecuteReader gets
			// the alert-and-close handling.
			sqlComm.Connection.Open();
			

			try
			{
				dr= sqlComm.ExecuteReader();
			}
			catch(Exception ewrwr)
			{
				JSUtil.Alert(this,ewrwr.Message.ToString() +"\n请检查[存储过程]存在后，再重试！");
				this.sqlConnection1.Close(); 
				return havedata;
			}

					
			// A single Read is enough, because only the existence of a row matters and no column
			// is read.
			if(dr.Read())
			{
				havedata=true;
			}

				
			dr.Close();
			sqlComm.Connection.Close();

			return havedata;

		}

		#endregion

		#region 业务员别，查询调用存储过程,检查所查询的记录是否存在

		/// <summary>
		/// 业务员别，查询调用存储过程,检查所查询的记录是否存在
		/// </summary>
		/// <returns>布尔值[如果存在，返回真，否则返回假]</returns>
		private bool HaveData_placearea_CR12()
		{
			bool havedata=false;
			SqlDataReader dr;

			SqlCommand sqlComm= new SqlCommand("pr_produce_Yewu",sqlConnection1);

			sqlComm.CommandType=CommandType.StoredProcedure;

			// 类型
			sqlComm.Parameters.Add("@Type", SqlDbType.Int);
			sqlComm.Parameters["@Type"].Value=this.RadioButtonList1.SelectedIndex;

			// 依法
			sqlComm.Parameters.Add("@Order", SqlDbType.Int);
			sqlComm.Parameters["@Order"].Value=this.DropDownList2.SelectedIndex +1;

			// 起始物料编号
			sqlComm.Parameters.Add("@Produce1", SqlDbType.Char,20);
			sqlComm.Parameters["@Produce1"].Value=this.txtProduce1.Text;

			// 结束物料编号
			sqlComm.Parameters.Add("@Produce2", SqlDbType.Char,20);
			sqlComm.Parameters["@Produce2"].Value=this.txtProduce2.Text;

			// 起始业务员编号
			sqlComm.Parameters.Add("@Saler1", SqlDbType.Char,20);
			sqlComm.Parameters["@Saler1"].Value=this.txtYewu1.Text;

			// 结束业务员编号
			sqlComm.Parameters.Add("@Saler2", SqlDbType.Char,20);
			sqlComm.Parameters["@Saler2"].Value=this.txtYewu2.Text;


			// 起始月份
			sqlComm.Parameters.Add("@beginMonth", SqlDbType.SmallInt);
			if(txtMonth1.Text.ToString().Equals(""))
			{
				sqlComm.Parameters["@beginMonth"].Value=1;
			}
			else
			{
				sqlComm.Parameters["@beginMonth"].Value=int.Parse(txtMonth1.Text);
			}


			// 结束月份
			sqlComm.Parameters.Add("@endmonth", SqlDbType.SmallInt);
			sqlComm.Parameters["@endmonth"].Value=int.Parse(this.txtMonth2.Text);

			// 起始年份
			sqlComm.Parameters.Add("@beginYear", SqlDbType.SmallInt);
			if(txtYear1.Text.ToString().Equals(""))
			{
				sqlComm.Parameters["@beginYear"].Value=1900;
			}
			else
			{
				sqlComm.Parameters["@beginYear"].Value=int.Parse(txtYear1.Text);
			}

			// 结束年份
			sqlComm.Parameters.Add("@endYear", SqlDbType.SmallInt);
			sqlComm.Parameters["@endYear"].Value=int.Parse(this.txtYear2.Text);



			sqlComm.Connection.Open();
			

			try
			{
				dr= sqlComm.ExecuteReader();
			}
			catch(Exception ewrwr)
			{
				JSUtil.Alert(this,ewrwr.Message.ToString() +"\n请检查[存储过程]存在后，再重试！");
				this.sqlConnection1.Close(); 
				return havedata;
			}

					
			if(dr.Read())
			{
				havedata=true;
			}

				
			dr.Close();
			sqlComm.Connection.Close();

			return havedata;

		}

		#endregion

		#region 客户别，查询调用存储过程,检查所查询的记录是否存在

		/// <summary>
		/// 客户别，查询调用存储过程,检查所查询的记录是否存在
		/// </summary>
		/// <returns>布尔值[如果存在，返回真，否则返回假]</returns>
		private bool HaveData_placearea_CR13()
		{
			bool havedata=false;
			SqlDataReader dr;

			SqlCommand sqlComm= new SqlCommand("pr_produce_Kehu",sqlConnection1);

			sqlComm.CommandType=CommandType.StoredProcedure;

			// 类型
			sqlComm.Parameters.Add("@Type", SqlDbType.Int);
			sqlComm.Parameters["@Type"].Value=this.RadioButtonList1.SelectedIndex;

			// 依法
			sqlComm.Parameters.Add("@Order", SqlDbType.Int);
			sqlComm.Parameters["@Order"].Value=this.DropDownList2.SelectedIndex +1;

			// 起始物料编号
			sqlComm.Parameters.Add("@Produce1", SqlDbType.Char,20);
			sqlComm.Parameters["@Produce1"].Value=this.txtProduce1.Text;

			// 结束物料编号
			sqlComm.Parameters.Add("@Produce2", SqlDbType.Char,20);
			sqlComm.Parameters["@Produce2"].Value=this.txtProduce2.Text;

			// 起始客户编号
			sqlComm.Parameters.Add("@Saler1", SqlDbType.Char,20);
			sqlComm.Parameters["@Saler1"].Value=this.txtYewu1.Text;

			// 结束客户编号
			sqlComm.Parameters.Add("@Saler2", SqlDbType.Char,20);
			sqlComm.Parameters["@Saler2"].Value=this.txtYewu2.Text;

			// 起始月份
			sqlComm.Parameters.Add("@beginMonth", SqlDbType.SmallInt);
			if(txtMonth1.Text.ToString().Equals(""))
			{
				sqlComm.Parameters["@beginMonth"].Value=1;
			}
			else
			{
				sqlComm.Parameters["@beginMonth"].Value=int.Parse(txtMonth1.Text);
			}


			// 结束月份
			sqlComm.Parameters.Add("@endmonth", SqlDbType.SmallInt);
			sqlComm.Parameters["@endmonth"].Value=int.Parse(this.txtMonth2.Text);

			// 起始年份
			sqlComm.Parameters.Add("@beginYear", SqlDbType.SmallInt);
			if(txtYear1.Text.ToString().Equals(""))
			{
				sqlComm.Parameters["@beginYear"].Value=1900;
			}
			else
			{
				sqlComm.Parameters["@beginYear"].Value=int.Parse(txtYear1.Text);
			}

			// 结束年份
			sqlComm.Parameters.Add("@endYear", SqlDbType.SmallInt);
			sqlComm.Parameters["@endYear"].Value=int.Parse(this.txtYear2.Text);



			sqlComm.Connection.Open();
			

			try
			{
				dr= sqlComm.ExecuteReader();
			}
			catch(Exception ewrwr)
			{
				JSUtil.Alert(this,ewrwr.Message.ToString() +"\n请检查[存储过程]存在后，再重试！");
				this.sqlConnection1.Close(); 
				return havedata;
			}

					
			if(dr.Read())
			{
				havedata=true;
			}

				
			dr.Close();
			sqlComm.Connection.Close();

			return havedata;

		}

		#endregion

		#region 地区别，查询调用存储过程,检查所查询的记录是否存在

		/// <summary>
		/// 地区别，查询调用存储过程,检查所查询的记录是否存在
		/// </summary>
		/// <returns>布尔值[如果存在，返回真，否则返回假]</returns>
		private bool HaveData_placearea_CR14()
		{
			bool havedata=false;
			SqlDataReader dr;

			SqlCommand sqlComm= new SqlCommand("pr_produce_Diqu",sqlConnection1);

			sqlComm.CommandType=CommandType.StoredProcedure;

			// 类型
			sqlComm.Parameters.Add("@Type", SqlDbType.Int);
			sqlComm.Parameters["@Type"].Value=this.RadioButtonList1.SelectedIndex;

			// 依法
			sqlComm.Parameters.Add("@Order", SqlDbType.Int);
			sqlComm.Parameters["@Order"].Value=this.DropDownList2.SelectedIndex +1;

			// 起始物料编号
			sqlComm.Parameters.Add("@Produce1", SqlDbType.Char,20);
			sqlComm.Parameters["@Produce1"].Value=this.txtProduce1.Text;

			// 结束物料编号
			sqlComm.Parameters.Add("@Produce2", SqlDbType.Char,20);
			sqlComm.Parameters["@Produce2"].Value=this.txtProduce2.Text;

			// 起始地区编号
			sqlComm.Parameters.Add("@Saler1", SqlDbType.Char,20);
			sqlComm.Parameters["@Saler1"].Value=this.txtYewu1.Text;

			// 结束地区编号
			sqlComm.Parameters.Add("@Saler2", SqlDbType.Char,20);
			sqlComm.Parameters["@Saler2"].Value=this.txtYewu2.Text;
			
			// 起始月份
			sqlComm.Parameters.Add("@beginMonth", SqlDbType.Int);
			if(txtMonth1.Text.ToString().Equals(""))
			{
				sqlComm.Parameters["@beginMonth"].Value=1;
			}
			else
			{
				sqlComm.Parameters["@beginMonth"].Value=int.Parse(txtMonth1.Text);
			}


			// 结束月份
			sqlComm.Parameters.Add("@endmonth", SqlDbType.Int);
			sqlComm.Parameters["@endmonth"].Value=int.Parse(this.txtMonth2.Text);

			// 起始年份
			sqlComm.Parameters.Add("@beginYear", SqlDbType.Int);
			if(txtYear1.Text.ToString().Equals(""))
			{
				sqlComm.Parameters["@beginYear"].Value=1900;
			}
			else
			{
				sqlComm.Parameters["@beginYear"].Value=int.Parse(txtYear1.Text);
			}

			// 结束年份
			sqlComm.Parameters.Add("@endYear", SqlDbType.Int);
			sqlComm.Parameters["@endYear"].Value=int.Parse(this.txtYear2.Text);

			sqlComm.Connection.Open();
			

			try
			{
				dr= sqlComm.ExecuteReader();
			}
			catch(Exception ewrwr)
			{
				JSUtil.Alert(this,ewrwr.Message.ToString() +"\n请检查[存储过程]存在后，再重试！");
				this.sqlConnection1.Close(); 
				return havedata;
			}

					
			if(dr.Read())
			{
				havedata=true;
			}

				
			dr.Close();
			sqlComm.Connection.Close();

			return havedata;

		}

		#endregion
		
		/// <summary>
		/// 物料别——打印
		/// </summary>
		private void DoPrint_Product()
		{
			CrystalDecisions.CrystalReports.Engine.ReportDocument rd = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
			switch(this.DropDownList1.SelectedIndex)
			{
					//物料别
				case 0:
					if (!HaveData_placearea_CR11())
					{
						JSUtil.Alert(this, "查询条件内无数据可供打印！");
						return ;
					}
					// The report path is resolved from the application root, so the .rpt files
					// must sit under SalesOrder/Statistics in the deployed site.
					rd.Load(Server.MapPath(Request.ApplicationPath+"/SalesOrder/Statistics/placeproduct_CR1-1.rpt"));
					rd=SetParameters(rd);
					break;
				case 1:
					if (!HaveData_placearea_CR12())
					{
						JSUtil.Alert(this, "查询条件内无数据可供打印！");
						return ;
					}
					rd.Load(Server.MapPath(Request.ApplicationPath+"/SalesOrder/Statistics/placeproduct_CR1-2.rpt"));
					rd=SetParameters(rd);
					break;
				case 2:
					if (!HaveData_placearea_CR13())
					{
						JSUtil.Alert(this, "查询条件内无数据可供打印！");
						return ;
					}
					rd.Load(Server.MapPath(Request.ApplicationPath+"/SalesOrder/Statistics/placeproduct_CR1-3.rpt"));
					rd=SetParameters(rd);
					break;
				case 3:
					if (!HaveData_placearea_CR14())
					{
						JSUtil.Alert(this, "查询条件内无数据可供打印！");
						return ;
					}
					rd.Load(Server.MapPath(Request.ApplicationPath+"/SalesOrder/Statistics/placeproduct_CR1-4.rpt"));
					rd=SetParameters(rd);
					break;
			}

			// The print page is expected to pick up the report through Session["reportSource"].
			// Response.Redirect ends this request, so nothing after it runs.
			Session["reportSource"]=rd;
			Response.Redirect (UIUtil.GetCommonPagePath (Request)+ "/Print/Default.htm");
		}

		#region 业务员隐藏，不可用
		
		/// <summary>
		/// 业务员隐藏，不可用
		/// </summary>
		private void InEnabledDepartmentID()
		{
			this.LabelYewu1.Enabled=false;
			this.LabelYewu2.Enabled=false;

			this.txtYewu1.Enabled=false;
			this.txtYewu2.Enabled=false;
		}

		#endregion
		
		#region 业务员显示，可用
		
		/// <summary>
		/// 业务员显示，可用
		/// </summary>
		private void EnabledDepartmentID()
		{
			this.LabelYewu1.Enabled=true;
			this.LabelYewu2.Enabled=true;

			this.txtYewu1.Enabled=true;
			this.txtYewu2.Enabled=true;
		}
		#endregion
		#endregion

		#region 工具条按钮的统一处理
		/// <summary>
		/// Buttons are identified by comparing sender.ToString() with fixed strings such as
		/// "ToolbarButton - btnOK", so renaming a toolbar button stops its branch from matching.
		/// For help, a static page under help/ is tried first, then the database help page if
		/// DBUtil.IsHelpExists agrees, and otherwise message 1400 from ZenberiaDataBase.Info is
		/// shown.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// 根据当前单击的按钮名称来转向执行不同的操作过程
			// 退出
			if(sender.ToString()=="ToolbarButton - btnExit") 
			{
				JSUtil.CloseParent(this);
				return;
			}

			// 打印
			if(sender.ToString()=="ToolbarButton - btnOK") 
			{
				this.DealWithPrint();
				return;
			}

			// 帮助
			if(sender.ToString()=="ToolbarButton - btnHelp") 
			{
				if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\SalesOrder\\Statistics\\placeproduct_main.htm"))
				{
					JSUtil.OpenIEWindowRight (this,Request.ApplicationPath + "/help/SalesOrder/Statistics/placeproduct_main.htm",250);  
				}
				else
				{
					if(DBUtil.IsHelpExists ("SalesOrder/Statistics/placeproduct_main.aspx"))
					{
						JSUtil.OpenIEWindowRight (this,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=SalesOrder/Statistics/placeproduct_main.aspx",250);  
					}
					else
					{
						ZenberiaDataBase zenberiaDataBase=new ZenberiaDataBase ();
						JSUtil.Alert(this, zenberiaDataBase.Info (1400));
					}
				}
				return ;
			}
		}
		#endregion

		#region 当下拉菜单项发生变化时

		/// <summary>
		/// Keeps the enabled filter boxes in line with the grouping that DoPrint_Product will use:
		/// index 0 has no second range, 1 has salesperson, 2 has client plus money, and 3 has area.
		/// Only the label text changes between 1–3, and the underlying boxes stay txtYewu1/2.
		/// Enabled is kept in view state, so these settings persist across postbacks.
		/// </summary>
		private void DropDownList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch(this.DropDownList1.SelectedIndex)
			{
				//物料别
				case 0:
					// 业务员
					this.InEnabledDepartmentID();

					this.LabelMoney.Enabled=false;
					this.txtMoney.Enabled=false;
					break;
					// 业务员别
				case 1:
					// 业务员
					this.EnabledDepartmentID();
							
					this.LabelYewu1.Text="起始 业务员编号";
					this.LabelYewu2.Text="结束 业务员编号";

					this.LabelMoney.Enabled=false;
					this.txtMoney.Enabled=false;

					break;
					// 客户别
				case 2:
					// 业务员
					this.LabelYewu1.Enabled=true;
					this.LabelYewu2.Enabled=true;

					this.txtYewu1.Enabled=true;
					this.txtYewu2.Enabled=true;

					this.LabelYewu1.Text="起始 客户编号";
					this.LabelYewu2.Text="结束 客户编号";

					this.LabelMoney.Enabled=true;
					this.txtMoney.Enabled=true;

					break;
				case 3:
					// 业务员
					this.LabelYewu1.Enabled=true;
					this.LabelYewu2.Enabled=true;

					this.txtYewu1.Enabled=true;
					this.txtYewu2.Enabled=true;

					this.LabelYewu1.Text="起始 地区编号";
					this.LabelYewu2.Text="结束 地区编号";

					this.LabelMoney.Enabled=false;
					this.txtMoney.Enabled=false;

					break;
			}
		}

		#endregion

		/// <summary>
		/// Init runs on every request, before view state is restored. It sets the index-0 state,
		/// and on postbacks any Enabled values saved by DropDownList1_SelectedIndexChanged then
		/// override it. The ondblclick attribute links txtMoney to the client function
		/// DblClickCurrency, whose result comes back through Session["Currency"] in
		/// Text_OnDlbClick.
		/// </summary>
		private void placeproduct_main_Init(object sender, System.EventArgs e)
		{
			// 物料别——业务员
			this.InEnabledDepartmentID();

			// 设置币种双击时，调入功能
			this.txtMoney.Attributes.Add("OnDblClick","DblClickCurrency()");
		}

	}
}
