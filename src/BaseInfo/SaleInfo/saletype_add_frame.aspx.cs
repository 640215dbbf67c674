/*
 * Adds a sales type record from a form that is either blank or prefilled as a copy of the type
 * selected in the list. Page_Load fills the dispatch type dropdown with "ID , name" entries. When
 * Session["Copy"] is set, it also copies the selected type's name and default flag, with "复制1"
 * appended. Toolbar clicks validate the inputs, then call AddPosition, which checks the ID is
 * unused, clears every other default if this one is the default, resolves the dispatch type to its
 * ID and inserts the row. Save closes the window on success; save-and-next keeps it open,
 * prefilled from the record just saved.
 */
namespace brametra.BaseInfo.SaleInfo
{
	using System;
	using System.Data;
	using System.Web.UI;
	using Microsoft.Web.UI.WebControls;
	using System.Web.UI.WebControls; 

	public class saletype_add_frame : System.Web.UI.Page
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);                  
		protected ZenberiaDataBase hexiedb=new ZenberiaDataBase();
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtTypeName;
		protected System.Web.UI.WebControls.DropDownList ddlDispatchType;
		protected System.Web.UI.WebControls.CheckBox cbxDefault;
		protected System.Web.UI.WebControls.TextBox txtTypeID;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		/// <summary>
		/// strTypeID, strTypeName and iTemp hold the values AddPosition just saved, so the
		/// save-and-next path can prefill the next entry from them.
		/// </summary>
		protected string strTypeID=null;//暂存类型编号
		protected string strTypeName=null;//暂存类型名称
		protected int iTemp;

		/// <summary>
		/// Returns 0 after the insert, and -1 after showing an alert when the ID already exists or
		/// a database command fails. It opens sqlConnection1 itself and closes it before each of
		/// its returns.
		/// </summary>
		private int AddPosition()
		{
			int iDefault;//标识是哪种销售类型为默认值，0为否，1为是
			//新增前检查编号是唯一的性
			
			System.Data.SqlClient.SqlCommand pcmd=new System.Data.SqlClient.SqlCommand();
			pcmd.Connection=sqlConnection1;

			pcmd.CommandText = "select 类型编号 from 销售订单_销售类型 where 类型编号=@TypeID";
			// Parameters are never cleared, so @TypeID added here stays bound for the insert and
			// for the final select of 自动编号.
			pcmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@TypeID", txtTypeID.Text.Trim()));
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader pdr=pcmd.ExecuteReader();

			if (pdr.Read())
			{  	
				JSUtil.Alert(this, hexiedb.Info(1132));
				pdr.Close();
				sqlConnection1.Close();
				return -1;
			}
			pdr.Close();

			// Only one type can be the default: when the box is checked, every existing row's 默认值
			// is set to 0 before the new row is added with 1.
			if (cbxDefault.Checked==false)
			{
				iDefault=0;//不是
			}
			else
			{
				iDefault=1;//是


				pcmd.CommandText=" update 销售订单_销售类型  set 默认值='" + 0 + @"'   ";
				try
				{
					pcmd.ExecuteNonQuery();
				}
				catch (Exception ex)
				{
					JSUtil.Alert(this, "更改数据库出错，请重新再试！" + ex.Message);
					sqlConnection1.Close(); 
					return -1;
				}
			}

			// Takes the text after the first comma of the selected item as the dispatch type name.
			// For "01 , Out" the comma is at index 3, so iPos becomes 4 and the substring " Out"
			// trims to "Out".
			string strDispatch=ddlDispatchType.SelectedItem.Text.ToString();
			string xname=null;
			int iPos=0;
			for (;iPos<strDispatch.Length;iPos++)
			{
				char chTemp='a';
				chTemp=strDispatch[iPos];
				if (chTemp.ToString()==",")
				{
					break;
				}
			}
			iPos=iPos+1;
			int iLength=strDispatch.Length-iPos;
			xname=strDispatch.Substring(iPos,iLength);
			pcmd.CommandText=" select  类型编号 from  仓储库存_收发类型 where 类型名称=@DispatchName";
			pcmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@DispatchName", xname.Trim()));
			pdr=pcmd.ExecuteReader();
			// If the name is found, the selected item's own text is replaced by that type's ID,
			// which the insert then stores as 收发类型; callers rebuild the dropdown afterwards for
			// this reason.
			if(pdr.Read())
			{
				ddlDispatchType.SelectedItem.Text=pdr[0].ToString();
			} 
			pdr.Close();

			pcmd.CommandText="insert into  销售订单_销售类型  (类型编号,类型名称,销售订单_销售类型.收发类型,"
									+"默认值) values (@TypeID,@TypeName,@DispatchType,@Default)";
			
			pcmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@TypeName", txtTypeName.Text.Trim()));
			pcmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@DispatchType", ddlDispatchType.SelectedItem.Text));
			pcmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Default", iDefault));
			try
			{
				pcmd.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				JSUtil.Alert(this, "更新数据库出错，请重新再试！" + ex.Message);
				sqlConnection1.Close(); 
				return -1;
			}

			strTypeID=txtTypeID.Text;
			strTypeName=txtTypeName.Text;
			iTemp=iDefault;
			// Reads back the new row's 自动编号 so the log entry can record it.
			pcmd.CommandText="select 自动编号 from  销售订单_销售类型 where 类型编号=@TypeID";
			pdr=pcmd.ExecuteReader();
			if (pdr.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,36,pdr[0].ToString(),"增加销售类型成功！");						
			}
			pdr.Close();

			sqlConnection1.Close(); 
			return 0;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			
			if(!IsPostBack)
			{
				System.Data.SqlClient.SqlCommand pcmd=new System.Data.SqlClient.SqlCommand();
				pcmd.Connection=sqlConnection1;
				// Items are built as "类型编号 , 类型名称", the format AddPosition splits on the comma.
				pcmd.CommandText=" select   类型名称,类型编号 from  仓储库存_收发类型 order by  类型编号 ";       
							
				sqlConnection1.Open();             
				//定义DataReader对象dr    
				
				System.Data.SqlClient.SqlDataReader dr;
				ddlDispatchType.Items.Clear();
                dr=pcmd.ExecuteReader(); 

				while ( dr.Read() )                
				{	
					ddlDispatchType.Items.Add(dr[1].ToString()+" , "+dr[0].ToString());                       
				}
				
				dr.Close();

				//复制添加
				if (Session["Copy"]!=null)
				{
					bool bDefault=false;
					//复制来源 
					txtTypeID.Text = Session["DataGridSelection"].ToString();					
					pcmd.CommandText = "select 类型名称,默认值  from  销售订单_销售类型  where 类型编号=@TypeID";
					pcmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@TypeID", txtTypeID.Text.Trim()));
					dr=pcmd.ExecuteReader();
					if (dr.Read())                
					{
						txtTypeName.Text = dr[0].ToString()+"复制1" ;
						// GetBoolean requires 默认值 to be a bit column; the copy takes over the
						// source row's default flag.
						bDefault=dr.GetBoolean(1);
						
					}
					dr.Close();

					//默认复制1
					txtTypeID.Text += "复制1";

					// Rebuilds the dropdown with the same "ID , name" entries as above, from a
					// query that lists the columns in the other order.
					pcmd.CommandText="select  类型编号, 类型名称 from  仓储库存_收发类型   order by  类型编号 "; 
					dr=pcmd.ExecuteReader();
					ddlDispatchType.Items.Clear();
					while ( dr.Read() )                
					{	
						ddlDispatchType.Items.Add(dr[0].ToString()+" , "+ dr[1].ToString());                     
					}
					dr.Close();

					if (!bDefault)
					{cbxDefault.Checked=false;}
					else
					{cbxDefault.Checked=true;            }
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

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			//退出按钮
			if ( sender.ToString()=="ToolbarButton - btnExit" )
			{				
				// Leaving sets ShowAll so the list reloads.
				Session.Add("Event","ShowAll");
				JSUtil.CloseWindow(this);
				return;
			}			

			// Every button except exit passes these checks first: a non-empty ID made only of
			// ASCII letters and digits, and a non-empty name.
			if ( txtTypeID.Text.Trim()=="" )
			{
				JSUtil.Alert(this, "类型编号不能为空！");
				return;
			}

			string strID= txtTypeID.Text.ToString().Trim() ;           
			for (int i=0;i<strID.Length ;i++)
			{
				if (( strID[i]>'z'||strID[i]<'a' )
					&&(strID[i]>'9'||strID[i]<'0')
					&&(strID[i]>'Z'||strID[i]<'A'))
				{
					JSUtil.Alert(this, "类型编号有误，请重新输入！");
					return;
				}
			}

			if ( txtTypeName.Text.Trim()=="" )
			{
				JSUtil.Alert(this, "类型名称不能为空！");
				return;
			}
 
			//存盘并增加
			if ( sender.ToString()=="ToolbarButton - btnSave" )
			{              
				// AddPosition may have rewritten the selected dropdown text, so on failure the
				// list is rebuilt and the form stays open for correction.
				if (AddPosition()==-1)
				{   
					System.Data.SqlClient.SqlCommand pcmd=new System.Data.SqlClient.SqlCommand();
					pcmd.Connection=sqlConnection1;
					
					//下拉列表项的绑定

					sqlConnection1.Open();
	
					pcmd.CommandText="select  类型编号, 类型名称 from  仓储库存_收发类型   order by  类型编号 "; 
					System.Data.SqlClient.SqlDataReader dr;
					dr=pcmd.ExecuteReader();
					ddlDispatchType.Items.Clear();
					while ( dr.Read() )                
					{	
						ddlDispatchType.Items.Add(dr[0].ToString()+" , "+ dr[1].ToString());                     
					}
					dr.Close();

					sqlConnection1.Close(); 					
					return;
				}
				// On success, asks for a full reload of the list and closes the dialog.
				Session.Add("Event","ShowAll");
				JSUtil.CloseWindow(this);
			} 
			
			//存盘并下一个增加按钮
			if ( sender.ToString()=="ToolbarButton - btnNext" )
			{
				System.Data.SqlClient.SqlCommand pcmd=new System.Data.SqlClient.SqlCommand();
				pcmd.Connection=sqlConnection1;
				


				if (AddPosition()==-1)
				{
					sqlConnection1.Open();
	
					pcmd.CommandText="select  类型编号, 类型名称 from  仓储库存_收发类型   order by  类型编号 "; 
					System.Data.SqlClient.SqlDataReader dr;
					dr=pcmd.ExecuteReader();
					ddlDispatchType.Items.Clear();
					while ( dr.Read() )                
					{	
						ddlDispatchType.Items.Add(dr[0].ToString()+" , "+ dr[1].ToString());                     
					}
					dr.Close();

					sqlConnection1.Close(); 					
					return;
				}
				else
				{
					// After a successful save the dropdown is rebuilt. The form is then prefilled
					// from the saved record, with "复制1" appended to the ID and name and the same
					// default flag, ready for the next entry.
					sqlConnection1.Open();
	
					pcmd.CommandText="select  类型编号, 类型名称 from  仓储库存_收发类型   order by  类型编号 "; 
					System.Data.SqlClient.SqlDataReader dr;
					dr=pcmd.ExecuteReader();
					ddlDispatchType.Items.Clear();
					while ( dr.Read() )                
					{	
						ddlDispatchType.Items.Add(dr[0].ToString()+" , "+ dr[1].ToString());                     
					}
					dr.Close();

					sqlConnection1.Close(); 

					txtTypeID.Text=strTypeID+"复制1";
					txtTypeName.Text=strTypeName+"复制1";
					if(iTemp==0)
					{
						cbxDefault.Checked=false;
					}
					else
					{
						cbxDefault.Checked=true;
					}

				}
			}
		}
	}
}
