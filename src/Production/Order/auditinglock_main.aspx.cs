/*
 * Lists production orders from 生产控制_锁定母件 with 共同状态 'N' and lets the user tick rows to move into
 * 生产控制_已审订单. The Init handler rebuilds the grid on every request: seven bound columns, then a
 * checkbox template column at index 7. All later code reads Cells[7].Controls[0] and depends on
 * that layout. Commands arrive through Session["Event"], which the toolbar frame sets before
 * posting this page. "Edit" enables the checkboxes, "Save" moves the ticked rows and reloads, and
 * "Quit" only reloads. One shared connection is opened and closed inside each database method.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.Production.Order
{
	/// <summary>
	/// auditinglock_main 页面类
	/// 生产控制－生产订单－订单审核
	/// </summary>
	public class auditinglock_main : System.Web.UI.Page
{
		
		/// <summary>
		/// Every database method opens this one connection and closes it before returning, so those
		/// methods must not call one another while it is open.
		/// </summary>
		protected SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// 当选择“审核”复选框时，触发事件，设置复选框的标记
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Check_Clicked(object sender,EventArgs e)
		{
			//点击复选框
			CheckBox ckbox=(CheckBox)sender;
			DataGridItem dg=(DataGridItem)ckbox.Parent.Parent;
			// Red marks a ticked row and blue an unticked one. Blue is also the colour
			// TemplateCheckBox gives a new checkbox.
			if(ckbox.Checked==true)
			{
				ckbox.ForeColor=System.Drawing.Color.Red;
			}
			else
			{
				ckbox.ForeColor=System.Drawing.Color.Blue;
			}
		}

		/// <summary>
		/// 使复选框背附加曾事件属性，使其具有AutoPostBack
		/// </summary>
		private void AttatchCheckBoxEvent()
		{
			// Page_Load calls this before the login and postback checks, so the handlers are
			// attached on every request. CheckedChanged is raised after Load, so a checkbox that
			// posted back still reaches Check_Clicked.
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{	
				// Cell 7 is the template column added at index 7 in the Init handler, and
				// Controls[0] is the checkbox that TemplateCheckBox places in each cell.
				CheckBox ckbox=(CheckBox)((DataGridItem)DataGridPro1.theDataGrid.Items[i]).Cells[7].Controls[0];
				ckbox.CheckedChanged+=new EventHandler(Check_Clicked);
			}
		}

		/// <summary>
		/// 显示所有的未审订单到DataGridPro上
		/// </summary>
		/// <param name="dreader"></param>
		private void ShowDataGrid(System.Data.SqlClient.SqlDataReader dreader)
		{
			// DataBind reads the reader forward once, so the caller must keep the reader and its
			// connection open until this returns.
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					// Columns 4 and 5 hold 预开工日 and 预完工日. Their text is parsed back to a DateTime
					// and shown with the date part only, in the server culture's short format.
					if(j==4||j==5)
					{
						((DataGridItem)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text=System.DateTime.Parse(((DataGridItem)DataGridPro1.theDataGrid.Items[i]).Cells[j].Text).ToShortDateString();
					}
				}
			}
			
		}

		
		/// <summary>
		/// 显示所有的未审订单
		/// </summary>
		private void ShowAll_Unauditing_Order()
		{
			SqlCommand cmd=new SqlCommand();
			// Joins the locked rows to 物料档案_基本档案 on 物料编号 and keeps 类型 'M' or 'C' with 共同状态 'N',
			// sorted by order number and then line number. The seven selected names equal the
			// DataField of each bound column.
			cmd.CommandText="select sd.生产订单号,sd.行号,sd.物料编号,jb.物料名称,sd.预开工日,sd.预完工日,sd.生产数量 from 生产控制_锁定母件 sd,物料档案_基本档案 jb where (jb.物料编号=sd.物料编号) and (类型='M' or 类型='C') and 共同状态='N'  order by sd.生产订单号 ASC,sd.行号 ASC";
			cmd.Connection=sqlConnection1;
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader dreader=cmd.ExecuteReader();
			ShowDataGrid(dreader);
			// The reader is closed before its connection, and the connection is closed so the next
			// method can open it again.
			dreader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// 页面加载主方法
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//复选框事件附加
			AttatchCheckBoxEvent();
			// A missing or empty uid sends the browser to the login page. Redirect ends the
			// response, so nothing below runs for that request.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if(!IsPostBack)
			{	
				// On first load only, row selection is switched off and the trimmed uid is kept in
				// ViewState. The width list has eight entries, one per column including the
				// checkbox column.
				DataGridPro1.bAllowSelection=false;
				this.ViewState.Add("Currentiy_UserID",Session["uid"].ToString().Trim());
				DataGridPro1.szColumnsWidth="80,30,70,200,70,70,70,70";		//设置各个结点的宽度

				ShowAll_Unauditing_Order();
			}

			// Each case removes the flag before acting, so a later postback does not repeat the
			// command.
			if(Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					// Save_Order reads the checkboxes as posted before ShowAll_Unauditing_Order
					// rebinds and discards them.
					case "Save":
						Session.Remove("Event");
						Save_Order();
						ShowAll_Unauditing_Order();
						break;
					// No rebind happens here, because rebinding would recreate every checkbox
					// disabled.
					case "Edit":
						Enabled_CheckBox();
						Session.Remove("Event");
						
						break;
					case "Quit":
						Session.Remove("Event");
						ShowAll_Unauditing_Order();
						break;
					default:
						break;
				}
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent hooks the Init handler before base.OnInit raises Init, so the
		/// columns exist before view state and postback data are loaded.
		/// </summary>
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
			this.Init += new System.EventHandler(this.auditinglock_main_Init);

		}
		#endregion
		/// <summary>
		/// 启动复选框
		/// </summary>
		private void Enabled_CheckBox()
		{
			CheckBox ckbox;
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{	
				// Enabled is stored in view state, so the checkboxes stay enabled on later
				// postbacks until the grid is bound again.
				ckbox=(CheckBox)((DataGridItem)DataGridPro1.theDataGrid.Items[i]).Cells[7].Controls[0];	
				ckbox.Enabled=true;
			}
		}
		
		/// <summary>
		/// 获取当前用户的员工编号
		/// </summary>
		private void Getuser_number()
		{
			SqlCommand cmd=new SqlCommand();
			// Looks up 员工编号 for the session uid and keeps it in ViewState "User_Number". When no
			// row matches, the string "NULL" is stored instead.
			cmd.CommandText="SELECT 员工编号  FROM 基础信息_员工编号 WHERE 用户帐号=@uid";
			cmd.Parameters.Add("@uid",SqlDbType.NVarChar).Value=Session["uid"].ToString();
			cmd.Connection=sqlConnection1;
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader dreader=cmd.ExecuteReader();
			if (dreader.Read())
			{
				this.ViewState.Add("User_Number",dreader[0].ToString());
			}
			else
			{
				this.ViewState.Add("User_Number","NULL");
			}
			dreader.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// 当点击保存按钮的时候触发事件，将DataGridPro的值插入到已审订单里面,并更新供求展开，删除母件和子件表得相应记录
		/// </summary>
		private void Save_Order()
		{	
			// One command and one open connection serve every row. Each ticked row gets its own
			// transaction, so rows committed before a failure stay committed.
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			sqlConnection1.Open();
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				// Both column lists are identical, so the INSERT … SELECT copies those 26 columns
				// of the locked row by position into 生产控制_已审订单.
				string sz_sccpmc="生产订单号,行号,物料编号,预入仓库,";
				sz_sccpmc=sz_sccpmc+"销售订单号,销售订单行号,预开工日,类型,";
				sz_sccpmc=sz_sccpmc+"生产部门,预完工日,生产数量,库存单位,";
				sz_sccpmc=sz_sccpmc+"编码,单价,金额合计,税率,";
				sz_sccpmc=sz_sccpmc+"含税单价,税额,价税合计,状态,";
				sz_sccpmc=sz_sccpmc+"审核单号,审核行号,原因码,领料仓库,";
				sz_sccpmc=sz_sccpmc+"货币名称,交易条件";
				string sz_sccpmc1="生产订单号,行号,物料编号,预入仓库,";
				sz_sccpmc1=sz_sccpmc1+"销售订单号,销售订单行号,预开工日,类型,";
				sz_sccpmc1=sz_sccpmc1+"生产部门,预完工日,生产数量,库存单位,";
				sz_sccpmc1=sz_sccpmc1+"编码,单价,金额合计,税率,";
				sz_sccpmc1=sz_sccpmc1+"含税单价,税额,价税合计,状态,";
				sz_sccpmc1=sz_sccpmc1+"审核单号,审核行号,原因码,领料仓库,";
				sz_sccpmc1=sz_sccpmc1+"货币名称,交易条件";
				CheckBox ckbox=(CheckBox)((DataGridItem)DataGridPro1.theDataGrid.Items[i]).Cells[7].Controls[0];
				if(ckbox.Checked==true)
				{	
					// The command is reused for every row, so the parameters are cleared before
					// the trimmed order number (cell 0) and line number (cell 1) are added.
					cmd.Parameters.Clear();
					cmd.Parameters.Add("@orderNo",SqlDbType.NVarChar).Value=((DataGridItem)DataGridPro1.theDataGrid.Items[i]).Cells[0].Text.Trim();
					cmd.Parameters.Add("@lineNo",SqlDbType.NVarChar).Value=((DataGridItem)DataGridPro1.theDataGrid.Items[i]).Cells[1].Text.Trim();
					cmd.CommandText="INSERT INTO  生产控制_已审订单  ("+sz_sccpmc+")";
					cmd.CommandText=cmd.CommandText+"  SELECT  "+sz_sccpmc1;
					
					cmd.CommandText=cmd.CommandText+"  FROM 生产控制_锁定母件  WHERE 生产订单号=@orderNo AND 行号=@lineNo";
					// Four statements run in this transaction in order: copy the row, delete the
					// parent row, delete its child rows, and zero 令单余量 and 令单原量 in 计划管理_供需展开. Any
					// failure alerts, rolls back this row, closes the connection and skips all
					// later rows.
					SqlTransaction tran=sqlConnection1.BeginTransaction();
					cmd.Transaction=tran;
					
					try
					{
						cmd.ExecuteNonQuery();
					} 
					catch (Exception ex)
					{
						JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ex.Message);
						tran.Rollback();
						sqlConnection1.Close();
						return;
					}
					// The parent row is deleted only after its copy succeeded, inside the same
					// transaction.
					cmd.CommandText="DELETE FROM 生产控制_锁定母件 WHERE 生产订单号=@orderNo AND 行号=@lineNo";
					try
					{
						cmd.ExecuteNonQuery();
					}
					catch(Exception ex)
					{
						JSUtil.Alert(this,"删除(生产控制_锁定母件)数据库出错，请重新再试！"+ex.Message);
						tran.Rollback();
						sqlConnection1.Close();
						return;
					}
					// Child rows match on 生产订单行号, not 行号.
					cmd.CommandText="DELETE FROM 生产控制_锁定子件 WHERE 生产订单号=@orderNo AND 生产订单行号=@lineNo";
					try
					{
						cmd.ExecuteNonQuery();
					}
					catch(Exception ex)
					{
						JSUtil.Alert(this,"删除(生产控制_锁定子件)数据库出错，请重新再试！"+ex.Message);
						tran.Rollback();
						sqlConnection1.Close();
						return;
					}
					// The supply/demand row is matched through 预测单号 and 预测行号, using the same order
					// and line values.
					cmd.CommandText="UPDATE 计划管理_供需展开 SET  令单余量=0,令单原量=0  WHERE 预测单号=@orderNo AND 预测行号=@lineNo";
					try
					{
						cmd.ExecuteNonQuery();
					}
					catch(Exception ex)
					{
						JSUtil.Alert(this,"更新（计划管理_供需展开）数据库出错，请重新再试！"+ex.Message);
						tran.Rollback();
						sqlConnection1.Close();
						return;
					}
					tran.Commit();
				}

			}

			sqlConnection1.Close();
		}		
		
		#region TemplateCheckBox类
		/// <summary>
		/// Supplies each cell of the 审核否 column with one checkbox, ID ckSet. It starts disabled
		/// until an Edit event and has AutoPostBack, so ticking it posts the page. The ckSet field
		/// holds only the most recently created checkbox.
		/// </summary>
		private class TemplateCheckBox : ITemplate
		{	
			public CheckBox ckSet;	//定义"审核否"的CheckBox ID
		
			public void InstantiateIn(System.Web.UI.Control container)
			{   
				//模板是动态生成的 
				ckSet=new CheckBox();
				ckSet.ID="ckSet";
				ckSet.Text="审核";
				ckSet.ForeColor=Color.Blue;
				ckSet.Enabled=false;		//复选框初始化是非激活状态的
				ckSet.AutoPostBack=true;	//附加上自动回发,当进行点击的时候，需要把事件附加进来
				container.Controls.Add(ckSet);
			}
				
		}
		#endregion			
		/// <summary>
		/// 转到此页时(初始化事件)所做的操作
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void auditinglock_main_Init(object sender, System.EventArgs e)
		{
			//定义显示的列标题
			String[] szCols={"生产订单号","行号","物料编号","物料名称","预开工日","预完工日","生产数量"};

			//清除变量
			BoundColumn myBoundColumn;
			// On first load only, these session keys are removed and full-width header alignment
			// is set. The columns below are added on every request, because dynamic columns are
			// not restored from view state.
			if(!IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;	//定义表头显示方式 
			}
			
			//加载所有标题列
			for(int i=0;i<7;i++)
			{
				// HeaderText and DataField are both the column name, so they must equal the names
				// the SELECT returns.
				myBoundColumn=new BoundColumn();
				myBoundColumn.HeaderText=szCols[i];
				myBoundColumn.DataField=szCols[i];
				DataGridPro1.theDataGrid.Columns.Add(myBoundColumn);
			}
			//加载模板列(审核否的CheckBox列)
			TemplateColumn tmpclnDialog=new TemplateColumn();				
			tmpclnDialog.HeaderText="审核否";
			tmpclnDialog.ItemTemplate=new TemplateCheckBox();
			// AddAt(7) places the checkbox column after the seven bound ones. This is the index
			// every Cells[7] lookup relies on.
			DataGridPro1.theDataGrid.Columns.AddAt(7,tmpclnDialog);
			
		}
				

	}

}
