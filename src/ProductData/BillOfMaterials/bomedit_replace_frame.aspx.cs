/*
 * Swaps one child material for another in every row of 产品结构_结构文件. On load, the original material's
 * number, name and specification are shown in TextBox2 to TextBox4, read from
 * Session["MaterielNumber_replace"]. A material picked elsewhere arrives through
 * Session["main1SelectMateriel"] into TextBox1, and both session values are cleared once read.
 * Save checks the new number, then tests every parent of the old material for cycles and duplicate
 * children before one update rewrites all matching rows. All queries share one connection, which
 * each helper opens and closes itself.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data.SqlClient;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// The frame of the 替换 dialog (bomedit_replace_dialog) of 产品结构维护: bomedit_main1 puts the
	/// material of its grid into MaterielNumber_replace; 保存 puts the material typed or picked here
	/// in its place as a child in every structure that uses it, and returns "SubmitForm" so that
	/// bomedit_main1 refreshes the tree frame. Written after bomedit_copy_frame.
	/// </summary>
	public class bomedit_replace_frame : System.Web.UI.Page
	{
		/// <summary>
		/// Shared by every helper; each one opens and closes it, so one helper must finish before
		/// another starts.
		/// </summary>
		private SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox4;

		private void SetLbl()
		{
			SqlCommand sqlCommand1=new SqlCommand("select 物料编号,物料名称,物料规格 from 物料档案_基本档案 where 物料编号=@MaterielNumber ",sqlConnection1);
			// The session value must be present; Page_Load calls this method only when it is not
			// null.
			sqlCommand1.Parameters.Add(new SqlParameter("@MaterielNumber",Session["MaterielNumber_replace"].ToString()));
			sqlConnection1.Open();
			SqlDataReader sqlDataReader1=sqlCommand1.ExecuteReader();
			// If no material matches, the three boxes keep whatever text they already had.
			if (sqlDataReader1.Read())
			{
				TextBox2.Text=sqlDataReader1[0].ToString();
				TextBox3.Text=sqlDataReader1[1].ToString();
				TextBox4.Text=sqlDataReader1[2].ToString();
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();
		}

		private ArrayList Select(string strSql,string strValue)
		{
			ArrayList thearraylist=new ArrayList();
			SqlCommand sqlCommand1=new SqlCommand(strSql,sqlConnection1);
			sqlCommand1.Parameters.Add(new SqlParameter("@MaterielNumber",strValue));
			sqlConnection1.Open();
			SqlDataReader sqlDataReader1=sqlCommand1.ExecuteReader();
			while (sqlDataReader1.Read())
				thearraylist.Add(sqlDataReader1[0].ToString().Trim());
			sqlDataReader1.Close();
			sqlConnection1.Close();
			return thearraylist;
		}

		// Every material below strs; the copy frame's nesting check does the same.
		private void FindAllChild(string strs,ArrayList thearraylist)
		{
			// Select reads all rows and closes the connection before the recursive call, so the
			// call can open it again. The Contains check visits each material once: with A→B, A→C
			// and B→C, C is added a single time.
			foreach (string strschild in Select("select 子项编号 from 产品结构_结构文件 where 父项编号=@MaterielNumber",strs))
				if (!thearraylist.Contains(strschild))
				{
					thearraylist.Add(strschild);
					FindAllChild(strschild,thearraylist);
				}
		}

		private void Save()
		{
			// The original number comes from TextBox2, which was filled on the first load and is
			// carried across postbacks by the posted form.
			string strOld=TextBox2.Text.Trim();
			string strNew=TextBox1.Text.Trim();
			if (strNew=="")
			{
				JSUtil.Alert(this,"物料编号不能为空！");
				return;
			}
			if (Select("select 物料编号 from 物料档案_基本档案 where 物料编号=@MaterielNumber",strNew).Count==0)
			{
				JSUtil.Alert(this,string.Format("物料编号（{0}）不存在！",strNew));
				return;
			}
			if (strNew==strOld)
			{
				JSUtil.Alert(this,"替换物料不能与原物料相同！");
				return;
			}
			ArrayList below=new ArrayList();
			// below holds the new material and everything under it; placing it beneath any of
			// these would create a loop.
			FindAllChild(strNew,below);
			below.Add(strNew);
			// Parents that already hold the new material as a child; replacing the old material
			// under them would create a duplicate child.
			ArrayList already=Select("select 父项编号 from 产品结构_结构文件 where 子项编号=@MaterielNumber",strNew);
			foreach (string strParent in Select("select 父项编号 from 产品结构_结构文件 where 子项编号=@MaterielNumber",strOld))
			{
				// For example, if the new material N has child P and P has the old material as a
				// child, replacing it would give P→N→P.
				if (below.Contains(strParent))
				{
					JSUtil.Alert(this,"记录替换会引起循环调用，请重新检查！");
					return;
				}
				// as in adding a child: a parent holds a child once
				if (already.Contains(strParent))
				{
					JSUtil.Alert(this,string.Format("{0}已有子项{1}，不能替换！",strParent,strNew));
					return;
				}
			}
			// A single statement rewrites the old material under every parent; the loop above has
			// already checked each of those parents.
			SqlCommand sqlCommand1=new SqlCommand("update 产品结构_结构文件 set 子项编号=@NewNumber where 子项编号=@OldNumber",sqlConnection1);
			sqlCommand1.Parameters.Add(new SqlParameter("@NewNumber",strNew));
			sqlCommand1.Parameters.Add(new SqlParameter("@OldNumber",strOld));
			sqlConnection1.Open();
			try
			{
				sqlCommand1.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),this.Request.UserHostAddress,68,null,string.Format("子项编号替换成功！（{0}，{1}）",strOld,strNew));
			}
			catch (Exception ex)
			{
				// The connection is closed before the alert so the method can return early without
				// leaving it open.
				sqlConnection1.Close();
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + ex.Message);
				return;
			}
			sqlConnection1.Close();
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if (Session["MaterielNumber_replace"]!=null)
			{
				SetLbl();
				Session["MaterielNumber_replace"]=null;
			}
			// The double-click attribute is added on every load, because attributes set in code
			// are not posted back.
			TextBox1.Attributes.Add("OnDblClick","SelectMateriel()");
			if (Session["main1SelectMateriel"]!=null)
			{
				TextBox1.Text=Session["main1SelectMateriel"].ToString();
				Session["main1SelectMateriel"]=null;
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(System.EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnExit")
				JSUtil.CloseWindow(this);
			else if (sender.ToString()=="ToolbarButton - btnSave")
				Save();
		}
	}
}
