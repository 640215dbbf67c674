/*
 * Edits one 销售订单_销售类型 row in a popup. On first load, Page_Load takes the type id from
 * Session["DataGridSelection"], fills the name box and default checkbox, and builds a dropdown of
 * 仓储库存_收发类型 entries whose text is "id ,name", selecting the row's current one. On Save,
 * Toolbar1_ButtonClick checks the name and calls UpdatePosition. UpdatePosition turns the chosen
 * dropdown text back into an id, writes the row and logs the change. Only when it returns 0 does
 * the page set Session["Event"] to "ShowAll" and close.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace brametra.BaseInfo.SaleInfo
{
	/// <summary>
	/// saletype_edit_frame 的摘要说明。
	/// </summary>
	public class saletype_edit_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtTypeID;
		protected System.Web.UI.WebControls.TextBox txtTypeName;
		protected System.Web.UI.WebControls.DropDownList ddlDispatchType;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.CheckBox cbxDefault;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		/// <summary>
		/// Opened and closed within a single request by Page_Load or UpdatePosition.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

	
		
		/// <summary>
		/// Returns 0 after the update and log. Returns -1 after showing an alert when either UPDATE
		/// throws, and the caller then leaves the window open.
		/// </summary>
		private int UpdatePosition()
		{
			//连接数据库
			SqlCommand cmd=new SqlCommand();
			sqlConnection1.Open();
			cmd.Connection=sqlConnection1;
					
			//取得收发类型
			SqlDataReader dr;

			//取得收发类型编号
			string t2=ddlDispatchType.SelectedItem.Text.ToString();
			int i=0;
			int t=0;
			string ty=null;

			// Finds the first comma in the item text, which Page_Load builds as id + " ," + name.
			// For "01 ,Retail" the loop stops at i=3, i becomes 4, t=10-4=6, and Substring yields
			// "Retail", the name without its id.
			for(i=0;i<t2.Length;i++) 
				{
					char tt=(Char)t2[i];
												if (tt.ToString()==",") 
													{
														break;
													}
												}
			
			i++;
			t=t2.Length-i;
			ty=t2.Substring(i,t);//产生ty 收发类型编号
			// Maps the name back to its 类型编号; if no row matches, ty keeps the name text.
			cmd.CommandText=" select     类型编号  from  仓储库存_收发类型 where  类型名称=@typeName ";
			cmd.Parameters.AddWithValue("@typeName",ty);
			dr=cmd.ExecuteReader();
			if(dr.Read())
			{
				ty=dr[0].ToString();
			}
			dr.Close();
			cmd.Parameters.Clear();
			//ty:  类型编号
			int i1;
			if (cbxDefault.Checked==false)
			{
				i1=0;
			}
			else
			{
				// Clears 默认值 on every row first, so after the update below the edited row is the
				// only one marked as default.
				i1=1;
				//更改所有为未默认
				cmd.CommandText=" update   销售订单_销售类型   set   默认值='"+0+"'" ;
				try
				{
					cmd.ExecuteNonQuery();
				}
				catch(Exception e)
				{
					JSUtil.Alert(this,"更改数据库出错，请重新再试！"+e.Message);
					sqlConnection1.Close();
					return -1;
				}
			}
		
		   // The lookup's @typeName was cleared above, so the same parameter name can be added
		   // again here with the edited name.
		   cmd.CommandText=" update 销售订单_销售类型  set  类型名称 = @typeName  ,  " +
			   " 收发类型= @dispatchType, 默认值=@isDefault  where  类型编号=@typeId";
			cmd.Parameters.AddWithValue("@typeName",this.txtTypeName.Text.Trim());
			cmd.Parameters.AddWithValue("@dispatchType",ty);
			cmd.Parameters.AddWithValue("@isDefault",i1);
			cmd.Parameters.AddWithValue("@typeId",txtTypeID.Text.Trim());
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch(Exception e)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+e.Message);
				sqlConnection1.Close();
				return -1;
			}

			//判断是否入库成功
			//日志　
			cmd.CommandText=" select 自动编号 from 销售订单_销售类型  where 类型编号=@typeId";
			dr=cmd.ExecuteReader();
			if(dr.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,36,dr[0].ToString(),"销售类型更改成功！");
				
			}
			dr.Close();
			sqlConnection1.Close();
			return 0;
		}//UpdatePosition()

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null||Session["uid"].ToString()=="" )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if(!this.IsPostBack)
			{
				SqlCommand cmd=new SqlCommand();
				SqlDataReader dr;
				string dispatchType="";
				bool isDefault=false;

				//取得销售类型
				txtTypeID.Text=Session["DataGridSelection"].ToString();
				cmd.Connection=sqlConnection1;
				cmd.CommandText="select  类型名称 , 收发类型, 默认值  from  销售订单_销售类型  where 类型编号=@typeId";
				cmd.Parameters.AddWithValue("@typeId",txtTypeID.Text);
				sqlConnection1.Open();
				dr=cmd.ExecuteReader();
				if(dr.Read())
				{
					txtTypeName.Text=dr[0].ToString();
					dispatchType=dr[1].ToString();
					isDefault=dr.GetBoolean(2);
				}
				dr.Close();
				cmd.Parameters.Clear();

				//加载收发类型
				cmd.CommandText="select  类型编号,类型名称  from  仓储库存_收发类型 ";
				dr=cmd.ExecuteReader();
				while(dr.Read())
				{
					// This "id ,name" format must match what UpdatePosition parses and what
					// FindByText below searches for.
					ddlDispatchType.Items.Add(dr[0].ToString()+" ,"+dr[1].ToString());
				}
				dr.Close();

				//选中当前收发类型
				cmd.CommandText=" select  类型编号, 类型名称  from  仓储库存_收发类型  where   类型编号=@dispatchType";
				cmd.Parameters.AddWithValue("@dispatchType",dispatchType);
				dr=cmd.ExecuteReader();
				if(dr.Read())
				{
					ListItem item=ddlDispatchType.Items.FindByText(dr[0].ToString()+" ,"+dr[1].ToString());
					if(item!=null)
					{
						ddlDispatchType.ClearSelection();
						item.Selected=true;
					}
				}
				dr.Close();

				if(!isDefault)
				{
					cbxDefault.Checked=false;
				}
				else
				{
					cbxDefault.Checked=true;
				}
				sqlConnection1.Close();
			}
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(Object sender, EventArgs e) 
		{
			// Buttons are told apart by the text the sender's ToString returns.
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				// saletype_main's Page_Load reloads its grid with ShowAll when it finds this event
				// on its next postback.
				Session.Add("Event","ShowAll");  // 产生一刷新后处理的事件
				JSUtil.CloseWindow(this);
								
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnSave")
			{
				if(this.txtTypeName.Text.Trim()=="")
				{
					JSUtil.Alert(this," 类型名称不能为空！");
					return;
				}
				if(this.UpdatePosition()==-1)
					return;
				Session.Add("Event","ShowAll");  // 产生一刷新后处理的事件
				// Posting saletype_main in frame_main causes that postback, so the edited values
				// appear.
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].saletype_main");
				JSUtil.CloseWindow(this);
							
			}
		}
	}
}
