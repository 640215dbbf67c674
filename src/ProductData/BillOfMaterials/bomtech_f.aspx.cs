/*
 * Detail frame listing rows of 工艺路线_量具编号, linked through 工艺路线_工序量具, for the step selected in
 * bomtech_d. It mirrors bomtech_e: the material number is kept in ViewState from the first load,
 * and the step comes from Session["DataGridSelection"] on each reload triggered by bomtech_d.
 * Columns come from Session["ShowFields_f"] during Init, and selection is disabled.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using brametra.CustomControl;
using System.Security.Cryptography;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// bomtech_f 的摘要说明。
	/// </summary>
	public class bomtech_f : System.Web.UI.Page
	{
     protected brametra.CustomControl.DataGridPro DataGridPro1;

     private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
     /// <summary>
     /// Joins the process file to the step-measure link on 自动编号 = 相关工序 and the link to the measure
     /// table on 量具编号. It keeps the given step and material and sorts by 顺序编号; both values are
     /// bound as parameters.
     /// </summary>
     private void ShowMeasure(string myMaterielNumberstrs, string myPhasestrs)
     {
      SqlDataAdapter sqlDataAdapter1=new SqlDataAdapter("select 工艺路线_工序量具.顺序编号,工艺路线_量具编号.量具编号,工艺路线_量具编号.量具名称,工艺路线_量具编号.量具规格 from 工艺路线_工艺文件,工艺路线_工序量具,工艺路线_量具编号 where 工艺路线_工艺文件.自动编号=工艺路线_工序量具.相关工序 and 工艺路线_工序量具.量具编号=工艺路线_量具编号.量具编号 and 工艺路线_工艺文件.工序号=@Phase and 工艺路线_工艺文件.物料编号=@MaterielNumber order by 工艺路线_工序量具.顺序编号",sqlConnection1);
      sqlDataAdapter1.SelectCommand.Parameters.AddWithValue("@Phase",myPhasestrs);
      sqlDataAdapter1.SelectCommand.Parameters.AddWithValue("@MaterielNumber",myMaterielNumberstrs);
      DataSet dteXYL=new DataSet();
      sqlDataAdapter1.Fill(dteXYL);
      DataView dv=new DataView(dteXYL.Tables[0]);

      DataGridPro1.DataSource=dv;
      DataGridPro1.DataBind();
     }
     private void Page_Load(object sender, System.EventArgs e)
     {
      // 在此处放置用户代码以初始化页面
             if (! IsPostBack)
                  {
                   // Set only on first load and then carried in ViewState across postbacks.
                   if(Session["MyTechQueryArgs"]!=null) this.ViewState["MyTechQueryArgs"]=Session["MyTechQueryArgs"].ToString();
                  }
      // With a selection, ViewState["MyTechQueryArgs"] must exist or ToString throws. Otherwise
      // the fixed literal arguments are queried.
      if(Session["DataGridSelection"]!= null) ShowMeasure(this.ViewState["MyTechQueryArgs"].ToString() ,Session["DataGridSelection"].ToString());
                               else   ShowMeasure("@#$#%*&(^&#E%@Y$%*@#&%^@!@^#%$","4789");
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
			this.Init += new System.EventHandler(this.bomtech_f_Init);
		}
		#endregion

		/// <summary>
		/// Runs on every request: resets the Session field list only on first load, then adds one
		/// BoundColumn per name and disables selection.
		/// </summary>
		private void bomtech_f_Init(object sender, System.EventArgs e)
		{
		 if (! IsPostBack)
              {
               Session.Remove("ShowFields_f");
               string[] strs={"顺序编号","量具编号","量具名称","量具规格"};
               Session.Add("ShowFields_f",strs);
              }
		 DataGridPro1.Align=DataGridPro.GridAlign.Full;
		 string[] strs1 =(string[])Session["ShowFields_f"];
         for(int i=0;strs1!=null && i<=strs1.GetUpperBound(0);i++)
              {
               BoundColumn bc=new BoundColumn();
               bc.HeaderText=strs1[i];
               bc.DataField=strs1[i];
               DataGridPro1.theDataGrid.Columns.Add(bc);

              }
         DataGridPro1.bAllowSelection=false;
		}
	}
}
