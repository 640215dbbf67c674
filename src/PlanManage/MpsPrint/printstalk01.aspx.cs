/*
 * Collects a source type plus a start and an end document number and line for a trace report, then
 * prints that report. Each number box is filled over two postbacks. Action first moves Hidden1
 * from "startclicked" or "endclicked" to "start" or "end" and opens the picker page for the
 * selected type. On the next postback it reads the picker's string pair from Session. Printing
 * calls SelectData, which runs the stored procedure and hands its rows to InputData. InputData
 * replaces the contents of 计划管理_供需追溯 in one transaction, and only when that succeeds does the
 * toolbar handler load the report and redirect.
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
	/// Summary description for printstalk01.
	/// </summary>
	public class printstalk01 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtStartPart;
		protected System.Web.UI.WebControls.RadioButtonList rdlType;
		protected System.Web.UI.WebControls.TextBox txtEndPart;
		protected System.Web.UI.WebControls.TextBox txtStartSeq;
		protected System.Web.UI.WebControls.TextBox txtEndSeq;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
	
		#region Web 窗体设计器生成的代码
		private void Page_Load(object sender, System.EventArgs e)
		{

			txtStartPart.Attributes.Add("ondblclick" , "txtStartPart_ondblclick()");
			txtEndPart.Attributes.Add("ondblclick" , "txtEndPart_ondblclick()");
			// The three function names must exist as client script on the page.
			rdlType.Attributes.Add("onchange" , "rdlType_onchange()");
			
			// The behavior file is addressed from Request.ApplicationPath, so the URL stays valid
			// wherever this page sits under the application.
			txtStartSeq.Style.Add("behavior" , "url("+Request.ApplicationPath+"/CommonUtility/SampleClass/NumericBox.htc)");
			txtEndSeq.Style.Add("behavior" , "url("+Request.ApplicationPath+"/CommonUtility/SampleClass/NumericBox.htc)");
			
			// Runs on every load, including the postback a double-click causes, so the Hidden1
			// state has already moved on before any toolbar click handler runs.
			Action();

		}

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit, so Load and the control handlers are
			// wired before the lifecycle raises them.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.rdlType.SelectedIndexChanged += new System.EventHandler(this.rdlType_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		/// <summary>
		/// 当开始料品编号和结束料品编号控件双击时处理数据的过程
		/// </summary>
		private void Action()
		{
			// First postback of a pick for the start box: the state becomes "start" and the picker
			// page matching the radio text opens as a 500 by 330 dialog. The following postback
			// enters the "start" branch below.
			if (Hidden1.Value == "startclicked")
			{
				Hidden1.Value = "start";
				// Each case maps one radio text to its picker page. A text outside these four
				// opens nothing, but Hidden1 has already been advanced.
				switch(rdlType.SelectedItem.Text)
				{
					case "未规划" :
						JSUtil.OpenDialog(this , "mrpno.aspx" , 500 , 330 , "printstalk01");
						break;
					
					case "采购" :
						JSUtil.OpenDialog(this , "purno.aspx" , 500 , 330 , "printstalk01");
						break;
					
					case "生产订单" :
						JSUtil.OpenDialog(this , "momno.aspx" , 500 , 330 , "printstalk01");
						break;
					
					case "委外" :
						JSUtil.OpenDialog(this , "subno.aspx" , 500 , 330 , "printstalk01");
						break;
				}

			}
			else if (Hidden1.Value == "start")
			{
				// Hidden1 is cleared first, so a later ordinary postback skips all branches. For
				// example, purno01 stores {order number, line} under "purno_MpsPrint", which
				// becomes txtStartPart and txtStartSeq here.
				Hidden1.Value = null;
				switch(rdlType.SelectedItem.Text)
				{
					case "未规划" :
						// If the picker closed without storing anything, the key is null and the
						// boxes keep their current values.
						if (Session["mrpno_MpsPrint"]!=null)
						{
							string[] str = (string[])Session["mrpno_MpsPrint"];
							// The entry is removed once read, so the same pick is not applied
							// again on a later round trip.
							Session["mrpno_MpsPrint"]=null;

							txtStartPart.Text = str[0];
							txtStartSeq.Text = str[1];
						}
						break;
					
					case "采购" :
						if (Session["purno_MpsPrint"]!=null)
						{
							string[] str = (string[])Session["purno_MpsPrint"];
							Session["purno_MpsPrint"]=null;

							txtStartPart.Text = str[0];
							txtStartSeq.Text = str[1];
						}
						break;
					
					case "生产订单" :
						if (Session["momno_MpsPrint"]!=null)
						{
							string[] str = (string[])Session["momno_MpsPrint"];
							Session["momno_MpsPrint"]=null;

							txtStartPart.Text = str[0];
							txtStartSeq.Text = str[1];
						}
						break;
					
					case "委外" :
						if (Session["subno_MpsPrint"]!=null)
						{
							string[] str = (string[])Session["subno_MpsPrint"];
							Session["subno_MpsPrint"]=null;

							txtStartPart.Text = str[0];
							txtStartSeq.Text = str[1];
						}
						break;
				}
			}
			else if (Hidden1.Value == "endclicked")
			{
				// Same as the start branch, but the state "end" sends the returned pair to the end
				// boxes. Both ends share one Session key per type, which is why each read clears
				// it.
				Hidden1.Value = "end";
				switch(rdlType.SelectedItem.Text)
				{
					case "未规划" :
						JSUtil.OpenDialog(this , "mrpno.aspx" , 500 , 330 , "printstalk01");
						break;
					
					case "采购" :
						JSUtil.OpenDialog(this , "purno.aspx" , 500 , 330 , "printstalk01");
						break;
					
					case "生产订单" :
						JSUtil.OpenDialog(this , "momno.aspx" , 500 , 330 , "printstalk01");
						break;
					
					case "委外" :
						JSUtil.OpenDialog(this , "subno.aspx" , 500 , 330 , "printstalk01");
						break;
				}

			}
			else if (Hidden1.Value == "end")
			{
				// Mirror of the "start" branch, writing txtEndPart and txtEndSeq.
				Hidden1.Value = null;
				switch(rdlType.SelectedItem.Text)
				{
					case "未规划" :
						if (Session["mrpno_MpsPrint"]!=null)
						{
							string[] str = (string[])Session["mrpno_MpsPrint"];
							Session["mrpno_MpsPrint"]=null;

							txtEndPart.Text = str[0];
							txtEndSeq.Text = str[1];
						}
						break;
					
					case "采购" :
						if (Session["purno_MpsPrint"]!=null)
						{
							string[] str = (string[])Session["purno_MpsPrint"];
							Session["purno_MpsPrint"]=null;

							txtEndPart.Text = str[0];
							txtEndSeq.Text = str[1];
						}
						break;
					
					case "生产订单" :
						if (Session["momno_MpsPrint"]!=null)
						{
							string[] str = (string[])Session["momno_MpsPrint"];
							Session["momno_MpsPrint"]=null;

							txtEndPart.Text = str[0];
							txtEndSeq.Text = str[1];
						}
						break;
					
					case "委外" :
						if (Session["subno_MpsPrint"]!=null)
						{
							string[] str = (string[])Session["subno_MpsPrint"];
							Session["subno_MpsPrint"]=null;

							txtEndPart.Text = str[0];
							txtEndSeq.Text = str[1];
						}
						break;
				}
			}

		}

		/// <summary>
		/// 单选框改变时处理数据的过程
		/// </summary>
		private void rdlType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Clearing all four boxes keeps numbers picked for one source type from being
			// submitted with another.
			txtEndPart.Text = null;
			txtEndSeq.Text = null;
			txtStartPart.Text = null;
			txtStartSeq.Text = null;
		}
		/// <summary>
		/// 按输入条件提取数据的过程
		/// </summary>
		private  bool  SelectData()
		{
			SqlDataAdapter thedataadapter = new SqlDataAdapter();
			DataTable thedatatable = new DataTable();
			SqlConnection theconnection = new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			SqlCommand    thecommand = new SqlCommand(null ,theconnection);
			// The connection is opened before the inputs are parsed, so every early return below
			// closes it explicitly.
			theconnection.Open();
    
			thedataadapter.SelectCommand = thecommand ; 

			thecommand.CommandType = CommandType.StoredProcedure ; 
			// The stored procedure takes the type code, the start number and line, and the end
			// number and line. Number parameters are 9-character NChar and lines are Int.
			thecommand.CommandText = "[pr_mps40400_data]"  ;
            thecommand.Parameters.Add("@v_type" , SqlDbType.NChar   , 1  ); 
			thecommand.Parameters.Add("@v_sno"  , SqlDbType.NChar   , 9  ); 
            thecommand.Parameters.Add("@v_sseq" , SqlDbType.Int ); 
			thecommand.Parameters.Add("@v_eno"  , SqlDbType.NChar   , 9  ); 
            thecommand.Parameters.Add("@v_eseq" , SqlDbType.Int ); 
			
			try
			{
   				// Sends the selected item's Value, while Action switches on its display Text.
   				thecommand.Parameters["@v_type"].Value  = rdlType.SelectedItem.Value;
				thecommand.Parameters["@v_sno"].Value  = txtStartPart.Text;
   				// int.Parse throws on an empty or non-numeric line box such as "" or "1a". The
   				// catch turns that into an invalid-input alert and a false result.
   				thecommand.Parameters["@v_sseq"].Value  = int.Parse(txtStartSeq.Text);
   				thecommand.Parameters["@v_eno"].Value  = txtEndPart.Text;
   				thecommand.Parameters["@v_eseq"].Value  = int.Parse(txtEndSeq.Text);
			}
			catch (Exception e)
			{
				theconnection.Close();
				JSUtil.Alert(this , "输入值无效!\n"+e.ToString()); 
				return false ; 
			}

			try
			{
				// Fill finds the connection already open and leaves it open, which is why it is
				// closed explicitly afterwards.
				thedataadapter.Fill(thedatatable);
			}
			catch (Exception e)
			{
				theconnection.Close();
				JSUtil.Alert(this , "取数据不成功!\n"+e.ToString()); 
				return  false ; 
			}

			theconnection.Close();
			
			// An empty result shows the no-data alert and returns false, so nothing is redirected
			// and the trace table is left untouched.
			if (thedatatable.Rows.Count == 0)
			{
				JSUtil.Alert(this , "无可打印资料"); 
				return false ; 
			}
			else
			{
				// The copy's result decides whether the toolbar handler goes on to print.
				return InputData(thedatatable);
			}

		}
		/// <summary>
		/// 将数据表导入到数据库中以备打印
		/// 表名为: 计划管理_供需追溯
		/// </summary>		
		private bool InputData(DataTable Table)
		{
			SqlConnection  sqlConnection1  = new SqlConnection(ConfigurationSettings.AppSettings["brametraSqlConnectionString"]);
			SqlCommand     cmd             = new SqlCommand(null,sqlConnection1);
			sqlConnection1.Open();
			// The delete and every insert run in one transaction, so they commit or roll back
			// together.
			SqlTransaction myTrans = sqlConnection1.BeginTransaction();
			cmd.Transaction = myTrans;
			try
			{
				//删除可能的垃圾数据				
				cmd.CommandText="DELETE FROM 计划管理_供需追溯";
				// Every existing row is deleted inside the transaction. After a commit the table
				// holds only this run's rows; after a rollback it holds the old ones.
				cmd.ExecuteNonQuery(); 

				// Parameters are declared once; only their values change per row.
				cmd.Parameters.Add("@orgno"    ,SqlDbType.NChar   ,9);
				cmd.Parameters.Add("@orgseq"   ,SqlDbType.Int);
				cmd.Parameters.Add("@part"     ,SqlDbType.NChar   ,20);
				cmd.Parameters.Add("@qty"      ,SqlDbType.Decimal);
				cmd.Parameters.Add("@date"     ,SqlDbType.DateTime);
				cmd.Parameters.Add("@relno"    ,SqlDbType.NChar   ,9);
				cmd.Parameters.Add("@relseq"   ,SqlDbType.Int);
				cmd.Parameters.Add("@relpart"  ,SqlDbType.NChar   ,20);
				cmd.Parameters.Add("@relqty"   ,SqlDbType.Decimal);
				cmd.Parameters.Add("@reldate"  ,SqlDbType.DateTime);

				foreach (DataRow row in Table.Rows)
				{
					// Copies result columns 0–4 and 7–11 by position, and columns 5 and 6 are not
					// stored. The procedure's column order must therefore stay fixed; for example,
					// row[7] always lands in 审核号码.
					cmd.Parameters["@orgno"].Value   = row[0];
					cmd.Parameters["@orgseq"].Value  = row[1];
					cmd.Parameters["@part"].Value    = row[2];
					cmd.Parameters["@qty"].Value     = row[3];
					cmd.Parameters["@date"].Value    = row[4];
					cmd.Parameters["@relno"].Value   = row[7];
					cmd.Parameters["@relseq"].Value  = row[8];
					cmd.Parameters["@relpart"].Value = row[9];
					cmd.Parameters["@relqty"].Value  = row[10];
					cmd.Parameters["@reldate"].Value = row[11];
					cmd.CommandText = "INSERT INTO 计划管理_供需追溯(令单号码, 令单行号, 物料编号, 令单数量, 令单日期, 审核号码, 审核行号, 料品编号, 数量, 日期) VALUES (@orgno,@orgseq,@part,@qty,@date,@relno,@relseq,@relpart,@relqty,@reldate)";
		            cmd.ExecuteNonQuery(); 
				}	
				myTrans.Commit();	
			}
    		catch(Exception e)
    		{
				// A failing rollback is swallowed so the connection still closes and the user sees
				// the original error.
				try
				{
					myTrans.Rollback(); 
				}
				catch {}

    			sqlConnection1.Close();
				JSUtil.Alert(this , "保存数据不成功!\n"+e.ToString());
    			return false;; 
    		}

			sqlConnection1.Close();			
			return true ; 
		}
		

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by the sender's ToString text, "ToolbarButton - " followed by
			// the button ID.
			switch (sender.ToString ())
			{
				case "ToolbarButton - btnPrint":
					// The report is loaded only after the trace table has been refilled. The
					// report object reaches the print page through Session["reportSource"], set
					// before the redirect.
					if(SelectData())
					{						
						CrystalDecisions.CrystalReports.Engine.ReportDocument rd = new CrystalDecisions.CrystalReports.Engine.ReportDocument();
						rd.Load(Server.MapPath(Request.ApplicationPath + "/PlanManage/MpsPrint/CrystalReport3.rpt"));
						Session["reportSource"] = rd;

						Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
				
					}
					break;
				case "ToolbarButton - btnHelp":

					// A static help file wins over database help. If neither exists, the user gets
					// message 1400 from ZenberiaDataBase.
					if ( System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\PlanManage\\MpsPrint\\printstalk.htm"))
					{
						JSUtil.OpenIEWindowRight(this ,Request.ApplicationPath + "/help/PlanManage/MpsPrint/printstalk.htm", 250);
					}
					else if (DBUtil.IsHelpExists("PlanManage/MpsPrint/printstalk.aspx"))
					{
						JSUtil.OpenIEWindowRight(this ,Request.ApplicationPath + "/CommonPage/Help.aspx?FileName=PlanManage/MpsPrint/printstalk.aspx" , 250);
					}
					else
					{
						ZenberiaDataBase TheDataBase = new ZenberiaDataBase() ; 
						JSUtil.Alert(this ,  TheDataBase.Info(1400));
					}

					break;
				case "ToolbarButton - btnExit":
					JSUtil.CloseWindow(this);
					break;
			}


		}


	}
}
