/*
 * Criteria frame for the collect query: it holds a part number and a time bucket and fills the
 * part's descriptive boxes from the item master. Double-clicks move Hidden1 through two postbacks:
 * the first opens a picker dialog, the second reads the picker's result from Session. When
 * querycollect01's query button has set Session["query_mpsprintquerycollect"] to "query",
 * Page_Load puts part and time bucket into Session["EventArgs__mpsprintquerycollect02"]. It then
 * submits querycollect03 in frame03.
 */
namespace brametra.PlanManage.MpsPrint
{
	using System;
	using System.Data ; 

	using System.Web;  
	using System.Web.SessionState;
	using System.Web.UI ;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls ;
	using System.Configuration ; 
	using System.Data.SqlClient ;
	/// <summary>
	/// Summary description for querycollect02.
	/// </summary>
	public class querycollect02 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox txtPart;
		protected System.Web.UI.WebControls.TextBox txtTimebucket;
		protected System.Web.UI.WebControls.TextBox txtType;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		protected System.Web.UI.WebControls.TextBox txtOnhand;
		protected System.Web.UI.WebControls.TextBox txtUnit;
		protected System.Web.UI.WebControls.TextBox txtLead;
		protected System.Web.UI.WebControls.TextBox txtPolice;
		protected System.Web.UI.WebControls.TextBox txtMpsok;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected System.Web.UI.WebControls.Label Label9;
	
		#region Web 窗体设计器生成的代码
		private void Page_Load(object sender, System.EventArgs e)
		{
			txtTimebucket.Attributes.Add("ondblclick" , "txtTimebucket_dblclick()"); 
			txtPart.Attributes.Add("ondblclick" , "txtPart_dblclick()"); 

            // First postback of a pick: the state moves to the value tested in a later branch and
            // the dialog opens. The result is read on the following postback.
            if (Hidden1.Value == "TimebucketClicked")
			{
				Hidden1.Value = "Timebucket";
                JSUtil.OpenDialog(this , "../MpsParameter/timebucket.aspx" , 500 , 330 , "querycollect02");
			}
			else if (Hidden1.Value == "PartClicked")
			{
				Hidden1.Value = "Part";
				// The picker gets its SELECT through Session["materpublicselect"]. This page later
				// reads the chosen part from Session["publicMaterID"].
				Session.Add("materpublicselect","SELECT DISTINCT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 WHERE 物料档案_基本档案.物料编号 IS NOT NULL ") ; 
				JSUtil.OpenDialog(this , "../MpsParameter/materpublic.aspx" , 500 , 330 , "querycollect02");
			}
            else if (Hidden1.Value == "Timebucket")
			{
				// Clearing the state first keeps a later postback out of this branch. The Session
				// value is removed after reading so it is not applied twice.
				Hidden1.Value = null;
				if (Session["timebucket"]!=null)
				{
                    txtTimebucket.Text=Session["timebucket"].ToString();
                    Session["timebucket"]=null;
				}
			}
			else if (Hidden1.Value == "Part")
			{
				Hidden1.Value = null;
				if (Session["publicMaterID"]!=null)
				{
					txtPart.Text=Session["publicMaterID"].ToString();
					Session["publicMaterID"]=null;
					GetMaterMessage(txtPart.Text);
				}
			}
			
			// Checked on every load, after the pick branches, so a pending query sends whatever
			// the two boxes hold at that moment, even if empty. The flag is cleared first so the
			// next postback does not resend.
			if (Session["query_mpsprintquerycollect"]!=null && Session["query_mpsprintquerycollect"].Equals("query"))
			{
				Session["query_mpsprintquerycollect"] = null ;

				string[] str = new string[2] ; 
				str[0] = txtPart.Text ; 
				str[1] = txtTimebucket.Text; 
				Session.Add("EventArgs__mpsprintquerycollect02",str) ; 
				JSUtil.SubmitForm(this,"parent.frames['frame03'].querycollect03");
			}
		}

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
			this.txtPart.TextChanged += new System.EventHandler(this.txtPart_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
				
		private void pr_timebucket_gentab()
		{
		}

		private void pr_mps30221_data()
		{
		}  

		/// <summary>
		/// 取料品的基本信息
		/// </summary>
		/// <param name="part">料品编号</param>
		private void GetMaterMessage(string part)
		{
			SqlDataReader objReader ;
			SqlConnection objConnection = new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			objConnection.Open();
			SqlCommand sqlCommand = new SqlCommand(null,objConnection);
   
			sqlCommand.Parameters.Add("@part",SqlDbType.NVarChar,20);

			sqlCommand.Parameters["@part"].Value=part;

			// The inner joins mean a part missing from the quantity or control table returns no
			// row, and the boxes then keep their previous values.
			sqlCommand.CommandText="SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.购制, 物料档案_数量档案.现有数量,物料档案_控制档案.供需政策, 物料档案_控制档案.计划方法,物料档案_控制档案.MRP提前期, 物料档案_数量档案.物料单位 FROM 物料档案_基本档案 INNER JOIN 物料档案_数量档案 ON 物料档案_基本档案.物料编号 = 物料档案_数量档案.物料编号 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE 物料档案_基本档案.物料编号=@part";
			try
			{
				objReader = sqlCommand.ExecuteReader(CommandBehavior.CloseConnection);
				if (objReader.Read()) 
   				{
					txtDescription.Text = objReader["物料名称"].ToString();
					txtLead.Text = objReader["MRP提前期"].ToString();
					// Only the exact text "MPS" gives "Y". This value is not trimmed, so a padded
					// "MPS " gives "N".
					txtMpsok.Text = objReader["计划方法"].ToString().Equals("MPS") ? "Y" : "N";
					txtOnhand.Text = objReader["现有数量"].ToString();
					txtPolice.Text = objReader["供需政策"].ToString();	
					// The code is trimmed before matching. "S" and "W" map to the same text, and
					// any other code leaves txtType unchanged.
					switch(objReader["购制"].ToString().Trim())
					{
                        case "P" :
							txtType.Text = "采购";
							break ; 
						case "C" :
							txtType.Text = "成品";
							break ; 
						case "S" :
						case "W" :
							txtType.Text = "委外";
							break ; 
						case "M" :
							txtType.Text = "自制";
							break ; 
					}
					txtUnit.Text = objReader["物料单位"].ToString();
					objConnection.Close(); 
   				}
				else
				{
					objConnection.Close(); 
				}
			}
			catch (Exception e)
			{
				objConnection.Close(); 
				JSUtil.Alert(this ,"取数据不成功!\n" + e.ToString());
			}
		}
		private void txtPart_TextChanged(object sender, System.EventArgs e)
		{
			// Covers a part typed by hand. The event is raised on a postback when the posted text
			// differs from the previous value.
			GetMaterMessage(txtPart.Text );
		}




	}
}
