/*
 * Runs the stored procedure pr_leadtime0101 on a background thread and reports its outcome by
 * polling. Main creates a Guid key, keeps it and a "waiting" flag in view state, and starts
 * Calculate, which writes a result text into Application under that key. On each later postback
 * LoadViewState restores the key. Page_Load then either alerts the stored text or emits the
 * refresh scripts again to keep polling.
 */
namespace brametra.PlanManage.MpsSource
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;	
	using System.Threading;
	
	public class date02 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Guid uiReturnValueKey;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Because the waiting check comes first, a pending run keeps polling, and a calculate
			// flag set in the session meanwhile is left untouched.
			if (this.ViewState["waiting"]!=null && (bool)this.ViewState["waiting"])
			{
				if (Application[uiReturnValueKey.ToString()]!=null)
				{
					
					//为了安全起见，清除隐藏域(ViewState)
					this.ViewState["waiting"]=null;
					this.ViewState["returnValueKey"]=null;

					JSUtil.Alert(this,Application[uiReturnValueKey.ToString()].ToString());
				}
				else
				{
					//如果后台数据还没有处理完，就继续刷新。
					JSUtil.ExecuteStartup(this,"startRefresh()");
					JSUtil.ExecuteStartup(this,"doFilter()");
				}
			}
			else if (Session["date02Calculate"]!=null && Session["date02Calculate"].Equals("calculate"))
			{
				// The flag is cleared before Main so that a repeated postback does not start a
				// second run.
				Session["date02Calculate"]=null;
				Main();
			}
		}

		#region Web ???????????????????????????.
		
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: ???????? ASP.NET Web ???????????????????????.
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		???????? - ???????? IDE ???? - ??????????????? ??????????
		///		???????
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Calculate()
		{
			SqlConnection conn=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			conn.Open();			
			SqlCommand cmd=new SqlCommand("[pr_leadtime0101]",conn);
			cmd.CommandType=System.Data.CommandType.StoredProcedure;
			// 3600 seconds gives the procedure up to an hour before the command times out and the
			// catch records a failure.
			cmd.CommandTimeout=3600;

			try
			{
				cmd.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				conn.Close();
				Application[uiReturnValueKey.ToString()]="数据处理不成功\n"+ex.ToString();//无此行会影响其它页面的从服务器得到 JS 指令的操作
				return;
			}
			conn.Close();
			
			Application[uiReturnValueKey.ToString()]="数据处理成功";
		}

		private void Filtering()
		{
			//Label1.Text返回给主页面，先让它返回"calculate"
			Label1.Text="calculate";
		}

		private void Main()
		{
			//Label1.Text返回给主页面，先让它返回不等于"calculate"的其它任意值
			Label1.Text=null;

			// The key is set before t.Start because Calculate reads this field on the new thread
			// to know where to write.
			uiReturnValueKey=Guid.NewGuid();
			this.ViewState["returnValueKey"]=uiReturnValueKey;
			this.ViewState["waiting"]=true;

			ThreadStart dels=new ThreadStart(Calculate);
			Thread t=new Thread(dels);
			t.Start();
			
			JSUtil.ExecuteStartup(this,"startRefresh()");//显示等待窗口
			JSUtil.ExecuteStartup(this,"doFilter()");

		}


		/// <summary>
		/// The key is restored before Page_Load runs, because on each new page instance the field
		/// starts as Guid.Empty.
		/// </summary>
		protected override void LoadViewState(object savedState)
		{
			base.LoadViewState (savedState);

			if (this.ViewState["returnValueKey"]!=null)
			{
				uiReturnValueKey=(System.Guid)this.ViewState["returnValueKey"];
			}
		}
	}
}
