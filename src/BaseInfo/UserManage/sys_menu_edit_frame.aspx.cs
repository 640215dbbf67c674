/*
 * Edits one row of 基础信息_软件菜单 in the main frame. The first load fills the form from the row whose
 * 菜单编号 is in Session["MenuID"]. A postback whose Session["Event"] is "UpdateMenu" saves the form.
 * The save runs in one transaction: it first shifts the 顺序 of sibling rows in the same 组别 so that
 * positions stay consecutive, then writes the row and logs the change. The top toolbar's save
 * button sets the event and Session["EventArg"] before it submits this page, and after a
 * successful save this page submits the left frame so its tree renames the node.
 */
namespace brametra.BaseInfo.UserManage 
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;

	/// <summary>
	/// sys_menu_edit_frame 的摘要说明。
	/// </summary>
	public class sys_menu_edit_frame : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtButton;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtImage;
		protected System.Web.UI.WebControls.TextBox txtFile;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.RadioButtonList rbSwitch;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtMenu;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtWindowSize;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox txtColumnWidth;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.DropDownList ddlOrder;
		/// <summary>
		/// One connection per page instance, opened and closed inside a single request. UpdateMenu
		/// also runs its transaction on it.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Returns 0 after the commit and the log entry. Returns -1 after showing the exception
		/// message and rolling back, and Page_Load stops on -1.
		/// </summary>
		private int UpdateMenu(string strMenuID)
		{
			SqlCommand sqlCmd=new SqlCommand();
			SqlDataReader sqlDR;
			SqlTransaction sqlT;
			string strSwitch;
			string strIndexID;
			string s=null;
			
			sqlCmd.Connection=sqlConnection1;
			sqlConnection1.Open();
			// Radio index 0 maps to 开关 = 1. Only the literals "1" or "0" are spliced into the SQL
			// text, and every typed value goes through a parameter.
			if(rbSwitch.SelectedIndex==0)
				strSwitch="1";
			else
				strSwitch="0";
			// Full-width commas become ASCII commas, and the result is written back to the text
			// boxes before it is stored.
			txtWindowSize.Text=txtWindowSize.Text.Replace("，",",");
			txtColumnWidth.Text=txtColumnWidth.Text.Replace("，",",");

			// Renumbering the siblings and updating the row must commit or fail together, or two
			// siblings could end up sharing one 顺序.
			sqlT=sqlConnection1.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
			sqlCmd.Transaction=sqlT;
			try
			{
				// Each optional column gets a parameter when its box has non-blank text, and
				// DEFAULT otherwise. The first assignment has no comma so that s can be appended
				// after "," later. The stored text is untrimmed.
				if(txtFile.Text.Trim()!="")
				{
					s="文件名称=@文件名称";
					sqlCmd.Parameters.Add("@文件名称",txtFile.Text);
				}
				else
					s="文件名称 = DEFAULT";
				if(txtImage.Text.Trim()!="")
				{
					s +=",图片名称=@图片名称";
					sqlCmd.Parameters.Add("@图片名称",txtImage.Text);
				}
				else
					s +=",图片名称 = DEFAULT";
				if(txtButton.Text.Trim()!="")
				{
					s +=",按钮说明=@按钮说明";
					sqlCmd.Parameters.Add("@按钮说明",txtButton.Text);
				}
				else
					s +=",按钮说明 = DEFAULT";
				if(txtWindowSize.Text.Trim()!="")
				{
					s +=",窗口大小=@窗口大小";
					sqlCmd.Parameters.Add("@窗口大小",txtWindowSize.Text);
				}
				else
					s +=",窗口大小 = DEFAULT";
				if(txtColumnWidth.Text.Trim()!="")
				{
					s +=",各列宽度=@各列宽度";
					sqlCmd.Parameters.Add("@各列宽度",txtColumnWidth.Text);
				}
				else
					s +=",各列宽度 = DEFAULT";
				if(txtDescription.Text.Trim()!="")
				{
					s +=",菜单说明=@菜单说明";
					sqlCmd.Parameters.Add("@菜单说明",txtDescription.Text);
				}
				else
					s +=",菜单说明 = DEFAULT";
				// Reads the current group and position inside the transaction. The reader is
				// closed before the connection is used again.
				SqlCommand sqlOrderCmd=new SqlCommand("select 组别,顺序 from 基础信息_软件菜单 where 菜单编号=@菜单编号",sqlConnection1,sqlT);
				sqlOrderCmd.Parameters.Add("@菜单编号", SqlDbType.BigInt).Value = strMenuID;
				sqlDR=sqlOrderCmd.ExecuteReader();
				sqlDR.Read();
				object objRoot=sqlDR[0];
				int nOldOrder=(int)sqlDR[1];
				sqlDR.Close();
				// The dropdown lists 1..sibling count, so its text is the new 1-based position.
				int nNewOrder=int.Parse(ddlOrder.SelectedItem.Text);
				sqlOrderCmd.Parameters.Add("@组别", SqlDbType.BigInt).Value = objRoot;
				sqlOrderCmd.Parameters.Add("@旧顺序", SqlDbType.Int).Value = nOldOrder;
				sqlOrderCmd.Parameters.Add("@新顺序", SqlDbType.Int).Value = nNewOrder;
				// Moving down, e.g. old 2 to new 5: siblings at 3, 4 and 5 become 2, 3 and 4,
				// which frees 5. Moving up, e.g. old 5 to new 2: siblings at 2, 3 and 4 become 3,
				// 4 and 5, which frees 2. Equal positions run neither update.
				if(nNewOrder>nOldOrder)
				{
					sqlOrderCmd.CommandText="update 基础信息_软件菜单 set 顺序=顺序-1 where 组别=@组别 and 顺序>@旧顺序 and 顺序<=@新顺序 and 菜单编号<>@菜单编号";
					sqlOrderCmd.ExecuteNonQuery();
				}
				else if(nNewOrder<nOldOrder)
				{
					sqlOrderCmd.CommandText="update 基础信息_软件菜单 set 顺序=顺序+1 where 组别=@组别 and 顺序>=@新顺序 and 顺序<@旧顺序 and 菜单编号<>@菜单编号";
					sqlOrderCmd.ExecuteNonQuery();
				}
				sqlCmd.Parameters.Add("@菜单名称",txtMenu.Text);
				sqlCmd.Parameters.Add("@顺序", SqlDbType.Int).Value = ddlOrder.SelectedItem.Text;
				// Runs on the same command, so the optional-column parameters added above are
				// already present. @菜单编号 is added after the text is set but before the command
				// runs.
				sqlCmd.CommandText="update 基础信息_软件菜单 set 菜单名称=@菜单名称"
									+",顺序=@顺序"
									+",开关="+strSwitch
									+","+s
									+" where 菜单编号=@菜单编号";
				sqlCmd.Parameters.Add("@菜单编号", SqlDbType.BigInt).Value = strMenuID;
				sqlCmd.ExecuteNonQuery();

                // Reuses the @菜单编号 parameter to fetch 自动编号, which is passed to the log as the
                // record id.
                sqlCmd.CommandText = @"select 自动编号 from 基础信息_软件菜单 where 菜单编号=@菜单编号";
				sqlDR=sqlCmd.ExecuteReader();
				sqlDR.Read();
				strIndexID=sqlDR[0].ToString();
				sqlDR.Close();

				sqlT.Commit();
			}
			catch(Exception ex)
			{
				// Rollback and Close happen here because the code after the catch block is skipped
				// on failure.
				JSUtil.Alert(this,ex.Message);
				sqlT.Rollback();
				sqlConnection1.Close();
				return -1;
			}
			// Written only after a commit. Session["uid"] is non-empty here, because Page_Load
			// redirects when it is missing.
			DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,6,strIndexID,"修改软件菜单成功！");
			sqlConnection1.Close();
			return 0;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				// Response.End ends the request after the redirect, so nothing below runs without
				// a user.
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			SqlDataReader sqlDR;
			SqlCommand sqlCmd=new SqlCommand();
			sqlCmd.Connection=sqlConnection1;
			if(!Page.IsPostBack)
			{
				// Without a selected menu the form stays empty.
				if(Session["MenuID"]==null)
					return;
				string strMenuID=Session["MenuID"].ToString();
                sqlCmd.CommandText = @"select 组别,菜单名称,顺序,开关,文件名称,图片名称,按钮说明,窗口大小,各列宽度,菜单说明 from 基础信息_软件菜单 where 菜单编号=@菜单编号";
                sqlCmd.Parameters.Add("@菜单编号", SqlDbType.BigInt).Value = strMenuID;
				sqlConnection1.Open();
				sqlDR=sqlCmd.ExecuteReader();
				if(sqlDR.Read())
				{
					string strRoot=sqlDR[0].ToString();
					txtMenu.Text=sqlDR[1].ToString();
					int nOrder=(int)sqlDR[2];
					if((bool)sqlDR[3])
						rbSwitch.SelectedIndex=0;
					else
						rbSwitch.SelectedIndex=1;
					txtFile.Text=sqlDR[4].ToString();
					txtImage.Text=sqlDR[5].ToString();
					txtButton.Text=sqlDR[6].ToString();
					txtWindowSize.Text=sqlDR[7].ToString();
					txtColumnWidth.Text=sqlDR[8].ToString();
					txtDescription.Text=sqlDR[9].ToString();
					sqlDR.Close();

                    // The order dropdown offers 1..n, where n counts every row in the same 组别,
                    // including the edited row.
                    sqlCmd.CommandText = @"select count(菜单编号) from 基础信息_软件菜单 where 组别=@组别";
                    sqlCmd.Parameters.Add("@组别", SqlDbType.BigInt).Value = strRoot;
                    sqlDR = sqlCmd.ExecuteReader();
					sqlDR.Read();
					for(int i=1;i<=(int)sqlDR[0];i++)
						ddlOrder.Items.Add(i.ToString());
					try
					{
						// A stored 顺序 outside 1..n, e.g. 7 among 5 siblings, makes the setter
						// throw, and the catch falls back to the first position.
						ddlOrder.SelectedIndex=nOrder-1;
					}
					catch
					{
						ddlOrder.SelectedIndex=0;
					}
				}
				sqlDR.Close();
				sqlConnection1.Close();
			}
			else
			{
				if(Session["Event"]==null)
					return;
				switch(Session["Event"].ToString())
				{
					case "UpdateMenu":
						// An exactly empty name stops the save before any database work and shows
						// the message Info returns for 1419.
						if(txtMenu.Text == "")
						{
							JSUtil.Alert(this,new ZenberiaDataBase().Info(1419));
							return;
						}
						txtButton.Text = txtButton.Text.Trim().Replace("，",",");
						// On -1 the error has already been shown, and the tree is not refreshed.
						if(UpdateMenu(Session["EventArg"].ToString())==-1)
							return;
						// Session["Event"] is still "UpdateMenu", so the left frame's postback
						// triggered here renames its node and then clears the event.
						JSUtil.SubmitForm(this, "parent.frames[\"frame_left\"].sys_menu_left");
						break;
					default:
						return;
				}
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);;
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
