/*
 * Fills read-only boxes with a train's two times taken from Session["thingNumber"]. From them it
 * computes the running time in hours and minutes, adding 24 hours for each day in Session["Day"].
 * Price then picks fare columns by Session["TypeName"] and reads the first fare row whose distance
 * covers Session["DMeter"]. It splits that row's comma-separated strings across TextBox4 to
 * TextBox10.
 */
namespace brametra.Office.publicInfo
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;

	/// <summary>
	///		TrainTransport_Particular_Query_top 的摘要说明。
	/// </summary>
	public class TrainTransport_Particular_Query_top : System.Web.UI.Page
	{
		protected DataTable theDTableda = new DataTable();
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.WebControls.TextBox TextBox6;
		protected System.Web.UI.WebControls.TextBox TextBox9;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox7;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox5;
		protected System.Web.UI.WebControls.TextBox TextBox8;
		protected System.Web.UI.WebControls.TextBox TextBox10;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label Label14;
	
		private void Page_Load(object sender, System.EventArgs e)
		{	
			//-----------------上方右边列表显示起始时间和运行时间----------------------------

			//去掉TEXTBOX的编辑功能//
			for(int i=1;i<=10;i++)								
			{
				((System.Web.UI.WebControls.TextBox)Page.FindControl("TextBox"+i.ToString())).ReadOnly=true;
			}
			

			//// 当前车次是否存在//
			if (Session["thingNumber"]!=null)
			{
				// ddd stays empty when Session["Day"] is missing, so the text shows only minutes
				// and the borrow of an hour below is skipped.
				string ddd="";
				string mmm="";
				// The session value must be a string array; element 0 fills TextBox1 and element 1
				// fills TextBox2.
				this.TextBox1.Text=((string[])Session["thingNumber"])[0].ToString();
				this.TextBox2.Text=((string[])Session["thingNumber"])[1].ToString();
				//运行时间小时部分//
				if(Session["Day"] != null)
				{
					// TextBox2 carries a prefix before its hour. The code skips 2 characters of it
					// when Day is "0" and 3 otherwise. Each branch handles whether either time has
					// a minute part after ":". For example, TextBox1 "8:15" and TextBox2's hour
					// "14" give ddd = 6.
					if (Session["Day"].ToString() =="0")
					{
						if(TextBox2.Text.IndexOf(":")==-1 && TextBox1.Text.IndexOf(":")==-1)
						{
							ddd = (int.Parse(TextBox2.Text.ToString().Substring(2))-int.Parse(TextBox1.Text.ToString())).ToString();
						}										
						else if(TextBox2.Text.IndexOf(":")==-1)
						{
							ddd=(int.Parse(TextBox2.Text.ToString().Substring(2))-int.Parse(TextBox1.Text.Substring(0,TextBox1.Text.IndexOf(":")))).ToString();
						}
						else if(TextBox1.Text.IndexOf(":")==-1)
						{
							ddd=(int.Parse(TextBox2.Text.Substring(2,TextBox2.Text.IndexOf(":")-2))-int.Parse(TextBox1.Text.ToString())).ToString();
						}
						else
						{
							ddd=(int.Parse(TextBox2.Text.Substring(2,TextBox2.Text.IndexOf(":")-2))-int.Parse(TextBox1.Text.Substring(0,TextBox1.Text.IndexOf(":")))).ToString();
						}
					}
					else 
					{
						if(TextBox2.Text.IndexOf(":")==-1 && TextBox1.Text.IndexOf(":")==-1)
						{
							ddd = (int.Parse(TextBox2.Text.ToString().Substring(3))-int.Parse(TextBox1.Text.ToString())).ToString();
						}										
						else if(TextBox2.Text.IndexOf(":")==-1)
						{
							ddd=(int.Parse(TextBox2.Text.ToString().Substring(3))-int.Parse(TextBox1.Text.Substring(0,TextBox1.Text.IndexOf(":")))).ToString();
						}
						else if(TextBox1.Text.IndexOf(":")==-1)
						{
							ddd=(int.Parse(TextBox2.Text.Substring(3,TextBox2.Text.IndexOf(":")-3))-int.Parse(TextBox1.Text.ToString())).ToString();
						}
						else
						{
							ddd=(int.Parse(TextBox2.Text.Substring(3,TextBox2.Text.IndexOf(":")-3))-int.Parse(TextBox1.Text.Substring(0,TextBox1.Text.IndexOf(":")))).ToString();
						}
						// For example, Day 1, TextBox1 "20:50" and TextBox2's hour "06" give 6 -
						// 20 = -14, plus 24, so ddd = 10.
						ddd = (int.Parse(ddd)+int.Parse(Session["Day"].ToString())*24).ToString(); 
					}			
				}
				//运行时间分钟部分//
				if(TextBox2.Text.IndexOf(":")==-1 && TextBox1.Text.IndexOf(":")==-1)
				{
					mmm = "0";
				}																				
				else if(TextBox2.Text.IndexOf(":")==-1)
				{
					mmm = (int.Parse(TextBox1.Text.Substring(TextBox1.Text.IndexOf(":")+1))*(-1)).ToString();
				}
				else if(TextBox1.Text.IndexOf(":")==-1)
				{
					mmm=int.Parse(TextBox2.Text.Substring(TextBox2.Text.IndexOf(":")+1)).ToString();
				}
				else
				{
					mmm=(int.Parse(TextBox2.Text.Substring(TextBox2.Text.IndexOf(":")+1))-int.Parse(TextBox1.Text.Substring(TextBox1.Text.IndexOf(":")+1))).ToString();
				}

				// Negative minutes borrow an hour. Continuing the example, the minutes 10 - 50 =
				// -40 become 20 and ddd becomes 9, which shows "9小时20分钟".
				if(int.Parse(mmm)<0)
				{
					if(ddd!="")
					{
						ddd = (int.Parse(ddd)-1).ToString();
					}
					mmm = (int.Parse(mmm)+60).ToString();
				}

				this.TextBox3.Text=ddd+"小时"+mmm+"分钟";
			}
			//-----------------上方右边列表显示起始时间和运行时间----------------------------
			Price();
		}
		
		/// <summary>
		/// Each train type maps to one pair of fare columns: a seat fare column and a sleeper fare
		/// column.
		/// </summary>
		private void Price()		//各种类的价格
		{
			string PriceCmd="";
			if(Session["TypeName"]!=null)
			{
				if(Session["TypeName"].ToString().Trim()=="空调快速"||Session["TypeName"].ToString().Trim()=="空调特快")	
				{
					PriceCmd+=" select top 1  空调特快,空调特快卧铺 ";
				}
				if(Session["TypeName"].ToString().Trim()=="空调普快")	
				{
					PriceCmd+=" select  top 1 空调普快,空调普快卧铺 ";
				}
				// These two types never query the database: their boxes are filled with "无" and
				// the method returns at once. As a result, the single-column SELECT built here is
				// never executed.
				if(Session["TypeName"].ToString().Trim()=="空调普慢"||Session["TypeName"].ToString().Trim()=="普慢")	
				{
					PriceCmd+=" select  top 1 普慢卧铺 ";
					TextBox4.Text="";
					this.TextBox5.Text="无";
					TextBox6.Text="无";
					TextBox7.Text="无";
					TextBox8.Text="无";
					TextBox9.Text="无";
					TextBox10.Text="无";
					return;
				}
				if(Session["TypeName"].ToString().Trim()=="快速"||Session["TypeName"].ToString().Trim()=="特快")	
				{
					PriceCmd+=" select  top 1 特快,特快卧铺 ";
				}
				if(Session["TypeName"].ToString().Trim()=="普快")	
				{
				PriceCmd+=" select  top 1 普快,普快卧铺 ";
				}
			}
			// An unknown or missing type leaves PriceCmd empty, so no query runs and the boxes
			// keep whatever they hold.
			if(PriceCmd=="")
			{
				return;
			}
			PriceCmd+="  FROM  协同办公_类别价格";
			if(Session["DMeter"]==null)
			{
				return;
			}
			// Rows are ordered by distance ascending and only the top row is taken. The result is
			// the smallest distance bracket at or above DMeter.
			PriceCmd+=string.Format(" WHERE 公里数 > ='{0}' order by 公里数 ",Session["DMeter"].ToString().Replace("'","''"));
			DBZenberia theDB= new DBZenberia();
			theDB.ExecuteSelectCommand(PriceCmd,"仓储库存_平均成本");
			theDTableda.Clear();
			theDTableda=theDB.theDataSet.Tables["仓储库存_平均成本"];
			if(theDTableda==null || theDTableda.Rows.Count==0)
			{
				return;
			}

			// Column 0 holds two prices separated by a comma. For example, "45,52" puts 45 in
			// TextBox4 and 52 in TextBox5.
			string str1=theDTableda.Rows[0][0].ToString();					//去卧同价
			this.TextBox4.Text=str1.Substring(0,str1.IndexOf(","));		//无卧价格
			this.TextBox5.Text=str1.Substring(str1.IndexOf(",")+1);			//有卧价格

			// Each step takes the text before the next comma and drops it from str2. Filling
			// TextBox6 to TextBox10 therefore needs at least five commas in the value. A value
			// with no comma at all shows "无" in every sleeper box.
			string str2=theDTableda.Rows[0][1].ToString();					//卧铺分价
			if (str2.IndexOf(",")==-1)										//无卧铺分价
			{
				TextBox6.Text="无";
				TextBox7.Text="无";
				TextBox8.Text="无";
				TextBox9.Text="无";
				TextBox10.Text="无";
			}
			else
			{
				TextBox6.Text=str2.Substring(0,str2.IndexOf(","));			//上卧中，下卧。。
				str2=str2.Substring(str2.IndexOf(",")+1);							
				TextBox7.Text=str2.Substring(0,str2.IndexOf(","));
				str2=str2.Substring(str2.IndexOf(",")+1);							
				TextBox8.Text=str2.Substring(0,str2.IndexOf(","));
				str2=str2.Substring(str2.IndexOf(",")+1);							
				TextBox9.Text=str2.Substring(0,str2.IndexOf(","));
				str2=str2.Substring(str2.IndexOf(",")+1);							
				TextBox10.Text=str2.Substring(0,str2.IndexOf(","));
			}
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	
	}
}
