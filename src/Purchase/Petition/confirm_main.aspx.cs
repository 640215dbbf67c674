/*
 * Edit mode is tracked only by whether txtManufacturerNum is enabled. The loaded key lives in
 * ViewState["Key"], so Edit, GiveUp and Save do nothing until a row has been shown. A key arriving
 * from the list takes priority over a pending event on the same request, because Page_Load returns
 * right after loading it. Save first checks the supplier, then updates only while the row is still
 * unconfirmed, logs the change, clears the form and asks the list to reload.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace brametra.Purchase.Petition
{
	/// <summary>
	/// confirm_main 的摘要说明：请购单确认的详细页。confirm_left 选中一行后以 Session["confirm_leftkey"]
	/// （"请购单号,行号"）提交本页；confirm_top 以 Session["Event"] 传来 Edit / GiveUp / Save，
	/// 修改状态由 txtManufacturerNum 可输入表示。保存时供应商须在供应商档案中，把它写进该行的第一供应商，
	/// 状态改为 OP（已确认，请购单录入不再修改它），再让 confirm_left 重新列出。
	/// </summary>
	public class confirm_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtStockNum;
		protected System.Web.UI.WebControls.TextBox txtRow;
		protected System.Web.UI.WebControls.TextBox txtMaterialNum;
		protected System.Web.UI.WebControls.TextBox txtMaterialName;
		protected System.Web.UI.WebControls.TextBox txtQuantity;
		protected System.Web.UI.WebControls.TextBox txtNeedDate;
		protected System.Web.UI.WebControls.TextBox txtManufacturerNum;

		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// On first load every field is read-only. Later requests keep the enabled state from
			// the previous render through view state.
			if(!IsPostBack)
				SetState(false);
			// Loading a new key ends the request, and any Session["Event"] is left untouched.
			if(Session["confirm_leftkey"]!=null)
			{
				this.ViewState["Key"]=Session["confirm_leftkey"].ToString();
				Session.Remove("confirm_leftkey");
				ShowData();
				return;
			}
			if(Session["Event"]==null)
				return;
			// The event is removed before acting, so it is handled once even when Save stops with
			// an alert.
			string strEvent=Session["Event"].ToString();
			Session.Remove("Event");
			switch(strEvent)
			{
				case "Edit":
					if(this.ViewState["Key"]!=null)
						SetState(true);
					else
						JSUtil.Alert(this,"请选择您要确认的请购明细！");
					break;
				case "GiveUp":
					if(this.ViewState["Key"]!=null)
						ShowData();
					break;
				case "Save":
					if(this.ViewState["Key"]!=null)
						Save();
					break;
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void SetState(bool bEdit)
		{
			// The six display fields are never editable; only the supplier box follows bEdit.
			foreach(TextBox t in new TextBox[]{txtStockNum,txtRow,txtMaterialNum,txtMaterialName,txtQuantity,txtNeedDate})
				t.Enabled=false;
			txtManufacturerNum.Enabled=bEdit;
		}

		private void ShowData()
		{
			// The key has the form "number,row", and key[1] must parse as an int or int.Parse
			// throws. If no row matches, the text boxes keep their previous values.
			string[] key=this.ViewState["Key"].ToString().Split(',');
			SqlCommand cmd=new SqlCommand("select s.请购单号,s.行号,s.物料编号,b.物料名称,s.请购数量,s.需求日期,s.第一供应商 from 采购进货_请购子表 s left join 物料档案_基本档案 b on b.物料编号=s.物料编号 where s.请购单号=@num and s.行号=@row",sqlConnection1);
			cmd.Parameters.Add("@num",SqlDbType.NVarChar).Value=key[0];
			cmd.Parameters.Add("@row",SqlDbType.Int).Value=int.Parse(key[1]);
			sqlConnection1.Open();
			SqlDataReader dr=cmd.ExecuteReader();
			if(dr.Read())
			{
				txtStockNum.Text=dr[0].ToString().Trim();
				txtRow.Text=dr[1].ToString().Trim();
				txtMaterialNum.Text=dr[2].ToString().Trim();
				txtMaterialName.Text=dr[3].ToString().Trim();
				txtQuantity.Text=dr[4].ToString().Trim();
				// The date column may be null, and casting DBNull to DateTime would throw, so it
				// is checked first.
				txtNeedDate.Text=dr.IsDBNull(5)?"":((DateTime)dr[5]).ToShortDateString();
				txtManufacturerNum.Text=dr[6].ToString().Trim();
			}
			dr.Close();
			sqlConnection1.Close();
			SetState(false);
		}

		private void Save()
		{
			string[] key=this.ViewState["Key"].ToString().Split(',');
			// Only the text before the first dot is used as the supplier code: "S01.Some name"
			// gives "S01". Text with no dot is used whole.
			string strProvider=txtManufacturerNum.Text.Trim().Split('.')[0];
			SqlCommand cmd=new SqlCommand("select count(*) from 基础信息_供应商档案 where 供应商编号=@provider",sqlConnection1);
			cmd.Parameters.Add("@provider",SqlDbType.NVarChar).Value=strProvider;
			// The count query does not use @num and @row. They stay on the command so the update
			// below can reuse the same parameters.
			cmd.Parameters.Add("@num",SqlDbType.NVarChar).Value=key[0];
			cmd.Parameters.Add("@row",SqlDbType.Int).Value=int.Parse(key[1]);
			sqlConnection1.Open();
			if(Convert.ToInt32(cmd.ExecuteScalar())==0)
			{
				sqlConnection1.Close();
				JSUtil.Alert(this,"您输入的供应商不存在！");
				return;
			}
			// The status guard makes the update affect nothing for a row that has already left NA,
			// and n==0 reports that case.
			cmd.CommandText="update 采购进货_请购子表 set 第一供应商=@provider,状态='OP' where 请购单号=@num and 行号=@row and isnull(状态,'NA')='NA'";
			int n=cmd.ExecuteNonQuery();
			sqlConnection1.Close();
			if(n==0)
			{
				JSUtil.Alert(this,"该请购明细已确认、作废或已转采购！");
				return;
			}
			// This is logged with code 410, the same code create_left uses when it deletes a
			// request.
			DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,410,null,string.Format("请购单确认成功！（{0}）",key[0]));
			this.ViewState.Remove("Key");
			foreach(TextBox t in new TextBox[]{txtStockNum,txtRow,txtMaterialNum,txtMaterialName,txtQuantity,txtNeedDate,txtManufacturerNum})
				t.Text="";
			SetState(false);
			// confirm_left reloads when it sees this value, which drops the row just confirmed.
			Session["Event"]="ShowAll";
			JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].confirm_left","confirm_left.aspx");
		}
	}
}
