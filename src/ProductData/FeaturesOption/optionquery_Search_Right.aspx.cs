/*
 * Lists option codes from 特征选项_选项编号 in a grid with a leading checkbox column, and passes a ticked
 * row's code back through Session["Checked"], which optionquery_middle copies into text box 3 or
 * 4. The Init handler rebuilds the columns from Session["ShowFields"] on every request. Page_Load
 * then reads the posted checkboxes before ShowSlected reloads the code-length rule and rebinds the
 * grid, filtered by the PdefineID query string. The one connection field is opened and closed
 * inside each database step, so those steps run one after another.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using System.Data.SqlClient;

namespace brametra.ProductData.FeaturesOption
{
	/// <summary>
	/// Search_Right 的摘要说明。
	/// </summary>
	public class optionquery_Search_right : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		protected SqlConnection sqlConnection1 = new	SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);																											
		/// <summary>
		/// Row 0 is [0,0]; row n holds level n's code length and the total code length through
		/// level n.
		/// </summary>
		private int[][] arrEncodeRule;   // 编码规则

		private class TemplateCheckBox: ITemplate
		{
			public CheckBox ckSet;
			public void InstantiateIn(Control container)
			{
				ckSet= new CheckBox();
				ckSet.ID = "ckSet";

				ckSet.AutoPostBack = true;

				container.Controls.Add(ckSet);
			}
		}
		private void AttatchCheckBoxEvent()
		{
			for( int nLoop = 0; nLoop < DataGridPro1.theDataGrid.Items.Count; nLoop ++ )
			{
				CheckBox cbSelected;
				// The checkbox column is inserted at index 0 and holds one control, so
				// Cells[0].Controls[0] is the checkbox and Cells[1] is the first field in
				// ShowFields.
				cbSelected = (CheckBox) DataGridPro1.theDataGrid.Items[nLoop].Cells[0].Controls[0];

				if ( cbSelected.Checked )
				{
					string strX=null;
					// Appending to null yields just the trimmed text. Each ticked row writes the
					// same session key, so when several are ticked the last one in grid order
					// remains.
					strX += DataGridPro1.theDataGrid.Items[nLoop].Cells[1].Text.ToString().Trim();
					Session.Add("Checked",strX);
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
					JSUtil.CloseWindow(this);
				}
			}
			
		}

		private void GetEncodeRule_FLBH()
		{	// 获得编码规则
			string FLBH_Encode_Rule = "" ;
            SqlCommand  sqlCommand1 =new SqlCommand();
            sqlCommand1.Connection =sqlConnection1;
            sqlCommand1.CommandText = "Select  设置值  from  系统数据_参数规则  where  (参数编号='234')";
            sqlConnection1.Open();
            SqlDataReader dReader = sqlCommand1.ExecuteReader();
            if(dReader.Read())
            {
                FLBH_Encode_Rule = dReader[0].ToString(); 
            }

			/////////////////////////////////////////////////////////
			arrEncodeRule = new int[FLBH_Encode_Rule.Length + 1][] ;
			for(int nLoop = 0; nLoop < FLBH_Encode_Rule.Length + 1; nLoop ++ )
				arrEncodeRule[nLoop] = new int[2] ;

			arrEncodeRule[0][0] = 0 ;
			arrEncodeRule[0][1] = 0 ;
			// Each rule character is one level's length as a digit, and the second column sums
			// them as it goes. Example: rule "233" gives rows [0,0], [2,2], [3,5], [3,8].
			for(int nLoop = 1; nLoop < FLBH_Encode_Rule.Length + 1; nLoop ++ )
			{
				arrEncodeRule[nLoop][0] = FLBH_Encode_Rule[nLoop-1]-'0' ;
				arrEncodeRule[nLoop][1] = arrEncodeRule[nLoop-1][1] 
					+ arrEncodeRule[nLoop][0] ;
			}

            dReader.Close();
            sqlConnection1.Close();		
		}

		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource = dreader;
			DataGridPro1.DataBind();
		}
		
		/// <summary>
		/// The query lists only codes no longer than arrEncodeRule[Length-2][1], the total through
		/// the second-last level. That limit is 5 for rule "233", so 8-character codes never
		/// appear. Row Length-3 is read as well, so the rule needs at least two digits.
		/// </summary>
		private void ShowSlected()
		{
            GetEncodeRule_FLBH();
            string[] arr_ShowFields;
			// 获得显示字段
			if(Session["ShowFields"] == null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			// 获得要显示的字段
			arr_ShowFields = (string[])Session["ShowFields"];
			// 构造查询语句
            SqlCommand sqlCommand1 =new SqlCommand();
			sqlCommand1.CommandText = "select " + arr_ShowFields[0];
			for(int nLoop =  1; nLoop <= arr_ShowFields.GetUpperBound(0); nLoop ++)
				sqlCommand1.CommandText = sqlCommand1.CommandText
					+ "," + arr_ShowFields[nLoop];
            if(( Request.QueryString["PdefineID"]) == null)
            {
                sqlCommand1.CommandText+=" from 特征选项_选项编号 where len(选项编号)<="+arrEncodeRule[arrEncodeRule.Length-2][1]; 
            }
            else
            {
              // The pattern is the untrimmed value plus %, matching the code and every code that
              // starts with it; the length tests below use the trimmed value.
              sqlCommand1.Parameters.Add(new SqlParameter("@PdefineID", Request.QueryString["PdefineID"].ToString()+"%"));
              if(Request.QueryString["PdefineID"].ToString().Trim()=="")
              {  sqlCommand1.CommandText+=" from 特征选项_选项编号 where len(选项编号)<="+arrEncodeRule[arrEncodeRule.Length-2][1]; }
             // With rule "233", a 5-character code such as 12345 matches only itself under the
             // length limit. A 2-character code such as 12, tested next, lists itself and its
             // 5-character children.
             if(Request.QueryString["PdefineID"].ToString().Trim().Length== arrEncodeRule[arrEncodeRule.Length-2][1])
              {
				sqlCommand1.CommandText += "  from  特征选项_选项编号";	
				sqlCommand1.CommandText += "  Where  选项编号  like   @PdefineID and len(选项编号)<="+arrEncodeRule[arrEncodeRule.Length-2][1]; 
              }
                  if(Request.QueryString["PdefineID"].ToString().Trim().Length== arrEncodeRule[arrEncodeRule.Length-3][1])
                  {
                  sqlCommand1.CommandText += "  from  特征选项_选项编号";	
                  sqlCommand1.CommandText += "  Where  选项编号  like   @PdefineID and len(选项编号)<="+arrEncodeRule[arrEncodeRule.Length-2][1]; 
                  }
            }
            if(Session["OrderField"]!= null)
			{
				sqlCommand1.CommandText=sqlCommand1.CommandText + " order by " +Session["OrderField"].ToString();
			}
			
        
			sqlConnection1.Open();
            sqlCommand1.Connection =sqlConnection1;
            SqlDataReader dReader = sqlCommand1.ExecuteReader(); 
            ShowDataGrid(dReader);
			
			// 关闭数据库连接
			dReader.Close();
			sqlConnection1.Close();
		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			
			DataGridPro1.bAllowSelection = false;
			// Checkboxes are read before ShowSlected rebinds the grid, because binding replaces
			// the rows and their posted states.
			AttatchCheckBoxEvent();
			if(!IsPostBack)
			{
				ShowSlected();
			}
			ShowSlected();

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
			this.Init += new System.EventHandler(this.optionquery_Search_right_Init);
		}
		#endregion

		/// <summary>
		/// Columns are added in Init on every request, before posted data is loaded, so the rebuilt
		/// rows line up with the posted checkboxes. Session["ShowFields"] must hold the field list
		/// by then.
		/// </summary>
		private void optionquery_Search_right_Init(object sender, EventArgs e)
		{

			if(!IsPostBack) 
			{
				string[] arr_ShowFields;
				arr_ShowFields = new string[4];
				arr_ShowFields[0] = "选项编号";
				arr_ShowFields[1] = "选项名称";
				arr_ShowFields[2] = "选项集合";
				arr_ShowFields[3] = "备注";
				DataGridPro1.Align = DataGridPro.GridAlign.Full;
			}

			DataGridPro1.bAllowSelection = false;
			string[] arr_ShowFields1;
			arr_ShowFields1 = (string[])Session["ShowFields"];
			for(int nLoop=0;nLoop<=arr_ShowFields1.GetUpperBound(0);nLoop++)
			{
				BoundColumn bc = new BoundColumn();
				bc.HeaderText = arr_ShowFields1[nLoop];
				bc.DataField = arr_ShowFields1[nLoop] ;
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
			TemplateColumn tc = new TemplateColumn();
			tc.HeaderText="选择";
			tc.ItemTemplate = new TemplateCheckBox();
			DataGridPro1.theDataGrid.Columns.AddAt(0,tc);
		}
	}
}
