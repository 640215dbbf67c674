using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace brametra.ProductData.Item
{
	/// <summary>
	/// item_right_add: a new item in the category picked in itembase_left. ?ID=Add_Default starts from
	/// the category's 缺省值 (the number of an item whose data a new one of the category takes).
	/// itembase_top posts it with Session["Event"] AddSave (save, then show the item) or AddNext (save,
	/// then an empty form for the next one).
	/// </summary>
	public class item_right_add : item_right_edit
	{
		protected override void Handle()
		{
			if(!this.IsPostBack)
			{
				string template=null;
				if(Request.QueryString["ID"]=="Add_Default" && Session["MenuID"]!=null)
				{
					SqlCommand cmd=new SqlCommand("select 缺省值 from 物料档案_物料分类 where 分类编号=@MenuID",this.sqlConnection1);
					cmd.Parameters.Add("@MenuID",SqlDbType.NVarChar).Value=Session["MenuID"].ToString();
					this.sqlConnection1.Open();
					object o=cmd.ExecuteScalar();
					this.sqlConnection1.Close();
					if(o!=null && o!=DBNull.Value)
						template=o.ToString().Trim();
				}
				this.Fill(template);
				txtNo.Text="";
				if(Session["MenuID"]!=null)
					txtClass.Text=Session["MenuID"].ToString();
				this.Lock(true);
				return;
			}
			string ev=Session["Event"]==null?"":Session["Event"].ToString();
			if(ev!="AddSave" && ev!="AddNext")
				return;
			Session["Event"]=null;
			string error=this.Check();
			if(error==null && this.Exists(txtNo.Text.Trim()))
				error="物料编号"+txtNo.Text.Trim()+"已经存在！";
			if(error!=null)
			{
				JSUtil.Alert(this,error);
				//回到增加状态
				Session["Event"]="brush";
				JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].itembase_top");
				return;
			}
			string item=txtNo.Text.Trim();
			this.Save(item,true);
			DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,55,null,"增加物料档案"+item+"成功！");
			if(ev=="AddNext")
			{
				txtNo.Text="";
				txtName.Text="";
				txtSpec.Text="";
			}
			else
			{
				Session["EditID"]=null;
				Session["DataGridSelection"]=new string[]{item};
				this.Lock(false);
				JSUtil.ExecuteStartup(this,"location=\"item_right_edit.aspx\"");
			}
			Session["Event"]="ShowAll";
			JSUtil.SubmitForm(this,"parent.frames[\"frame_middle\"].itembase_middle");
		}

		private bool Exists(string item)
		{
			SqlCommand cmd=new SqlCommand("select count(*) from 物料档案_基本档案 where 物料编号=@No",this.sqlConnection1);
			cmd.Parameters.Add("@No",SqlDbType.NVarChar).Value=item;
			this.sqlConnection1.Open();
			int n=(int)cmd.ExecuteScalar();
			this.sqlConnection1.Close();
			return n>0;
		}
	}
}
