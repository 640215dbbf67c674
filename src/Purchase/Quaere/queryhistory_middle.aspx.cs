/*
 * Criteria frame for the history query: a provider plus a from-to material range. Every change or
 * selector pick re-checks whether the query returns rows. When it does, the SQL goes to
 * Session["QueryCondition"] and queryhistory_main in the "main" frame is submitted. When it does
 * not, that frame is resubmitted with nodate, but only if its grid currently shows data rows.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Purchase.Quaere
{
	/// <summary>
	/// Summary description for queryhistory_middle.
	/// </summary>
	public class queryhistory_middle : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.WebControls.TextBox txtMaterialTo;
		protected System.Web.UI.WebControls.TextBox txtMaterialForm;
		protected System.Web.UI.WebControls.TextBox txtProvider;
		protected System.Web.UI.WebControls.TextBox txtProviderShort;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		/// <summary>
		/// One connection is shared by HaveData and GetProviderShort, and each opens and closes it
		/// around a single reader, so they must not overlap.
		/// </summary>
		System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Builds the history query for the exact provider and an inclusive material range from
		/// txtMaterialForm to txtMaterialTo, returns true when at least one row exists, and passes
		/// the SQL text out through strs for the grid page to run. All three values are trimmed and
		/// have single quotes doubled so they stay inside their quoted literals.
		/// </summary>
		private bool HaveData(ref string strs)
		{
			bool flag=false;
			System.Data.SqlClient.SqlDataReader myreader;
			System.Data.SqlClient.SqlCommand mycommand=new System.Data.SqlClient.SqlCommand();
			mycommand.Connection=this.sqlConnection1;
			mycommand.CommandText=String.Format("SELECT 采购进货_询价主表.物料编号, 采购进货_询价主表.货币名称,物料档案_基本档案.物料名称, 采购进货_询价主表.供应商物料编号,采购进货_询价主表.供应商物料简称 FROM 采购进货_询价主表,物料档案_基本档案  WHERE 采购进货_询价主表.物料编号 = 物料档案_基本档案.物料编号 and (采购进货_询价主表.供应商='{0}' and 采购进货_询价主表.物料编号>='{1}'  and 采购进货_询价主表.物料编号<='{2}' ) ",txtProvider.Text.ToString().Trim().Replace("'","''"),txtMaterialForm.Text.ToString().Trim().Replace("'","''"),txtMaterialTo.Text.ToString().Trim().Replace("'","''"));
			strs=mycommand.CommandText;

			this.sqlConnection1.Open();
			myreader=mycommand.ExecuteReader();
			if(myreader.Read())
			{
				flag=true;
			}
			myreader.Close();
			this.sqlConnection1.Close();

			return flag;
		}

		/// <summary>
		/// Adds double-click selectors and one shared onchange handler. A change to any of the
		/// three boxes therefore leads to the same full refresh.
		/// </summary>
		private void myStatement()
		{
			this.txtProvider.Attributes.Add("OnDblClick","SelectProvider()");
			this.txtMaterialForm.Attributes.Add("OnDblClick","SelectMaterial()");
			this.txtMaterialTo.Attributes.Add("OnDblClick","SelectMaterial()");
			this.txtProvider.Attributes.Add("onchange","myonchange()");
			this.txtMaterialForm.Attributes.Add("onchange","myonchange()");
			this.txtMaterialTo.Attributes.Add("onchange","myonchange()");
		}

		/// <summary>
		/// Returns the provider's short name from a parameterized lookup, or an empty string when
		/// the code is unknown.
		/// </summary>
		private string GetProviderShort(string strs1)
		{
			string shortname="";
			System.Data.SqlClient.SqlDataReader myreader;
			System.Data.SqlClient.SqlCommand mycommand=new System.Data.SqlClient.SqlCommand();
			mycommand.Connection=this.sqlConnection1;
			mycommand.CommandText="select 供应商简称 from 基础信息_供应商档案 where 供应商编号=@provider";
			mycommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@provider",strs1));
			this.sqlConnection1.Open();
			myreader=mycommand.ExecuteReader();
			if(myreader.Read())
			{
				shortname=myreader[0].ToString().Trim();
			}
			myreader.Close();
			this.sqlConnection1.Close();
			return shortname;
		}
		/// <summary>
		/// Decides between storing the query and clearing the grid, as described for the frame; it
		/// is the only path by which QueryCondition is set.
		/// </summary>
		private void RefreshMainTable()
		{
			string strs1="";
			if(this.HaveData(ref strs1).Equals(true))
			{

				this.Session.Add("QueryCondition",strs1);
				JSUtil.ExecuteStartup(this,"parent.frames[\"main\"].queryhistory_main.action=\"queryhistory_main.aspx\";");
				JSUtil.SubmitForm(this,"parent.frames[\"main\"].queryhistory_main");
			}
			else
			{
				string strs="<script language=javascript>";
				// rows.length greater than 1 means the grid has data rows beyond its header. An
				// already empty grid is therefore left alone instead of being resubmitted.
				strs+="if(parent.frames[\"main\"].queryhistory_main.document.all.DataGridPro1_theDataGrid.rows.length>1)\n ";
				strs+="\t { parent.frames[\"main\"].queryhistory_main.action=\"queryhistory_main.aspx?nodate=true\";  parent.frames[\"main\"].queryhistory_main.submit(); }\n";
				strs+="</script>";

				this.RegisterStartupScript("refresh1"+System.DateTime.Now.ToString(),strs);
			}
		}
		/// <summary>
		/// Redirects anonymous users first, then applies a provider pick, a material pick and an
		/// onchange flag in that order. Each of these calls RefreshMainTable, so one request can
		/// run it several times.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here    
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if(Session["mySelectedProvider"]!=null&&Session["mySelectedProviderShort"]!=null)
			{
				// The selector's short name is used as given rather than looked up again, and both
				// keys are cleared so the pick is applied only once.
				this.txtProvider.Text=Session["mySelectedProvider"].ToString();
				this.txtProviderShort.Text=Session["mySelectedProviderShort"].ToString();
				Session["mySelectedProvider"]=null;
				Session["mySelectedProviderShort"]=null;
				this.RefreshMainTable();
			}
			if(Session["mySelectedMaterielInMain2"]!=null&&Session["mySelectedMaterielNameInMain2"]!=null)
			{
				((TextBox)this.Page.FindControl(Request.QueryString["dblclickedid"].ToString())).Text=Session["mySelectedMaterielInMain2"].ToString();
				Session["mySelectedMaterielInMain2"]=null;
				Session["mySelectedMaterielNameInMain2"]=null;
				this.RefreshMainTable();
			}
			if(Request.QueryString["myonchange"]!=null)
			{
				// Only a provider change also refreshes the short name; changes to either material
				// bound just rerun the query.
				if(Request.QueryString["myonchange"].ToString()=="txtProvider")
				{
					this.txtProviderShort.Text=this.GetProviderShort(((TextBox)(this.Page.FindControl(Request.QueryString["myonchange"].ToString()))).Text.ToString().Trim());
				}
				this.RefreshMainTable();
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.queryhistory_middle_Init);

		}
		#endregion

		/// <summary>
		/// The script attributes are added during Init on every request, so the boxes carry their
		/// handlers on postbacks too.
		/// </summary>
		private void queryhistory_middle_Init(object sender, System.EventArgs e)
		{
			myStatement();
		}
	}
}
