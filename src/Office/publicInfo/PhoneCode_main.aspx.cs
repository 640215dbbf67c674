/*
 * Lists rows of the 协同办公_邮编区号 table in a DataGridPro grid. The Init handler picks the field names
 * into strShowFields and adds one bound column per field. Page_Load then uses those names to build
 * SQL: all distinct rows on a first request, or a filter, search or show-all run chosen by the
 * query-string Event, with the text taken from Session["EventArg"]. Every query limits 省份 to a
 * fixed list that Session["btnToolbar"] picks, and the result is bound through one of the two
 * ShowDataGrid overloads.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using brametra.CustomControl;

namespace brametra.Office.publicInfo
{
	/// <summary>
	/// Summary description for PhoneCode_main.
	/// </summary>
	public class PhoneCode_main : System.Web.UI.Page
	{
		/// <summary>
		/// Filled by PhoneCode_main_Init before Page_Load runs, so every query builder here can
		/// rely on it being set.
		/// </summary>
		protected string[] strShowFields;	//记录屏幕显示的字段名
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected DataGridPro DataGridPro1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here

			if(!IsPostBack)
			{
				ShowAll();
			}

			// On a first request that also carries Event, ShowAll runs first and then the chosen
			// handler, so the grid is bound twice and the later binding is what shows.
			if(Request.QueryString["Event"]!=null)
			{						
				switch( Request.QueryString["Event"].ToString())
				{
					case "Filter" :
						ShowFilterResult();
						Session["Event"]=null;
						break;
					case "Search" :
						ShowSearchResult();
						Session["Event"]=null;
						break;
					case "ShowAll" :
						ShowAll();	
						Session["Event"]=null;
						break;
				}	
				// Pointing the form's action at the bare page drops the query string, so a later
				// postback carries no Event and the handler does not run again.
				JSUtil.ExecuteBlock(this,"document.PhoneCode_main.action = 'PhoneCode_main.aspx'");
			}
						
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent has to come before this call, because it attaches
			// PhoneCode_main_Init to the Init event that base.OnInit raises.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.PhoneCode_main_Init);

		}
		#endregion		

		private void ShowAll()
		{
			string commandText;
			// With the three fields set in Init, this builds "select distinct 省份,地区名称,区号", and
			// distinct drops duplicate rows.
			commandText = "select distinct " + strShowFields[0];
			for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
			{
				commandText = commandText + "," + strShowFields[i];			
			}

			commandText = commandText + "  from  协同办公_邮编区号 ";

			// When btnToolbar is null or holds any other value, no where clause is added and every
			// row of the table is listed.
			if(Session["btnToolbar"]!=null)         
			{
				if(Session["btnToolbar"].ToString() =="中国")
				{
					commandText = commandText + "where 省份 in ('安徽','河南','河北','湖南','湖北','江西','黑龙江','上海','广东','广西','北京','天津'";
					commandText = commandText + ",'甘肃','云南','海南','贵州','福建','辽宁','江苏','吉林','内蒙古','宁夏','青海','山东'";
					commandText = commandText + ",'四川','陕西','山西','台湾','香港','澳门','新疆','西藏','浙江','重庆')";
				}
				if(Session["btnToolbar"].ToString() =="国际")
				{					
					commandText = commandText + "where 省份 in ('大洋洲','非洲','亚洲','欧洲','美洲')";
				}
			}
			commandText = commandText + "  order by 省份";

			DBZenberia db_Zenberia = new DBZenberia();
			// The result table is stored under this name in theDataSet and read back by the same
			// name on the next line, so the two strings must match.
			db_Zenberia.ExecuteSelectCommand(commandText,"销售订单_地区商品");
			DataTable dt= db_Zenberia.theDataSet.Tables["销售订单_地区商品"];  

			ShowDataGrid(dt);
		}

		private void ShowDataGrid(DataTable DT)
		{
			DataGridPro1.DataSource= DT;			
			DataGridPro1.DataBind();
		}

		private void ShowFilterResult()
		{
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			sqlCommand1.CommandText = "select " + strShowFields[0];
			for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText = sqlCommand1.CommandText + "," + strShowFields[i];			
			}

			sqlCommand1.CommandText = sqlCommand1.CommandText + " from  协同办公_邮编区号  ";

			if(Session["btnToolbar"]!=null)         
			{
				if(Session["btnToolbar"].ToString() =="中国")
				{
					sqlCommand1.CommandText = sqlCommand1.CommandText + "where 省份 in ('安徽','河南','河北','湖南','湖北','江西','黑龙江','上海','广东','广西','北京','天津'";
					sqlCommand1.CommandText = sqlCommand1.CommandText + ",'甘肃','云南','海南','贵州','福建','辽宁','江苏','吉林','内蒙古','宁夏','青海','山东'";
					sqlCommand1.CommandText = sqlCommand1.CommandText + ",'四川','陕西','山西','台湾','香港','澳门','新疆','西藏','浙江','重庆')";
				}
				if(Session["btnToolbar"].ToString() =="国际")
				{					
					sqlCommand1.CommandText = sqlCommand1.CommandText + "where 省份 in ('大洋洲','非洲','亚洲','欧洲','美洲')";
				}
			}


			// The filter text from the session goes through DBUtil.ParameterizeFilter together
			// with this command, and the text it returns is placed in parentheses.
			sqlCommand1.CommandText = sqlCommand1.CommandText + "and (" + DBUtil.ParameterizeFilter(Session["EventArg"].ToString(), sqlCommand1) + ")";
			sqlConnection1.Open();
			SqlDataReader dreader;
			// If the query fails, the connection is closed, an alert is shown and the method
			// returns, leaving the grid as it was and Session["EventArg"] still set.
			try
			{
				dreader = sqlCommand1.ExecuteReader();
			}
			catch
			{
				sqlConnection1.Close();
				JSUtil.Alert(this,"筛选字符串格式错误！");
				return;
			}

			// The reader stays open until DataBind has read it, so it is closed only after
			// binding, and the connection after that.
			ShowDataGrid(dreader);
			dreader.Close();
			Session["EventArg"]=null;
			sqlConnection1.Close();
		}

		private void ShowSearchResult()
		{
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			sqlCommand1.CommandText = "select " + strShowFields[0];
			for(int i=1;i<=strShowFields.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText = sqlCommand1.CommandText + "," + strShowFields[i];			
			}

			sqlCommand1.CommandText = sqlCommand1.CommandText + " from  协同办公_邮编区号 ";

			if(Session["btnToolbar"]!=null)         
			{
				if(Session["btnToolbar"].ToString() =="中国")
				{
					sqlCommand1.CommandText = sqlCommand1.CommandText + " where 省份 in ('安徽','河南','河北','湖南','湖北','江西','黑龙江','上海','广东','广西','北京','天津'";
					sqlCommand1.CommandText = sqlCommand1.CommandText + ",'甘肃','云南','海南','贵州','福建','辽宁','江苏','吉林','内蒙古','宁夏','青海','山东'";
					sqlCommand1.CommandText = sqlCommand1.CommandText + ",'四川','陕西','山西','台湾','香港','澳门','新疆','西藏','浙江','重庆')";
				}
				if(Session["btnToolbar"].ToString() =="国际")
				{					
					sqlCommand1.CommandText = sqlCommand1.CommandText + "where 省份 in ('大洋洲','非洲','亚洲','欧洲','美洲')";
				}
			}			

			sqlCommand1.CommandText = sqlCommand1.CommandText + " and ( ";
			// The loop stops one field short of the last, and the next line adds the final term
			// without a trailing "or". With text x this gives "省份 = 'x' or 地区名称 = 'x' or 区号 =
			// 'x'". Doubling quotes turns O'Neil into O''Neil inside the literal.
			for(int i=0;i<strShowFields.GetUpperBound(0); i++)
			{
				sqlCommand1.CommandText = sqlCommand1.CommandText + strShowFields[i] + " = '"+  Session["EventArg"].ToString().Replace("'", "''") + "' or ";
			}
			sqlCommand1.CommandText = sqlCommand1.CommandText + strShowFields[2] + " = '"+ Session["EventArg"].ToString().Replace("'", "''") + "'";
			sqlCommand1.CommandText = sqlCommand1.CommandText + ")";
			sqlConnection1.Open();
			SqlDataReader dreader;
			try
			{
				dreader = sqlCommand1.ExecuteReader();
			}
			catch
			{
				sqlConnection1.Close();
				JSUtil.Alert(this,"搜索字符串格式错误！");
				return;
			}

			ShowDataGrid(dreader);
			dreader.Close();	
			sqlConnection1.Close();
			Session["EventArg"]=null;
		}

		/// <summary>
		/// The overload that takes an open reader, used by the filter and search paths. ShowAll
		/// binds a DataTable through the other overload.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}

		private void PhoneCode_main_Init(object sender, System.EventArgs e)
		{		
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.Align = DataGridPro.GridAlign.Full;
			DataGridPro1.szColumnsWidth="100,100,100,100,100";
			// 国际和中国的显示字段所对应的strShowFields[i]；the top frame sets btnToolbar on its first load, which
			// may come after this frame's, and until then the 中国 fields are shown
			{
				// Convert.ToString turns a missing session value into a string without throwing,
				// so that case falls to the else branch.
				if(Convert.ToString(Session["btnToolbar"])=="国际")
				{
					strShowFields = new string[3];
					strShowFields[0] = "省份";
					strShowFields[1] = "地区名称";
					strShowFields[2] = "区号";
				}
				else
				{
					strShowFields = new string[3];
					strShowFields[0] = "省份";
					strShowFields[1] = "地区名称";
					strShowFields[2] = "区号";
				}	

			}
		
			// Adds one BoundColumn per field, with the column name as both the header and the data
			// field, so the grid shows exactly the selected columns.
			for(int i=0;i<=strShowFields.GetUpperBound(0);i++)
			{
				BoundColumn boundCol = new BoundColumn();
				boundCol.HeaderText = strShowFields[i];
				boundCol.DataField = strShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add(boundCol);
			}
		}

	}
}
